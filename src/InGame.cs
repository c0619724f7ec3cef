/*
 * Abstract game controller whose public Initialize, Reset, StartGame, RestartGame, GameOver and
 * MoveNext do shared work and then call a matching abstract hook that subclasses implement. The
 * score lives in a ScoreData that Reset creates, so Reset must run before the score is read or
 * set. Each score change reports the new score and its difference to the callback given to
 * Initialize.
 */
using UnityEngine;

public abstract class InGame : MonoBehaviour
{
    public class ScoreData
    {
        public Wrapped_Int _currentScore;
        public bool _isNewRecord;

        public ScoreData()
        {
            _currentScore = new Wrapped_Int(10);
            _isNewRecord = false;
        }

        public void SetWrapped()
        {
            _currentScore.Reset();
        }
    }

    private ScoreData _data_Score;

    public CameraController _cameras;

    protected GameState _state;

#region Score
/// <summary>
/// Static, so it is shared by every instance; Reset clears it, so the mission call fires at most
/// once per run.
/// </summary>
private static bool _giftizCleared = false;
    public int _Score_Current
    {
        set {
            // Taken before the update, so the getter still returns the old value; going from 15 to
            // 18 gives 3.
            int difference = value - _Score_Current;
            _data_Score._currentScore.UpdateValue(value);
            
            // mission for GIFTIZ
            if (_Score_Current >= 20 && !_giftizCleared)
            {
                GiftizController.MissionComplete();
                _giftizCleared = true;
            }
			
			// Null until Initialize has stored a callback.
			if(_callback_ScoreChange != null)
			{
				_callback_ScoreChange(_Score_Current, difference);
			}
        }

        get
        {
            return _data_Score._currentScore._Value;
        }
    }
#endregion

    /// <summary>
    /// Reset runs as soon as a state is installed.
    /// </summary>
    protected void SetState(GameState state)
    {
        _state = state;
        _state.Reset();
    }

#region Controll
	private System.Action<int, int> _callback_ScoreChange;

    public void Initialize(System.Action<int, int> scoreChangeCallback)
    {
        _callback_ScoreChange = scoreChangeCallback;

        _cameras.Initialize();

        Initialize_Instance();
    }
    protected abstract void Initialize_Instance();

    public void Reset()
    {
        _data_Score = new ScoreData();
        _data_Score.SetWrapped();
		_giftizCleared = false;

        _cameras.Reset();

        Reset_Instance();
    }
    protected abstract void Reset_Instance();

    public void StartTutorial()
    {
        StartTutorial_Instance();
    }
    protected abstract void StartTutorial_Instance();

    public void StartGame()
    {
        StartGame_Instance();
    }
    protected abstract void StartGame_Instance();

    public void RestartGame()
    {
        Reset();
        StartGame();
    }

    public void GameOver()
    {
        GameOver_Instance();
    }
    protected abstract void GameOver_Instance();

    public void MoveNext()
    {
        if(_state != null)
        {
            _state.MoveNext();
        }
        MoveNext_Instance();
    }
    protected abstract void MoveNext_Instance();
#endregion

}
