/*
 * Runs one turn of play over the stage, the enemy set and the slicer. Shoot sends the slicer in a
 * straight line to a wall. When it arrives, the stage is cut, enemies are absorbed, and each
 * absorbed enemy adds one to _ballCount. While _ballCount stays above zero, the slicer makes
 * further moves that bounce off the last wall and kill enemies instead; when it reaches zero, the
 * turn-end callback gets the stage center and width. FixedMoveNext and MoveNext drive the three
 * parts each frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayManager : MonoBehaviour
{
    public Transform _transform;
    public Stage _stage;
    public EnemyGenerator _enemyGenerator;
    public Slicer _slicer;
    public List<CreateEffect> _sliceEndEffect_List = new List<CreateEffect>();

    Action _callback_Slice;
    Action<int> _callback_KillEnemy;
    Action _callback_PlayerDie;
    Action<Vector3, float> _callback_TurnEnd;

    /// <summary>
    /// Moves left in this turn: set to 1 for the shot, reduced by each finished move, and raised by
    /// each absorbed enemy.
    /// </summary>
    int _ballCount;
    /// <summary>
    /// Set when any move of the turn finishes and cleared only by SetNewTurn. Enemy contact
    /// therefore kills the player only until the first move of a turn lands.
    /// </summary>
    bool _onMoveEndFrame;

    public SlicerData _SlicerData;

    public bool _OnDirect
    {
        get { return _stage._OnDirect || _enemyGenerator._OnDirect || _sliceEndEffect_List.Count > 0 ? true : false; }
    }

    public void Initialize()
    {
        _stage.Initialize();
        _enemyGenerator.Initialize(Callback_EnemyCollision);
        _slicer.Initialize();
    }

    void Callback_EnemyCollision(Enemy enemy, Collider col)
    {
        // GetComponent looks on the colliding object itself, so only collisions with a Ball count.
        if (_slicer._IsOnMove && !_onMoveEndFrame && col.GetComponent<Ball>() != null)
        {
            _slicer.SetState_Dead(enemy);
            _stage.TurnOffGuide();

            if (_callback_PlayerDie != null) _callback_PlayerDie();
        }
    }

    public void Reset(PlayStatus status)
    {
        _SlicerData = status._SlicerData;
        _ballCount = 1;

        _stage.Reset(status._StageData);
        _enemyGenerator.Reset(status._EnemyData_List);

        // If the saved position matches none of the four cases, the slicer is not reset here.
        if (_SlicerData._PointPosition == SlicerPointPosition.RIGHT)
        {
            _slicer.Reset(_stage._point_Inner_Right);
        }
        else if (_SlicerData._PointPosition == SlicerPointPosition.TOP)
        {
            _slicer.Reset(_stage._point_Inner_Top);
        }
        else if (_SlicerData._PointPosition == SlicerPointPosition.LEFT)
        {
            _slicer.Reset(_stage._point_Inner_Left);
        }
        else if (_SlicerData._PointPosition == SlicerPointPosition.BOTTOM)
        {
            _slicer.Reset(_stage._point_Inner_Bottom);
        }

        ObjectPool.PutObjectList<CreateEffect>(_sliceEndEffect_List);
        _sliceEndEffect_List.Clear();

        // Tops the enemy count up to the turn number. With 3 saved enemies on turn 5, the loop
        // runs for i = 3 and 4 and spawns two. New enemies join the OnDirect list, not
        // _enemy_List, so the starting count is read only once.
        for (int i = _enemyGenerator._enemy_List.Count; i < InGame_Imp._CurrentTurn; i++)
        {
            CreateEnemy();
        }
    }

    public SlicerData GetSlicerData()
    {
        Point startPoint = _slicer._shootStartPoint;

        // Maps the current start point back to its side. A point that matches none of the four
        // keeps the previously stored side.
        if (startPoint == _stage._point_Inner_Right)
        {
            _SlicerData._PointPosition = SlicerPointPosition.RIGHT;
        }
        else if (startPoint == _stage._point_Inner_Top)
        {
            _SlicerData._PointPosition = SlicerPointPosition.TOP;
        }
        else if (startPoint == _stage._point_Inner_Left)
        {
            _SlicerData._PointPosition = SlicerPointPosition.LEFT;
        }
        else if (startPoint == _stage._point_Inner_Bottom)
        {
            _SlicerData._PointPosition = SlicerPointPosition.BOTTOM;
        }

        return _SlicerData;
    }

    void CreateEnemy()
    {
        Vector3 position = GetEmptyPosition();

        _enemyGenerator.CreateEnemy(position);
    }

    Vector3 GetEmptyPosition()
    {
        // Draws random stage positions until one is clear of enemies in play. After 10000 tries it
        // logs a warning and returns the last, still occupied, position.
        int checkCount = 1;
        Vector3 availablePosition = _stage.GetAvailablePosition();

        while (!_enemyGenerator.IsAvailablePosition(availablePosition))
        {
            availablePosition = _stage.GetAvailablePosition();
            checkCount++;

            if (checkCount > 10000)
            {
                Debug.LogWarning("Cannot find empty position");
                return availablePosition;
            }
        }

        return availablePosition;
    }

    public void SetNewTurn()
    {
        _ballCount = 1;
        _onMoveEndFrame = false;

        _slicer.SetState_Waiting();

        for (int i = _enemyGenerator._enemy_List.Count; i < InGame_Imp._CurrentTurn; i++)
        {
            CreateEnemy();
        }

        // Enemies are paused after the shot's absorb step and resume here for the new turn.
        _enemyGenerator.UnPauseEnemy();
    }

    public void DrawGuideLine(Vector3 touchPosition)
    {
        Vector3 startPosition = _slicer._shootStartPoint._transform.position;
        Vector3 direction = (touchPosition - startPosition).normalized;

        SliceInfo info = _stage.GetSliceInfo(_slicer, direction);

        _slicer.DrawGuideLine(info);
        _stage.DrawGuideTriangle(_slicer, info);
    }

    public bool Shoot(Vector3 touchPosition, Action sliceCallback, Action<int> killEnemyCallback, Action playerDieCallback, Action<Vector3, float> turnEndCallback)
    {
        _callback_Slice = sliceCallback;
        _callback_KillEnemy = killEnemyCallback;
        _callback_PlayerDie = playerDieCallback;
        _callback_TurnEnd = turnEndCallback;

        Vector3 direction = (touchPosition - _slicer._shootStartPoint._transform.position).normalized;

        // When the direction hits no wall, nothing moves and false is returned; the callbacks
        // above are still stored.
        if (NormalMoveSlicer(direction))
        {
            DrawGuideLine(touchPosition);
            _slicer.SetState_NormalMove();
            return true;
        }
        return false;
    }

    bool NormalMoveSlicer(Vector3 dir)
    {
        SliceInfo info = _stage.GetSliceInfo(_slicer, dir);

        if (info._TargetWall != null)
        {
            _slicer.Move(info, 0, null, Callback_NormalMoveEnd);
            return true;
        }
        return false;
    }

    void Callback_NormalMoveEnd()
    {
        // Order matters. The stage is cut first, so the result supplies the new start point and
        // the triangle that AbsorbEnemy tests. The dead list that AbsorbEnemy fills is then
        // animated by DirectAbsorbEnemy toward the slicer head.
        _onMoveEndFrame = true;
        SoundPlayer_Imp.Play_Success(1f);

        SliceResult result = _stage.Slice(_slicer);
        _slicer.SetNewStartPoint(result._NewStartPoint);
        _enemyGenerator.AbsorbEnemy(result._Triangle);

        CreateEffect newEffect = ObjectPool.GetObject<CreateEffect>(_transform);
        newEffect.Initialize(true);
        newEffect.SetRadius(InGame_Imp._BallRadius);
        newEffect._transform.position = result._NewStartPoint._transform.position;
        newEffect.Direct(null, Callback_SliceEffectEnd);
        newEffect.gameObject.SetActive(true);
        _sliceEndEffect_List.Add(newEffect);

        if (_callback_Slice != null) _callback_Slice();
        // The shot's single ball is spent here, leaving 0 until the absorb count is added.
        _ballCount--;

        _slicer.RemoveBall();
        _stage.DirectSlice();
        _enemyGenerator.DirectAbsorbEnemy(_slicer._Head._transform.position, Callback_NormalMoveEnemyKillEnd);
    }

    void Callback_NormalMoveEnemyKillEnd(int count)
    {
        // Each absorbed enemy becomes a move. Absorbing 3 makes _ballCount 0 + 3 = 3, giving three
        // bounce moves, while absorbing none ends the turn. When nothing was absorbed, this call
        // arrives synchronously from DirectAbsorbEnemy.
        _ballCount += count;
        if (_callback_KillEnemy != null) _callback_KillEnemy(count);

        _enemyGenerator.PauseEnemy();

        if (_ballCount > 0)
        {
            DoSpecialMove();
        }
        else
        {
            TurnEnd();
        }
    }

    void DoSpecialMove()
    {
        _slicer.SetState_SpecialMove();
        // Bounces the last slice direction off the wall it hit. If that finds no wall, a direction
        // from the stage edge at the new start point is tried, and if both fail the turn ends.
        Vector3 direction = Vector3.Reflect(_slicer._sliceDir, _slicer._TargetWall._Normal);

        if (!SpecialMoveSlicer(direction))
        {
            direction = _stage.GetDirectionOnEdge(_slicer._shootStartPoint);

            if (!SpecialMoveSlicer(direction))
            {
                Debug.LogWarning("Cannot find target wall");
                TurnEnd();
            }
        }
    }

    bool SpecialMoveSlicer(Vector3 dir)
    {
        SliceInfo info = _stage.GetSliceInfo(_slicer, dir);

        if(info._TargetWall != null)
        {
            _slicer.Move(info, 6, null, Callback_SpecialMoveEnd);
            return true;
        }
        return false;
    }

    void Callback_SpecialMoveEnd()
    {
        _onMoveEndFrame = true;
        SoundPlayer_Imp.Play_Success(1f);

        SliceResult result = _stage.Slice(_slicer);
        _slicer.SetNewStartPoint(result._NewStartPoint);
        // Kills add to the dead list without animation. Across several bounce moves the victims
        // pile up and are animated together once _ballCount reaches 0.
        _enemyGenerator.KillEnemy(result._Triangle);

        CreateEffect newEffect = ObjectPool.GetObject<CreateEffect>(_transform);
        newEffect.Initialize(true);
        newEffect.SetRadius(InGame_Imp._BallRadius);
        newEffect._transform.position = result._NewStartPoint._transform.position;
        newEffect.Direct(null, Callback_SliceEffectEnd);
        newEffect.gameObject.SetActive(true);
        _sliceEndEffect_List.Add(newEffect);

        if (_callback_Slice != null) _callback_Slice();
        _ballCount--;

        _slicer.RemoveBall();

        // With _ballCount 3, the slicer makes three bounce moves back to back, counting down 2, 1,
        // 0 before the stage effect and kill animation run.
        if (_ballCount > 0)
        {
            DoSpecialMove();
        }
        else
        {
            _stage.DirectSlice();
            _enemyGenerator.DirectKillEnemy(_slicer._Head._transform.position, Callback_SpecialMoveEnemyKillEnd);
        }
    }

    void Callback_SpecialMoveEnemyKillEnd(int count)
    {
        // Killed enemies are reported but, unlike absorbed ones, do not add to _ballCount.
        if (_callback_KillEnemy != null) _callback_KillEnemy(count);

        if (_ballCount > 0)
        {
            DoSpecialMove();
        }
        else
        {
            TurnEnd();
        }
    }

    void TurnEnd()
    {
        if (_callback_TurnEnd != null) _callback_TurnEnd(_stage._Center, _stage._Width);
    }

    void Callback_SliceEffectEnd(CreateEffect effect)
    {
        _sliceEndEffect_List.Remove(effect);
        ObjectPool.PutObject<CreateEffect>(effect.gameObject);
    }

    public void RestoreView(float scaleRatio, Vector3 centerVector, Action endCallback)
    {
        // The slicer view is restored now and again when the stage invokes
        // Callback_KeepPointDistance. Ball radii are then refreshed for both the slicer and the
        // enemies.
        _stage.RestoreView(scaleRatio, centerVector, Callback_KeepPointDistance, endCallback);
        _enemyGenerator.RestoreView(scaleRatio, centerVector);
        _slicer.RestoreView();
        RefreshBallRadius();
    }

    void Callback_KeepPointDistance()
    {
        _slicer.RestoreView();
    }

    public void RefreshBallRadius()
    {
        _slicer.RefreshRadius();
        _enemyGenerator.RefreshEnemyRadius();
    }

    public void FixedMoveNext()
    {
        _stage.FixedMoveNext();
        _enemyGenerator.FixedMoveNext();
        _slicer.FixedMoveNext();
    }

    public void MoveNext()
    {
        _stage.MoveNext();
        _enemyGenerator.MoveNext();
        _slicer.MoveNext();

        for (int i = 0; i < _sliceEndEffect_List.Count; i++)
        {
            _sliceEndEffect_List[i].MoveNext();
        }
    }
}
