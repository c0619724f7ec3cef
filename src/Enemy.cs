/*
 * Controls an enemy ball moved by a Rigidbody that can be frozen and resumed, using isKinematic as
 * the paused flag. Initialize leaves it kinematic with a disabled trigger collider, so it neither
 * moves nor collides until Move. Pause and SetDie save the current velocity and freeze the body;
 * UnPause restores that velocity. The spawn animation is an iterator advanced by hand through
 * MoveNext. Trigger contacts are passed to the collision callback given to Initialize.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {
    // External _CONTENTS
    public Transform _transform;
    public Rigidbody _rigidbody;
    public SphereCollider _collider;
    public Transform _transform_Model;
    public Renderer _renderer_Model;
    public Transform _transform_Trail;
    public TrailRenderer _renderer_Trail;
    public Transform _transform_Shadow;
    public Renderer _renderer_Shadow;
    // Attribute
    public EnemyData _Data;
    public float _speedRatio;
    public Vector3 _velocity = Vector3.zero;
    // Thread
    private IEnumerator _thread_Direct;
    // Callback
    System.Action<Enemy, Collider> _callback_Collision;
    // Method
    public void Initialize(EnemyData data, System.Action<Enemy, Collider> collisionCallback)
    {
        // Initialize
        _Data = data;
        _speedRatio = _Data._SpeedRatio;
        // This callback is invoked from OnTriggerEnter with this enemy and the other collider.
        _callback_Collision = collisionCallback;
        _renderer_Model.material = MaterialHolder._Material_Enemy;
        _renderer_Shadow.material = MaterialHolder._Material_Shadow_Enemy;
        _collider.isTrigger = true;
        _collider.enabled = false;
        _rigidbody.isKinematic = true;
        _thread_Direct = null;
        // Effect
        _renderer_Trail.material = MaterialHolder._Material_EnemyTrail;
        TurnOff_Trail();
    }
    public void SetRadius(float radius)
    {
        // Set Collider
        _collider.radius = radius;
        // Scale
        _transform_Model.localScale = Vector3.one * radius * 2.0f;
        _transform_Shadow.localScale = Vector3.one * radius * 2.0f;
        // Position
        _transform_Shadow.localPosition = Calculator.Vector2To3(Calculator.Vector2XYForce(-60.0f, radius * 0.5f)) + Vector3.back * 0.1f;
    }
    public void IncreaseSpeed()
    {
        // Each call adds 0.5 to the multiplier, which takes effect only at the next Move; 1.0
        // becomes 1.5, then 2.0.
        _speedRatio += 0.5f;
    }
    public void Move(Vector3 velocity)
    {
        // Wake Up
        this.UnPause();
        // From the first Move on, the collider is solid rather than a trigger, and only Initialize
        // sets it back.
        _collider.isTrigger = false;
        _velocity = velocity * _speedRatio;
        _rigidbody.velocity = velocity * _speedRatio;
    }
    public void Pause()
    {
        // Already frozen means no-op, so a second Pause cannot overwrite the saved velocity.
        if (!_rigidbody.isKinematic) {
            _renderer_Model.material = MaterialHolder._Material_Enemy_Pause;
            _renderer_Shadow.material = MaterialHolder._Material_Shadow_Enemy_Pause;
            _velocity = _rigidbody.velocity;
            _rigidbody.isKinematic = true;
            _collider.enabled = false;
        }
    }
    public void UnPause()
    {
        if (_rigidbody.isKinematic) {
            _renderer_Model.material = MaterialHolder._Material_Enemy;
            _renderer_Shadow.material = MaterialHolder._Material_Shadow_Enemy;
            _rigidbody.isKinematic = false;
            _collider.enabled = true; 
            _rigidbody.velocity = _velocity;    
        }
    }
    public void SetDie()
    {
        // Freezes like Pause but keeps the normal materials; a later UnPause or Move would start
        // the body moving again.
        if (!_rigidbody.isKinematic) {
            _velocity = _rigidbody.velocity;
            _rigidbody.isKinematic = true;
            _collider.enabled = false;
        }
    }
    public void TurnOn_Trail(float lifeTime)
    {
        // The trail starts as wide as the ball's diameter and tapers to zero over lifeTime
        // seconds.
        _renderer_Trail.startWidth = InGame_Imp._BallRadius * 2.0f;
        _renderer_Trail.endWidth = 0.0f;
        _renderer_Trail.time = lifeTime;
        _transform_Trail.gameObject.SetActive(true);
    }
    public void TurnOff_Trail()
    {
        _transform_Trail.gameObject.SetActive(false);
    }
    public void DirectCreate(System.Action<Enemy> endCallback)
    {
        // Like CreateEffect, this only stores the iterator, and the caller advances it with
        // MoveNext.
        _thread_Direct = Thread_Create(endCallback);
    }
    private IEnumerator Thread_Create(System.Action<Enemy> endCallback)
    {  
        AnimationCurve curveAccel = CurveHolder._AcceleratedRising;
        AnimationCurve curveDeAccel = CurveHolder._DeAcceleratedRising;
        Vector3 startScale = Vector3.zero;
        Vector3 endScale = Vector3.one;
        // The scale overshoots to 1.2 and then settles back to 1.
        Vector3 pickScale = endScale * 1.2f;
        // Time
        float elapsedTime = 0.0f;
        float duration = 0.40f;
        float pickTime = 0.20f;
        float lerpRatio = 0.0f;
        // Show
        while (elapsedTime < duration) { 
            if (elapsedTime < pickTime) {
                lerpRatio = elapsedTime / pickTime;
                _transform.localScale = Vector3.Lerp(startScale, pickScale, curveDeAccel.Evaluate(lerpRatio));
            } else {
                // After the peak, the ratio restarts from 0 over the remaining 0.2 s; at 0.3 s it
                // is (0.3 - 0.2) / 0.2 = 0.5.
                lerpRatio = (elapsedTime - pickTime) / (duration - pickTime);
                _transform.localScale = Vector3.Lerp(pickScale, endScale, curveAccel.Evaluate(lerpRatio));
            }
            yield return 0;
            elapsedTime += Time.deltaTime;
        }
        // The loop can end short of the full duration, so the final scale is set exactly.
        _transform.localScale = endScale;
        // TERMINATION
        if (endCallback != null)
            endCallback(this);
    }
    public void MoveNext()
    {
        // A finished iterator is cleared, so further calls do nothing.
        if (_thread_Direct != null && !_thread_Direct.MoveNext())
            _thread_Direct = null;
    }
    // Collision
    private void OnTriggerEnter(Collider col)
    {
        if (_callback_Collision != null)
            _callback_Collision(this, col);
    }
}
