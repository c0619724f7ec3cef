/*
 * Prepares a fresh game: it resets the stage width and builds and initializes a new play status.
 * It shows the remaining time and pulls the camera far out above the origin, then resets the play
 * manager with the new status.
 */
using UnityEngine;

public class GameState_Ready : GameState {

	public GameState_Ready ( InGame_Imp game ) : base ( game ) {	}
	
	public override void Reset ()
	{
		InGame_Imp._StageWidth = InGame_Imp._InitialStageWidth;
		
		InGame_Imp._Status = new PlayStatus ();
		
		InGame_Imp._Status.Initialize ();
		
		InGame_Imp._Score = _game._Score_Current;
		

		
	
		GUIController_Imp.UpdateTimeRemains ( InGame_Imp._TimeRemains );
		
		// At the initial width of 10, the camera width is 11 × 6 = 66 and its centre sits 66 ×
		// 0.1875 = 12.375 units up.
		float diff = 6f;
		_game._camInstance.SetStageWidth ( InGame_Imp._CameraWidth * diff );
		_game._camInstance.SetCenterPosition( Vector3.up * InGame_Imp._CameraWidth * 0.1875f * diff);
	
		_game._playManager.Reset ( InGame_Imp._Status );

	}
	
	public override void FixedMoveNext () 
	{
		_game._playManager.FixedMoveNext ();
	}
	
	public override void MoveNext () 
	{


	}


}
