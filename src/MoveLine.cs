/*
 * Draws a line of global width from a start position toward an end position. SetLine anchors the
 * root at the start and turns it along the direction, then stretches its child model; SetWidth
 * later changes only the width.
 */
using UnityEngine;

public class MoveLine : MonoBehaviour
{
    public Transform _transform;
    public Transform _transform_Model;
    public Renderer _renderer_Model;
    public BoxCollider _collider;

    public void Initialize()
    {
        _renderer_Model.material = MaterialHolder._Material_MoveLine;
    }

    public void SetLine(Vector3 startPosition, Vector3 endPosition)
    {
        Vector3 direction = endPosition - startPosition;
        float distance = direction.magnitude;

        float angle = Calculator.XYMeter2Angle(direction);

        _transform.position = startPosition;
        _transform.localEulerAngles = Vector3.forward * (angle - 90f);
        _transform_Model.localScale = Vector3.right * InGame_Imp._MoveLineWidth + Vector3.up * distance + Vector3.forward;
        // Half the distance along local y puts the model's span between the root at the start and
        // the end; e.g. distance 6 shifts it by 3.
        _transform_Model.localPosition = Vector3.up * distance * 0.5f + Vector3.back * 0.2f;
    }

    public void SetWidth(float width)
    {
        Vector3 scale = _transform_Model.localScale;

        scale.x = width;
        _transform_Model.localScale = scale;
    }
}
