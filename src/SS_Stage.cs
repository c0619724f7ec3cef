/*
 * Keeps a four-cornered stage made of two floor triangles and four walls, and cuts corner pieces
 * off it. A slicer's aim from a corner becomes a SliceInfo through GetTargetWall and
 * GetContactPosition, is previewed by the guide triangle, and is then applied by Slice. Slice
 * swaps in cloned corner points, hands the old points to a new piece triangle, and creates
 * cutting-edge effects. Every animation is an IEnumerator queued in an on-waiting list;
 * DirectSlice promotes queued work, and each MoveNext call advances it one step until it ends and
 * returns its object to ObjectPool. Initialize must run once before Reset, and Refresh copies
 * corner positions back into _Data after any change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SS_Stage : MonoBehaviour
{
	/// <summary>
	/// Set by Initialize to the stage that was last initialized.
	/// </summary>
	public static SS_Stage _instance;
	public Transform _transform;
	
	/// <summary>
	/// Holds the corner positions; the _PointPosition properties read and write it directly, and
	/// Refresh copies the corner transforms' local positions back into it.
	/// </summary>
	public StageData _Data;
	
	public Vector3 _PointPosition_Right { get { return _Data._PointPosition_Right; } set { _Data._PointPosition_Right = value; } }
	public Vector3 _PointPosition_Top { get { return _Data._PointPosition_Top; } set { _Data._PointPosition_Top = value; } }
	public Vector3 _PointPosition_Left { get { return _Data._PointPosition_Left; } set { _Data._PointPosition_Left = value; } }
	public Vector3 _PointPosition_Bottom { get { return _Data._PointPosition_Bottom; } set { _Data._PointPosition_Bottom = value; } }
	/// <summary>
	/// The four bound properties take the max or min over all four corners, giving the axis-aligned
	/// box around the stage. With corners right (3,0), top (0,2), left (-3,0) and bottom (0,-2),
	/// _Top is 2, _Bottom -2, _Right 3 and _Left -3.
	/// </summary>
	public float _Top { get { return Mathf.Max( _PointPosition_Right.y, _PointPosition_Top.y, _PointPosition_Left.y, _PointPosition_Bottom.y ); } }
	public float _Bottom { get { return Mathf.Min( _PointPosition_Right.y, _PointPosition_Top.y, _PointPosition_Left.y, _PointPosition_Bottom.y ); } }
	public float _Right { get { return Mathf.Max( _PointPosition_Right.x, _PointPosition_Top.x, _PointPosition_Left.x, _PointPosition_Bottom.x ); } }
	public float _Left { get { return Mathf.Min( _PointPosition_Right.x, _PointPosition_Top.x, _PointPosition_Left.x, _PointPosition_Bottom.x ); } }
	/// <summary>
	/// Midpoint of that box with z at 0; the example corners give (0,0).
	/// </summary>
	public Vector3 _Center { get { return Vector3.right * Mathf.Lerp( _Right, _Left, 0.5f ) + Vector3.up * Mathf.Lerp( _Top, _Bottom, 0.5f ); } }
	/// <summary>
	/// Larger of box width and height, so the example gives max(6, 4) = 6.
	/// </summary>
	public float _Width { get { return Mathf.Max( _Right - _Left, _Top - _Bottom ); } }
	
	/// <summary>
	/// Pieces and effects created by Slice wait here until DirectSlice moves them into the lists
	/// below.
	/// </summary>
	public List<Triangle> _triangleOnWaiting_List = new List<Triangle>();
	public List<CuttingEffect> _cuttingEffectOnWaiting_List = new List<CuttingEffect>();

	/// <summary>
	/// Promoted pieces and effects; each is removed when its animation finishes, and Reset returns
	/// whatever remains to ObjectPool.
	/// </summary>
	public List<Triangle> _slicedTriangle_List = new List<Triangle>();
	public List<CuttingEffect> _cuttingEffect_List = new List<CuttingEffect>();
	/// <summary>
	/// Slice lines stay drawn only until the next DirectSlice or Reset pools them.
	/// </summary>
	public List<SliceLine> _sliceLine_List = new List<SliceLine>();
	
	/// <summary>
	/// Animation enumerators created by Slice but not yet started; DirectSlice moves them to the
	/// active lists.
	/// </summary>
	private List<IEnumerator> _thread_DirectTriangle_OnWating_List = new List<IEnumerator>();
	private List<IEnumerator> _thread_DirectEffect_OnWating_List = new List<IEnumerator>();
	/// <summary>
	/// Active animations that MoveNext steps once per call.
	/// </summary>
	private List<IEnumerator> _thread_DirectTriangle_List = new List<IEnumerator>();
	/// <summary>
	/// Scratch buffers for MoveNext, so finished enumerators are removed after the loop over the
	/// active list, not during it.
	/// </summary>
	private List<IEnumerator> _thread_DirectTriangle_Expired_List = new List<IEnumerator>();
	private List<IEnumerator> _thread_DirectEffect_List = new List<IEnumerator>();
	private List<IEnumerator> _thread_DirectEffect_Expired_List = new List<IEnumerator>();
	
	/// <summary>
	/// Current corners of the stage. Slice replaces these references with clones, so every
	/// comparison such as startPoint == _point_Inner_Right is by object identity against the
	/// current corner; a point held from before a slice no longer matches.
	/// </summary>
	public Point _point_Inner_Right;
	public Point _point_Inner_Left;
	public Point _point_Inner_Top;
	public Point _point_Inner_Bottom;
	/// <summary>
	/// The floor is split along the left-right diagonal into these two triangles; the guide
	/// triangle previews the piece a slice would cut off.
	/// </summary>
	public Triangle _triangle_Floor_1;
	public Triangle _triangle_Floor_2;
	public Triangle _triangle_SliceGuide;
	/// <summary>
	/// Each wall runs between two neighboring corners, as wired up in Refresh.
	/// </summary>
	public Wall _wall_TopRight;
	public Wall _wall_TopLeft;
	public Wall _wall_BottomRight;
	public Wall _wall_BottomLeft;
	/// <summary>
	/// Effect currently shown on each edge, or null; Thread_DirectCuttingEffect empties a slot when
	/// its effect finishes.
	/// </summary>
	public CuttingEffect _cuttingEffect_TopRight;
	public CuttingEffect _cuttingEffect_TopLeft;
	public CuttingEffect _cuttingEffect_BottomRight;
	public CuttingEffect _cuttingEffect_BottomLeft;

	/// <summary>
	/// Every piece and effect animation lasts one second, and the first 0.3 seconds form the rising
	/// phase.
	/// </summary>
	public float _Duration_Slice { get { return 1f; } }
	public float _Duration_SlicePick { get { return 0.3f; } }
	/// <summary>
	/// True while any promoted animation is still running; queued animations that are not yet
	/// promoted do not count.
	/// </summary>
	public bool _OnDirect { get { return _thread_DirectTriangle_List.Count > 0 || _thread_DirectEffect_List.Count > 0 ? true : false; } }

	/// <summary>
	/// Must run once before Reset. It sets _instance and takes the four corner points and the floor
	/// and guide triangles from ObjectPool as children of _transform.
	/// </summary>
	public void Initialize()
	{
		_instance = this;
		
		_point_Inner_Right = ObjectPool.GetObject<Point>( _transform );
		_point_Inner_Left = ObjectPool.GetObject<Point>( _transform );
		_point_Inner_Top = ObjectPool.GetObject<Point>( _transform );
		_point_Inner_Bottom = ObjectPool.GetObject<Point>( _transform );
		
		_point_Inner_Right.Initialize();
		_point_Inner_Left.Initialize();
		_point_Inner_Top.Initialize();
		_point_Inner_Bottom.Initialize();
		
		_point_Inner_Right.gameObject.SetActive( true );
		_point_Inner_Left.gameObject.SetActive( true );
		_point_Inner_Top.gameObject.SetActive( true );
		_point_Inner_Bottom.gameObject.SetActive( true );
		
		_triangle_Floor_1 = ObjectPool.GetObject<Triangle>( _transform );
		_triangle_Floor_2 = ObjectPool.GetObject<Triangle>( _transform );
		_triangle_SliceGuide = ObjectPool.GetObject<Triangle>( _transform );

		_triangle_Floor_1.Initialize( MaterialHolder._Material_Floor );
		_triangle_Floor_2.Initialize( MaterialHolder._Material_Floor );
		_triangle_SliceGuide.Initialize( MaterialHolder._Material_GuideTriangle );
		// Offsets the guide renderer 0.12 units along negative z from the floor triangles.
		_triangle_SliceGuide._renderer.transform.localPosition = Vector3.back * 0.12f;

		Point centerPoint = ObjectPool.GetObject<Point>( _transform );
		centerPoint.Initialize();
		centerPoint.gameObject.SetActive( true );
		// The guide gets three clones of one point, so it owns three separate points that
		// DrawGuideTriangle can move without touching any corner.
		_triangle_SliceGuide.SetPoint( centerPoint.GetClone(), centerPoint.GetClone(), centerPoint.GetClone() );

		_triangle_Floor_1.gameObject.SetActive( true );
		_triangle_Floor_2.gameObject.SetActive( true );
		// The guide stays hidden until DrawGuideTriangle finds an outer corner.
		_triangle_SliceGuide.gameObject.SetActive( false );
		
		_wall_TopRight.Initialize();
		_wall_TopLeft.Initialize();
		_wall_BottomRight.Initialize();
		_wall_BottomLeft.Initialize();
	}
	
	/// <summary>
	/// Swaps in new stage data and drops every queued and running animation without letting it
	/// finish, so the pieces, effects and lines those animations would have released are pooled
	/// here.
	/// </summary>
	public void Reset( StageData data )
	{
		// _Data is assigned first because the _PointPosition properties read from it when the
		// corners are placed below.
		_Data = data;
		_thread_DirectTriangle_OnWating_List.Clear();
		_thread_DirectEffect_OnWating_List.Clear();
		_thread_DirectTriangle_List.Clear();
		_thread_DirectTriangle_Expired_List.Clear();
		_thread_DirectEffect_List.Clear();
		_thread_DirectEffect_Expired_List.Clear();
		// Each piece's points are cleared before the piece goes back to ObjectPool.
		for( int i=0; i<_triangleOnWaiting_List.Count; i++ )
			_triangleOnWaiting_List[ i ].ClearPoint();
		for( int i=0; i<_slicedTriangle_List.Count; i++ )
			_slicedTriangle_List[ i ].ClearPoint();
		ObjectPool.PutObjectList<Triangle>( _triangleOnWaiting_List );
		_triangleOnWaiting_List.Clear();
		ObjectPool.PutObjectList<Triangle>( _slicedTriangle_List );
		_slicedTriangle_List.Clear();
		ObjectPool.PutObjectList<CuttingEffect>( _cuttingEffectOnWaiting_List );
		_cuttingEffectOnWaiting_List.Clear();
		ObjectPool.PutObjectList<CuttingEffect>( _cuttingEffect_List );
		_cuttingEffect_List.Clear();
		ObjectPool.PutObjectList<SliceLine>( _sliceLine_List );
		_sliceLine_List.Clear();
		
		// Edge effect slots are pooled and emptied so that Refresh does not reattach old effects
		// to the new corners.
		if( _cuttingEffect_TopRight != null )
		{
			ObjectPool.PutObject<CuttingEffect>( _cuttingEffect_TopRight.gameObject );
			_cuttingEffect_TopRight = null;
		}
		if( _cuttingEffect_TopLeft != null )
		{
			ObjectPool.PutObject<CuttingEffect>( _cuttingEffect_TopLeft.gameObject );
			_cuttingEffect_TopLeft = null;
		}
		if( _cuttingEffect_BottomRight != null )
		{
			ObjectPool.PutObject<CuttingEffect>( _cuttingEffect_BottomRight.gameObject );
			_cuttingEffect_BottomRight = null;
		}
		if( _cuttingEffect_BottomLeft != null )
		{
			ObjectPool.PutObject<CuttingEffect>( _cuttingEffect_BottomLeft.gameObject );
			_cuttingEffect_BottomLeft = null;
		}
		
		// Corners take their new places from _Data; Refresh then writes the same values back and
		// rebuilds the floor and walls from them.
		_point_Inner_Right._transform.localPosition = _PointPosition_Right;
		_point_Inner_Top._transform.localPosition = _PointPosition_Top;
		_point_Inner_Left._transform.localPosition = _PointPosition_Left;
		_point_Inner_Bottom._transform.localPosition = _PointPosition_Bottom;
		
		_wall_TopRight.Reset();
		_wall_TopLeft.Reset();
		_wall_BottomRight.Reset();
		_wall_BottomLeft.Reset();
		
		_triangle_SliceGuide.gameObject.SetActive( false );
		
		Refresh();
	}
	
	/// <summary>
	/// Rebuilds everything that depends on the current corner references and positions; Reset,
	/// Slice and RestoreView call it after placing, replacing or moving corners.
	/// </summary>
	private void Refresh()
	{
		_PointPosition_Right = _point_Inner_Right._transform.localPosition;
		_PointPosition_Top = _point_Inner_Top._transform.localPosition;
		_PointPosition_Left = _point_Inner_Left._transform.localPosition;
		_PointPosition_Bottom = _point_Inner_Bottom._transform.localPosition;
		// Floor 1 is top-left-right and floor 2 is bottom-right-left, so together they fill the
		// quadrilateral split along the left-right diagonal.
		_triangle_Floor_1.SetPoint( _point_Inner_Top, _point_Inner_Left, _point_Inner_Right );
		_triangle_Floor_2.SetPoint( _point_Inner_Bottom, _point_Inner_Right, _point_Inner_Left );
		_triangle_Floor_1.Refresh();
		_triangle_Floor_2.Refresh();
		// Each wall and each edge effect is re-pointed at the current corner objects, which
		// matters after Slice swaps them for clones.
		_wall_TopRight.Refresh( _point_Inner_Right, _point_Inner_Top );
		_wall_TopLeft.Refresh( _point_Inner_Top, _point_Inner_Left );
		_wall_BottomLeft.Refresh( _point_Inner_Left, _point_Inner_Bottom );
		_wall_BottomRight.Refresh( _point_Inner_Bottom, _point_Inner_Right );
	
		if( _cuttingEffect_TopRight != null )
			_cuttingEffect_TopRight.SetPoint( _point_Inner_Right, _point_Inner_Top );
		if( _cuttingEffect_TopLeft != null )
			_cuttingEffect_TopLeft.SetPoint( _point_Inner_Top, _point_Inner_Left );
		if( _cuttingEffect_BottomRight != null )
			_cuttingEffect_BottomRight.SetPoint( _point_Inner_Bottom, _point_Inner_Right );
		if( _cuttingEffect_BottomLeft != null )
			_cuttingEffect_BottomLeft.SetPoint( _point_Inner_Left, _point_Inner_Bottom );
	}
	
	
	
	/// <summary>
	/// Draws x and y uniformly inside the bounding box and retries until a sample lies in a floor
	/// triangle, so the result is uniform over the floor with z at 0. For the diamond example the
	/// floor covers half the box (12 of 24), which averages two tries.
	/// </summary>
	public Vector3 GetAvailablePosition()
	{
		Vector3 returnVector = Vector3.right * Mathf.Lerp( _Left, _Right, Random.value ) + Vector3.up * Mathf.Lerp( _Bottom, _Top, Random.value );
		while( IsInsideOfTrianges( returnVector ) == false )
			returnVector = Vector3.right * Mathf.Lerp( _Left, _Right, Random.value ) + Vector3.up * Mathf.Lerp( _Bottom, _Top, Random.value );
		return returnVector;
	}
	
	private bool IsInsideOfTrianges( Vector3 position )
	{
		if( _triangle_Floor_1.Contains( position ) || _triangle_Floor_2.Contains( position ) )
			return true;
		return false;
	}

	/// <summary>
	/// Aims from the slicer's start corner along dir. _TargetWall stays null when the aim misses
	/// both opposite walls, and _ContactPoint is only filled when a wall is found.
	/// </summary>
	public SliceInfo GetSliceInfo( SS_Slicer slicer, Vector3 dir )
	{
		SliceInfo returnValue = new SliceInfo();
		
		returnValue._TargetWall = GetTargetWall( slicer._shootStartPoint, dir );
		if( returnValue._TargetWall != null )
			returnValue._ContactPoint = GetContactPosition( slicer._shootStartPoint, dir, returnValue._TargetWall );
		
		return returnValue;
	}
	
	public void TurnOffGuide()
	{
		_triangle_SliceGuide.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Shows the piece a slice would remove: the triangle made by the start corner, the contact
	/// point and an outer corner.
	/// </summary>
	public void DrawGuideTriangle( Slicer slicer, SliceInfo sliceInfo )
	{
		Wall contactWall = sliceInfo._TargetWall;
		if( contactWall == null )
		{
			_triangle_SliceGuide.gameObject.SetActive( false );
			return;
		}
		
		Vector3 contactPos = sliceInfo._ContactPoint;
		Point startPoint = slicer._shootStartPoint;
		Point outerPoint = null;

		// outerPoint is the neighbor of the start corner that is also an end of the hit wall; for
		// example, starting at Right and hitting the TopLeft wall gives Top.
		if( startPoint == _point_Inner_Right )
		{
			if( contactWall == _wall_TopLeft )
				outerPoint = _point_Inner_Top;
			else if( contactWall == _wall_BottomLeft )
				outerPoint = _point_Inner_Bottom;
		}
		else if( startPoint == _point_Inner_Top )
		{
			if( contactWall == _wall_BottomRight )
				outerPoint = _point_Inner_Right;
			else if( contactWall == _wall_BottomLeft )
				outerPoint = _point_Inner_Left;
		}
		else if( startPoint == _point_Inner_Left )
		{
			if( contactWall == _wall_TopRight )
				outerPoint = _point_Inner_Top;
			else if( contactWall == _wall_BottomRight )
				outerPoint = _point_Inner_Bottom;
		}
		else if( startPoint == _point_Inner_Bottom )
		{
			if( contactWall == _wall_TopRight )
				outerPoint = _point_Inner_Right;
			else if( contactWall == _wall_TopLeft )
				outerPoint = _point_Inner_Left;
		}
		
		// Any other start and wall pair leaves outerPoint null, and the guide keeps its previous
		// state.
		if( outerPoint != null )
		{
			_triangle_SliceGuide.gameObject.SetActive( true );
			
			// Only the guide's own cloned points move, in the order start, contact, outer.
			_triangle_SliceGuide._point_List[ 0 ]._transform.position = startPoint._transform.position;
			_triangle_SliceGuide._point_List[ 1 ]._transform.position = contactPos;
			_triangle_SliceGuide._point_List[ 2 ]._transform.position = outerPoint._transform.position;
			_triangle_SliceGuide.Refresh();
		}
	}
	
	/// <summary>
	/// Picks which of the two walls opposite the start corner the aim hits. Each cross value is the
	/// z of cross(targetDir, direction to a corner), which is positive when that corner lies
	/// counterclockwise of the aim.
	/// </summary>
	private Wall GetTargetWall( Point startPoint, Vector3 targetDir )
	{
		Vector3 topDir = ( _PointPosition_Top - startPoint._transform.position ).normalized;
		Vector3 bottomDir = ( _PointPosition_Bottom - startPoint._transform.position ).normalized;
		Vector3 rightDir = ( _PointPosition_Right - startPoint._transform.position ).normalized;
		Vector3 leftDir = ( _PointPosition_Left - startPoint._transform.position ).normalized;
		
		float topCross = Vector3.Cross( targetDir, topDir ).z;
		float bottomCross = Vector3.Cross( targetDir, bottomDir ).z;
		float rightCross = Vector3.Cross( targetDir, rightDir ).z;
		float leftCross = Vector3.Cross( targetDir, leftDir ).z;
		
		// From Top, leftCross >= 0 means the aim passes beyond the Left corner, which is a miss.
		// Otherwise bottomCross >= 0 places the aim between Left and Bottom (BottomLeft),
		// rightCross >= 0 places it between Bottom and Right, and anything else passes beyond
		// Right. Aiming straight at Bottom gives bottomCross 0, which goes to BottomLeft. The
		// other corners follow the same scheme, rotated.
		if( startPoint == _point_Inner_Top )
		{
			if( leftCross >= 0 )
				return null;
			else if( bottomCross >= 0 )
				return _wall_BottomLeft;
			else if( rightCross >= 0 )
				return _wall_BottomRight;
			else
				return null;
		}
		else if( startPoint == _point_Inner_Bottom )
		{
			if( rightCross >= 0 )
				return null;
			else if( topCross >= 0 )
				return _wall_TopRight;
			else if( leftCross >= 0 )
				return _wall_TopLeft;
			else
				return null;
		}
		else if( startPoint == _point_Inner_Right )
		{
			if( topCross >= 0 )
				return null;
			else if( leftCross >= 0 )
				return _wall_TopLeft;
			else if( bottomCross >= 0 )
				return _wall_BottomLeft;
			else
				return null;
		}
		else if( startPoint == _point_Inner_Left )
		{
			if( bottomCross >= 0 )
				return null;
			else if( rightCross >= 0 )
				return _wall_BottomRight;
			else if( topCross >= 0 )
				return _wall_TopRight;
			else
				return null;
		}
		// A start point that is not a current corner gets no wall.
		return null;
	}
	
	/// <summary>
	/// Casts a ray through every collider and returns the first hit whose collider's parent carries
	/// the target Wall. RaycastAll gives hits in no guaranteed order, and only the target wall is
	/// accepted. With no match it logs a warning and returns Vector3.zero.
	/// </summary>
	private Vector3 GetContactPosition( Point startPoint, Vector3 targetDir, Wall targetWall )
	{
		Ray ray = new Ray( startPoint._transform.position, targetDir );
		RaycastHit[] allHits = Physics.RaycastAll( ray );
		for( int i=0; i<allHits.Length; i++ )
		{
			Wall wall = allHits[ i ].collider.transform.parent.GetComponent<Wall>();
			if( wall != null && wall == targetWall )
				return allHits[ i ].point;
		}
		Debug.LogWarning( "[Raycast Failed] " + startPoint.name + " to " + targetWall );
		return Vector3.zero;
	}
	
	
	/// <summary>
	/// Cuts the triangle formed by the start corner, the head position and outerPoint off the
	/// stage. The start corner is cloned into firstNewPoint for the stage while the original goes
	/// to the piece. The head position becomes both secondNewPoint, on the piece, and
	/// thirdNewPoint, the stage's new corner.
	/// </summary>
	public SliceResult Slice( SS_Slicer slicer )
	{
		_triangle_SliceGuide.gameObject.SetActive( false );
		Point startPoint = slicer._shootStartPoint;
		Point firstNewPoint = startPoint.GetClone();
		Point secondNewPoint = startPoint.GetClone();
		secondNewPoint._transform.position = slicer._Head._transform.position;
		
		Point thirdNewPoint = secondNewPoint.GetClone();
		Point outerPoint = null;
		CuttingEffect newCuttingEffect = null;
		CuttingEffect reverseCuttingEffect = null;
		
		Wall targetWall = slicer._TargetWall;
		// Example, TopRight wall from Bottom: Right is the corner cut off, the stage's Right
		// becomes thirdNewPoint at the head, and Bottom becomes its clone. The Bottom-Right edge
		// now ends at the new corner, so its new effect takes the slot, and the old effect joins
		// the waiting effects. The other three walls repeat these steps with their own corners and
		// slots.
		if( targetWall == _wall_TopRight )
		{
			if( startPoint == _point_Inner_Bottom )
			{
				outerPoint = _point_Inner_Right;
				_point_Inner_Right = thirdNewPoint;
				_point_Inner_Bottom = firstNewPoint;
				
				newCuttingEffect = CreateCuttingEffect( firstNewPoint	, thirdNewPoint	, outerPoint._transform.position, false );
				if( _cuttingEffect_BottomRight != null )
					_cuttingEffectOnWaiting_List.Add( _cuttingEffect_BottomRight );
				_cuttingEffect_BottomRight = newCuttingEffect;
			}
			else if( startPoint == _point_Inner_Left )
			{
				outerPoint = _point_Inner_Top;
				_point_Inner_Top = thirdNewPoint;
				_point_Inner_Left = firstNewPoint;
				
				newCuttingEffect = CreateCuttingEffect( firstNewPoint	, thirdNewPoint	, outerPoint._transform.position, false );
				if( _cuttingEffect_TopLeft != null )
					_cuttingEffectOnWaiting_List.Add( _cuttingEffect_TopLeft );
				_cuttingEffect_TopLeft = newCuttingEffect;
			}
				
			// If the hit wall already shows an effect, the part cut away, from the head to the
			// outer corner, gets a reverse effect that continues at the same elapsed time. The
			// existing effect shrinks to the remaining edge between the current Right and Top.
			if( _cuttingEffect_TopRight != null )
			{
				if( outerPoint != null )
				{
					reverseCuttingEffect = CreateCuttingEffect( secondNewPoint, outerPoint, startPoint._transform.position, true );
					reverseCuttingEffect._ElepsedTime = _cuttingEffect_TopRight._ElepsedTime;
				}
				_cuttingEffect_TopRight.SetPoint( _point_Inner_Right, _point_Inner_Top );
			}
		}
		else if( targetWall == _wall_TopLeft )
		{
			if( startPoint == _point_Inner_Bottom )
			{
				outerPoint = _point_Inner_Left;
				_point_Inner_Left = thirdNewPoint;
				_point_Inner_Bottom = firstNewPoint;
				
				newCuttingEffect = CreateCuttingEffect( firstNewPoint	, thirdNewPoint	, outerPoint._transform.position, false );
				if( _cuttingEffect_BottomLeft != null )
					_cuttingEffectOnWaiting_List.Add( _cuttingEffect_BottomLeft );
				_cuttingEffect_BottomLeft = newCuttingEffect;
			}
			else if( startPoint == _point_Inner_Right )
			{
				outerPoint = _point_Inner_Top;
				_point_Inner_Top = thirdNewPoint;
				_point_Inner_Right = firstNewPoint;
				
				newCuttingEffect = CreateCuttingEffect( firstNewPoint	, thirdNewPoint	, outerPoint._transform.position, false );
				if( _cuttingEffect_TopRight != null )
					_cuttingEffectOnWaiting_List.Add( _cuttingEffect_TopRight );
				_cuttingEffect_TopRight = newCuttingEffect;
			}
				
			if( _cuttingEffect_TopLeft != null )
			{
				if( outerPoint != null )
				{
					reverseCuttingEffect = CreateCuttingEffect( secondNewPoint, outerPoint, startPoint._transform.position, true );
					reverseCuttingEffect._ElepsedTime = _cuttingEffect_TopLeft._ElepsedTime;
				}
				_cuttingEffect_TopLeft.SetPoint( _point_Inner_Top, _point_Inner_Left );
			}
		}
		else if( targetWall == _wall_BottomRight )
		{
			if( startPoint == _point_Inner_Top )
			{
				outerPoint = _point_Inner_Right;
				_point_Inner_Right = thirdNewPoint;
				_point_Inner_Top = firstNewPoint;
				
				newCuttingEffect = CreateCuttingEffect( firstNewPoint	, thirdNewPoint	, outerPoint._transform.position, false );
				if( _cuttingEffect_TopRight != null )
					_cuttingEffectOnWaiting_List.Add( _cuttingEffect_TopRight );
				_cuttingEffect_TopRight = newCuttingEffect;
			}
			else if( startPoint == _point_Inner_Left )
			{
				outerPoint = _point_Inner_Bottom;
				_point_Inner_Bottom = thirdNewPoint;
				_point_Inner_Left = firstNewPoint;
				
				newCuttingEffect = CreateCuttingEffect( firstNewPoint	, thirdNewPoint	, outerPoint._transform.position, false );
				if( _cuttingEffect_BottomLeft != null )
					_cuttingEffectOnWaiting_List.Add( _cuttingEffect_BottomLeft );
				_cuttingEffect_BottomLeft = newCuttingEffect;
			}
				
			if( _cuttingEffect_BottomRight != null )
			{
				if( outerPoint != null )
				{
					reverseCuttingEffect = CreateCuttingEffect( secondNewPoint, outerPoint, startPoint._transform.position, true );
					reverseCuttingEffect._ElepsedTime = _cuttingEffect_BottomRight._ElepsedTime;
				}
				_cuttingEffect_BottomRight.SetPoint( _point_Inner_Bottom, _point_Inner_Right );
			}
		}
		else if( targetWall == _wall_BottomLeft )
		{
			if( startPoint == _point_Inner_Top )
			{
				outerPoint = _point_Inner_Left;
				_point_Inner_Left = thirdNewPoint;
				_point_Inner_Top = firstNewPoint;

				newCuttingEffect = CreateCuttingEffect( firstNewPoint	, thirdNewPoint	, outerPoint._transform.position, false );
				if( _cuttingEffect_TopLeft != null )
					_cuttingEffectOnWaiting_List.Add( _cuttingEffect_TopLeft );
				_cuttingEffect_TopLeft = newCuttingEffect;
			}
			else if( startPoint == _point_Inner_Right )
			{
				outerPoint = _point_Inner_Bottom;
				_point_Inner_Bottom = thirdNewPoint;
				_point_Inner_Right = firstNewPoint;
				
				newCuttingEffect = CreateCuttingEffect( firstNewPoint	, thirdNewPoint	, outerPoint._transform.position, false );
				if( _cuttingEffect_BottomRight != null )
					_cuttingEffectOnWaiting_List.Add( _cuttingEffect_BottomRight );
				_cuttingEffect_BottomRight = newCuttingEffect;
			}
				
			if( _cuttingEffect_BottomLeft != null )
			{
				if( outerPoint != null )
				{
					reverseCuttingEffect = CreateCuttingEffect( secondNewPoint, outerPoint, startPoint._transform.position, true );
					reverseCuttingEffect._ElepsedTime = _cuttingEffect_BottomLeft._ElepsedTime;
				}
				_cuttingEffect_BottomLeft.SetPoint( _point_Inner_Left, _point_Inner_Bottom );
			}
		}
		
		// Effect animations are only queued here; nothing moves until DirectSlice promotes them.
		if( newCuttingEffect != null )
			_thread_DirectEffect_OnWating_List.Add( Thread_DirectCuttingEffect( newCuttingEffect ) );
		if( reverseCuttingEffect != null )
			_thread_DirectEffect_OnWating_List.Add( Thread_DirectCuttingEffect( reverseCuttingEffect ) );
		
		SliceResult sliceResult = new SliceResult();
		sliceResult._NewStartPoint = thirdNewPoint;
		// GetSlicedTriangle reparents startPoint, secondNewPoint and outerPoint to the piece, so
		// it runs after the corner fields have been switched to the clones.
		sliceResult._Triangle = GetSlicedTriangle( startPoint, secondNewPoint, outerPoint );
		
		// Writes the new corners into _Data and rebuilds the floor, walls and edge effects.
		Refresh();
		
		return sliceResult;
	}
	
	/// <summary>
	/// dir is a reference position, not a direction: dirCross is negative when it lies clockwise of
	/// the line from startPoint to endPoint. Without isReverse a negative value keeps start then
	/// end, and otherwise swaps them; isReverse inverts that choice. Slice and GetSlicedTriangle
	/// pass the same cut and outer corner with opposite isReverse, so the two effects list the
	/// cut's ends in opposite order.
	/// </summary>
	private CuttingEffect CreateCuttingEffect( Point startPoint, Point endPoint, Vector3 dir, bool isReverse )
	{
		CuttingEffect newEffect = ObjectPool.GetObject<CuttingEffect>( _transform );
		newEffect.Initialize();
		float dirCross = Vector3.Cross( ( endPoint._transform.position - startPoint._transform.position ).normalized, ( dir - startPoint._transform.position ).normalized ).z;		
		
		if( isReverse )
		{
			if( dirCross < 0 )
				newEffect.SetPoint( endPoint, startPoint );
			else
				newEffect.SetPoint( startPoint, endPoint );
		}
		else
		{
			newEffect.SetPoint( dirCross < 0 ? startPoint : endPoint, dirCross < 0 ? endPoint : startPoint );
		}
		
		newEffect.gameObject.SetActive( true );
		// Every created effect is recorded here, so callers do not add it again.
		_cuttingEffectOnWaiting_List.Add( newEffect );
		
		return newEffect;
	}
	
	/// <summary>
	/// Builds the removed piece at the contact point and queues its fly-away animation, an effect
	/// on the cut edge and a slice line.
	/// </summary>
	private Triangle GetSlicedTriangle( Point startPoint, Point endPoint, Point outerPoint )
	{
		Vector3 trianglePosition = endPoint._transform.position;
		Triangle returnTriangle = ObjectPool.GetObject<Triangle>( _transform );
		returnTriangle.Initialize( MaterialHolder._Material_GuideTriangle );
		returnTriangle._transform.localPosition = trianglePosition;
		returnTriangle.gameObject.SetActive( true );
		
		// Setting Transform.parent keeps world positions, so the points stay where they are and
		// afterwards move and rotate with the piece, which pivots around the contact point.
		startPoint._transform.parent = returnTriangle._transform;
		endPoint._transform.parent = returnTriangle._transform;
		outerPoint._transform.parent = returnTriangle._transform;
		
		returnTriangle.SetPoint( startPoint, endPoint, outerPoint );
		returnTriangle.Refresh();
		
		_triangleOnWaiting_List.Add( returnTriangle );
		
		
		
		CuttingEffect newEffect = CreateCuttingEffect( startPoint, endPoint, outerPoint._transform.position, true );
		_thread_DirectEffect_OnWating_List.Add( Thread_DirectCuttingEffect( newEffect ) );
		
		
		
		SliceLine newLine = ObjectPool.GetObject<SliceLine>( _transform );
		newLine.Initialize();
		newLine.SetLine( startPoint._transform.position, endPoint._transform.position, SS_Main._MoveLineWidth );
		newLine.SetWidth( SS_Main._MoveLineWidth );
		
		newLine.gameObject.SetActive( true );
		_sliceLine_List.Add( newLine );
		
		// Weights the cut direction twice as much as the outward offset from _Center. For example,
		// start (0,-2), end (1.5,1) and center (0,0) give (3,6) + (1.5,1) = (4.5,7) before
		// normalizing.
		Vector3 forceDir = ( ( endPoint._transform.position - startPoint._transform.position ) * 2f + ( endPoint._transform.position - _Center ) ).normalized;
		// The z value is the sine of the angle from the outer corner's direction to the cut, so
		// the piece turns up to 45 degrees about z, with the sign choosing the side.
		Vector3 rotateDir = Vector3.forward * Vector3.Cross( ( outerPoint._transform.position - startPoint._transform.position ).normalized, ( endPoint._transform.position - startPoint._transform.position ).normalized ).z;
		_thread_DirectTriangle_OnWating_List.Add( Thread_DirectSlice( returnTriangle, forceDir, rotateDir ) );
		
		return returnTriangle;
	}
	
	/// <summary>
	/// Starts from the effect's stored elapsed time, so a reverse effect copied from an older one
	/// resumes at the same point; an effect already past one second ends at once.
	/// </summary>
	private IEnumerator Thread_DirectCuttingEffect( CuttingEffect effect )
	{
		AnimationCurve curveAccel = CurveHolder._AcceleratedRising;
		AnimationCurve curveDeAccel = CurveHolder._DeAcceleratedRising;
		
		float elapsedTime = effect._ElepsedTime;
		float duration = _Duration_Slice;
		float duration_effectScaleIncrease = _Duration_SlicePick;
		
		float lerpRatio = 0;
		float scaleMin = 0f;
		float scaleMax = 1f;
		float alphaMin = 0f;
		float alphaMax = 0.75f;
		
		float scale = 0;
		float alpha = 0;
			
		while( elapsedTime < duration )
		{
			if( elapsedTime < duration_effectScaleIncrease )
			{
				lerpRatio = elapsedTime / duration_effectScaleIncrease;
				// Squares the remaining distance, so a curve value of 0.5 becomes 1 - 0.25 = 0.75.
				float evaluatedLerp = 1f - Mathf.Pow( 1f - curveDeAccel.Evaluate( lerpRatio ), 2f );
				
				scale = Mathf.Lerp( scaleMin, scaleMax, evaluatedLerp );
				alpha = Mathf.Lerp( alphaMin, alphaMax, evaluatedLerp );
			}
			else
			{
				// The falling phase maps 0.3 to 1 second onto 0 to 1; at 0.65 seconds the ratio is
				// 0.35 / 0.7 = 0.5.
				lerpRatio = ( elapsedTime - duration_effectScaleIncrease ) / ( duration - duration_effectScaleIncrease );
				float evaluatedLerp = 1f - Mathf.Pow( 1f - curveAccel.Evaluate( lerpRatio ), 2f );
				
				scale = Mathf.Lerp( scaleMax, scaleMin, evaluatedLerp );
				alpha = Mathf.Lerp( alphaMax, alphaMin, evaluatedLerp );
			}
			
			effect.Refresh( scale, alpha );
			
			// Pauses until the next MoveNext call; each resumed step then adds Time.deltaTime.
			yield return 0;
			
			elapsedTime += Time.deltaTime;
			// Stored back so that Slice can copy it onto a reverse effect.
			effect._ElepsedTime = elapsedTime;
		}
		
		// Empties whichever edge slot still holds this effect before pooling it, so Refresh and
		// Slice stop updating it.
		if( effect == _cuttingEffect_TopRight )
			_cuttingEffect_TopRight = null;
		else if( effect == _cuttingEffect_TopLeft )
			_cuttingEffect_TopLeft = null;
		else if( effect == _cuttingEffect_BottomRight )
			_cuttingEffect_BottomRight = null;
		else if( effect == _cuttingEffect_BottomLeft )
			_cuttingEffect_BottomLeft = null;
		
		_cuttingEffect_List.Remove( effect );
		ObjectPool.PutObject<CuttingEffect>( effect.gameObject );
	}
	
	/// <summary>
	/// Moves the piece one unit along forceDir and eases its rotation over the full second. Its
	/// colour holds for the first 0.3 seconds, because pickColor equals startColor, and then fades
	/// to zero alpha.
	/// </summary>
	private IEnumerator Thread_DirectSlice( Triangle triangle, Vector3 forceDir, Vector3 rotateDir )
	{
		AnimationCurve curveAccel = CurveHolder._AcceleratedRising;
		AnimationCurve curveDeAccel = CurveHolder._DeAcceleratedRising;
		
		// Reading renderer.material gives this renderer its own material instance in Unity, so
		// fading one piece leaves the others unchanged.
		Color startColor = triangle._renderer.material.color;
		Color pickColor = startColor;
		Color endColor = pickColor;
		endColor.a = 0f;
		
		Vector3 startPosition = triangle._transform.position;
		Vector3 startAngle = triangle._transform.eulerAngles;
		
		Vector3 endPosition = startPosition + forceDir * 1f;
		// The target angle is absolute, not added to startAngle.
		Vector3 endAngle = rotateDir * 45f;

		float elapsedTime = 0;
		float duration = _Duration_Slice;
		float duration_effectScaleIncrease = _Duration_SlicePick;
		
		while( elapsedTime < duration )
		{
			float lerpRatio = elapsedTime / duration;
			triangle._transform.position = Vector3.Lerp( startPosition, endPosition, curveDeAccel.Evaluate( lerpRatio ) );
			triangle._transform.eulerAngles = Vector3.Lerp( startAngle, endAngle, curveDeAccel.Evaluate( lerpRatio ) );
			
			if( elapsedTime < duration_effectScaleIncrease )
			{
				float effectLerpRatio = elapsedTime / duration_effectScaleIncrease;
				triangle._renderer.material.color = Color.Lerp( startColor, pickColor, curveDeAccel.Evaluate( effectLerpRatio ) );
			}
			else
			{
				float effectLerpRatio = ( elapsedTime - duration_effectScaleIncrease ) / ( duration - duration_effectScaleIncrease );
				triangle._renderer.material.color = Color.Lerp( pickColor, endColor, curveAccel.Evaluate( effectLerpRatio ) );
			}
			
			yield return 0;
			
			elapsedTime += Time.deltaTime;
		}
		
		triangle.ClearPoint();
		_slicedTriangle_List.Remove( triangle );
		ObjectPool.PutObject<Triangle>( triangle.gameObject );
	}
	
	/// <summary>
	/// Returns the sum of the unit directions to the start corner's two neighbors, normalized. For
	/// example, Right at (3,0) with Top (0,2) and Bottom (0,-2) gives (-3,2) and (-3,-2), which sum
	/// to (-1,0).
	/// </summary>
	public Vector3 GetDirectionOnEdge( Point shootStartPoint )
	{
		Vector3 startPoint = shootStartPoint._transform.position;

		Vector3 rightDir = ( _PointPosition_Right - startPoint ).normalized;
		Vector3 topDir = ( _PointPosition_Top - startPoint ).normalized;
		Vector3 leftDir = ( _PointPosition_Left - startPoint ).normalized;
		Vector3 bottomDir = ( _PointPosition_Bottom - startPoint ).normalized;

		if( shootStartPoint == _point_Inner_Right )
			return ( topDir + bottomDir ).normalized;
		else if( shootStartPoint == _point_Inner_Top )
			return ( rightDir + leftDir ).normalized;
		else if( shootStartPoint == _point_Inner_Left )
			return ( topDir + bottomDir ).normalized;
		else if( shootStartPoint == _point_Inner_Bottom )
			return ( rightDir + leftDir ).normalized;
	
		// A point that is not a current corner aims at _Center instead.
		return ( _Center - startPoint ).normalized;
	}
	
	public void DirectSlice()
	{
		// Promotes every animation, piece and effect queued by slices since the last call and
		// discards the slice lines drawn for them.
		_thread_DirectTriangle_List.AddRange( _thread_DirectTriangle_OnWating_List );
		_thread_DirectEffect_List.AddRange( _thread_DirectEffect_OnWating_List );
		_thread_DirectTriangle_OnWating_List.Clear();
		_thread_DirectEffect_OnWating_List.Clear();
		_slicedTriangle_List.AddRange( _triangleOnWaiting_List );
		_cuttingEffect_List.AddRange( _cuttingEffectOnWaiting_List );
		_triangleOnWaiting_List.Clear();
		_cuttingEffectOnWaiting_List.Clear();
		
		ObjectPool.PutObjectList<SliceLine>( _sliceLine_List );
		_sliceLine_List.Clear();
	}
	
	/// <summary>
	/// Translates by -centerVector first and then scales about the origin, so centerVector ends at
	/// the origin. A corner at (4,1) with center (1,1) and ratio 2 becomes (3,0), then (6,0).
	/// </summary>
	public void RestoreView( float scaleRatio, Vector3 centerVector )
	{
		_point_Inner_Top._transform.position -= centerVector; 
		_point_Inner_Bottom._transform.position -= centerVector; 
		_point_Inner_Right._transform.position -= centerVector; 
		_point_Inner_Left._transform.position -= centerVector;
		
		_point_Inner_Top._transform.position *= scaleRatio; 
		_point_Inner_Bottom._transform.position *= scaleRatio; 
		_point_Inner_Right._transform.position *= scaleRatio; 
		_point_Inner_Left._transform.position *= scaleRatio;
		
		// Only pieces already promoted into _slicedTriangle_List are adjusted; their points move
		// in world space, and each piece is then refreshed.
		for( int i=0; i<_slicedTriangle_List.Count; i++ )
		{
			Triangle triangle = _slicedTriangle_List[ i ];
			for( int j=0; j<triangle._point_List.Count; j++ )
			{
				Point point = triangle._point_List[ j ];
				point._transform.position -= centerVector;
				point._transform.position *= scaleRatio;
			}
			triangle.Refresh();
		}
		
		// Writes the moved corners into _Data so that the bounds and _Center follow.
		Refresh();
	}
	
	public void FixedMoveNext()
	{
		
	}
	
	/// <summary>
	/// Steps each active animation once. Finished ones are collected first and removed after the
	/// loop, because removing inside it would shift indices and skip an entry.
	/// </summary>
	public void MoveNext()
	{
		for( int i=0; i<_thread_DirectTriangle_List.Count; i++ )
		{
			if( _thread_DirectTriangle_List[ i ].MoveNext() == false )
				_thread_DirectTriangle_Expired_List.Add( _thread_DirectTriangle_List[ i ] );
		}
		for( int i=0; i<_thread_DirectTriangle_Expired_List.Count; i++ )
			_thread_DirectTriangle_List.Remove( _thread_DirectTriangle_Expired_List[ i ] );
			
		for( int i=0; i<_thread_DirectEffect_List.Count; i++ )
		{
			if( _thread_DirectEffect_List[ i ].MoveNext() == false )
				_thread_DirectEffect_Expired_List.Add( _thread_DirectEffect_List[ i ] );
		}
		for( int i=0; i<_thread_DirectEffect_Expired_List.Count; i++ )
			_thread_DirectEffect_List.Remove( _thread_DirectEffect_Expired_List[ i ] );
			
		// The expired buffers are emptied for the next call.
		_thread_DirectTriangle_Expired_List.Clear();
		_thread_DirectEffect_Expired_List.Clear();
	}
}
