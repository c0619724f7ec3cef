/*
 * Holds a piece as a still kinematic body until AddForce hands it to physics with the given
 * velocity and no gravity. Initialize puts it back to rest with unit scale and the player break
 * material, and SetScale and SetMaterial change only the model child.
 */
using UnityEngine;

public class BreakEffect : MonoBehaviour
{
    public Transform _transform;
    public Rigidbody _rigidbody;

    public Transform _transform_Model;
    public Renderer _renderer_Model;

    public void Initialize()
    {
        _transform.localScale = Vector3.one;
        _transform.localEulerAngles = Vector3.zero;
        _rigidbody.useGravity = false;
        _rigidbody.isKinematic = true;
        _renderer_Model.material = MaterialHolder._Material_PlayerBreak;
    }

    public void SetScale(Vector3 scale)
    {
        _transform_Model.localScale = scale;
    }

    public void SetMaterial(Material mat)
    {
        _renderer_Model.material = mat;
    }

    public void AddForce(Vector3 velocity)
    {
        _rigidbody.useGravity = false;
        _rigidbody.isKinematic = false;
        _rigidbody.velocity = velocity;
    }
}
