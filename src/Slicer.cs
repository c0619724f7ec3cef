/*
 * Drives a chain of pooled balls shot from a start point toward a wall contact point, along with
 * the move line, the guide line and the break pieces drawn around the shot. Move gives each ball a
 * move thread and creates enumerators that are stepped by hand: FixedMoveNext steps the ball
 * movement, and MoveNext steps the line and the break fade. The SetState_ methods switch which
 * balls, colliders and lines are shown. SetState_Dead shatters the line into flying pieces that
 * Thread_Break fades and returns to the pool. Initialize must run before the static _SpeedRatio is
 * read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Slicer : MonoBehaviour
{
    private static Slicer _instance;

    public Transform _transform;

    public ControlGuideLine _guideLine;
    public MoveLine _moveLine;

    public Point _shootStartPoint;
    /// <summary>
    /// Index 0 is the head. The other balls are shown in the special-move state and hidden by the
    /// waiting and dead states.
    /// </summary>
    public List<Ball> _ball_List = new List<Ball>();
    public SliceInfo _sliceInfo;
    /// <summary>
    /// Unit vector from the start point to the contact point, set by Move.
    /// </summary>
    public Vector3 _sliceDir;

    public Ball _Head
    {
        get
        {
            return (_ball_List.Count > 0)
                    ? _ball_List[0]
                    : null
                    ;
        }
    }

    public Wall _TargetWall
    {
        get
        {
            return _sliceInfo._TargetWall;
        }
    }

    public float _speedRatio;
    /// <summary>
    /// Thread_Move adds this to _speedRatio after every moving step; each state method sets its own
    /// value.
    /// </summary>
    public float _acclerationRatio;

    private List<BreakEffect> _breakEffect_List = new List<BreakEffect>();

    public static float _SpeedRatio
    {
        get
        {
            return _instance._speedRatio;
        }
    }

    private IEnumerator _thread_Move;
    private IEnumerator _thread_Break;
    private IEnumerator _thread_SliceLine;

    /// <summary>
    /// True from Move until FixedMoveNext finds the move enumerator finished, or until Reset or
    /// SetState_Dead clears it.
    /// </summary>
    public bool _IsOnMove
    {
        get
        {
            return (_thread_Move == null) ? false : true;
        }
    }

    public void Initialize()
    {
        _instance = this;

        _guideLine.Initialize();
        _guideLine.DeActivate();

        _moveLine.Initialize();
        _moveLine.gameObject.SetActive(false);
    }

    public void AddBall()
    {
        Ball ball = ObjectPool.GetObject<Ball>(_transform);
        ball.Initialize();

        ball.SetRadius(InGame_Imp._BallRadius);
        ball._transform.localPosition = _shootStartPoint._transform.localPosition;
        ball.gameObject.SetActive(true);

        _ball_List.Add(ball);
    }

    /// <summary>
    /// Removes the last ball unless that ball is the head, so a one-ball chain stays as it is; the
    /// list must not be empty.
    /// </summary>
    public void RemoveBall()
    {
        Ball ball = _ball_List[_ball_List.Count - 1];
        if (ball != _Head)
        {
            _ball_List.Remove(ball);
            ObjectPool.PutObject<Ball>(ball.gameObject);
        }
    }

    /// <summary>
    /// Clears the break pieces, all three enumerators and every ball, then builds a one-ball chain
    /// at the given point in the waiting state.
    /// </summary>
    public void Reset(Point point)
    {
        _speedRatio = 1f;
        _acclerationRatio = 0.1f;

        ObjectPool.PutObjectList<BreakEffect>(_breakEffect_List);
        _breakEffect_List.Clear();

        _thread_Move = null;
        _thread_Break = null;
        _thread_SliceLine = null;

        // Must be set before AddBall, which places the new ball at this point's local position.
        _shootStartPoint = point;
        ObjectPool.PutObjectList<Ball>(_ball_List);
        _ball_List.Clear();
        AddBall();
        _moveLine.gameObject.SetActive(false);

        SetState_Waiting();
    }

    public void SetState_Waiting()
    {
        _speedRatio = 1f;
        _acclerationRatio = 0.1f;

        // All balls are hidden first and only the head is shown again, so it alone is visible
        // while waiting.
        for (int i = 0; i < _ball_List.Count; i++)
        {
            _ball_List[i].gameObject.SetActive(false);
            _ball_List[i]._collider.enabled = false;
        }

        if (_Head != null)
        {
            _Head.gameObject.SetActive(true);
            _Head._collider.enabled = false;
        }

        _moveLine._collider.enabled = false;
        _moveLine.gameObject.SetActive(false);
        _guideLine.DeActivate();
    }

    /// <summary>
    /// Only this state gives live colliders to the head and the move line.
    /// </summary>
    public void SetState_NormalMove()
    {
        _speedRatio = 1f;
        _acclerationRatio = 0.05f;

        if (_Head != null)
        {
            _Head.gameObject.SetActive(true);
            _Head._collider.enabled = true;
        }

        _moveLine._collider.enabled = true;
        _moveLine.gameObject.SetActive(true);
        _guideLine.Activate();
    }

    public void SetState_SpecialMove()
    {
        // The speed ratio is not reset here, so switching mid-move keeps the current speed and
        // then speeds up faster.
        _acclerationRatio = 0.3f;

        for (int i = 0; i < _ball_List.Count; i++)
        {
            _ball_List[i].gameObject.SetActive(true);
            _ball_List[i]._collider.enabled = false;
        }

        if (_Head != null)
        {
            _Head.gameObject.SetActive(true);
            _Head._collider.enabled = false;
        }

        _moveLine._collider.enabled = false;
        _moveLine.gameObject.SetActive(true);
        _guideLine.DeActivate();
    }

    /// <summary>
    /// Needs a head ball and a start point, because it reads the head's position after hiding it.
    /// </summary>
    public void SetState_Dead(Enemy enemy)
    {
        // Dropping the move enumerator also ends Thread_SliceLine on its next step, since that
        // loop runs only while _thread_Move is set.
        _thread_Move = null;

        for (int i = 0; i < _ball_List.Count; i++)
        {
            _ball_List[i].gameObject.SetActive(false);
            _ball_List[i]._collider.enabled = false;
            _ball_List[i].ClearThread();
        }

        if (_Head != null)
        {
            _Head.gameObject.SetActive(false);
            _Head._collider.enabled = false;
        }

        _moveLine.gameObject.SetActive(false);
        _guideLine.DeActivate();

        Vector3 direction = _Head._transform.position - _shootStartPoint._transform.position;
        Vector3 unitDirection = direction.normalized;

        float angle = Calculator.XYMeter2Angle(direction);

        Vector3 enemyForceDirection = enemy._rigidbody.velocity.normalized;

        float distance = direction.magnitude;
        float lineWidth = InGame_Imp._MoveLineWidth;
        float breakEffectLength = lineWidth * 2f;

        // The line is cut into pieces twice the line width long. E.g. width 0.1 and distance 1.05
        // give 5 pieces, centred 0.1, 0.3 … 0.9 from the start, and a remainder of 0.05.
        int breakEffectNum = (int)(distance / breakEffectLength);
        float surplusLength = distance % breakEffectLength;

        float forceMin = 0.4f;
        float forceMax = 0.8f;
        float forceValue = 1f;
        Vector3 flyingDirection = Vector3.zero;

        Vector3 effectScale = Vector3.right * lineWidth + Vector3.up * breakEffectLength + Vector3.forward;
        BreakEffect breakEffect = null;

        for (int i = 0; i < breakEffectNum; i++)
        {
            breakEffect = ObjectPool.GetObject<BreakEffect>(_transform);
            breakEffect.Initialize();
            breakEffect._transform.position = _shootStartPoint._transform.position + unitDirection * breakEffectLength * (0.5f + i);
            breakEffect._transform.eulerAngles = Vector3.forward * (angle + 90f);
            breakEffect.SetScale(effectScale);
            breakEffect.gameObject.SetActive(true);

            forceValue = Mathf.Lerp(forceMin, forceMax, Random.value);
            // Each piece flies along the enemy's velocity direction plus the direction away from
            // the enemy, renormalised, with a random strength from 0.4 to 0.8.
            flyingDirection = (enemyForceDirection + (breakEffect._transform.position - enemy._transform.position).normalized).normalized;
            breakEffect.AddForce(flyingDirection * forceValue);
            _breakEffect_List.Add(breakEffect);
        }

        // last
        breakEffect = ObjectPool.GetObject<BreakEffect>(_transform);
        breakEffect.Initialize();
        // The remainder piece fills the gap between the last full piece and the head; in the
        // example it is 0.05 long and centred 0.025 behind the head.
        breakEffect._transform.position = _Head._transform.position - unitDirection * surplusLength * 0.5f;
        breakEffect._transform.eulerAngles = Vector3.forward * (angle + 90f);
        breakEffect.SetScale(Vector3.right * lineWidth + Vector3.up * surplusLength + Vector3.forward);
        breakEffect.gameObject.SetActive(true);

        forceValue = Mathf.Lerp(forceMin, forceMax, Random.value);
        flyingDirection = (enemyForceDirection + (breakEffect._transform.position - enemy._transform.position).normalized).normalized;
        breakEffect.AddForce(flyingDirection * forceValue);
        _breakEffect_List.Add(breakEffect);

        effectScale = Vector3.right * lineWidth * 2f + Vector3.up * lineWidth * 2f + Vector3.forward;

        // Eighteen steps of 20 make a full turn: a ring of square pieces, each twice the line
        // width, burst from the head along the ring angle.
        for (int i = 0; i < 18; i++)
        {
            angle = 20 * i;
            breakEffect = ObjectPool.GetObject<BreakEffect>(_transform);
            breakEffect.Initialize();
            breakEffect._transform.position = _Head._transform.position;
            breakEffect._transform.eulerAngles = Vector3.forward * (angle + 90f);
            breakEffect.SetScale(effectScale);
            breakEffect.gameObject.SetActive(true);

            forceValue = Mathf.Lerp(forceMin, forceMax, Random.value);
            flyingDirection = Calculator.Vector2To3(Calculator.Vector2XYForce((angle + 90f), forceValue));
            breakEffect.AddForce(flyingDirection);
            _breakEffect_List.Add(breakEffect);
        }

        // put ball to start position
        _Head._transform.position = _shootStartPoint._transform.position;

        // The pieces fade out over a second and go back to the pool.
        _thread_Break = Thread_Break();
    }

    /// <summary>
    /// Fades every piece from the player colour to fully transparent over one second, counted with
    /// Time.deltaTime, then returns the pieces to the pool. The ratio is taken before time
    /// advances, so the last frame drawn is still short of a full fade.
    /// </summary>
    private IEnumerator Thread_Break()
    {
        Color startColor = ColorSet._Color_Player;
        Color endColor = startColor;
        endColor.a = 0f;

        float elapsedTime = 0f;
        float duration = 1f;
        float lerpRatio = 0f;

        while (elapsedTime < duration)
        {
            lerpRatio = elapsedTime / duration;

            for (int i = 0; i < _breakEffect_List.Count; i++)
            {
                _breakEffect_List[i]._renderer_Model.material.color = Color.Lerp(startColor, endColor, lerpRatio);
            }

            yield return 0;

            elapsedTime += Time.deltaTime;
        }

        ObjectPool.PutObjectList<BreakEffect>(_breakEffect_List);
        _breakEffect_List.Clear();
    }

    /// <summary>
    /// The guide is shown from the head to the contact point only when the slice hits a wall;
    /// otherwise it is hidden.
    /// </summary>
    public void DrawGuideLine(SliceInfo sliceInfo)
    {
        if (sliceInfo._TargetWall != null)
        {
            _guideLine.Activate();
            _guideLine.SetShootInfo(_Head._transform.position, sliceInfo._ContactPoint);
        }
        else
        {
            _guideLine.DeActivate();
        }
    }

    public void SetNewStartPoint(Point point)
    {
        _shootStartPoint = point;
    }

    public void Move(SliceInfo sliceInfo, int startDelayFrame, System.Action headEndCallback, System.Action tailEndCallback)
    {
        _sliceInfo = sliceInfo;
        _sliceDir = (_sliceInfo._ContactPoint - _shootStartPoint._transform.position).normalized;

        for (int i = 0; i < _ball_List.Count; i++)
        {
            // Each following ball starts four frames later than the one before it, trailing the
            // head; the head calls headEndCallback when it reaches the target.
            _ball_List[i].AddMoveThread(sliceInfo._ContactPoint, i * InGame_Imp._BallMoveFrameGap, i == 0 ? headEndCallback : null);
        }

        _thread_Move = Thread_Move(startDelayFrame, headEndCallback, tailEndCallback);
        // The move line starts at zero length on the head and grows as Thread_SliceLine follows
        // the head.
        _moveLine.SetLine(_Head._transform.position, _Head._transform.position);
        _thread_SliceLine = Thread_SliceLine(_Head._transform.position, sliceInfo._ContactPoint);
    }

    /// <summary>
    /// Each yield is one FixedMoveNext call. The enumerator first waits startDelayFrame calls (none
    /// if that is zero or less), then steps every ball once per call and raises _speedRatio after
    /// each step; e.g. 0.05 per step gives 1.5 after ten steps.
    /// </summary>
    private IEnumerator Thread_Move(int startDelayFrame, System.Action headEndCallback, System.Action tailEndCallback)
    {
        bool onMoving = true;

        while (startDelayFrame > 0)
        {
            yield return 0;

            startDelayFrame--;
        }

        // Loops until no ball reports moving, then calls the tail callback; the head callback is
        // called by the head ball itself.
        while (onMoving)
        {
            onMoving = false;
            for (int i = 0; i < _ball_List.Count; i++)
            {
                _ball_List[i].FixedMoveNext();

                if (_ball_List[i]._OnMoving)
                {
                    onMoving = true;
                }
            }

            yield return 0;

            _speedRatio += _acclerationRatio;
        }

        // Runs once, after a pass in which no ball was moving; the final yield makes the
        // enumerator end on the next call.
        if (tailEndCallback != null)
        {
            tailEndCallback();
        }

        yield return 0;
    }

    /// <summary>
    /// Keeps the move line stretched from the shot's start to the head while the move enumerator
    /// exists. Once that is cleared, it hides the line and the guide, leaving the guide aimed from
    /// the head to the target.
    /// </summary>
    private IEnumerator Thread_SliceLine(Vector3 startPosition, Vector3 targetPosition)
    {
        _moveLine.SetLine(startPosition, _Head._transform.position);

        while (_thread_Move != null)
        {
            _guideLine.SetShootInfo(startPosition, targetPosition);
            _moveLine.SetLine(startPosition, _Head._transform.position);

            yield return 0;
        }

        _moveLine.SetLine(startPosition, _Head._transform.position);
        _moveLine.gameObject.SetActive(false);

        _guideLine.SetShootInfo(_Head._transform.position, targetPosition);
        _guideLine.DeActivate();
    }

    /// <summary>
    /// Reapplies the current global ball radius and line width to the existing balls and the move
    /// line.
    /// </summary>
    public void RefreshRadius()
    {
        for (int i = 0; i < _ball_List.Count; i++)
        {
            _ball_List[i].SetRadius(InGame_Imp._BallRadius);
        }

        _moveLine.SetWidth(InGame_Imp._MoveLineWidth);
    }

    /// <summary>
    /// Puts every ball back at the start point's world position, leaving its visibility and move
    /// state as they are.
    /// </summary>
    public void RestoreView()
    {
        for (int i = 0; i < _ball_List.Count; i++)
        {
            _ball_List[i]._transform.position = _shootStartPoint._transform.position;
        }
    }

    /// <summary>
    /// Steps the move enumerator once per call and drops it when it ends; the frame counts in
    /// Thread_Move are counts of these calls.
    /// </summary>
    public void FixedMoveNext()
    {
        if (_thread_Move != null)
        {
            if (!_thread_Move.MoveNext())
            {
                _thread_Move = null;
            }
        }
    }

    /// <summary>
    /// Steps the line and break enumerators once each, dropping each one when it ends.
    /// </summary>
    public void MoveNext()
    {       
        if (_thread_SliceLine != null)
        {
            if (!_thread_SliceLine.MoveNext())
            {
                _thread_SliceLine = null;
            }
        }

        if (_thread_Break != null)
        {
            if (!_thread_Break.MoveNext())
            {
                _thread_Break = null;
            }
        }
    }
}
