/*
 * Shows an aiming line from a start point to an end point, with a target marker at the end, and
 * scrolls the line's texture every frame. Initialize assigns materials and hides both parts.
 * SetShootInfo places, rotates and stretches the line holder and moves the marker. Activate and
 * DeActivate only toggle visibility. Update derives the texture tiling from the holder's current x
 * scale, so the pattern follows whatever length was last set.
 */
using UnityEngine;

public class ControlGuideLine : MonoBehaviour
{
    // External _CONTENTS
    public Transform _transform_LineHolder_1;
    public MeshRenderer _renderer_Line_1;
    public Transform _transform_TargetHolder;
    public Transform _transform_TargetPosition;
    public Renderer _renderer_TargetPosition;
    private Vector2 _tiling_1 = Vector2.one;
    private Vector2 _textureOffset_1 = Vector2.zero;
    // Method
    public void Initialize()
    {
        // Components
        _tiling_1 = Vector2.one;
        _textureOffset_1 = Vector2.zero;
        _renderer_Line_1.material = MaterialHolder._Material_GuideLine;
        // Shifts the mesh half a unit along local x and slightly toward the camera (negative z)
        // inside its holder.
        _renderer_Line_1.transform.localPosition = Vector3.right * 0.5f + Vector3.back * 0.15f;
        _renderer_TargetPosition.material = MaterialHolder._Material_TargetGuide;
        // Off
        DeActivate();
    }
    public void SetShootInfo(Vector3 startPosition, Vector3 endPosition)
    {
        // Direction
        Vector3 vec = endPosition - startPosition;
        // Adding 360 before the remainder maps negative angles into [0, 360); -90 becomes 270.
        float rotation = (Calculator.XYMeter2Angle(vec) + 360.0f) % 360.0f;
        // Length
        float length = vec.magnitude;
        // Set
        _transform_LineHolder_1.localPosition = startPosition;
        _transform_LineHolder_1.localEulerAngles = Vector3.forward * rotation;
        // x carries the line length, y the move-line width, and z stays 1; equal start and end
        // points give zero length.
        _transform_LineHolder_1.localScale = Vector3.right * length + Vector3.up * InGame_Imp._MoveLineWidth + Vector3.forward;
        // Target
        _transform_TargetHolder.localPosition = endPosition;
        _transform_TargetPosition.localScale = Vector3.one * InGame_Imp._BallRadius * 2.0f;
    }
    public void Activate()
    {
        // The activeSelf checks skip SetActive calls when the state would not change.
        if (!_transform_LineHolder_1.gameObject.activeSelf) {
            _transform_LineHolder_1.gameObject.SetActive(true);
        }
        if (!_transform_TargetHolder.gameObject.activeSelf) {
            _transform_TargetHolder.gameObject.SetActive(true);
        }
    }
    public void DeActivate()
    {
        if (_transform_LineHolder_1.gameObject.activeSelf) {
            _transform_LineHolder_1.gameObject.SetActive(false);
        }
        if (_transform_TargetHolder.gameObject.activeSelf) {
            _transform_TargetHolder.gameObject.SetActive(false);
        }
    }
    // MonoBehaviour
    private void Update()
    {
        // Update Texture
        _tiling_1 = Vector2.right * 2.5f * _transform_LineHolder_1.localScale.x;
        _textureOffset_1 -= Vector2.right * 2.5f * Time.deltaTime;
        // The offset falls by 2.5 per second, and the remainder keeps x within (-1, 0] so it never
        // grows without bound.
        _textureOffset_1.x = _textureOffset_1.x % 1.0f;
        // Apply
        _renderer_Line_1.material.SetTextureScale("_MainTex", _tiling_1);
        _renderer_Line_1.material.SetTextureOffset("_MainTex", _textureOffset_1);
    }
}
