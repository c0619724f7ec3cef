/*
 * Plays a one-second spawn burst for a player or an enemy: the model and its shadow grow from zero
 * to six times their size while fading to transparent, following an owner transform. Initialize
 * picks the material pair for the side and zeroes the scale. SetRadius sizes the model and shadow.
 * Direct only builds the iterator, so the caller must call MoveNext once per frame to play it.
 * When the animation ends, the callback receives this effect.
 */
using UnityEngine;
using System.Collections;

public class CreateEffect : MonoBehaviour 
{
    // External _CONTENTS
    public Transform _transform;
    public Transform _transform_Model;
    public Renderer _renderer_Model;
    public Transform _transform_Shadow;
    public Renderer _renderer_Shadow;
    private float _radius;
    // Thread
    private IEnumerator _thread_Director = null;
    // Method
    public void Initialize(bool isPlayer)
    {
        // Material
        if (isPlayer) {
            _renderer_Model.material = MaterialHolder._Material_PlayerCreate;
            _renderer_Shadow.material = MaterialHolder._Material_Shadow_PlayerCreate;
        } else {
            _renderer_Model.material = MaterialHolder._Material_EnemyCreate;
            _renderer_Shadow.material = MaterialHolder._Material_Shadow_EnemyCreate;
        }           
        // Scale
        _transform.localScale = Vector3.zero;
        // Thread
        _thread_Director = null;
    }
    public void SetRadius(float radius)
    {
        // Radius
        _radius = radius;
        // Scale
        _transform_Model.localScale = Vector3.one * radius * 2.0f;
        _transform_Shadow.localScale = Vector3.one * radius * 2.0f;
        // Position
        _transform_Shadow.localPosition = Calculator.Vector2To3(Calculator.Vector2XYForce(-60.0f, radius * 0.5f)) + Vector3.back * 0.1f;
    }
    public void Direct(Transform owner, System.Action<CreateEffect> endCallback)
    {
        // Nothing runs until MoveNext is called. Calling Direct again replaces a running
        // animation, and the old one never reaches its callback.
        _thread_Director = Thread_Direct(owner, endCallback);
    }
    private IEnumerator Thread_Direct(Transform owner, System.Action<CreateEffect> endCallback)
    {  
        AnimationCurve curve_Transform = CurveHolder._DeAcceleratedRising;
        AnimationCurve curve_Color = CurveHolder._DeAcceleratedRising;
        // Transform
        Vector3 transformStartScale = Vector3.zero;
        Vector3 transformEndScale = Vector3.one * 6.0f;
        // Color
        Color colorStart_Effect = _renderer_Model.material.color;
        Color colorEnd_Effect = colorStart_Effect;
        colorEnd_Effect.a = 0.0f;
        Color colorStart_Shadow = _renderer_Shadow.material.color;
        Color colorEnd_Shadow = colorStart_Shadow;
        colorEnd_Shadow.a = 0.0f;
        // Time
        float elapsedTime = 0.0f;
        float duration = 1.0f;
        float lerpRatio_Transform = 0.0f;
        float lerpRatio_Color = 0.0f;
        // CREATE
        while (elapsedTime < duration) { 
            // Transform
            lerpRatio_Transform = elapsedTime / duration;
            // Both ratios use the same curve, so growth and fade stay in step.
            lerpRatio_Color = elapsedTime / duration;
            // Scale
            _transform.localScale = Vector3.Lerp(transformStartScale, transformEndScale, curve_Transform.Evaluate(lerpRatio_Transform));
            // Color
            _renderer_Model.material.color = Color.Lerp(colorStart_Effect, colorEnd_Effect, curve_Color.Evaluate(lerpRatio_Color));
            _renderer_Shadow.material.color = Color.Lerp(colorStart_Shadow, colorEnd_Shadow, curve_Color.Evaluate(lerpRatio_Color));
            // Position
            if (_transform.localScale.x > 0.0f)
                _transform_Shadow.localPosition = Calculator.Vector2To3(Calculator.Vector2XYForce(-60.0f, _radius * 0.5f / _transform.localScale.x)) + Vector3.back * 0.1f;
            // The effect follows the owner only while it exists and is active; otherwise it stays
            // where it last was.
            if (owner != null && owner.gameObject.activeSelf) 
                _transform.position = owner.position;
            // The frame is yielded before time advances, so the first frame samples ratio 0, and
            // values are never set to the exact end state.
            yield return 0;
            elapsedTime += Time.deltaTime;
        }
        // TERMINATION
        if (endCallback != null)
            endCallback(this);
    }
    public void MoveNext() 
    {
        // A finished iterator is dropped, so later calls do nothing.
        if (_thread_Director != null && !_thread_Director.MoveNext())
            _thread_Director = null;
    }
}
