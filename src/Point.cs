/*
 * Pooled marker whose model starts hidden; GetClone takes a fresh Point under the same parent, at
 * the same world position, and activates it.
 */
using UnityEngine;

public class Point : MonoBehaviour
{
    public Transform _transform;
    public Renderer _renderer_Model;

    public void Initialize()
    {
        _renderer_Model.gameObject.SetActive(false);
    }

    public Point GetClone()
    {
        Point point = ObjectPool.GetObject<Point>(_transform.parent);
        point.Initialize();

        point._transform.position = _transform.position;
        point.gameObject.SetActive(true);

        return point;
    }
}
