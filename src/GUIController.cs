/*
 * Shows and hides the shared menu buttons and score labels for one of four states, and keeps the
 * current score for the share message. Initialize finds the scene's GUIController and
 * PopUpController_Imp, wires each button to its action, colours the labels and then calls the
 * derived Initialize_Instance. Reset, Refresh and MoveNext each do their shared part and then call
 * the matching derived hook. Every static member works through the one instance found by
 * Initialize, so Initialize must run first.
 */
using UnityEngine;

/// <summary>
/// The menu buttons and labels over the game. Refresh shows what belongs to a state; the derived
/// class adds its own part through the _Instance hooks.
/// </summary>
public abstract class GUIController : MonoBehaviour
{
	public enum State
	{
		TOP,
		INGAME,
		TUTORIAL,
		GAMEOVER
	}

	private static GUIController _instance ;

	/// <summary>
	/// Set only by Refresh. Main reads it to decide when touches are recognized and what a tap
	/// does, and PopUpController refreshes with it on close.
	/// </summary>
	public static State _currentState { get ; private set ; }

	public MenuButton_HowToPlay _howToPlay ;
	public MenuButton_Achievement _achievement ;
	public MenuButton_Leaderboard _leaderboard ;
	public MenuButton_Pause _pause ;
	public UIButton _button_Catalogue ;
	public UIButton _button_Share ;

	public UILabel _label_Score ;
	public UILabel _label_Best ;

	/// <summary>
	/// The last score passed to UpdateScore, kept for the share message.
	/// </summary>
	private int _score ;

	// ============================================================================ //
	/// <summary>
	/// Needs a GUIController in the scene; PopUpController.Initialize must follow, since the buttons
	/// open its popups.
	/// </summary>
	public static void Initialize()
	{
		_instance = FindObjectOfType<GUIController>() ;
		PopUpController_Imp popUpController = FindObjectOfType<PopUpController_Imp>() ;

		// How-to-play and pause open popups through the scene's PopUpController_Imp; the catalogue
		// opens through the static PopUpController.
		_instance._howToPlay.Initialize( popUpController.Open_HowToPlay ) ;
		_instance._achievement.Initialize( GameCenter.Open_Achievement ) ;
		_instance._leaderboard.Initialize( GameCenter.Open_Leaderboard ) ;
		_instance._pause.Initialize( popUpController.Open_Pause ) ;

		// Clearing first keeps a second Initialize from adding a second handler.
		_instance._button_Catalogue.onClick.Clear() ;
		_instance._button_Catalogue.onClick.Add( new EventDelegate( PopUpController.Open_Catalogue ) ) ;
		_instance._button_Share.onClick.Clear() ;
		_instance._button_Share.onClick.Add( new EventDelegate( ButtonResponse_Share ) ) ;

		_instance._label_Score.color = ColorSet_Common._Color_TextWhite ;
		_instance._label_Best.color = ColorSet_Common._Color_TextOrange ;

		_instance.Initialize_Instance() ;
	}
	protected abstract void Initialize_Instance() ;

	public static void Reset()
	{
		UpdateScore( 0 ) ;
		UpdateBest( UserData._Score_Best ) ;

		_instance.Reset_Instance() ;
	}
	protected abstract void Reset_Instance() ;

	// ============================================================================ //
	/// <summary>
	/// The score is shown in a run and at its end, the best score on the title and at game over.
	/// </summary>
	public static void Refresh( State state )
	{
		// The state is stored first, so Refresh_Instance sees the new state.
		_currentState = state ;

		// TUTORIAL counts as play, so only the pause button and the score show. GAMEOVER shows
		// everything but pause, and TOP shows everything but pause, share and score.
		bool onTop = state == State.TOP ;
		bool onPlay = state == State.INGAME || state == State.TUTORIAL ;
		bool onGameOver = state == State.GAMEOVER ;

		_instance._howToPlay.gameObject.SetActive( onTop || onGameOver ) ;
		_instance._leaderboard.gameObject.SetActive( onTop || onGameOver ) ;
		_instance._achievement.gameObject.SetActive( onTop || onGameOver ) ;
		_instance._pause.gameObject.SetActive( onPlay ) ;
		_instance._button_Catalogue.gameObject.SetActive( onTop || onGameOver ) ;
		_instance._button_Share.gameObject.SetActive( onGameOver ) ;

		_instance._label_Score.gameObject.SetActive( onPlay || onGameOver ) ;
		_instance._label_Best.gameObject.SetActive( onTop || onGameOver ) ;

		_instance._howToPlay.Refresh() ;
		_instance._achievement.Refresh() ;
		_instance._leaderboard.Refresh() ;
		_instance._pause.Refresh() ;

		_instance.Refresh_Instance() ;
	}
	protected abstract void Refresh_Instance() ;

	public static void MoveNext()
	{
		_instance.MoveNext_Instance() ;
	}
	protected abstract void MoveNext_Instance() ;

	// score ==================================================================== //
	public static void UpdateScore( int score )
	{
		_instance._score = score ;
		_instance._label_Score.text = score.ToString() ;
	}

	public static void UpdateBest( int best )
	{
		// A best of 12 reads BEST 12.
		_instance._label_Best.text = "BEST " + best ;
	}

	private static void ButtonResponse_Share()
	{
		Share.ShareMessage( TextSet._ShareScore_Message_Front + " " + _instance._score + " " + TextSet._ShareScore_Message_Rear ) ;
	}
}
