/*
 * Runs active play: a short camera move into the play view, then touch input that aims and fires a
 * shot, then a zoom-and-restore sequence at each turn end. Reset clears pending work, turns input
 * off and queues the opening camera move. MoveNext advances that move, polls touch recognition,
 * advances any turn-end sequence and then steps the play manager. Input is switched off once a
 * shot is accepted and back on when the opening move ends or a new turn is set. Shot callbacks
 * raise the score, end the game or start the turn-end zoom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameState_OnPlay : GameState {

	/// <summary>
	/// Turn-end sequence stored by Callback_TurnEnd; it is null when idle and cleared by MoveNext
	/// once it finishes.
	/// </summary>
	private IEnumerator _thread_NewTurnWait;
	
	/// <summary>
	/// Opening camera move queued by Reset; it is cleared by MoveNext once it finishes.
	/// </summary>
	private IEnumerator _thread_DirectStart;

	public GameState_OnPlay ( InGame_Imp game ) : base ( game ) {	}


	public override void Reset () 
	{
		_thread_NewTurnWait = null;
		
		// Input stays off until the opening move ends, so a swipe cannot fire before the camera
		// settles.
		ActivateInput ( false );
		
		_thread_DirectStart = Thread_DirectStart ();
	}


	/// <summary>
	/// Over 0.3 seconds, eases camera width and centre from their current values to the play width
	/// and the origin. Each blend takes its weight from the curve evaluated at elapsed over
	/// duration, so at 0.15 seconds the curve is read at 0.5.
	/// </summary>
	private IEnumerator Thread_DirectStart () 
	{
		AnimationCurve curveDeAccel = CurveHolder._DeAcceleratedRising;
		
		float startWidth = _game._camInstance._camWidth;
		float endWidth = InGame_Imp._CameraWidth;
		Vector3 startPosition = _game._camInstance._cameraPosition;
		Vector3 endPosition = Vector3.zero;
		
		float elapsedTime = 0f;
		float duration = 0.3f;
		float lerpRatio = 0f;
		
		while ( elapsedTime < duration ) 
		{
			lerpRatio = elapsedTime / duration;
			
			_game._camInstance.SetStageWidth ( Mathf.Lerp ( startWidth, endWidth, curveDeAccel.Evaluate ( lerpRatio ) ) );
			_game._camInstance.SetCenterPosition( Vector3.Lerp ( startPosition, endPosition, curveDeAccel.Evaluate ( lerpRatio ) ) );
			
			// Elapsed time grows only after resuming, so the first frame always uses ratio 0.
			yield return 0;
			elapsedTime += Time.deltaTime;
		}
		
		// The loop stops before the ratio reaches 1, so the end values are set directly.
		_game._camInstance.SetStageWidth ( InGame_Imp._CameraWidth );
		_game._camInstance.SetCenterPosition( Vector3.zero );
		
	
		
		ActivateInput ( true );
		
		// A shot saved as still in progress, for example in a restored status, is fired again at
		// its saved target as soon as input returns.
		if ( InGame_Imp._OnShooting )  		
			Shoot ( InGame_Imp._ShootingTarget );
		
	}
	
	
	/// <summary>
	/// The recognizer's three static slots are overwritten; passing false clears them so touches
	/// reach no handler.
	/// </summary>
	private void ActivateInput ( bool activate ) 
	{
		if ( activate ) 
		{
			TouchInputRecognizer._AnnounceTouch_Start = DelegateResponse_InputStart;
			TouchInputRecognizer._AnnounceTouch_Stay = DelegateResponse_InputStay;
			TouchInputRecognizer._AnnounceTouch_End = DelegateResponse_InputEnd;
		}
		else 
		{
			TouchInputRecognizer._AnnounceTouch_Start = null;
			TouchInputRecognizer._AnnounceTouch_Stay = null;
			TouchInputRecognizer._AnnounceTouch_End = null;
		}
	}
	
	
	
	private void DelegateResponse_InputStart ( Swipe swipe ) 
	{
		// Only swipes that start in the middle three quarters of the screen height count. On a
		// 1600-pixel-tall screen, the start y must lie strictly between 200 and 1400.
		float heightRatio = swipe._StartPosition.y / Screen.height;
		
		if ( heightRatio > 0.125f && heightRatio < 0.875f ) 
		{
			Vector3 worldPoint = Camera.main.ScreenToWorldPoint ( swipe._StartPosition );
			
			// Flattening to z 0 puts the point on the play plane whatever depth the camera
			// conversion returns.
			worldPoint.z = 0;
			
			_game._playManager.DrawGuideLine ( worldPoint );
		}
		
	}
	
	
	private void DelegateResponse_InputStay ( Swipe swipe ) 
	{
		// The band test uses the start point, not the current one, so dragging out of the band
		// still moves the guide line.
		float heightRatio = swipe._StartPosition.y / Screen.height;
		
		if ( heightRatio > 0.125f && heightRatio < 0.875f ) 
		{
			Vector3 worldPoint = Camera.main.ScreenToWorldPoint ( swipe._CurrentPosition );
			
			worldPoint.z = 0;
			
			_game._playManager.DrawGuideLine ( worldPoint );
		}
		
	}
	
	
	
	private void DelegateResponse_InputEnd ( Swipe swipe ) 
	{
		float heightRatio = swipe._StartPosition.y / Screen.height;
		
		if ( heightRatio > 0.125f && heightRatio < 0.875f ) 
		{
			Vector3 worldPoint = Camera.main.ScreenToWorldPoint ( swipe._EndPosition );
				
			worldPoint.z = 0;
			
			// Target and in-progress flag are stored and saved before shooting, so a restored game
			// can repeat this shot.
			InGame_Imp._ShootingTarget = worldPoint;
			
			InGame_Imp._OnShooting = true;
		
			InGame_Imp.Save ();
				
			Shoot ( worldPoint );
		
		}
		
		
		
	}
	
	
	
	private void Shoot ( Vector3 targetPosition )
	{
		// Input is disabled and the flag cleared only when the play manager accepts the shot; a
		// refused shot leaves input on.
		if ( _game._playManager.Shoot ( 
					targetPosition,
					Callback_Slice,
					Callback_KillEnemy,
					Callback_PlayerDie,
			 		Callback_TurnEnd ) )				 	
		{
			InGame_Imp._OnShooting = false;
			
			ActivateInput ( false );
					
		}
	}

	
	
	
	
	private void Callback_Slice ()
	{
		// Each slice adds one point and each kill adds the count killed; the total is mirrored
		// into the status score.
		_game._Score_Current += 1;
		InGame_Imp._Score = _game._Score_Current;
		
	}
	
	private void Callback_KillEnemy ( int count ) 
	{
		_game._Score_Current += count;
		InGame_Imp._Score = _game._Score_Current;
	}
	
	
	private void Callback_PlayerDie () 
	{
		SoundPlayer_Imp.Play_GameOver ( 1f );
		
		InGame_Imp._instance.GameOver ();
	}

	
	private void Callback_TurnEnd ( Vector3 newCenter, float newStageWidth )
	{
		// The sequence is only stored here; MoveNext advances it one step per frame.
		_thread_NewTurnWait = Thread_DirectZoom ( newCenter, newStageWidth );
	}
	
	
	
	/// <summary>
	/// Over 0.7 seconds, linearly moves the stage width and camera centre to the new values,
	/// refreshing ball radius and camera width each frame. It then waits while the play manager
	/// reports _OnDirect. Finally it resets the stage to its initial width and the camera to the
	/// origin, and passes the play manager the scale ratio and the previous centre; the restore
	/// callback starts the next turn.
	/// </summary>
	private IEnumerator Thread_DirectZoom ( Vector3 newCenter, float newStageWidth )
	{
		float startWidth = InGame_Imp._StageWidth;
		float endWidth = newStageWidth;
		Vector3 startCenter = _game._camInstance._cameraPosition;
		Vector3 endCenter = newCenter;
		
		float elapsedTime = 0f;
		float duration = 0.7f;
		float lerpRatio = 0f;
		
		while ( elapsedTime < duration ) 
		{
			lerpRatio = elapsedTime / duration;
			
			InGame_Imp._StageWidth = Mathf.Lerp ( startWidth, endWidth, lerpRatio ) ;
			
			_game._playManager.RefreshBallRadius();
			
			_game._camInstance.SetStageWidth ( InGame_Imp._CameraWidth );
			_game._camInstance.SetCenterPosition( Vector3.Lerp ( startCenter, endCenter, lerpRatio ) );
			
			yield return 0;
			elapsedTime += Time.deltaTime;
		}
		
		InGame_Imp._StageWidth = Mathf.Lerp ( startWidth, endWidth, 1f ) ;
		
		_game._playManager.RefreshBallRadius();
		
		_game._camInstance.SetStageWidth ( InGame_Imp._CameraWidth );
		_game._camInstance.SetCenterPosition( Vector3.Lerp ( startCenter, endCenter, 1f ) );
		
		while ( _game._playManager._OnDirect )
			yield return 0;
		
		
		
		
		// Initial width over zoomed width; a zoomed width of 5 gives 10 / 5 = 2.
		float scaleRatio = InGame_Imp._InitialStageWidth / InGame_Imp._StageWidth;
		
		// Read after the zoom, so this is the new centre, flattened to z 0.
		Vector3 centerVector = _game._camInstance._cameraPosition;
		centerVector.z = 0;
		
		InGame_Imp._StageWidth = InGame_Imp._InitialStageWidth;
		_game._camInstance.SetStageWidth ( InGame_Imp._CameraWidth );
		_game._camInstance.SetCenterPosition( Vector3.zero );
		
		_game._playManager.RestoreView ( scaleRatio, centerVector, Callback_RestoreView );
	}
	
	private void Callback_RestoreView () 
	{
		// Turn count, new turn, flag and save all happen before input is re-enabled.
		InGame_Imp._CurrentTurn++;
		
		_game._playManager.SetNewTurn ();
		
		InGame_Imp._OnShooting = false;
		
		InGame_Imp.Save ();
		
		ActivateInput ( true );
	}
	
	
	
	
	
	public override void FixedMoveNext () 
	{
		_game._playManager.FixedMoveNext ();
	}
	
	
	
	public override void MoveNext () 
	{
		// The opening move steps before touch recognition, so handlers it sets on its last step
		// are in place when touches are read that frame.
		if ( _thread_DirectStart != null )
			if ( ! _thread_DirectStart.MoveNext () )
				_thread_DirectStart = null;
			
		TouchInputRecognizer.Recognize ();
		
		if ( _thread_NewTurnWait != null ) 
			if ( ! _thread_NewTurnWait.MoveNext () )
				_thread_NewTurnWait = null;
				
		_game._playManager.MoveNext ();
		
	}
	
	
	private void DebugControl () 
	{
		
		
		
	}
}
