/*
 * Shows a straight bar between two points. The object sits at the start point and is turned to
 * face the end point. Its model is stretched to the distance and shifted by half of it, so one end
 * is at the start.
 */
using UnityEngine;

/// <summary>
/// Scripts : Slicer & Snail
/// </summary>
public class SS_MoveLine : MonoBehaviour {
	
	public Transform							_transform;
	public Transform							_transform_Model;
	public Renderer								_renderer_Model;
	public BoxCollider							_collider;


	public void Initialize () {
		_renderer_Model.material = MaterialHolder._Material_MoveLine;
	}

	public void SetLine (Vector3 startPosition, Vector3 endPosition) {
		Vector3 vector = endPosition - startPosition;
		float distance = vector.magnitude;
		float angle = Calculator.XYMeter2Angle(vector);
		
		_transform.position = startPosition;
		_transform.localEulerAngles = Vector3.forward * (angle - 90);
		// X is the line width, Y the length between the points, and Z stays 1.
		_transform_Model.localScale = Vector3.right * SS_Main._MoveLineWidth + Vector3.up * distance + Vector3.forward;
		// Half the distance along local Y places the near end of the stretched model on the start
		// point. It is also pushed 0.2 along −Z.
		_transform_Model.localPosition = Vector3.up * (distance) * 0.5f + Vector3.back * 0.2f;
	}
	public void SetWidth (float width) {
		Vector3 localScale = _transform_Model.localScale;
		localScale.x = width;
		_transform_Model.localScale = localScale;
	}
}
