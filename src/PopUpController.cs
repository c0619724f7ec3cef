using UnityEngine;

/// <summary>
/// Opens one popup at a time over a dim cover and pauses the game while it is open, with the banner
/// hidden. Closing it resumes the game and refreshes the GUI of the current state, which shows the
/// banner again.
/// </summary>
public abstract class PopUpController : MonoBehaviour
{
	private static PopUpController _instance ;

	protected static PopUp _currentPopUp ;

	/// <summary>
	/// The alpha the cover fades to when a popup opens.
	/// </summary>
	protected static float _endAlpha = 0.7f ;

	public UIBasicSprite _texture_Cover ;
	public PopUp_Catalogue _catalogue ;

	public static bool _IsOpened
	{
		get { return _currentPopUp != null ; }
	}

	public static PopUp _CurrentPopUp
	{
		get { return _currentPopUp ; }
	}

	// ============================================================================ //
	public static void Initialize()
	{
		_instance = FindObjectOfType<PopUpController>() ;

		_instance._catalogue.Initialize( CloseCurrentPopUp ) ;
		_instance.Initialize_PopUps() ;
	}
	protected abstract void Initialize_PopUps() ;

	public static void Reset()
	{
		_currentPopUp = null ;
		_instance._texture_Cover.gameObject.SetActive( false ) ;
		_instance._catalogue.gameObject.SetActive( false ) ;

		_instance.Reset_Instance() ;
	}
	protected abstract void Reset_Instance() ;

	// ============================================================================ //
	public static void Open_Catalogue()
	{
		OpenPopUp( _instance._catalogue ) ;
	}

	/// <summary>
	/// The cover fades in over 0.3 seconds of real time; the popup takes touches once it is done.
	/// </summary>
	protected static void OpenPopUp( PopUp popUp )
	{
		Open( popUp ) ;

		popUp.SetColliderEnabled( false ) ;
		_instance.StopAllCoroutines() ;
		_instance.StartCoroutine( CoroutineUtil.RealTimeThread( 0.3f, ratio => {
			SetCoverAlpha( Mathf.Lerp( 0f, _endAlpha, ratio ) ) ;
		}, () => {
			SetCoverAlpha( _endAlpha ) ;
			popUp.SetColliderEnabled( true ) ;
		} ) ) ;
	}

	protected static void OpenPopUp_Immediately( PopUp popUp )
	{
		Open( popUp ) ;

		SetCoverAlpha( _endAlpha ) ;
		popUp.SetColliderEnabled( true ) ;
	}

	private static void Open( PopUp popUp )
	{
		_currentPopUp = popUp ;
		Time.timeScale = 0f ;
		AdController.Hide_BannerView() ;

		_instance._texture_Cover.gameObject.SetActive( true ) ;
		SetCoverAlpha( 0f ) ;

		popUp.gameObject.SetActive( true ) ;
		popUp.Refresh() ;
	}

	public static void CloseCurrentPopUp()
	{
		_instance.StopAllCoroutines() ;

		if ( _currentPopUp != null )
		{
			_currentPopUp.gameObject.SetActive( false ) ;
		}
		_currentPopUp = null ;
		_instance._texture_Cover.gameObject.SetActive( false ) ;

		Time.timeScale = 1f ;

		GUIController.Refresh( GUIController._currentState ) ;
	}

	private static void SetCoverAlpha( float alpha )
	{
		Color color = _instance._texture_Cover.color ;
		color.a = alpha ;
		_instance._texture_Cover.color = color ;
	}
}
