/*
 * Loads a saved play status into the play manager and resets the camera to frame the stage around
 * the origin. It does nothing per frame.
 */
using UnityEngine;

public class GameState_Continue : GameState {

	public GameState_Continue ( InGame_Imp game ) : base ( game ) {	}

	
	public override void Reset ()
	{	
		InGame_Imp._StageWidth = _game._playManager._stage._Width;
		
		_game._Score_Current = InGame_Imp._Status._Score._Value;
		
		_game._playManager.Reset ( InGame_Imp._Status );
			
		_game._camInstance.SetStageWidth ( InGame_Imp._CameraWidth );
		_game._camInstance.SetCenterPosition ( Vector3.zero );
			
	}
	
	
	public override void FixedMoveNext () 
	{

	}
	
	
	public override void MoveNext () 
	{

	}
	
}
