/*
 * Builds the scene on Awake and runs a shot sequence. Space starts a normal move of the slicer.
 * When that move ends, the stage slices, and special moves follow one after another while
 * _ballCount stays above zero. FixedUpdate advances the stage and slicer moves. Update advances
 * the line and effect coroutines and reads the debug time-scale keys. The static sizes and speeds
 * are all derived from _StageWidth, so changing it rescales them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scripts : Slicer & Snail
/// </summary>
public class SS_Main : MonoBehaviour {
	
	/// <summary>
	/// 스테이지의 폭(월드를 기준으로한 사이즈입니다)
	/// </summary>
	public static float		_StageWidth;
	/// <summary>
	/// 초기 스테이지의 폭
	/// </summary>
	public static float		_InitialStageWidth { get { return 10; } }
	/// <summary>
	/// 스테이지가 넓어짐에 따라 카메라와의 비율을 맞추기 위해 증가시킨 폭
	/// </summary>
	public static float		_CameraWidth { get { return _StageWidth * 1.4f; } }
	/// <summary>
	/// 구슬의 반지름(_StageWidth 에 종속적 스테이지가 넓어지면 커짐)
	/// </summary>
	public static float		_BallRadius { get { return _StageWidth * 0.012f; } }
	/// <summary>
	/// 이동선의 폭(_StageWidth 에 종속적 스테이지가 넓어지면 커짐)
	/// </summary>
	public static float		_MoveLineWidth { get { return _StageWidth * 0.016f * 0.4f; } }
	/// <summary>
	/// 구슬의 초기 프레임당 이동속도(스테이지가 넓어지면 더 빨라짐
	/// </summary>
	public static float		_BallSpeedPerFrame { get { return _StageWidth * 0.02f * 10; } }
	/// <summary>
	/// 적의 프레임당 이동속도(0.1초(반올림)에 한 칸을 이동함)
	/// </summary>
	public static float		_EnemySpeedPerFrame { get { return _StageWidth * 0.02f * 0.1f; } }

	/// <summary>
	/// 특수 이동시 구슬이 움직이는 프레임 차이 (슬라이서가 특수 이동을 수행후 몇프레임에 한번씩 움직일지)
	/// </summary>
	public static int		_BallMoveFrameGap { get { return 4; } }



	public Transform					_transform;
	public Camera						_camera;

	public SS_Stage						_stage;
	public SS_Slicer					_slicer;

	public Renderer						_enemy_1;
	public Renderer						_enemy_2;

	// 슬라이스 연출용
	public List<CreateEffect>			_createEffect_List = new List<CreateEffect>();
	
	#region State

	/// <summary>
	/// Drops by one at the end of every move. Starting at 3, there is one normal move and then two
	/// special moves before the final DirectSlice.
	/// </summary>
	int _ballCount = 3;
	#endregion



	#region Callback (Unity)

	/// <summary>
	/// The holders and pool are set up first because the ball and move line read their materials
	/// during Initialize_Slicer. _StageWidth must be set before the stage and slicer are built,
	/// since their positions and radius depend on it.
	/// </summary>
	void Awake () {
		ColorSet.Initialize();
		MaterialHolder.Initialize();
		ObjectPool.Initialize();

		CurveHolder.Initialize();

		// init SS_Main._StageWidth
		_StageWidth = _InitialStageWidth;
		// An orthographic size is half the view height. With width 10, _CameraWidth is 14 and the
		// size is 7.
		_camera.orthographicSize = _CameraWidth * 0.5f;
		_camera.backgroundColor = ColorSet_Common._Color_TextBlack;

		// 스테이지 정보 초기화/리셋
		Initialize_Stage();

		// 슬라이서 정보 초기화/리셋
		Initialize_Slicer();
		

		// 테스트 적
		_enemy_1.material = MaterialHolder._Material_Enemy;
		_enemy_2.material = MaterialHolder._Material_Enemy;
		// Enemies get the same diameter as the ball: 10 × 0.012 × 2 = 0.24 at the initial width.
		_enemy_1.transform.localScale = Vector3.one * _BallRadius * 2;
		_enemy_2.transform.localScale = Vector3.one * _BallRadius * 2;
	}
	void Initialize_Stage () {
		_stage.Initialize();

		StageData stageData = new StageData();
		// Each stage point sits half a width along one axis. With width 10, they are at (5,0),
		// (0,5), (−5,0) and (0,−5).
		stageData._PointPosition_Right = Vector3.right * _StageWidth * 0.5f;
		stageData._PointPosition_Top = Vector3.up * _StageWidth * 0.5f;
		stageData._PointPosition_Left = Vector3.left * _StageWidth * 0.5f;
		stageData._PointPosition_Bottom = Vector3.down * _StageWidth * 0.5f;

		_stage.Reset(stageData);
	}
	void Initialize_Slicer () {

		_slicer.Initialize();
		// The slicer has to be reset after the stage, because it starts from the stage's inner
		// bottom point.
		_slicer.Reset(_stage._point_Inner_Bottom);
	}

	void Shoot () {
		
		Vector2 normalizedForce = Calculator.Vector2XYForce(75, 1);
		Vector3 dir = normalizedForce;
		
		// The state changes only when a target wall was found; otherwise the key press does
		// nothing.
		if ( NormalMoveSlicer(dir) ) {
			_slicer.SetState_NormalMove();
		}
	}

	bool NormalMoveSlicer (Vector3 dir) {
		SliceInfo sliceInfo = _stage.GetSliceInfo(_slicer, dir);
		if ( sliceInfo._TargetWall != null ) {

			// A normal move has no start delay and no head callback. The stage is sliced only
			// after the slicer reports that its ball has stopped.
			_slicer.Move(sliceInfo, 0, null, Callback_NormalMoveEnd);
			return true;
		}
		return false;
	}
	void Callback_NormalMoveEnd () {
		// The point returned by the slice becomes the start of the next move, and the next
		// direction is worked out from there.
		SliceResult sliceResult = _stage.Slice(_slicer);
		_slicer.SetNewStartPoint(sliceResult._NewStartPoint);

		_stage.DirectSlice();
		_ballCount --;

		if ( _ballCount > 0 ) {
			DoSpecialMove();
		}
	}
	/// <summary>
	/// Takes the effect out of the per-frame update list before returning its object to the pool.
	/// </summary>
	void Callback_SliceEffectEnd (CreateEffect effect) {
		_createEffect_List.Remove(effect);
		ObjectPool.PutObject<CreateEffect>(effect.gameObject);
	}


	void DoSpecialMove () {
		_slicer.SetState_SpecialMove();
		// The previous direction is reflected about the hit wall's normal. If no wall lies that
		// way, a direction along the edge from the new start point is tried. If that also finds no
		// wall, no move starts and the chain stops.
		Vector3 dir = Vector3.Reflect(_slicer._sliceDir, _slicer._TargetWall._Normal);
		if ( !SpecialMoveSlicer(dir) ) {
			dir = _stage.GetDirectionOnEdge(_slicer._shootStartPoint);
			SpecialMoveSlicer(dir);
		}
	}
	bool SpecialMoveSlicer (Vector3 dir) {
		SliceInfo sliceInfo = _stage.GetSliceInfo(_slicer, dir);
		if ( sliceInfo._TargetWall != null ) {

			// Special moves start after a 3-frame delay.
			_slicer.Move(sliceInfo, 3, null, Callback_SpecialMoveEnd);
			return true;
		}
		return false;
	}
	void Callback_SpecialMoveEnd () {
		SliceResult sliceResult = _stage.Slice(_slicer);
		_slicer.SetNewStartPoint(sliceResult._NewStartPoint);

		_ballCount --;
		if ( _ballCount > 0 ) {
			DoSpecialMove();
		}
		else {
			// After the last special move the stage slice is carried out directly; after the
			// normal move this happens straight away.
			_stage.DirectSlice();
		}
	}

	/// <summary>
	/// The slicer's move coroutine steps the ball, so ball motion advances once per fixed step.
	/// </summary>
	void FixedUpdate () {
		_stage.FixedMoveNext();
		_slicer.FixedMoveNext();
	}
	void Update () {
		if ( Input.GetKeyDown(KeyCode.Space) ) {
			Shoot();
		}

		// The line drawing and effects advance once per rendered frame instead, so they follow the
		// ball as it moves in fixed steps.
		_stage.MoveNext();
		_slicer.MoveNext();

		for ( int i = 0 ; i < _createEffect_List.Count ; i ++ ) {
			_createEffect_List[i].MoveNext();
		}

		DebugControl();
	}

	/// <summary>
	/// Q and E scale time by 0.9 and 1.1, A and D add or subtract 0.1, W resets it to 1 and S sets
	/// it to 0.
	/// </summary>
	void DebugControl () {
		if ( Input.GetKeyDown(KeyCode.Q) ) {
			Time.timeScale *= 0.9f;
			Debug.LogWarning("TimeScale : " + Time.timeScale);
		}
		if ( Input.GetKeyDown(KeyCode.W) ) {
			Time.timeScale = 1;
			Debug.LogWarning("TimeScale : " + Time.timeScale);
		}
		if ( Input.GetKeyDown(KeyCode.E) ) {
			Time.timeScale *= 1.1f;
			Debug.LogWarning("TimeScale : " + Time.timeScale);
		}
		if ( Input.GetKeyDown(KeyCode.A) ) {
			Time.timeScale -= 0.1f;
			Debug.LogWarning("TimeScale : " + Time.timeScale);
		}
		if ( Input.GetKeyDown(KeyCode.S) ) {
			Time.timeScale = 0;
			Debug.LogWarning("TimeScale : " + Time.timeScale);
		}
		if ( Input.GetKeyDown(KeyCode.D) ) {
			Time.timeScale += 0.1f;
			Debug.LogWarning("TimeScale : " + Time.timeScale);
		}
	}
	#endregion
}
