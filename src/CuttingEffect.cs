/*
 * Draws a stretched band between two Point transforms. SetPoint stores the endpoints and draws the
 * band at zero width and full opacity. Each later Refresh recomputes position, rotation and length
 * from wherever the points now are, using the width and alpha the caller passes.
 */
using UnityEngine;

public class CuttingEffect : MonoBehaviour
{
    public Transform _transform;
    public Transform _transform_Model;
    public Renderer _renderer_Model;

    public Point _point_Start;
    public Point _point_End;

    public float _ElepsedTime;

    public void Initialize()
    {
        _renderer_Model.material = MaterialHolder._Material_SliceEffect;
        _ElepsedTime = 0f;
    }

    public void SetPoint(Point startPoint, Point endPoint)
    {
        _point_Start = startPoint;
        _point_End = endPoint;

        Refresh(0f, 1f);
    }

    public void Refresh(float effectScale, float alpha)
    {
        Vector3 direction = _point_End._transform.position - _point_Start._transform.position;
        Vector3 position = Vector3.Lerp(_point_Start._transform.position, _point_End._transform.position, 0.5f);

        float angle = Calculator.XYMeter2Angle(direction);
        float distance = direction.magnitude;
        
        _transform.position = position;
        _transform.eulerAngles = Vector3.forward * (angle - 90f);
        // Length along y is the distance between the points, width along x is effectScale, and z
        // stays 1; e.g. points 4 apart with effectScale 0.2 give scale (0.2, 4, 1).
        _transform.localScale = Vector3.right * effectScale + Vector3.up * distance + Vector3.forward;

        Color color = _renderer_Model.material.color;
        color.a = alpha;
        _renderer_Model.material.color = color;
    }
}
