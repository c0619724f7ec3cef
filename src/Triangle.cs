/*
 * Renders a triangle mesh from three Point transforms and tests whether a position lies inside it.
 * SetPoint orders the points by the sign of a cross product so winding is consistent. Refresh
 * re-sorts them and rebuilds the mesh relative to this object. Contains checks which side of each
 * edge a position falls on. ClearPoint returns the points to the object pool and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Triangle : MonoBehaviour {

	public Transform _transform;
	public MeshFilter _meshFilter;
	public Renderer _renderer;
	public List<Point> _point_List;
	
	public void Initialize ( Material mat ) 
	{
		_renderer.material = mat;	
	}
	
	
	public void SetPoint ( Point point1, Point point2, Point point3 ) 
	{
		_point_List.Clear();
		_point_List.Add ( point1 );
		
		Vector3 vec1 = ( point2._transform.position - point1._transform.position );
		Vector3 vec2 = ( point3._transform.position - point1._transform.position );
		
		// Only the z of the cross product matters in the xy plane. A negative z keeps point2
		// before point3; zero or positive swaps them, so collinear points are swapped too.
		float cross = Vector3.Cross ( vec1.normalized, vec2.normalized ).z;
		
		if ( cross < 0f )
		{
			_point_List.Add ( point2 );
			_point_List.Add ( point3 );
		}
		else
		{
			_point_List.Add ( point3 );
			_point_List.Add ( point2 );
		}
		
		
	}

	public void ClearPoint () 
	{
		ObjectPool.PutObjectList<Point>( _point_List );
		_point_List.Clear();
	}


	public void Refresh () 
	{
		// Re-sorting first keeps the winding right after points have moved; the list must already
		// hold three points.
		SetPoint ( _point_List[0], _point_List[1], _point_List[2] );
		
		Mesh mesh = _meshFilter.mesh;
	
		mesh.Clear();
		
		// Vertices are made relative to this transform's position so the mesh follows the object;
		// UVs and white colors are fixed.
		mesh.vertices = new Vector3[3]{
			_point_List[0]._transform.position - _transform.position,
			_point_List[1]._transform.position - _transform.position,
			_point_List[2]._transform.position - _transform.position
		};
		
		mesh.uv = new Vector2[3]{
			Vector2.zero,
			Vector2.right,
			Vector2.up
		};
		
		mesh.triangles = new int[3]{ 0, 1, 2 };
		
		mesh.colors32 = new Color32[3]{
			Color.white,
			Color.white,
			Color.white
		};
		
		
		_meshFilter.mesh = mesh;
		
		_meshFilter.mesh.RecalculateNormals();
		_meshFilter.mesh.RecalculateBounds();
		
		

	}

	
	/// <summary>
	/// Inside means the three edge cross products do not disagree in sign. A zero cross from a
	/// point on an edge line never makes a product negative, so edge points count as inside.
	/// </summary>
	public bool Contains ( Vector3 position ) 
	{
		Vector3 vec01 = ( _point_List[1]._transform.position - _point_List[0]._transform.position ).normalized;
		Vector3 vec12 = ( _point_List[2]._transform.position - _point_List[1]._transform.position ).normalized;
		Vector3 vec20 = ( _point_List[0]._transform.position - _point_List[2]._transform.position ).normalized;
		
		Vector3 vec0p = ( position - _point_List[0]._transform.position ).normalized;
		Vector3 vec1p = ( position - _point_List[1]._transform.position ).normalized;
		Vector3 vec2p = ( position - _point_List[2]._transform.position ).normalized;
		
		float cross01p = Vector3.Cross ( vec01, vec0p ).z;
		float cross12p = Vector3.Cross ( vec12, vec1p ).z;
		float cross20p = Vector3.Cross ( vec20, vec2p ).z;
		
		if ( cross01p * cross12p < 0f )
			return false;
		
		if ( cross12p * cross20p < 0f )
			return false;
			
		if ( cross20p * cross01p < 0f )
			return false;
		
		
		return true;
		
	}

}
