using UnityEngine;

/// <summary>
/// The start of the game: Awake sets every part up, then continues a saved run, starts the
/// tutorial on first launch, or shows the title. Update steps the game and the GUI each frame.
/// </summary>
public class Main : MonoBehaviour
{
    private static Main _instance;

    public InGame_Imp _inGame;

    void Awake()
    {
        _instance = this;

        // AppConfig comes first: the save paths and the package name are read from it.
        AppConfig.Initialize();
        UserData.Load();

        // ColorSet before the materials and the GUI, which take their colours from it.
        ColorSet.Initialize();
        TextSet.Initialize(Application.systemLanguage);
        FontHolder.Initialize(Application.systemLanguage);
        MaterialHolder.Initialize();
        CurveHolder.Initialize();

        // The GUI pool sets the font on its label prefab, so FontHolder must be ready.
        ObjectPool.Initialize();
        ObjectPool_GUI.Initialize();

        // Must run while the interstitial panel is still active; it hides the panel.
        DebugInterstitial.Initialize();
        SoundPlayer.Initialize();

        ParseController.Initialize();
        AppCatalogue.Initialize();
        AppCatalogue.LoadCatalogue();
        GiftizController.Initialize();
        GiftizController.LoadStatus();
        GiftizController.SetActivate();

        GameCenter.Initialize();
        GameCenter.LogIn();
        Share.Initialize();
        AdController.Initialize();

        _inGame.Initialize(Callback_ScoreChange);

        // The GUI is set up before the game is reset, since the ready state writes to it.
        GUIController.Initialize();
        PopUpController.Initialize();

        _inGame.Reset();
        GUIController.Reset();
        PopUpController.Reset();

        if (UserData._PlayStatus != null)
        {
            _inGame.Continue(UserData._PlayStatus);
            GUIController.Refresh(GUIController.State.INGAME);
        }
        else if (!UserData._IsTutorialCleared)
        {
            _inGame.StartTutorial();
            GUIController.Refresh(GUIController.State.TUTORIAL);
            GUIController_Imp.OpenHowToPlay();
        }
        else
        {
            GUIController.Refresh(GUIController.State.TOP);
            TouchInputRecognizer._AnnounceTouch_End = Callback_Tap;
        }
    }

    private void Callback_ScoreChange(int score, int difference)
    {
        GUIController.UpdateScore(score);
    }

    /// <summary>
    /// A tap on the title starts a game; a tap after game over starts a new one.
    /// </summary>
    private static void Callback_Tap(Swipe swipe)
    {
        TouchInputRecognizer._AnnounceTouch_End = null;

        if (GUIController._currentState == GUIController.State.TOP)
        {
            _instance._inGame.StartGame();
        }
        else
        {
            _instance._inGame.RestartGame();
        }

        GUIController.Refresh(GUIController.State.INGAME);
    }

    /// <summary>
    /// While a popup is open the game takes no input and stands still.
    /// </summary>
    void Update()
    {
        if (!PopUpController._IsOpened)
        {
            if (GUIController._currentState == GUIController.State.TOP || GUIController._currentState == GUIController.State.GAMEOVER)
            {
                TouchInputRecognizer.Recognize();
            }

            _inGame.MoveNext();
        }

        GUIController.MoveNext();
    }

    /// <summary>
    /// The run is over: the best score is kept, the finished run is not continued, the score is
    /// posted and the interstitial shown.
    /// </summary>
    public static void GameOver()
    {
        int score = _instance._inGame._Score_Current;

        if (score > UserData._Score_Best)
        {
            UserData._Score_Best = score;
        }
        UserData._PlayStatus = null;

        GameCenter.Post_HighScore(score);

        GUIController.UpdateScore(score);
        GUIController.UpdateBest(UserData._Score_Best);
        GUIController.Refresh(GUIController.State.GAMEOVER);

        AdController.Show_Interstitial();

        TouchInputRecognizer._AnnounceTouch_End = Callback_Tap;
    }
}
