/*
 * Moves one head ball along a slice and draws a line behind it. Move queues the ball's travel and
 * builds two coroutines. Thread_Move is stepped from FixedMoveNext: it steps the ball, raises
 * _speedRatio, and calls the tail callback once the ball's queue is empty. Thread_SliceLine is
 * stepped from MoveNext: it redraws the line until _thread_Move becomes null. The state methods
 * set the speed, acceleration and collider flags. Initialize must run before any ball moves,
 * because the balls read _SpeedRatio through the static instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scripts : Slicer & Snail
/// </summary>
public class SS_Slicer : MonoBehaviour {

	/// <summary>
	/// Set in Initialize. _SpeedRatio goes through it, so it needs an initialized slicer.
	/// </summary>
	static SS_Slicer				_instance;
	public Transform				_transform;

	public SS_Ball					_Head;
	public SS_MoveLine				_moveLine;

	public Point					_shootStartPoint;
	public SliceInfo				_sliceInfo;
	public Vector3					_sliceDir;

	/// <summary>
	/// Null whenever no move is running. Thread_SliceLine watches it to know when to stop drawing.
	/// </summary>
	IEnumerator						_thread_Move;
	IEnumerator						_thread_Break;
	IEnumerator						_thread_SliceLine;

	List<BreakEffect>				_breakEffect_List = new List<BreakEffect>();

	// 이 슬라이서의 속도(일시정지 상태일땐 0)
	public float					_speedRatio;
	// 이 슬라이서의 가속도(일시정지 상태일땐 0)
	public float					_acclerationRatio;



	public Wall _TargetWall {
		get { return _sliceInfo._TargetWall; }
	}
	public static float _SpeedRatio {
		get { return _instance._speedRatio; }
	}
	/// <summary>
	/// 슬라이서가 아웃라인을 따라 이동중인가를 반환한다.
	/// </summary>
	public bool _IsOnMove {
		get { return _thread_Move == null ? false : true; }
	}



	#region Initialize

	/// <summary>
	/// Initialize (called by main)
	/// </summary>
	public void Initialize () {
		_instance = this;

		_moveLine.Initialize();
		_moveLine.gameObject.SetActive(false);
	}
	public void AddBall () {
		_Head.Initialize();
		_Head.SetRadius(SS_Main._BallRadius);
		// Uses the start point's local position, so the ball is placed correctly only if it shares
		// that point's parent space.
		_Head._transform.localPosition = _shootStartPoint._transform.localPosition;
		_Head.gameObject.SetActive(true);
	}

	#endregion



	/// <summary>
	/// Reset by main (init & turn)
	/// </summary>
	/// <param name="point">Start point</param>
	public void Reset (Point point) {
		_speedRatio = 1;
		_acclerationRatio = 0.1f;

		// Effects go back to the pool before the list is cleared, so none are lost from both.
		ObjectPool.PutObjectList<BreakEffect>(_breakEffect_List);
		_breakEffect_List.Clear();

		_thread_Move = null;
		_thread_Break = null;
		_thread_SliceLine = null;

		// This must be set before AddBall, which places the ball at this point.
		_shootStartPoint = point;
		AddBall();

		_moveLine.gameObject.SetActive(false);
		
		SetState_Waiting();
	}


	#region State

	public void SetState_Waiting () {
		_speedRatio = 1;
		_acclerationRatio = 0.1f;
		if ( _Head != null ) {
			_Head.gameObject.SetActive(true);
			_Head._collider.enabled = false;
		}
		
		_moveLine._collider.enabled = false;
		_moveLine.gameObject.SetActive(false);
	}
	public void SetState_NormalMove () {
		_speedRatio = 1;
		_acclerationRatio = 0.05f;

		if ( _Head != null ) {
			_Head.gameObject.SetActive(true);
			_Head._collider.enabled = true;
		}

		_moveLine._collider.enabled = true;
		_moveLine.gameObject.SetActive(true);
	}
	/// <summary>
	/// The speed ratio is not reset here, so a special move keeps the speed built up so far and
	/// accelerates faster (0.3 per step).
	/// </summary>
	public void SetState_SpecialMove () {
		_acclerationRatio = 0.3f;

		if ( _Head != null ) {
			_Head.gameObject.SetActive(true);
			_Head._collider.enabled = false;
		}

		_moveLine._collider.enabled = false;
		_moveLine.gameObject.SetActive(true);
	}


	#endregion


	#region View

	public void DrawGuideLine (SliceInfo sliceInfo) {
	}

	
	#endregion
	
	public void SetNewStartPoint (Point point) {
		_shootStartPoint = point;
	}
	public void Move (SliceInfo sliceInfo, int startDelayFrame, Action headEndCallback, Action tailEndCallback) {
		_sliceInfo = sliceInfo;
		// The direction from the start point to the contact point is kept so that the next special
		// move can reflect it off the target wall.
		_sliceDir = (_sliceInfo._ContactPoint - _shootStartPoint._transform.position).normalized;

		// The ball gets no delay of its own because it only advances through Thread_Move, which
		// already waits startDelayFrame. It calls headEndCallback when it reaches the target.
		_Head.AddMoveThread(sliceInfo._ContactPoint, 0, headEndCallback);
		_thread_Move = Thread_Move(startDelayFrame, headEndCallback, tailEndCallback);

		// The line starts with zero length at the ball and grows as the ball moves.
		_moveLine.SetLine(_Head._transform.position, _Head._transform.position);
		_thread_SliceLine = Thread_SliceLine(_Head._transform.position, sliceInfo._ContactPoint);
	}
	IEnumerator Thread_Move (int startDelayFrame, Action headEndCallback, Action tailEndCallback) {

		bool onMoving = true;

		while ( startDelayFrame > 0 ) {
			yield return 0;
			startDelayFrame --;
		}

		// Each pass advances the ball once, then yields. With ratio 1 and acceleration 0.05, the
		// speed is 1.15 after three passes.
		while ( onMoving ) {
			// 일단 게임이 끝났다고 설정하고
			onMoving = false;

			// 슬라이서가 이동하는데 구슬이 움직일수 있으면 움직인다. 
			_Head.FixedMoveNext();
			// 하지만,, 모든 구슬이 움직임이 끝났다면 게임을 끝낸다.
			if ( _Head._OnMoving == true ) onMoving = true;

			// 슬라이서에 의한 구슬의 이동을 처리한다.
			yield return 0;
			_speedRatio += _acclerationRatio;
		}

		if ( tailEndCallback != null )
			tailEndCallback();

		// Yielding after the callback makes this MoveNext return true. If the callback started a
		// new Move, FixedMoveNext then keeps that new coroutine instead of setting the field to
		// null.
		yield return 0;
	}
	IEnumerator Thread_SliceLine (Vector3 startPosition, Vector3 targetPosition) {

		_moveLine.SetLine(startPosition, _Head._transform.position);

		// This runs per frame while _thread_Move is cleared in fixed steps, so drawing stops on
		// the first frame after the move ends.
		while ( _thread_Move != null ) {
			_moveLine.SetLine(startPosition, _Head._transform.position);
			yield return 0;
		}

		// One last redraw at the ball's resting position before the line is hidden.
		_moveLine.SetLine(startPosition, _Head._transform.position);
		_moveLine.gameObject.SetActive(false);
	}

	/// <summary>
	/// Applies sizes again from the current _StageWidth. Call it after the width changes.
	/// </summary>
	public void RefreshRadius () {
		_Head.SetRadius(SS_Main._BallRadius);
		_moveLine.SetWidth(SS_Main._MoveLineWidth);
	}

	public void RestoreView (float scaleRatio, Vector3 centerVector) {
		// Shifts by the center, then scales. Position (2,4) with center (1,1) and ratio 0.5
		// becomes (0.5,1.5).
		_Head._transform.position -= centerVector;
		_Head._transform.position *= scaleRatio;
	}
	
	public void FixedMoveNext () {
		// Setting the field to null once the coroutine finishes makes _IsOnMove false and ends
		// Thread_SliceLine.
		if ( _thread_Move != null )
			if ( _thread_Move.MoveNext() == false )
				_thread_Move = null ;
	}
	public void MoveNext () {
		if ( _thread_SliceLine != null )
			if ( _thread_SliceLine.MoveNext() == false )
				_thread_SliceLine = null ;
		if ( _thread_Break != null )
			if ( _thread_Break.MoveNext() == false )
				_thread_Break = null ;
	}
}
