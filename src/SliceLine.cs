/*
 * Same line drawing as the move line, except that SetLine takes its width from the caller. The
 * root sits at the start and turns along the direction, and the child model is stretched over the
 * distance.
 */
using UnityEngine;

public class SliceLine : MonoBehaviour
{
    public Transform _transform;
    public Transform _transform_Model;
    public Renderer _renderer_Model;

    public void Initialize()
    {
        _renderer_Model.material = MaterialHolder._Material_MoveLine;
    }

    public void SetLine(Vector3 startPosition, Vector3 endPosition, float lineWidth)
    {
        Vector3 direction = endPosition - startPosition;
        float distance = direction.magnitude;

        float angle = Calculator.XYMeter2Angle(direction);

        _transform.position = startPosition;
        _transform.localEulerAngles = Vector3.forward * (angle - 90f);
        _transform_Model.localScale = Vector3.right * lineWidth + Vector3.up * distance + Vector3.forward;
        // The half-distance shift along local y lays the model from the start position to the end.
        _transform_Model.localPosition = Vector3.up * distance * 0.5f + Vector3.back * 0.2f;
    }

    public void SetWidth(float width)
    {
        Vector3 scale = _transform_Model.localScale;

        scale.x = width;
        _transform_Model.localScale = scale;
    }
}
