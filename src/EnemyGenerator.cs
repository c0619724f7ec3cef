/*
 * Keeps pooled enemies in three lists and passes them along: _enemy_List for enemies in normal
 * play, _enemy_Dead_List for enemies picked by AbsorbEnemy or KillEnemy, and _enemy_OnDirect_List
 * for enemies being spawned or animated. FixedMoveNext drives an endless loop that holds each
 * active non-kinematic enemy at its set speed. MoveNext drives the absorb or kill animation, spawn
 * animations and spawn effects. A pick call must come before its matching Direct call, which
 * empties the dead list into the animation and reports the count through its callback when done.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EnemyGenerator : MonoBehaviour
{
    public Transform _transform;

    /// <summary>
    /// Enemies in normal play. Only these are moved, paused, sped up, resized, shifted by
    /// RestoreView and checked by IsAvailablePosition.
    /// </summary>
    public List<Enemy> _enemy_List = new List<Enemy>();
    /// <summary>
    /// Enemies removed from play by AbsorbEnemy or KillEnemy and not yet animated. The next
    /// DirectAbsorbEnemy or DirectKillEnemy takes all of them.
    /// </summary>
    public List<Enemy> _enemy_Dead_List = new List<Enemy>();
    /// <summary>
    /// Enemies still spawning plus those in the running absorb or kill animation. Each one gets its
    /// own MoveNext every frame, and any entry here keeps _OnDirect true.
    /// </summary>
    public List<Enemy> _enemy_OnDirect_List = new List<Enemy>();

    /// <summary>
    /// Endless speed loop, advanced by FixedMoveNext and rebuilt by Reset.
    /// </summary>
    IEnumerator _thread_EnemyMove;
    /// <summary>
    /// Absorb or kill animation, advanced by MoveNext; null when none is running.
    /// </summary>
    IEnumerator _thread_Direct;
    Action<Enemy, Collider> _callback_EnemyCollision;

    public List<CreateEffect> _createEffect_List = new List<CreateEffect>();

    /// <summary>
    /// Absorb and kill animation lengths in seconds, measured against summed Time.deltaTime.
    /// </summary>
    float _duration_Absorb;
    float _duration_Kill;

    public bool _OnDirect
    {
        get { return _thread_Direct != null || _enemy_OnDirect_List.Count > 0 ? true : false; }
    }

    /// <summary>
    /// Must run before any absorb or kill animation. The durations stay 0 until set here, and a
    /// zero duration ends the animation loop without a single step.
    /// </summary>
    public void Initialize(Action<Enemy, Collider> enemyCollisionCallback)
    {
        _duration_Absorb = 0.6f;
        _duration_Kill = 0.6f;

        _callback_EnemyCollision = enemyCollisionCallback;
    }

    public void Reset(List<EnemyData> dataList)
    {
        // Every enemy and spawn effect in any list goes back to the pool before the saved enemies
        // are rebuilt at unit scale with their saved positions and velocities.
        ObjectPool.PutObjectList<Enemy>(_enemy_List);
        _enemy_List.Clear();
        ObjectPool.PutObjectList<Enemy>(_enemy_Dead_List);
        _enemy_Dead_List.Clear();
        ObjectPool.PutObjectList<Enemy>(_enemy_OnDirect_List);
        _enemy_OnDirect_List.Clear();

        ObjectPool.PutObjectList<CreateEffect>(_createEffect_List);
        _createEffect_List.Clear();

        for (int i = 0; i < dataList.Count; i++)
        {
            Enemy enemy = ObjectPool.GetObject<Enemy>(_transform);
            enemy.Initialize(dataList[i], Callback_EnemyCollision);
            enemy.SetRadius(InGame_Imp._BallRadius);
            enemy._transform.localScale = Vector3.one;
            enemy._transform.position = dataList[i]._Position;
            enemy.Move(dataList[i]._Velocity);
            enemy.gameObject.SetActive(true);
            _enemy_List.Add(enemy);
        }

        // A fresh speed loop replaces the old one, and any running animation is dropped, so its
        // end callback never fires.
        _thread_EnemyMove = Thread_EnemyMove();
        _thread_Direct = null;
    }

    IEnumerator Thread_EnemyMove()
    {
        while (true)
        {
            for (int i = 0; i < _enemy_List.Count; i++)
            {
                Enemy enemy = _enemy_List[i];

                // Renormalizes the velocity each physics step, so bounces change direction but not
                // speed. With _EnemySpeedPerFrame 0.05 and _speedRatio 1, the magnitude is 0.05 ×
                // 60 = 3. Kinematic enemies are skipped, and a zero velocity stays zero because a
                // normalized zero vector is zero.
                if (!enemy._rigidbody.isKinematic) enemy._rigidbody.velocity = enemy._rigidbody.velocity.normalized * InGame_Imp._EnemySpeedPerFrame * 60f * enemy._speedRatio;
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Snapshots enemies for saving. Spawning enemies have no reliable velocity yet, so they are
    /// saved with a random direction at base speed and no speed ratio.
    /// </summary>
    public List<EnemyData> GetEnemyDataList()
    {
        List<EnemyData> newEnemyDataList = new List<EnemyData>();

        for (int i = 0; i < _enemy_List.Count; i++)
        {
            Enemy enemy = _enemy_List[i];
            EnemyData enemyData = enemy._Data;

            enemyData._Position = enemy._transform.position;
            enemyData._Velocity = enemy._rigidbody.velocity;
            enemyData._SpeedRatio = enemy._speedRatio;

            newEnemyDataList.Add(enemyData);
        }

        // The OnDirect list also holds enemies being absorbed or killed. Those have moved, so Move
        // has cleared isTrigger, and they are left out like the dead ones.
        for (int i = 0; i < _enemy_OnDirect_List.Count; i++)
        {
            Enemy enemy = _enemy_OnDirect_List[i];
            if (!enemy._collider.isTrigger) continue;
            EnemyData enemyData = enemy._Data;

            enemyData._Position = enemy._transform.position;

            float angle = UnityEngine.Random.value * 360f;
            Vector3 newVelocity = Calculator.Vector2XYForce(angle, 1f);

            enemyData._Velocity = newVelocity * InGame_Imp._EnemySpeedPerFrame * 60f;
            newEnemyDataList.Add(enemyData);
        }

        return newEnemyDataList;
    }

    public void CreateEnemy(Vector3 position)
    {
        Enemy newEnemy = ObjectPool.GetObject<Enemy>(_transform);
        newEnemy.Initialize(new EnemyData(), Callback_EnemyCollision);
        newEnemy.SetRadius(InGame_Imp._BallRadius);
        // Starts at zero scale in the OnDirect list. DirectCreate reports back through
        // Callback_Create, which moves the enemy into play.
        newEnemy._transform.localScale = Vector3.zero;
        newEnemy._transform.position = position;
        newEnemy.gameObject.SetActive(true);
        newEnemy.DirectCreate(Callback_Create);
        _enemy_OnDirect_List.Add(newEnemy);

        CreateEffect newEffect = ObjectPool.GetObject<CreateEffect>(_transform);
        newEffect.Initialize(false);
        newEffect.SetRadius(InGame_Imp._BallRadius);
        newEffect._transform.position = position;
        newEffect.gameObject.SetActive(true);
        // The effect is given the new enemy's transform and returns itself to the pool through
        // Callback_EffectEnd.
        newEffect.Direct(newEnemy._transform, Callback_EffectEnd);
        _createEffect_List.Add(newEffect);
    }

    void Callback_Create(Enemy enemy)
    {
        _enemy_OnDirect_List.Remove(enemy);
        _enemy_List.Add(enemy);

        float angle = UnityEngine.Random.value * 360f;
        Vector3 direction = Calculator.Vector2XYForce(angle, 1f);
        // A spawned enemy leaves in a random direction at base speed, which the speed loop then
        // holds at base speed times its _speedRatio.
        enemy.Move(direction * InGame_Imp._EnemySpeedPerFrame * 60f);
    }

    void Callback_EffectEnd(CreateEffect effect)
    {
        _createEffect_List.Remove(effect);
        ObjectPool.PutObject<CreateEffect>(effect.gameObject);
    }

    void Callback_EnemyCollision(Enemy enemy, Collider col)
    {
        if (_callback_EnemyCollision != null) _callback_EnemyCollision(enemy, col);
    }

    public void PauseEnemy()
    {
        for (int i = 0; i < _enemy_List.Count; i++)
        {
            _enemy_List[i].Pause();
        }
    }

    public void UnPauseEnemy()
    {
        for (int i = 0; i < _enemy_List.Count; i++)
        {
            _enemy_List[i].UnPause();
        }
    }

    public void IncreaseSpeed()
    {
        for (int i = 0; i < _enemy_List.Count; i++)
        {
            _enemy_List[i].IncreaseSpeed();
        }
    }

    public void RefreshEnemyRadius()
    {
        for (int i = 0; i < _enemy_List.Count; i++)
        {
            _enemy_List[i].SetRadius(InGame_Imp._BallRadius);
        }
    }

    public void RestoreView(float scaleRatio, Vector3 centerVector)
    {
        for (int i = 0; i < _enemy_List.Count; i++)
        {
            // Shifts by the center, then scales about the origin. With centerVector (1,2,0) and
            // scaleRatio 2, a position (3,2,0) becomes (2,0,0) and then (4,0,0).
            _enemy_List[i]._transform.position -= centerVector;
            _enemy_List[i]._transform.position *= scaleRatio;
        }
    }

    /// <summary>
    /// Enemies inside either floor triangle stay in play untouched. Of the rest, those inside the
    /// given triangle are marked dead, get a trail for the absorb duration and wait in the dead
    /// list. All others are taken out of play and pooled at once, with no animation.
    /// </summary>
    public void AbsorbEnemy(Triangle triangle)
    {
        List<Enemy> enemy_OnTargetTriangle_List = new List<Enemy>();
        List<Enemy> enemy_OffTargetTriangle_List = new List<Enemy>();

        Triangle triangle1 = Stage._instance._triangle_Floor_1;
        Triangle triangle2 = Stage._instance._triangle_Floor_2;

        for (int i = 0; i < _enemy_List.Count; i++)
        {
            if (triangle1.Contains(_enemy_List[i]._transform.position) || triangle2.Contains(_enemy_List[i]._transform.position)) continue;

            if (triangle.Contains(_enemy_List[i]._transform.position))
            {
                enemy_OnTargetTriangle_List.Add(_enemy_List[i]);
            }
            else
            {
                enemy_OffTargetTriangle_List.Add(_enemy_List[i]);
            }
        }

        // Removal waits until the scan is done, so _enemy_List is not changed while it is being
        // indexed.
        for (int i = 0; i < enemy_OffTargetTriangle_List.Count; i++)
        {
            _enemy_List.Remove(enemy_OffTargetTriangle_List[i]);
        }
        ObjectPool.PutObjectList<Enemy>(enemy_OffTargetTriangle_List);

        if (enemy_OnTargetTriangle_List.Count > 0)
        {
            for (int i = 0; i < enemy_OnTargetTriangle_List.Count; i++)
            {
                enemy_OnTargetTriangle_List[i].SetDie();
                enemy_OnTargetTriangle_List[i].TurnOn_Trail(_duration_Absorb);
                _enemy_List.Remove(enemy_OnTargetTriangle_List[i]);
            }

            _enemy_Dead_List.AddRange(enemy_OnTargetTriangle_List);
        }
    }

    /// <summary>
    /// With no dead enemies, the callback gets 0 straight away, before this method returns.
    /// Otherwise the dead enemies move into the OnDirect list and the animation takes its first
    /// step on the next MoveNext.
    /// </summary>
    public void DirectAbsorbEnemy(Vector3 targetPoint, Action<int> endCallback)
    {
        List<Enemy> enemyList = new List<Enemy>();
        enemyList.AddRange(_enemy_Dead_List);
        _enemy_OnDirect_List.AddRange(_enemy_Dead_List);
        _enemy_Dead_List.Clear();

        if (enemyList.Count > 0)
        {
            _thread_Direct = Thread_AbsorbEnemy(enemyList, targetPoint, _duration_Absorb, endCallback);
        }
        else
        {
            if (endCallback != null) endCallback(0);
        }
    }

    IEnumerator Thread_AbsorbEnemy(List<Enemy> enemy_List, Vector3 directEndPosition, float directDuration, Action<int> endCallback)
    {
        AnimationCurve curveAccel = CurveHolder._AcceleratedRising;

        Vector3[] startPosition_Array = new Vector3[enemy_List.Count];
        for (int i = 0; i < enemy_List.Count; i++)
        {
            startPosition_Array[i] = enemy_List[i]._transform.position;
        }

        float elapsedTime = 0;
        float duration = directDuration;
        float lerpRatio = 0f;

        Color[] startColor_Array = new Color[enemy_List.Count];
        for (int i = 0; i < enemy_List.Count; i++)
        {
            startColor_Array[i] = enemy_List[i]._renderer_Model.material.color;
        }
        Color endColor = ColorSet._Color_Player;

        // Position follows the accelerating curve while colors change linearly. With duration 0.6
        // and 0.3 s elapsed, lerpRatio is 0.5: colors are halfway to the player color and position
        // is at the curve's value for 0.5. The loop stops once elapsed time reaches the duration,
        // without drawing a final ratio of 1.
        while (elapsedTime < duration)
        {
            lerpRatio = elapsedTime / duration;

            for (int i = 0; i < enemy_List.Count; i++)
            {
                enemy_List[i]._transform.position = Vector3.Lerp(startPosition_Array[i], directEndPosition, curveAccel.Evaluate(lerpRatio));
                enemy_List[i]._renderer_Model.material.color = Color.Lerp(startColor_Array[i], endColor, lerpRatio);
                enemy_List[i]._renderer_Trail.material.color = Color.Lerp(startColor_Array[i], endColor, lerpRatio);
            }

            yield return 0;
            elapsedTime += Time.deltaTime;
        }

        // Absorbed enemies return to the pool, and their count goes to the callback, which
        // PlayManager adds to its ball count.
        for (int i = 0; i < enemy_List.Count; i++)
        {
            _enemy_OnDirect_List.Remove(enemy_List[i]);
        }

        ObjectPool.PutObjectList<Enemy>(enemy_List);

        if (endCallback != null) endCallback(enemy_List.Count);
    }

    /// <summary>
    /// Marks every enemy in play outside both floor triangles as dead, with no trail; the triangle
    /// argument is not tested here.
    /// </summary>
    public void KillEnemy(Triangle triangle)
    {
        List<Enemy> enemy_OnTargetTriangle_List = new List<Enemy>();

        Triangle triangle1 = Stage._instance._triangle_Floor_1;
        Triangle triangle2 = Stage._instance._triangle_Floor_2;

        for (int i = 0; i < _enemy_List.Count; i++)
        {
            if (triangle1.Contains(_enemy_List[i]._transform.position) || triangle2.Contains(_enemy_List[i]._transform.position)) continue;

            enemy_OnTargetTriangle_List.Add(_enemy_List[i]);
        }

        if (enemy_OnTargetTriangle_List.Count > 0)
        {
            for (int i = 0; i < enemy_OnTargetTriangle_List.Count; i++)
            {
                enemy_OnTargetTriangle_List[i].SetDie();
                _enemy_List.Remove(enemy_OnTargetTriangle_List[i]);
            }

            _enemy_Dead_List.AddRange(enemy_OnTargetTriangle_List);
        }
    }

    /// <summary>
    /// Same hand-off as DirectAbsorbEnemy, but with the kill animation and its duration.
    /// </summary>
    public void DirectKillEnemy(Vector3 targetPoint, Action<int> endCallback)
    {
        List<Enemy> enemyList = new List<Enemy>();
        enemyList.AddRange(_enemy_Dead_List);
        _enemy_OnDirect_List.AddRange(_enemy_Dead_List);
        _enemy_Dead_List.Clear();

        if (enemyList.Count > 0)
        {
            _thread_Direct = Thread_KillEnemy(enemyList, targetPoint, _duration_Kill, endCallback);
        }
        else
        {
            if (endCallback != null) endCallback(0);
        }
    }

    IEnumerator Thread_KillEnemy(List<Enemy> enemy_List, Vector3 directEndPosition, float directDuration, Action<int> endCallback)
    {
        AnimationCurve curveAccel = CurveHolder._AcceleratedRising;
        AnimationCurve curveDeAccel = CurveHolder._DeAcceleratedRising;

        float startRadius = InGame_Imp._BallRadius;
        float pickRadius = InGame_Imp._BallRadius * 2f;
        float endRadius = InGame_Imp._BallRadius * 0.1f;

        Color startColor = ColorSet._Color_Enemy_Pause;
        Color pickColor = ColorSet._Color_SlicedTriangle;
        Color endColor = ColorSet._Color_SlicedTriangle;
        endColor.a = 0f;

        Color startShadowColor = ColorSet._Color_Shadow_EnemyPause;
        // The shadow keeps its color through the first half, so it only fades in the second.
        Color pickShadowColor = startShadowColor;
        Color endShadowColor = startShadowColor;
        endShadowColor.a = 0f;

        float elapsedTime = 0;
        float duration = directDuration;
        float lerpRatio = 0f;

        while (elapsedTime < duration)
        {
            lerpRatio = elapsedTime / duration;

            // Time is split into halves. In the first, enemies grow from one to two radii on the
            // decelerating curve and turn to the picked color. In the second, they shrink to a
            // tenth of the radius on the accelerating curve while model and shadow fade to zero
            // alpha. With duration 0.6 and 0.45 s elapsed, lerpRatio 0.75 becomes 0.5 in the
            // second half.
            if (lerpRatio < 0.5f)
            {
                lerpRatio *= 2f;

                for (int i = 0; i < enemy_List.Count; i++)
                {
                    enemy_List[i].SetRadius(Mathf.Lerp(startRadius, pickRadius, curveDeAccel.Evaluate(lerpRatio)));
                    enemy_List[i]._renderer_Model.material.color = Color.Lerp(startColor, pickColor, lerpRatio);
                    enemy_List[i]._renderer_Shadow.material.color = Color.Lerp(startShadowColor, pickShadowColor, lerpRatio);
                }
            }
            else
            {
                lerpRatio = (lerpRatio - 0.5f) * 2f;

                for (int i = 0; i < enemy_List.Count; i++)
                {
                    enemy_List[i].SetRadius(Mathf.Lerp(pickRadius, endRadius, curveAccel.Evaluate(lerpRatio)));
                    enemy_List[i]._renderer_Model.material.color = Color.Lerp(pickColor, endColor, lerpRatio);
                    enemy_List[i]._renderer_Shadow.material.color = Color.Lerp(pickShadowColor, endShadowColor, lerpRatio);
                }
            }

            yield return 0;
            elapsedTime += Time.deltaTime;
        }

        for (int i = 0; i < enemy_List.Count; i++)
        {
            _enemy_OnDirect_List.Remove(enemy_List[i]);
        }

        ObjectPool.PutObjectList<Enemy>(enemy_List);

        if (endCallback != null) endCallback(enemy_List.Count);
    }

    /// <summary>
    /// Returns false when any enemy in play is within two radii, that is, when a ball placed here
    /// would touch or overlap it. Enemies in the OnDirect list are not compared.
    /// </summary>
    public bool IsAvailablePosition(Vector3 position)
    {
        for (int i = 0; i < _enemy_List.Count; i++)
        {
            if (Vector3.Distance(_enemy_List[i]._transform.position, position) <= InGame_Imp._BallRadius * 2f)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The speed loop never finishes, so it is null only before the first Reset.
    /// </summary>
    public void FixedMoveNext()
    {
        if (_thread_EnemyMove != null)
        {
            if (!_thread_EnemyMove.MoveNext()) _thread_EnemyMove = null;
        }
    }

    public void MoveNext()
    {
        if (_thread_Direct != null)
        {
            // The animation's end callback runs inside this MoveNext. _OnDirect still reads true
            // during it, and any thread stored in _thread_Direct from that callback is set to null
            // here right after.
            if (!_thread_Direct.MoveNext()) _thread_Direct = null;
        }

        // Each OnDirect enemy, including those in the absorb or kill animation, also gets its own
        // MoveNext. Spawning enemies leave this list through Callback_Create.
        for (int i = 0; i < _enemy_OnDirect_List.Count; i++)
        {
            _enemy_OnDirect_List[i].MoveNext();
        }

        for (int i = 0; i < _createEffect_List.Count; i++)
        {
            _createEffect_List[i].MoveNext();
        }
    }
}
