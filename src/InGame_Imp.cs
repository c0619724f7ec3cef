/*
 * Runs the in-game flow through four states switched by SetState, sharing one camera controller
 * and one play manager. Static accessors expose the current play status and sizes derived from the
 * stage width. Most sizes scale linearly with _StageWidth, so changing it during a zoom resizes
 * camera, balls and speeds together. Save copies stage, enemy and slicer data from the play
 * manager into the status and stores it in UserData. Game over starts a camera tilt and grayscale
 * fade, switches state at once, and calls Main when the fade ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGame_Imp : InGame {

	/// <summary>
	/// Set in Initialize_Instance; the static members below read through it and through _Status, so
	/// both must be set before use.
	/// </summary>
	public static InGame_Imp _instance;
	
	public static float _StageWidth;

	public static PlayStatus _Status;
	
	public static float _InitialStageWidth {
		get { return 10f; }
	}
	
	/// <summary>
	/// At the initial width of 10, this gives camera width 11, ball radius 0.12 and move line width
	/// 0.064. Ball speed is 0.04 and enemy speed 0.02 per frame.
	/// </summary>
	public static float _CameraWidth {
		get { return _StageWidth * 1.1f; }
	}
	
	public static float _BallRadius {
		get { return _StageWidth * 0.012f; }
	}
	
	public static float _MoveLineWidth {
		get { return _StageWidth * 0.016f * 0.4f; }
	}
	
	public static float _BallSpeedPerFrame {
		get { return _StageWidth * 0.02f * 0.2f; }
	}
	
	public static float _EnemySpeedPerFrame {
		get { return _StageWidth * 0.02f * 0.1f; }
	}

	public static int _BallMoveFrameGap {
		get { return 4; }
	}
	
	public static float _TimeRemains {
		get { return _Status._TimeRemains; }
		// Values at or below zero are clamped to 0 and end the game; the display is updated after
		// the clamp in every case.
		set {
			_Status._TimeRemains = value;
			
			if ( _Status._TimeRemains <= 0f ) 
			{
				_Status._TimeRemains = 0f;
				
				_instance.GameOver ();
			}

			GUIController_Imp.UpdateTimeRemains ( _Status._TimeRemains );  
		}
	}
	
	
	public static int _Score {
		get { return _Status._Score._Value; }
		// Writes go through the wrapper's UpdateValue instead of replacing the wrapper.
		set { _Status._Score.UpdateValue( value ); }
	}

	
	public static int _CurrentTurn {
		get 
		{
			return _Status._CurrentTurn;
		}
		set
		{
		    _Status._CurrentTurn = value;
		}
	}
	
	
	public static bool _OnShooting {
		get { return _Status._OnShooting; }
		set { _Status._OnShooting = value; }
	}
	
	public static Vector3 _ShootingTarget {
		get { return _Status._ShootingTarget; }
		set { _Status._ShootingTarget = value; }
	}
	
	public static StageData _StageData {
		get { return _Status._StageData; }
		set { _Status._StageData = value; }
	}
	
	public static List<EnemyData> _EnemyData_List {
		get { return _Status._EnemyData_List; }
		set { _Status._EnemyData_List = value; }
	}
	
	public static SlicerData _SlicerData {
		get { return _Status._SlicerData; }
		set { _Status._SlicerData = value; }
	}
	
	/// <summary>
	/// Overwrites the status's stage, enemy and slicer data with the play manager's current ones,
	/// then stores the status object in UserData.
	/// </summary>
	public static void Save () 
	{
		_StageData = _instance._playManager._stage._Data;
		
		_EnemyData_List = _instance._playManager._enemyGenerator.GetEnemyDataList ();
		
		_SlicerData = _instance._playManager.GetSlicerData ();
		
		UserData._PlayStatus = _Status;
	}
	
	
	
	
	private GameState _state_Ready;
	private GameState _state_OnPlay;
	private GameState _state_Continue;
	private GameState _state_GameOver;
	
	public CameraController_Imp _camInstance;
	
	public PlayManager _playManager;

	
	protected override void Initialize_Instance () 
	{	
		_instance = this;
		
		_state_Ready = new GameState_Ready ( this );
		_state_OnPlay = new GameState_OnPlay ( this );
		_state_Continue = new GameState_Continue ( this );
		_state_GameOver = new GameState_GameOver ( this );
		
		
		// The as cast gives null if the camera object is of another type, and the states that move
		// the camera use this field.
		_camInstance = _cameras as CameraController_Imp;
		
		_playManager.Initialize ();
	}
	
	protected override void Reset_Instance () 
	{
		SetState ( _state_Ready );
	}
 
	
	protected override void StartTutorial_Instance () 
	{
		SetState ( _state_OnPlay );
	}
	
	protected override void StartGame_Instance ()
	{
		SetState ( _state_OnPlay );
	}
	
	public void Continue ( PlayStatus status ) 
	{
		// The status is assigned before any state change because the states read it through the
		// static accessors; Continue is set before OnPlay.
		_Status = status;

		SetState ( _state_Continue );
		
		SetState ( _state_OnPlay ); 
		
	}
	

	
	protected override void GameOver_Instance () 
	{
		// Tilt and fade both last 0.6 seconds, and only the fade has a callback. The state
		// switches immediately, so play-manager updates continue during the fade.
		float lerpDuration = 0.6f;

		_cameras.Tilt ( 0.1f, 0.01f, lerpDuration, null );
		
		_cameras.SetGrayScale ( 0f, 1f, lerpDuration, Callback_GameOverDirectEnd );
		
		SetState ( _state_GameOver );
	}	
	
	private void Callback_GameOverDirectEnd () 
	{
		Main.GameOver ();
	}
	
	
	
	
	private void FixedUpdate () 
	{
		// Fixed steps go to the current state; of the four, only Ready and OnPlay advance the play
		// manager here.
		_state.FixedMoveNext ();
	}
	
	
	protected override void MoveNext_Instance () 
	{
		TestControl ();
	}
	
	
	
	private void TestControl () 
	{


	}
	
	
	private void DebugControl () 
	{
		// Q and E scale time by 0.9 and 1.1, A and D step it by 0.1, W resets it to 1 and S
		// pauses.
		if ( Input.GetKeyDown ( KeyCode.Q ) )
        {
            Time.timeScale *= 0.9f;

            Debug.LogWarning("TimeScale : " + Time.timeScale);
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            Time.timeScale = 1;

            Debug.LogWarning("TimeScale : " + Time.timeScale);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            Time.timeScale *= 1.1f;

            Debug.LogWarning("TimeScale : " + Time.timeScale);
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            Time.timeScale -= 0.1f;

            Debug.LogWarning("TimeScale : " + Time.timeScale);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            Time.timeScale = 0f;

            Debug.LogWarning("TimeScale : " + Time.timeScale);
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            Time.timeScale += 0.1f;

            Debug.LogWarning("TimeScale : " + Time.timeScale);
        }
		
	}

}
