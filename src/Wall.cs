/*
 * Fits a wall to the segment between two points. It centres the wall at the midpoint, turns it to
 * the segment's angle, sizes and offsets the collider from the segment length, and derives the
 * wall normal from that offset.
 */
using UnityEngine;

public class Wall : MonoBehaviour {

	public Transform _transform;
	
	public Transform _transform_Collider;
		
	public Vector3 _Normal;
	

	public void Initialize () 
	{
		
	}
	
	public void Reset () 
	{
		
	}



	public void Refresh ( Point point1, Point point2 ) 
	{
		Vector3 middle = Vector3.Lerp ( point1._transform.position, point2._transform.position, 0.5f );
		
		float angle = Calculator.XYMeter2Angle ( ( point1._transform.position - point2._transform.position ) );
	
		// Adding 360 before the modulo maps angles from -360 upward into 0 to 360.
		angle = ( angle + 360 ) % 360;
		
		_transform.localPosition = middle;
		
		_transform.localEulerAngles = Vector3.forward * angle;
				
		// Points 4 apart give a collider scale of (4.4, 4, 1).
		_transform_Collider.localScale = ( Vector3.right * 1.1f + Vector3.up ) * Vector3.Distance ( point1._transform.position, point2._transform.position ) + Vector3.forward;
		
		// Lifting the collider by half its height puts one edge on the segment, so the normal runs
		// from the collider's centre back toward the wall.
		_transform_Collider.transform.localPosition = Vector3.up * _transform_Collider.transform.localScale.y * 0.5f;
		
		_Normal = ( _transform.position - _transform_Collider.position ).normalized;
		
	}

}
