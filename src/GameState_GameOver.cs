/*
 * Once the game is over, only the play manager's per-frame update keeps running, and the
 * fixed-step update is skipped.
 */
using UnityEngine;

public class GameState_GameOver : GameState {

	public GameState_GameOver ( InGame_Imp game ) : base ( game ) {	}
	
	public override void Reset ()
	{
		
		
	}
	
	public override void FixedMoveNext () 
	{

	}
	
	public override void MoveNext () 
	{
		_game._playManager.MoveNext();

	}


}
