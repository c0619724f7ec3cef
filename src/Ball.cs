/*
 * Moves a trigger-collider ball by queued coroutine steps that an outside caller advances one at a
 * time through FixedMoveNext. AddMoveThread appends a move, and only the first queued move runs.
 * When that move finishes it is removed, so the next one starts on a later call. Initialize resets
 * the transform, physics flags and materials and drops any queued moves. SetRadius sizes the
 * collider, model and shadow together.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Ball : MonoBehaviour
{
    public Transform _transform;
    public SphereCollider _collider;
    public Rigidbody _rigidbody;

    public Transform _transform_Model;
    public Renderer _renderer_Model;
    public Transform _transform_Shadow;
    public Renderer _renderer_Shadow;

    /// <summary>
    /// Queue of pending moves. Index 0 is the running one, and _OnMoving stays true until the queue
    /// is empty.
    /// </summary>
    List<IEnumerator> _thread_Move_List = new List<IEnumerator>();
    public IEnumerator _Thread_Current
    {
        get { return _thread_Move_List.Count > 0 ? _thread_Move_List[0] : null; }
    }

    public bool _OnMoving
    {
        get { return _thread_Move_List.Count > 0 ? true : false; }
    }

    public bool _onDirect;

    public void Initialize()
    {
        _transform.localScale = Vector3.one;
        _transform.localEulerAngles = Vector3.zero;
        _rigidbody.isKinematic = true;
        _collider.enabled = true;
        _collider.isTrigger = true;
        _renderer_Model.material = MaterialHolder._Material_PlayerBall;
        _renderer_Shadow.material = MaterialHolder._Material_Shadow_Player;
        _onDirect = false;

        _thread_Move_List.Clear();
    }

    public void SetRadius(float radius)
    {
        _collider.radius = radius;
        _transform_Model.localScale = Vector3.one * radius * 2f;
        _transform_Shadow.localScale = Vector3.one * radius * 2f;
        _transform_Shadow.localPosition = Calculator.Vector2To3(Calculator.Vector2XYForce(-60f, radius * 0.5f)) + Vector3.back * 0.1f;
    }

    public void ClearThread()
    {
        _thread_Move_List.Clear();
    }

    public void AddMoveThread(Vector3 targetPosition, int startDelayFrame, Action endCallback)
    {
        _thread_Move_List.Add(Thread_Move(targetPosition, startDelayFrame, endCallback));
    }

    /// <summary>
    /// The start position is read only after the delay frames have elapsed, so a chained move
    /// begins where the previous one ended. With startDelayFrame 2, the first two steps only wait
    /// and the third begins moving.
    /// </summary>
    IEnumerator Thread_Move(Vector3 targetPosition, int startDelayFrame, Action endCallback)
    {
        int delayFrame = startDelayFrame;

        while (delayFrame > 0)
        {
            yield return 0;
            delayFrame--;
        }

        Vector3 startPosition = _transform.position;
        Vector3 moveVector = targetPosition - startPosition;

        float elapsedDistance = 0f;
        float totalDistance = moveVector.magnitude;
        float lerpRatio = 0f;
        _transform.position = Vector3.Lerp(startPosition, targetPosition, 0f);

        // A zero-length move skips this loop and lands on the target at once.
        while (elapsedDistance < totalDistance)
        {
            lerpRatio = elapsedDistance / totalDistance;

            _transform.position = Vector3.Lerp(startPosition, targetPosition, lerpRatio);

            yield return 0;
            elapsedDistance += InGame_Imp._BallSpeedPerFrame * Slicer._SpeedRatio;
        }

        _transform.position = targetPosition;

        if (endCallback != null) endCallback();
        yield return 0;
    }

    public void FixedMoveNext()
    {
        if (_Thread_Current != null)
        {
            // The end callback runs inside the last moving step, and one more yield follows it.
            // The finished move is therefore removed on the next call, and the following queued
            // move takes its first step on the call after that.
            if (!_Thread_Current.MoveNext()) _thread_Move_List.Remove(_Thread_Current);
        }
    }
}
