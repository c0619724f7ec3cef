/*
 * Moves one ball through a queue of movement coroutines, running only the front one. Each
 * coroutine waits some frames, then slides the ball toward a target by distance, not time. The
 * distance per step grows with stage width and the slicer's current speed. The owner must call
 * FixedMoveNext to advance it, and the queue is dropped by Initialize and ClearThread.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scripts : Slicer & Snail
/// </summary>
public class SS_Ball : MonoBehaviour {

	public Transform						_transform;
	public SphereCollider					_collider;
	public Rigidbody						_rigidbody;
	public Transform						_transform_Model;
	public Renderer							_renderer_Model;

	/// <summary>
	/// Pending moves in order. Only index 0 is advanced; the others wait until the ones before them
	/// finish.
	/// </summary>
	List<IEnumerator>						_thread_Move_List = new List<IEnumerator>();

	public bool								_onDirect;


	public IEnumerator _Thread_Current {
		get {
			if ( _thread_Move_List.Count > 0 )
				return _thread_Move_List[0] ;
			return null;
		}
	}
	public bool _OnMoving {
		get { return _thread_Move_List.Count > 0 ? true : false; }
	}

	/// <summary>
	/// Initialize
	/// </summary>
	public void Initialize () {
		// Puts the ball back in a trigger-only, non-physics state and empties the move queue, so a
		// reused ball starts with no pending moves.
		_transform.localScale = Vector3.one;
		_transform.localEulerAngles = Vector3.zero;
		_rigidbody.isKinematic = true;
		_collider.enabled = true;
		_collider.isTrigger = true;
		_renderer_Model.material = MaterialHolder._Material_PlayerBall;
		_onDirect = false;
		_thread_Move_List.Clear();
	}

	/// <summary>
	/// Setting Radius & Model Scale Scale
	/// </summary>
	/// <param name="radius"></param>
	public void SetRadius (float radius) {
		_collider.radius = radius;
		// The model is scaled by the diameter (2 × radius). With radius 0.12 it gets scale 0.24 on
		// every axis.
		_transform_Model.localScale = Vector3.one * radius * 2f;
	}

	public void ClearThread () {
		_thread_Move_List.Clear();
	}

	public void AddMoveThread (Vector3 targetPosition, int startDelayFrame, Action endCallback) {
		_thread_Move_List.Add( Thread_Move(targetPosition, startDelayFrame, endCallback) );
	}
	IEnumerator Thread_Move (Vector3 targetPosition, int startDelayFrame, Action endCallback) {
		int delayFrame = startDelayFrame;
		while ( delayFrame > 0 ) {
			yield return 0;
			delayFrame --;
		}

		// The start is read when the delay ends, not when the move was queued, so an earlier move
		// in the queue decides where this one begins.
		Vector3 startPosition = _transform.position;
		Vector3 moveVector = targetPosition - startPosition;
		float elapsedDistance = 0;
		float totalDistance = moveVector.magnitude;
		float lerpRatio = 0;

		_transform.position = Vector3.Lerp(startPosition, targetPosition, 0);
		// With _BallSpeedPerFrame 2 and speed ratio 1, a 5-unit move sets ratios 0, 0.4 and 0.8
		// across three steps, then snaps to the target. A zero-length move skips the loop and
		// snaps at once.
		while ( elapsedDistance < totalDistance ) {
			lerpRatio = elapsedDistance / totalDistance;
			_transform.position = Vector3.Lerp(startPosition, targetPosition, lerpRatio);

			yield return 0;
			elapsedDistance += SS_Main._BallSpeedPerFrame * SS_Slicer._SpeedRatio;
		}
		_transform.position = targetPosition;

		if ( endCallback != null ) endCallback();

		// After the callback the coroutine stays at the front for one more step, so _OnMoving
		// stays true for that step.
		yield return 0;
	}

	public void FixedMoveNext () {
		if ( _Thread_Current != null ) {
			// Removing _Thread_Current removes index 0, the coroutine that just finished.
			if ( _Thread_Current.MoveNext() == false )
				_thread_Move_List.Remove(_Thread_Current);
		}
	}
}
