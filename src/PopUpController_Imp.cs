/*
 * Owns the pause and how-to-play popups: both share one close callback, both are hidden on reset,
 * and both open through the base class OpenPopUp methods. The how-to-play openers hide the banner
 * ad and set _endAlpha to 1 first.
 */
using UnityEngine;

public class PopUpController_Imp : PopUpController
{
	// instance ================================================================= //
	
	private static PopUpController_Imp _instance ;
	
	// ============================================================================ //
	
	public PopUp _pause ;
	public HowToPlay _howToPlay ;

	// ============================================================================ //
	protected override void Initialize_PopUps()
	{
		_instance = this ;
		
		_pause.Initialize( Callback_PopUpClose ) ;
		_howToPlay.Initialize( Callback_PopUpClose ) ;
	}
	private void Callback_PopUpClose()
	{
		// Only closing how-to-play marks the tutorial cleared; closing pause leaves UserData
		// untouched.
		if ( _currentPopUp == _howToPlay )
		{
			UserData._IsTutorialCleared = true ;
		}
		
		CloseCurrentPopUp() ;
	}
	
	protected override void Reset_Instance()
	{
		_pause.gameObject.SetActive( false ) ;
		_howToPlay.gameObject.SetActive( false ) ;
		_howToPlay.Reset() ;
	}
	
	// ============================================================================ //
	public void Open_Pause()
	{
		OpenPopUp( _pause ) ;
	}
	public void Open_HowToPlay()
	{
		AdController.Hide_BannerView() ;
		
		_endAlpha = 1f ;
		OpenPopUp( _howToPlay ) ;
	}
	public static void Open_HowToPlay_Immediately()
	{
		AdController.Hide_BannerView() ;
		
		_endAlpha = 1f ;
		// Static, so _instance must already have been set by Initialize_PopUps.
		OpenPopUp_Immediately( _instance._howToPlay ) ;
	}
}
