/*
 * Drives the HUD for each controller state: Refresh_Instance shows the banner ad, hides the
 * achievement and time panels, and decides whether the giftiz panel is visible. In the top and
 * game-over states it first applies the cached UserData giftiz status, then asks GiftizController
 * for a fresh one, which Callback_Giftiz applies the same way. The static helpers reach the scene
 * object through _instance, so they work only after Initialize_Instance has run.
 */
using UnityEngine;

public class GUIController_Imp : GUIController
{
	/// <summary>
	/// Set in Initialize_Instance; every static method below dereferences it.
	/// </summary>
	private static GUIController_Imp _instance ;
	
	public GUI_TimeRemains _timeRemains ;
	public GUI_Giftiz _giftiz ;

	// ============================================================================ //
	protected override void Initialize_Instance()
	{
		_instance = this ;
		
		_timeRemains.Initialize() ;
		_giftiz.Initialize() ;
	}
	protected override void Reset_Instance()
	{
	}

	// static function ========================================================== //
	public static void OpenHowToPlay()
	{
		_instance._howToPlay.gameObject.SetActive( false ) ;
		PopUpController_Imp.Open_HowToPlay_Immediately() ;
	}

	// refresh ================================================================== //
	protected override void Refresh_Instance()
	{
		AdController.Show_BannerView() ;

		_achievement.gameObject.SetActive( false ) ;

		_timeRemains.gameObject.SetActive( false ) ;
		
		// もらうミッション
		if ( _currentState == State.TOP )
		{
			_giftiz.gameObject.SetActive( UserData._GiftizStatus._onCampaign ) ;
			if ( UserData._GiftizStatus._onCampaign )
			{
				_giftiz.Refresh() ;
			}
			
			// Callback_Giftiz reapplies visibility from whatever status it is given.
			GiftizController.Refresh(Callback_Giftiz);
		}
		else if ( _currentState == State.INGAME || _currentState == State.TUTORIAL )
		{
			// During play the panel is hidden; a state outside these four leaves it as it was.
			_giftiz.gameObject.SetActive( false ) ;
		}
		else if ( _currentState == State.GAMEOVER )
		{
			_giftiz.gameObject.SetActive( UserData._GiftizStatus._onCampaign ) ;
			if ( UserData._GiftizStatus._onCampaign )
			{
				_giftiz.Refresh() ;
			}
			
			GiftizController.Refresh(Callback_Giftiz);
		}
	}
	private void Callback_Giftiz( GiftizStatus status )
	{
		_giftiz.gameObject.SetActive( status._onCampaign ) ;
		if ( status._onCampaign )
		{
			_giftiz.Refresh() ;
		}
	}

	// ============================================================================ //
	protected override void MoveNext_Instance()
	{
		// もらうミッション
		if ( _giftiz.gameObject.activeSelf )
		{
			_instance._giftiz.Refresh() ;
		}
	}

	// time remains ============================================================= //
	
	public static void UpdateTimeRemains( float value )
	{
		_instance._timeRemains.UpdateValue( value ) ;
	}
}
