/*
 * Keeps a four-cornered play area (right, top, left and bottom corner points) drawn as two floor
 * triangles and four walls, and cuts it when a Slicer shoots from one corner toward a wall on the
 * far side. GetSliceInfo and DrawGuideTriangle preview a cut. Slice swaps two corners for cloned
 * points and builds the cut-off triangle, its cutting effects and a slice line, and queues their
 * animations. DirectSlice starts those animations, and MoveNext advances every running enumerator
 * by one step, so it must be called each frame. RestoreView moves and scales the corners, then
 * over several frames pushes apart corners closer than four ball radii. Initialize must run before
 * Reset, and Reset must run before anything reads the corner positions through _Data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage : MonoBehaviour {

	/// <summary>
	/// Set by Initialize; if several stages initialize, the last one wins.
	/// </summary>
	public static Stage				_instance;

	public Transform				_transform;



	/// <summary>
	/// The four corner properties below read and write straight through this object, so Refresh's
	/// writes land on whatever Reset stored here.
	/// </summary>
	public StageData				_Data;
	public Vector3					_PointPosition_Right { get { return _Data._PointPosition_Right; } set { _Data._PointPosition_Right = value; } }
	public Vector3					_PointPosition_Top { get { return _Data._PointPosition_Top; } set { _Data._PointPosition_Top = value; } }
	public Vector3					_PointPosition_Left { get { return _Data._PointPosition_Left; } set { _Data._PointPosition_Left = value; } }
	public Vector3					_PointPosition_Bottom { get { return _Data._PointPosition_Bottom; } set { _Data._PointPosition_Bottom = value; } }

	/// <summary>
	/// The live corners. GetTargetWall, DrawGuideTriangle, GetDirectionOnEdge and Slice pick a
	/// corner by reference equality against these fields, and each Slice replaces two of them with
	/// new clones.
	/// </summary>
	public Point					_point_Inner_Right;
	public Point					_point_Inner_Left;
	public Point					_point_Inner_Top;
	public Point					_point_Inner_Bottom;

	/// <summary>
	/// The floor is drawn as two triangles that share the Left–Right diagonal; the guide triangle
	/// previews the piece a cut would remove.
	/// </summary>
	public Triangle					_triangle_Floor_1;
	public Triangle					_triangle_Floor_2;
	public Triangle					_triangle_SliceGuide;

	public Wall						_wall_TopRight;
	public Wall						_wall_TopLeft;
	public Wall						_wall_BottomRight;
	public Wall						_wall_BottomLeft;


	/// <summary>
	/// Filled by Slice and moved into the active lists below by DirectSlice.
	/// </summary>
	public List<Triangle>			_triangleOnWaiting_List = new List<Triangle>();
	public List<CuttingEffect>		_cuttingEffectOnWaiting_List = new List<CuttingEffect>();

	/// <summary>
	/// Active pieces and effects; each is removed when its animation ends, and Reset returns
	/// whatever is left to the pool.
	/// </summary>
	public List<Triangle>			_slicedTriangle_List = new List<Triangle>();
	public List<CuttingEffect>		_cuttingEffect_List = new List<CuttingEffect>();
	public List<SliceLine>			_sliceLine_List = new List<SliceLine>();

	/// <summary>
	/// The effect currently shown along each edge, or null. Refresh keeps it attached to that
	/// edge's current corners, and the effect's animation clears the slot when it ends.
	/// </summary>
	public CuttingEffect			_cuttingEffect_TopRight = null;
	public CuttingEffect			_cuttingEffect_TopLeft = null;
	public CuttingEffect			_cuttingEffect_BottomRight = null;
	public CuttingEffect			_cuttingEffect_BottomLeft = null;


	/// <summary>
	/// Hand-stepped enumerators. The OnWating lists hold what Slice queued, the plain lists hold
	/// what MoveNext steps, and the Expired lists collect finished ones so they are removed after
	/// the loop rather than during it.
	/// </summary>
	private List<IEnumerator>		_thread_DirectTriangle_OnWating_List = new List<IEnumerator>();
	private List<IEnumerator>		_thread_DirectEffect_OnWating_List = new List<IEnumerator>();
	private List<IEnumerator>		_thread_DirectTriangle_List = new List<IEnumerator>();
	private List<IEnumerator>		_thread_DirectTriangle_Expired_List = new List<IEnumerator>();
	private List<IEnumerator>		_thread_DirectEffect_List = new List<IEnumerator>();
	private List<IEnumerator>		_thread_DirectEffect_Expired_List = new List<IEnumerator>();
	/// <summary>
	/// At most one restore runs; a new RestoreView replaces the one held here.
	/// </summary>
	private IEnumerator				_thread_RestoreView = null;

	
	



	/// <summary>
	/// Axis-aligned bounds of the four corners. Example: corners (2,0), (0,3), (-2,0) and (0,-3)
	/// give Top 3, Bottom -3, Right 2 and Left -2.
	/// </summary>
	public float					_Top { get { return Mathf.Max(new float[]{ _PointPosition_Right.y, _PointPosition_Top.y, _PointPosition_Left.y, _PointPosition_Bottom.y }); } }
	public float					_Bottom { get { return Mathf.Min(new float[]{ _PointPosition_Right.y, _PointPosition_Top.y, _PointPosition_Left.y, _PointPosition_Bottom.y }); } }
	public float					_Right { get { return Mathf.Max(new float[]{ _PointPosition_Right.x, _PointPosition_Top.x, _PointPosition_Left.x, _PointPosition_Bottom.x }); } }
	public float					_Left { get { return Mathf.Min(new float[]{ _PointPosition_Right.x, _PointPosition_Top.x, _PointPosition_Left.x, _PointPosition_Bottom.x }); } }
	/// <summary>
	/// Midpoint of the bounding box, not the mean of the corners; for the example above it is
	/// (0,0).
	/// </summary>
	public Vector3					_Center { get { return Vector3.right * Mathf.Lerp(_Right, _Left, 0.5f) + Vector3.up * Mathf.Lerp(_Top, _Bottom, 0.5f); } }
	/// <summary>
	/// The larger side of the box; for the example above this is max(4, 6) = 6.
	/// </summary>
	public float					_Width { get { return Mathf.Max(_Right - _Left, _Top - _Bottom); } }



	/// <summary>
	/// Pooled points and triangles are parented under _transform. The walls are not taken from the
	/// pool, so the four wall fields must already be set.
	/// </summary>
	public void Initialize() {

		_instance = this;

		_point_Inner_Right 	= ObjectPool.GetObject <Point> (_transform);
		_point_Inner_Left 	= ObjectPool.GetObject <Point> (_transform);
		_point_Inner_Top	= ObjectPool.GetObject <Point> (_transform);
		_point_Inner_Bottom = ObjectPool.GetObject <Point> (_transform);

		_point_Inner_Right.Initialize();
		_point_Inner_Left.Initialize();
		_point_Inner_Top.Initialize();
		_point_Inner_Bottom.Initialize();

		_point_Inner_Right.gameObject.SetActive(true);
		_point_Inner_Left.gameObject.SetActive(true);
		_point_Inner_Top.gameObject.SetActive(true);
		_point_Inner_Bottom.gameObject.SetActive(true);


		_triangle_Floor_1		= ObjectPool.GetObject<Triangle>(_transform);
		_triangle_Floor_2		= ObjectPool.GetObject<Triangle>(_transform);
		_triangle_SliceGuide	= ObjectPool.GetObject<Triangle>(_transform);
		_triangle_Floor_1.Initialize(MaterialHolder._Material_Floor);
		_triangle_Floor_2.Initialize(MaterialHolder._Material_Floor);
		_triangle_SliceGuide.Initialize(MaterialHolder._Material_GuideTriangle);

		// Shifts the guide renderer by -0.05 on z so it is drawn apart from the floor triangles it
		// overlaps.
		_triangle_SliceGuide._renderer.transform.localPosition = Vector3.back * 0.05f;

		// The three guide vertices are clones of one pooled point; DrawGuideTriangle later moves
		// these clones directly.
		Point clone = ObjectPool.GetObject<Point>(_transform);
		clone.Initialize();
		clone.gameObject.SetActive(true);
		_triangle_SliceGuide.SetPoint(clone.GetClone(), clone.GetClone(), clone.GetClone());
		
		_triangle_Floor_1.gameObject.SetActive(true);
		_triangle_Floor_2.gameObject.SetActive(true);
		// Hidden until DrawGuideTriangle finds a valid cut.
		_triangle_SliceGuide.gameObject.SetActive(false);

		

		_wall_TopRight.Initialize();
		_wall_TopLeft.Initialize();
		_wall_BottomRight.Initialize();
		_wall_BottomLeft.Initialize();
	}

	/// <summary>
	/// Brings the stage back to the layout in data. Running animations are dropped rather than
	/// finished, so the pooling they would do at their end is done here instead.
	/// </summary>
	public void Reset(StageData data) {

		_Data = data;


		// Dropping these enumerators mid-run means their final steps (clearing edge slots, leaving
		// the lists, returning to the pool) never run.
		_thread_DirectTriangle_OnWating_List.Clear();
		_thread_DirectEffect_OnWating_List.Clear();
		_thread_DirectTriangle_List.Clear();
		_thread_DirectTriangle_Expired_List.Clear();
		_thread_DirectEffect_List.Clear();
		_thread_DirectEffect_Expired_List.Clear();
		_thread_RestoreView = null;


		// Points are cleared from every piece before the pieces go back to the pool.
		for(int i = 0; i < _triangleOnWaiting_List.Count; i++) {

			_triangleOnWaiting_List[i].ClearPoint();
		}
		for(int i = 0; i < _slicedTriangle_List.Count; i++) {

			_slicedTriangle_List[i].ClearPoint();
		}

		ObjectPool.PutObjectList<Triangle>(_triangleOnWaiting_List);
		_triangleOnWaiting_List.Clear();

		ObjectPool.PutObjectList<Triangle>(_slicedTriangle_List);
		_slicedTriangle_List.Clear();

		ObjectPool.PutObjectList<CuttingEffect>(_cuttingEffectOnWaiting_List);
		_cuttingEffectOnWaiting_List.Clear();

		ObjectPool.PutObjectList<CuttingEffect>(_cuttingEffect_List);
		_cuttingEffect_List.Clear();

		ObjectPool.PutObjectList<SliceLine>(_sliceLine_List);
		_sliceLine_List.Clear();

		// Each edge slot is returned to the pool and emptied, so Refresh below finds no effects to
		// reattach.
		if(_cuttingEffect_TopRight != null) {

			ObjectPool.PutObject<CuttingEffect>(_cuttingEffect_TopRight.gameObject);
			_cuttingEffect_TopRight = null;
		}
		if(_cuttingEffect_TopLeft != null) {

			ObjectPool.PutObject<CuttingEffect>(_cuttingEffect_TopLeft.gameObject);
			_cuttingEffect_TopLeft = null;
		}
		if(_cuttingEffect_BottomRight != null) {

			ObjectPool.PutObject<CuttingEffect>(_cuttingEffect_BottomRight.gameObject);
			_cuttingEffect_BottomRight = null;
		}
		if(_cuttingEffect_BottomLeft != null) {

			ObjectPool.PutObject<CuttingEffect>(_cuttingEffect_BottomLeft.gameObject);
			_cuttingEffect_BottomLeft = null;
		}


		// Corners are placed from data first, because Refresh reads them back into data and
		// rebuilds everything from them.
		_point_Inner_Right._transform.localPosition 	= _PointPosition_Right;
		_point_Inner_Top._transform.localPosition 		= _PointPosition_Top;
		_point_Inner_Left._transform.localPosition 		= _PointPosition_Left;
		_point_Inner_Bottom._transform.localPosition 	= _PointPosition_Bottom;


		_wall_TopRight.Reset();
		_wall_TopLeft.Reset();
		_wall_BottomRight.Reset();
		_wall_BottomLeft.Reset();


		_triangle_SliceGuide.gameObject.SetActive(false);


		Refresh();
	}

	/// <summary>
	/// Rebuilds all derived geometry from the current corner points. It must run after any change
	/// to the corners or their references: it copies the positions into data, rebuilds the floor
	/// (Top-Left-Right and Bottom-Right-Left), the four walls along the edges, and every occupied
	/// edge effect.
	/// </summary>
	private void Refresh() {

		_PointPosition_Right	= _point_Inner_Right._transform.localPosition;
		_PointPosition_Top		= _point_Inner_Top._transform.localPosition;
		_PointPosition_Left		= _point_Inner_Left._transform.localPosition;
		_PointPosition_Bottom	= _point_Inner_Bottom._transform.localPosition;


		_triangle_Floor_1.SetPoint(_point_Inner_Top, _point_Inner_Left, _point_Inner_Right);
		_triangle_Floor_2.SetPoint(_point_Inner_Bottom, _point_Inner_Right, _point_Inner_Left);
		_triangle_Floor_1.Refresh();
		_triangle_Floor_2.Refresh();


		// Each wall follows the edge between two neighbouring corners, in the same pairs the guide
		// and slice logic use.
		_wall_TopRight.Refresh(_point_Inner_Right, _point_Inner_Top);
		_wall_TopLeft.Refresh(_point_Inner_Top, _point_Inner_Left);
		_wall_BottomLeft.Refresh(_point_Inner_Left, _point_Inner_Bottom);
		_wall_BottomRight.Refresh(_point_Inner_Bottom, _point_Inner_Right);

		if(_cuttingEffect_TopRight != null) {

			_cuttingEffect_TopRight.SetPoint(_point_Inner_Right, _point_Inner_Top);
		}
		if(_cuttingEffect_TopLeft != null) {
			
			_cuttingEffect_TopLeft.SetPoint(_point_Inner_Top, _point_Inner_Left);
		}
		if(_cuttingEffect_BottomRight != null) {
			
			_cuttingEffect_BottomRight.SetPoint(_point_Inner_Bottom, _point_Inner_Right);
		}
		if(_cuttingEffect_BottomLeft != null) {

			_cuttingEffect_BottomLeft.SetPoint(_point_Inner_Left, _point_Inner_Bottom);
		}

	}



	
	/// <summary>
	/// Rejection sampling: random points in the bounding box are tried until one lies inside either
	/// floor triangle. A diamond whose corners touch the middle of each box side fills half its
	/// box, so it takes about two tries on average. The result always has z = 0.
	/// </summary>
	public Vector3 GetAvailablePosition() {
		
		Vector3 position = Vector3.right * Mathf.Lerp(_Left, _Right, Random.value) + Vector3.up * Mathf.Lerp(_Bottom, _Top, Random.value);
		
		while(!IsInsideOfTrianges(position)) {
		
			position = Vector3.right * Mathf.Lerp(_Left, _Right, Random.value) + Vector3.up * Mathf.Lerp(_Bottom, _Top, Random.value);
		}
		
		return position;
	}
	
	private bool IsInsideOfTrianges(Vector3 position) {
		
		if (_triangle_Floor_1.Contains(position) || _triangle_Floor_2.Contains(position)) {
			return true;	
		}
		return false;
	}

	public void TurnOffGuide() {

		_triangle_SliceGuide.gameObject.SetActive(false);
	}

	/// <summary>
	/// The guide is the triangle formed by the start corner, the contact point and the far wall's
	/// corner that neighbours the start, which is the same piece Slice cuts away. Example: starting
	/// at Right and hitting the TopLeft wall ends at Top.
	/// </summary>
	public void DrawGuideTriangle(Slicer slicer, SliceInfo sliceInfo) {

		Wall wall = sliceInfo._TargetWall;
		// With no target wall, the guide is hidden and nothing else changes.
		if(wall == null) {

			_triangle_SliceGuide.gameObject.SetActive(false);
			return;
		}

		Vector3 contactPoint = sliceInfo._ContactPoint;
		Point startPoint = slicer._shootStartPoint;
		Point endPoint = null;


		if(startPoint == _point_Inner_Right) {

			if(wall == _wall_TopLeft) {

				endPoint = _point_Inner_Top;
			} else if(wall == _wall_BottomLeft) {

				endPoint = _point_Inner_Bottom;
			}
		} else if(startPoint == _point_Inner_Top) {

			if(wall == _wall_BottomRight) {

				endPoint = _point_Inner_Right;
			} else if(wall == _wall_BottomLeft) {

				endPoint = _point_Inner_Left;
			}
		} else if(startPoint == _point_Inner_Left) {

			if(wall == _wall_TopRight) {

				endPoint = _point_Inner_Top;
			} else if(wall == _wall_BottomRight) {

				endPoint = _point_Inner_Bottom;
			}
		} else if(startPoint == _point_Inner_Bottom) {

			if(wall == _wall_TopRight) {

				endPoint = _point_Inner_Right;
			} else if(wall == _wall_TopLeft) {

				endPoint = _point_Inner_Left;
			}
		}

		// Start and wall pairs not listed above leave endPoint null, and the guide is then not
		// touched.
		if(endPoint != null) {

			_triangle_SliceGuide.gameObject.SetActive(true);

			// Vertices are set in world space and Refresh then rebuilds the guide mesh from them.
			_triangle_SliceGuide._point_List[0]._transform.position = startPoint._transform.position;
			_triangle_SliceGuide._point_List[1]._transform.position = contactPoint;
			_triangle_SliceGuide._point_List[2]._transform.position = endPoint._transform.position;
			_triangle_SliceGuide.Refresh();
		}
	}

	/// <summary>
	/// _ContactPoint is only assigned when a wall was found.
	/// </summary>
	public SliceInfo GetSliceInfo(Slicer slicer, Vector3 dir) {

		SliceInfo sliceInfo = new SliceInfo();

		sliceInfo._TargetWall = GetTargetWall(slicer._shootStartPoint, dir);
		if(sliceInfo._TargetWall != null) {

			sliceInfo._ContactPoint = GetContactPosition(slicer._shootStartPoint, dir, sliceInfo._TargetWall);
		}

		return sliceInfo;
	}

	/// <summary>
	/// Uses the z of Cross(aim, directionToCorner), which is positive when the corner lies
	/// counter-clockwise of the aim. From each start corner, a corner on or past the near edge
	/// means the shot leaves the stage (null), aiming exactly at the opposite corner gives null,
	/// and otherwise the opposite corner's side picks the wall.
	/// </summary>
	private Wall GetTargetWall(Point startPoint, Vector3 targetDir) {

		Vector3 dirTop 		= (_PointPosition_Top - startPoint._transform.position).normalized;
		Vector3 dirBottom 	= (_PointPosition_Bottom - startPoint._transform.position).normalized;
		Vector3 dirRight 	= (_PointPosition_Right - startPoint._transform.position).normalized;
		Vector3 dirLeft 	= (_PointPosition_Left - startPoint._transform.position).normalized;

		float zT = Vector3.Cross(targetDir, dirTop).z;
		float zB = Vector3.Cross(targetDir, dirBottom).z;
		float zR = Vector3.Cross(targetDir, dirRight).z;
		float zL = Vector3.Cross(targetDir, dirLeft).z;

		// Example with corners (2,0), (0,3), (-2,0) and (0,-3) and aim (0.1,-1) from Top: zL is
		// negative, zB = -0.1 and zR ≈ 0.47, so the shot hits BottomRight. With aim (-0.1,-1), zB
		// = 0.1 and the shot hits BottomLeft.
		if(startPoint == _point_Inner_Top) {

			if(zL >= 0) return null;

			if(zB > 0) return _wall_BottomLeft;
			else if(zB == 0) return null;

			if(zR > 0) return _wall_BottomRight;

			return null;

		} else if (startPoint == _point_Inner_Bottom) {

			if(zR >= 0) return null;

			if(zT > 0) return _wall_TopRight;
			else if(zT == 0) return null;

			if(zL >= 0) return _wall_TopLeft;

			return null;

		} else if (startPoint == _point_Inner_Right) {

			if(zT >= 0) return null;

			if(zL > 0) return _wall_TopLeft;
			else if(zL == 0) return null;

			if(zB >= 0) return _wall_BottomLeft;

			return null;

		} else if (startPoint == _point_Inner_Left) {

			if(zB >= 0) return null;

			if(zR > 0) return _wall_BottomRight;
			else if(zR == 0) return null;

			if(zT >= 0) return _wall_TopRight;

			return null;
		}

		return null;
	}

	/// <summary>
	/// Casts through every collider on the ray and returns the first hit whose collider's parent
	/// has the target Wall. Other walls and non-wall colliders on the way are skipped.
	/// </summary>
	private Vector3 GetContactPosition(Point startPoint, Vector3 targetDir, Wall targetWall) {

		Ray ray = new Ray(startPoint._transform.position, targetDir);
		RaycastHit[] hitArray = Physics.RaycastAll(ray);

		for(int i = 0; i < hitArray.Length; i++) {

			Wall wall = hitArray[i].collider.transform.parent.GetComponent<Wall>();
			if(wall != null && wall == targetWall) {

				return hitArray[i].point;
			}
		}

		// With no matching hit, a warning is logged and the origin is returned.
		Debug.LogWarning("[Raycast Failed] " + startPoint.name + " to " + targetWall);

		return Vector3.zero;
	}

	/// <summary>
	/// Performs a cut along the slicer's path. Example: starting at Bottom and hitting TopRight,
	/// the old Bottom and old Right become vertices of the cut-off piece. A clone of Bottom stays
	/// as the new Bottom, and a clone at the slicer head becomes the new Right. The returned
	/// _NewStartPoint is that new corner.
	/// </summary>
	public SliceResult Slice(Slicer slicer) {

		_triangle_SliceGuide.gameObject.SetActive(false);

		Point sp = slicer._shootStartPoint;

		// np_Stay keeps the start corner's place in the stage. The old start corner itself goes to
		// the cut piece.
		Point np_Stay 		= sp.GetClone();
		Point np_Slice_1 	= sp.GetClone();
		// np_Slice_2 is cloned after this move, so np_Slice_1 and np_Slice_2 both start at the
		// head. np_Slice_1 joins the piece and np_Slice_2 becomes a stage corner.
		np_Slice_1._transform.position = slicer._Head._transform.position;
		Point np_Slice_2 	= np_Slice_1.GetClone();

		// newPoint ends up as the old corner being cut off. It stays null when the start corner is
		// not one of the two handled for the wall.
		Point newPoint = null;
		CuttingEffect newCuttingEffect = null;
		CuttingEffect newCuttingEffect_slice = null;

		Wall wall = slicer._TargetWall;



		// Each wall branch has the same shape: swap in the two new corners, put a new effect on
		// the edge from the stay point to the new corner, and move that edge's previous effect to
		// the waiting list. If the hit wall has an effect, it also gets a piece for the cut-away
		// part.
		if(wall == _wall_TopRight) {

			if(sp == _point_Inner_Bottom) {

				newPoint = _point_Inner_Right;

				_point_Inner_Right = np_Slice_2;
				_point_Inner_Bottom = np_Stay;

				newCuttingEffect = CreateCuttingEffect(np_Stay, np_Slice_2, newPoint._transform.position, false);

				if(_cuttingEffect_BottomRight != null) {

					_cuttingEffectOnWaiting_List.Add(_cuttingEffect_BottomRight);
				}
				_cuttingEffect_BottomRight = newCuttingEffect;

			} else if(sp == _point_Inner_Left) {

				newPoint = _point_Inner_Top;

				_point_Inner_Top = np_Slice_2;
				_point_Inner_Left = np_Stay;

				newCuttingEffect = CreateCuttingEffect(np_Stay, np_Slice_2, newPoint._transform.position, false);

				if(_cuttingEffect_TopLeft != null) {

					_cuttingEffectOnWaiting_List.Add(_cuttingEffect_TopLeft);
				}
				_cuttingEffect_TopLeft = newCuttingEffect;
			}


			if(_cuttingEffect_TopRight != null) {

				if(newPoint != null) {

					// A separate effect covers the part of the wall cut away with the piece. It
					// takes the wall effect's elapsed time so both fade together. Example: if the
					// wall effect is 0.4 s in, this one runs only the remaining 0.6 s.
					newCuttingEffect_slice = CreateCuttingEffect(np_Slice_1, newPoint, sp._transform.position, true);
					newCuttingEffect_slice._ElepsedTime = _cuttingEffect_TopRight._ElepsedTime;
				}


				// The wall's own effect is shortened to the wall's new corners.
				_cuttingEffect_TopRight.SetPoint(_point_Inner_Right, _point_Inner_Top);
			}

		} else if(wall == _wall_TopLeft) {

			if(sp == _point_Inner_Bottom) {

				newPoint = _point_Inner_Left;

				_point_Inner_Left = np_Slice_2;
				_point_Inner_Bottom = np_Stay;

				newCuttingEffect = CreateCuttingEffect(np_Stay, np_Slice_2, newPoint._transform.position, false);

				if(_cuttingEffect_BottomLeft != null) {

					_cuttingEffectOnWaiting_List.Add(_cuttingEffect_BottomLeft);
				}
				_cuttingEffect_BottomLeft = newCuttingEffect;

			} else if(sp == _point_Inner_Right) {

				newPoint = _point_Inner_Top;

				_point_Inner_Top = np_Slice_2;
				_point_Inner_Right = np_Stay;

				newCuttingEffect = CreateCuttingEffect(np_Stay, np_Slice_2, newPoint._transform.position, false);

				if(_cuttingEffect_TopRight != null) {

					_cuttingEffectOnWaiting_List.Add(_cuttingEffect_TopRight);
				}
				_cuttingEffect_TopRight = newCuttingEffect;
			}


			if(_cuttingEffect_TopLeft != null) {

				if(newPoint != null) {

					newCuttingEffect_slice = CreateCuttingEffect(np_Slice_1, newPoint, sp._transform.position, true);
					newCuttingEffect_slice._ElepsedTime = _cuttingEffect_TopLeft._ElepsedTime;
				}


				_cuttingEffect_TopLeft.SetPoint(_point_Inner_Top, _point_Inner_Left);
			}

		} else if(wall == _wall_BottomRight) {

			if(sp == _point_Inner_Top) {

				newPoint = _point_Inner_Right;

				_point_Inner_Right = np_Slice_2;
				_point_Inner_Top = np_Stay;

				newCuttingEffect = CreateCuttingEffect(np_Stay, np_Slice_2, newPoint._transform.position, false);

				if(_cuttingEffect_TopRight != null) {

					_cuttingEffectOnWaiting_List.Add(_cuttingEffect_TopRight);
				}
				_cuttingEffect_TopRight = newCuttingEffect;

			} else if(sp == _point_Inner_Left) {

				newPoint = _point_Inner_Bottom;

				_point_Inner_Bottom = np_Slice_2;
				_point_Inner_Left = np_Stay;

				newCuttingEffect = CreateCuttingEffect(np_Stay, np_Slice_2, newPoint._transform.position, false);

				if(_cuttingEffect_BottomLeft != null) {

					_cuttingEffectOnWaiting_List.Add(_cuttingEffect_BottomLeft);
				}
				_cuttingEffect_BottomLeft = newCuttingEffect;
			}

			if(_cuttingEffect_BottomRight != null) {

				if(newPoint != null) {

					newCuttingEffect_slice = CreateCuttingEffect(np_Slice_1, newPoint, sp._transform.position, true);
					newCuttingEffect_slice._ElepsedTime = _cuttingEffect_BottomRight._ElepsedTime;
				}

				_cuttingEffect_BottomRight.SetPoint(_point_Inner_Bottom, _point_Inner_Right);
			}

		} else if(wall == _wall_BottomLeft) {

			if(sp == _point_Inner_Top) {

				newPoint = _point_Inner_Left;

				_point_Inner_Left = np_Slice_2;
				_point_Inner_Top = np_Stay;

				newCuttingEffect = CreateCuttingEffect(np_Stay, np_Slice_2, newPoint._transform.position, false);

				if(_cuttingEffect_TopLeft != null) {

					_cuttingEffectOnWaiting_List.Add(_cuttingEffect_TopLeft);
				}
				_cuttingEffect_TopLeft = newCuttingEffect;

			} else if(sp == _point_Inner_Right) {

				newPoint = _point_Inner_Bottom;

				_point_Inner_Bottom = np_Slice_2;
				_point_Inner_Right = np_Stay;

				newCuttingEffect = CreateCuttingEffect(np_Stay, np_Slice_2, newPoint._transform.position, false);

				if(_cuttingEffect_BottomRight != null) {

					_cuttingEffectOnWaiting_List.Add(_cuttingEffect_BottomRight);
				}
				_cuttingEffect_BottomRight = newCuttingEffect;
			}


			if(_cuttingEffect_BottomLeft != null) {

				if(newPoint != null) {
					
					newCuttingEffect_slice = CreateCuttingEffect(np_Slice_1, newPoint, sp._transform.position, true);
					newCuttingEffect_slice._ElepsedTime = _cuttingEffect_BottomLeft._ElepsedTime;
				}


				_cuttingEffect_BottomLeft.SetPoint(_point_Inner_Left, _point_Inner_Bottom);
			}

		}

		// Queued only; these do not advance until DirectSlice moves them to the running list.
		if(newCuttingEffect != null) {

			_thread_DirectEffect_OnWating_List.Add(Thread_DirectCuttingEffect(newCuttingEffect));
		}

		if(newCuttingEffect_slice != null) {

			_thread_DirectEffect_OnWating_List.Add(Thread_DirectCuttingEffect(newCuttingEffect_slice));
		}

		SliceResult sliceResult = new SliceResult();
		sliceResult._NewStartPoint = np_Slice_2;
		sliceResult._Triangle = GetSlicedTriangle(sp, np_Slice_1, newPoint);

		// Refresh comes last so the floor, walls and edge slots pick up the swapped corner
		// references.
		Refresh();

		return sliceResult;
	}

	/// <summary>
	/// Makes a pooled effect along the line from startPoint to endPoint. The order passed to
	/// SetPoint depends on which side of that line the reference position dir lies, and isReverse
	/// flips the choice. Example: start (0,0), end (1,0) and dir (0,1) give z = 1, so the normal
	/// order is (end, start) and the reversed order is (start, end). Every effect made here is
	/// added to the waiting list.
	/// </summary>
	private CuttingEffect CreateCuttingEffect(Point startPoint, Point endPoint, Vector3 dir, bool isReverse) {

		CuttingEffect newCuttingEffectSlice = ObjectPool.GetObject<CuttingEffect>(_transform);
		newCuttingEffectSlice.Initialize();
		float z = Vector3.Cross((endPoint._transform.position - startPoint._transform.position).normalized, (dir - startPoint._transform.position).normalized).z;
		
		if(isReverse) {
			
			if(z < 0) newCuttingEffectSlice.SetPoint(endPoint, startPoint);
			else newCuttingEffectSlice.SetPoint(startPoint, endPoint);
			
		} else {
			
			if(z < 0) newCuttingEffectSlice.SetPoint(startPoint, endPoint);
			else newCuttingEffectSlice.SetPoint(endPoint, startPoint);
		}
		newCuttingEffectSlice.gameObject.SetActive(true);

		_cuttingEffectOnWaiting_List.Add(newCuttingEffectSlice);

		return newCuttingEffectSlice;
	}

	/// <summary>
	/// Builds the cut-off piece with its pivot at the contact point (endPoint). Its three points
	/// are parented to it, so moving and rotating the triangle carries them. It also queues an
	/// effect along the cut and the piece's animation, and draws a slice line that lasts until
	/// DirectSlice.
	/// </summary>
	private Triangle GetSlicedTriangle(Point startPoint, Point endPoint, Point outerPoint) {

		Vector3 originPosition = endPoint._transform.position;

		Triangle triangle = ObjectPool.GetObject<Triangle>(_transform);
		triangle.Initialize(MaterialHolder._Material_GuideTriangle);
		triangle._transform.localPosition = originPosition;
		triangle.gameObject.SetActive(true);

		startPoint._transform.parent = triangle._transform;
		endPoint._transform.parent = triangle._transform;
		outerPoint._transform.parent = triangle._transform;

		triangle.SetPoint(startPoint, endPoint, outerPoint);
		triangle.Refresh();

		_triangleOnWaiting_List.Add(triangle);

		CuttingEffect newCuttingEffectSlice = CreateCuttingEffect(startPoint, endPoint, outerPoint._transform.position, true);
		_thread_DirectEffect_OnWating_List.Add(Thread_DirectCuttingEffect(newCuttingEffectSlice));

		SliceLine sliceLine = ObjectPool.GetObject<SliceLine>(_transform);
		sliceLine.Initialize();
		sliceLine.SetLine(startPoint._transform.position, endPoint._transform.position, InGame_Imp._MoveLineWidth);
		sliceLine.SetWidth(InGame_Imp._MoveLineWidth);

		sliceLine.gameObject.SetActive(true);

		_sliceLine_List.Add(sliceLine);
		

		// The push direction weights the cut direction twice and adds the direction from the stage
		// center to the contact, so the piece slides along the cut and outward.
		Vector3 forceDir = ((endPoint._transform.position - startPoint._transform.position) * 2.0f + (endPoint._transform.position - _Center)).normalized;
		// z of a cross of unit vectors is the sine of the angle between them, so the spin is
		// signed and scaled, not only ±1. Example: a right angle at the start vertex gives up to
		// 45 degrees of spin, and 30 degrees gives 22.5.
		Vector3 rotateDir = Vector3.forward * Vector3.Cross((outerPoint._transform.position - startPoint._transform.position).normalized, (endPoint._transform.position - startPoint._transform.position).normalized).z;

		_thread_DirectTriangle_OnWating_List.Add(Thread_DirectSlice(triangle, forceDir, rotateDir));

		return triangle;
	}



	/// <summary>
	/// Resumes from effect._ElepsedTime. Over the first 0.3 s the scale rises from 0 to 1 and the
	/// alpha from 0 to 0.75, and over the remaining 0.7 s both fall back to 0. The curve value c is
	/// further eased as 1-(1-c)^2.
	/// </summary>
	private IEnumerator Thread_DirectCuttingEffect(CuttingEffect effect) {

		AnimationCurve curveAccel 	= CurveHolder._AcceleratedRising;
		AnimationCurve curveDeAccel = CurveHolder._DeAcceleratedRising;

		float elapsedTime = effect._ElepsedTime;
		
		float duration = _Duration_Slice;

		float duration_effectScaleIncrease = _Duration_SlicePick;
		
		float lerpRatio = 0;
		float scaleMin = 0;
		float scaleMax = 1f;
		float alphaMin = 0;
		float alphaMax = 0.75f;

		float scale = 0;
		float alpha = 0;
		
		while(elapsedTime < duration) {

			if(elapsedTime < duration_effectScaleIncrease) {

				// Example: at 0.15 s the ratio is 0.5. If the curve returns 0.5 there, the eased
				// value is 0.75, giving scale 0.75 and alpha 0.5625. At 0.65 s the falling ratio
				// is (0.65-0.3)/0.7 = 0.5.
				lerpRatio = elapsedTime / duration_effectScaleIncrease;

				float evaluatedLerp = 1f - Mathf.Pow(1f - curveDeAccel.Evaluate(lerpRatio), 2f);

				scale = Mathf.Lerp(scaleMin, scaleMax, evaluatedLerp);
				alpha = Mathf.Lerp(alphaMin, alphaMax, evaluatedLerp);
				
			} else {

				lerpRatio = (elapsedTime - duration_effectScaleIncrease) / (duration - duration_effectScaleIncrease);

				float evaluatedLerp = 1f - Mathf.Pow(1f - curveAccel.Evaluate(lerpRatio), 2f);

				scale = Mathf.Lerp(scaleMax, scaleMin, evaluatedLerp);
				alpha = Mathf.Lerp(alphaMax, alphaMin, evaluatedLerp);
			}

			effect.Refresh(scale, alpha);

			// One step per MoveNext call. Time is added after resuming, so the first frame shows
			// the starting time and the stored elapsed time stays current for a split effect to
			// copy.
			yield return 0;

			elapsedTime += Time.deltaTime;
			effect._ElepsedTime = elapsedTime;
		}


		// The edge slot is cleared only if it still holds this effect; a slot already taken by a
		// newer effect is left alone.
		if(effect == _cuttingEffect_TopRight) {

			_cuttingEffect_TopRight = null;

		} else if(effect == _cuttingEffect_TopLeft) {

			_cuttingEffect_TopLeft = null;

		} else if(effect == _cuttingEffect_BottomRight) {

			_cuttingEffect_BottomRight = null;

		} else if(effect == _cuttingEffect_BottomLeft) {

			_cuttingEffect_BottomLeft = null;
		}


		_cuttingEffect_List.Remove(effect);
		ObjectPool.PutObject<CuttingEffect>(effect.gameObject);
	}

	/// <summary>
	/// Slides the piece 1 unit along forceDir and turns it toward rotateDir*45 degrees over 1 s.
	/// pickColor equals startColor, so the color holds for the first 0.3 s and then its alpha fades
	/// to 0.
	/// </summary>
	private IEnumerator Thread_DirectSlice(Triangle triangle, Vector3 forceDir, Vector3 rotateDir) {

		AnimationCurve curveAccel 	= CurveHolder._AcceleratedRising;
		AnimationCurve curveDeAccel = CurveHolder._DeAcceleratedRising;

		// Reading _renderer.material gives this renderer its own material instance (Unity
		// behaviour), so the fade does not change the shared guide material.
		Color startColor = triangle._renderer.material.color;
		Color pickColor = startColor;
		Color endColor = pickColor;
		endColor.a = 0f;

		Vector3 startPosition = triangle._transform.position;
		Vector3 startAngle = triangle._transform.eulerAngles;
		Vector3 endPosition = startPosition + forceDir * 1f;
		// This is an absolute target angle, not an offset from startAngle.
		Vector3 endAngle = rotateDir * 45f;

		float elapsedTime = 0;
		
		float duration = _Duration_Slice;
		float duration_effectScaleIncrease = _Duration_SlicePick;
		
		while(elapsedTime < duration) {
			
			float lerpRatio = elapsedTime / duration;

			triangle._transform.position = Vector3.Lerp(
				startPosition, endPosition, curveDeAccel.Evaluate(lerpRatio)
			);

			triangle._transform.eulerAngles = Vector3.Lerp(
				startAngle, endAngle, curveDeAccel.Evaluate(lerpRatio)
			);

			if(elapsedTime < duration_effectScaleIncrease) {

				float effectLerpRatio = elapsedTime / duration_effectScaleIncrease;

				triangle._renderer.material.color = Color.Lerp(
					startColor, pickColor, curveDeAccel.Evaluate(effectLerpRatio)
				);
				
			} else {
				
				float effectLerpRatio = (elapsedTime - duration_effectScaleIncrease) / (duration - duration_effectScaleIncrease);

				triangle._renderer.material.color = Color.Lerp(
					pickColor, endColor, curveAccel.Evaluate(effectLerpRatio)
				);
			}

			yield return 0;
			
			elapsedTime += Time.deltaTime;
		}


		// Points are cleared before the piece leaves the list and returns to the pool.
		triangle.ClearPoint();
		_slicedTriangle_List.Remove(triangle);
		ObjectPool.PutObject<Triangle>(triangle.gameObject);
	}

	/// <summary>
	/// For a corner, returns the bisector of the directions to its two neighbours, which points
	/// into the stage. Example: from Right (2,0) with Top (0,3) and Bottom (0,-3), the sum is
	/// (-4,0)/√13, which normalizes to (-1,0). Any other point aims at the box center.
	/// </summary>
	public Vector3 GetDirectionOnEdge(Point shootStartPoint) {

		Vector3 origin = shootStartPoint._transform.position;

		Vector3 dirToRight = (_PointPosition_Right - origin).normalized;
		Vector3 dirToTop = (_PointPosition_Top - origin).normalized;
		Vector3 dirToLeft = (_PointPosition_Left - origin).normalized;
		Vector3 dirToBottom = (_PointPosition_Bottom - origin).normalized;

		if(shootStartPoint == _point_Inner_Right) {

			return (dirToTop + dirToBottom).normalized;
		}

		if(shootStartPoint == _point_Inner_Top) {

			return (dirToRight + dirToLeft).normalized;
		}

		if(shootStartPoint == _point_Inner_Left) {

			return (dirToTop + dirToBottom).normalized;
		}

		if(shootStartPoint == _point_Inner_Bottom) {

			return (dirToRight + dirToLeft).normalized;
		}

		Vector3 dirToCenter = (_Center - origin).normalized;
		return dirToCenter.normalized;
	}
		
	/// <summary>
	/// Starts everything the last Slice queued and returns the slice lines drawn for it. Until this
	/// is called, those animations do not advance. The queued pieces and effects move to the
	/// sliced lists, which their animations leave when they end.
	/// </summary>
	public void DirectSlice() {

		// Running and queued entries are appended, not replaced, so animations from earlier slices
		// keep running alongside the new ones.
		_thread_DirectTriangle_List.AddRange(_thread_DirectTriangle_OnWating_List);
		_thread_DirectEffect_List.AddRange(_thread_DirectEffect_OnWating_List);
		_thread_DirectTriangle_OnWating_List.Clear();
		_thread_DirectEffect_OnWating_List.Clear();

		_slicedTriangle_List.AddRange(_triangleOnWaiting_List);
		_cuttingEffect_List.AddRange(_cuttingEffectOnWaiting_List);
		_triangleOnWaiting_List.Clear();
		_cuttingEffectOnWaiting_List.Clear();

		// The slice lines only last from Slice until here; they go back to the pool as the
		// animation starts.
		ObjectPool.PutObjectList<SliceLine>(_sliceLine_List);
		_sliceLine_List.Clear();
	}

	/// <summary>
	/// Shifts the corners by -centerVector and then scales them about the world origin. Example: a
	/// corner at (3,1) with center (1,1) and ratio 2 becomes (4,0). The points of pieces still
	/// animating get the same change. Then the distance-keeping restore starts, and MoveNext
	/// advances it.
	/// </summary>
	public void RestoreView(float scaleRatio, Vector3 centerVector, System.Action frameCallback, System.Action endCallback) {

		_point_Inner_Top._transform.position -= centerVector;
		_point_Inner_Bottom._transform.position -= centerVector;
		_point_Inner_Right._transform.position -= centerVector;
		_point_Inner_Left._transform.position -= centerVector;

		_point_Inner_Top._transform.position *= scaleRatio;
		_point_Inner_Bottom._transform.position *= scaleRatio;
		_point_Inner_Right._transform.position *= scaleRatio;
		_point_Inner_Left._transform.position *= scaleRatio;

		for(int i = 0; i < _slicedTriangle_List.Count; i++) {

			Triangle sliedTriangle = _slicedTriangle_List[i];
			for(int j = 0; j < sliedTriangle._point_List.Count; j++) {

				Point p = sliedTriangle._point_List[j];
				
				p._transform.position -= centerVector;
				p._transform.position *= scaleRatio;
			}

			sliedTriangle.Refresh();
		}

		KeepPointDistance(frameCallback, endCallback);
	}

	private void KeepPointDistance(System.Action frameCallback, System.Action endCallback) {

		_thread_RestoreView = Thread_KeepPointDistance(frameCallback, endCallback);
	}

	/// <summary>
	/// Runs three phases in order, each stepping its enumerators together until all finish, with
	/// Refresh and frameCallback after every step. The phases are: opposite corners, then each
	/// corner's two neighbours, then adjacent pairs. Even when nothing moves, each phase takes one
	/// frame. endCallback runs once at the very end, after a final Refresh.
	/// </summary>
	private IEnumerator Thread_KeepPointDistance(System.Action frameCallback, System.Action endCallback) {

		// The minimum corner spacing is four ball radii.
		float criteria = InGame_Imp._BallRadius * 4f;

		List<IEnumerator> thread_List = new List<IEnumerator>();
		List<IEnumerator> thread_Expired_List = new List<IEnumerator>();

		thread_List.Add(Thread_KeepPointDistance_Two(_point_Inner_Top, _point_Inner_Bottom, criteria));
		thread_List.Add(Thread_KeepPointDistance_Two(_point_Inner_Right, _point_Inner_Left, criteria));

		while(thread_List.Count > 0) {

			for(int i = 0; i < thread_List.Count; i++) {
				if(!thread_List[i].MoveNext()) {

					thread_Expired_List.Add(thread_List[i]);
				}
			}

			for(int i = 0; i < thread_Expired_List.Count; i++) {

				thread_List.Remove(thread_Expired_List[i]);
			}
			thread_Expired_List.Clear();

			Refresh();

			if(frameCallback != null) frameCallback();

			yield return 0;
		}



		thread_List.Clear();
		
		// Each corner is a neighbour in two of these, so when both move it in the same frame, the
		// later one in the list sets its position. Positions are read on the first step, after
		// phase one has finished.
		thread_List.Add(Thread_KeepPointDistance_Three(_point_Inner_Top, _point_Inner_Left, _point_Inner_Right, criteria));
		thread_List.Add(Thread_KeepPointDistance_Three(_point_Inner_Left, _point_Inner_Bottom, _point_Inner_Top, criteria));
		thread_List.Add(Thread_KeepPointDistance_Three(_point_Inner_Bottom, _point_Inner_Right, _point_Inner_Left, criteria));
		thread_List.Add(Thread_KeepPointDistance_Three(_point_Inner_Right, _point_Inner_Top, _point_Inner_Bottom, criteria));

		while(thread_List.Count > 0) {
			
			for(int i = 0; i < thread_List.Count; i++) {
				if(!thread_List[i].MoveNext()) {
					
					thread_Expired_List.Add(thread_List[i]);
				}
			}
			
			for(int i = 0; i < thread_Expired_List.Count; i++) {
				
				thread_List.Remove(thread_Expired_List[i]);
			}
			thread_Expired_List.Clear();
			
			Refresh();
			
			if(frameCallback != null) frameCallback();
			
			yield return 0;
		}



		thread_List.Clear();
		
		thread_List.Add(Thread_KeepPointDistance_Two(_point_Inner_Top, _point_Inner_Left, criteria));
		thread_List.Add(Thread_KeepPointDistance_Two(_point_Inner_Left, _point_Inner_Bottom, criteria));
		thread_List.Add(Thread_KeepPointDistance_Two(_point_Inner_Bottom, _point_Inner_Right, criteria));
		thread_List.Add(Thread_KeepPointDistance_Two(_point_Inner_Right, _point_Inner_Top, criteria));
		
		while(thread_List.Count > 0) {
			
			for(int i = 0; i < thread_List.Count; i++) {
				if(!thread_List[i].MoveNext()) {
					
					thread_Expired_List.Add(thread_List[i]);
				}
			}
			
			for(int i = 0; i < thread_Expired_List.Count; i++) {
				
				thread_List.Remove(thread_Expired_List[i]);
			}
			thread_Expired_List.Clear();
			
			Refresh();
			
			if(frameCallback != null) frameCallback();
			
			yield return 0;
		}

		Refresh();
		if(frameCallback != null) frameCallback();
		if(endCallback != null) endCallback();
	}

	/// <summary>
	/// If the points are closer than criteria, moves both over 0.5 s, linearly and symmetrically
	/// about their midpoint, until they are exactly criteria apart. Example: criteria 2 with points
	/// (0,0) and (1,0) end at (-0.5,0) and (1.5,0). Coincident points give a zero direction in
	/// Unity, so both end at the midpoint.
	/// </summary>
	private IEnumerator Thread_KeepPointDistance_Two(Point p1, Point p2, float criteria) {
				
		Vector3 position1 = p1._transform.position;
		Vector3 position2 = p2._transform.position;
		
		float distance = Vector3.Distance(position1, position2);
		
		if(distance < criteria) {
			
			Vector3 dir = (position1 - position2).normalized;
			Vector3 center = Vector3.Lerp(position1, position2, 0.5f);
			Vector3 endPos1 = center + dir * criteria * 0.5f;
			Vector3 endPos2 = center - dir * criteria * 0.5f;
			
			float elapsedTime = 0;
			float duration = 0.5f;
			float lerpRatio = 0;
			
			while(elapsedTime < duration) {
				
				lerpRatio = elapsedTime / duration;
				
				p1._transform.position = Vector3.Lerp(position1, endPos1, lerpRatio);
				p2._transform.position = Vector3.Lerp(position2, endPos2, lerpRatio);

				yield return 0;
				
				elapsedTime += Time.deltaTime;
			}
			
			// The end positions are set exactly, since the last lerp step usually stops short of
			// ratio 1.
			p1._transform.position = endPos1;
			p2._transform.position = endPos2;
		}
		
		yield break;
	}

	/// <summary>
	/// Acts only when both neighbours are closer than criteria to the middle point. Each neighbour
	/// is then pushed along its own line from the middle until it is exactly criteria away, while
	/// the middle point stays put.
	/// </summary>
	private IEnumerator Thread_KeepPointDistance_Three(Point midP, Point leftP, Point rightP, float criteria) {
		
		Vector3 posMid = midP._transform.position;
		Vector3 posLeft = leftP._transform.position;
		Vector3 posRight = rightP._transform.position;
		
		float distanceL = Vector3.Distance(posMid, posLeft);
		float distanceR = Vector3.Distance(posMid, posRight);
		
		if(distanceL < criteria && distanceR < criteria) {
			
			Vector3 dirL = (posLeft - posMid).normalized;
			Vector3 dirR = (posRight - posMid).normalized;
			
			Vector3 endPosL = posMid + dirL * criteria;
			Vector3 endPosR = posMid + dirR * criteria;
			
			float elapsedTime = 0;
			float duration = 0.5f;
			float lerpRatio = 0;
			
			while(elapsedTime < duration) {
				
				lerpRatio = elapsedTime / duration;
				
				leftP._transform.position = Vector3.Lerp(posLeft, endPosL, lerpRatio);
				rightP._transform.position = Vector3.Lerp(posRight, endPosR, lerpRatio);

				yield return 0;
				
				elapsedTime += Time.deltaTime;
			}
			
			leftP._transform.position = endPosL;
			rightP._transform.position = endPosR;
		}
		
		yield break;
	}



	public void FixedMoveNext() {

	}
	
	/// <summary>
	/// Advances the restore, then every piece animation, then every effect animation, each by one
	/// step. Finished ones are collected and removed after each loop, since removing inside the
	/// loop would skip the next entry.
	/// </summary>
	public void MoveNext() {

		if(_thread_RestoreView != null) {
			
			if(!_thread_RestoreView.MoveNext()) {
				
				_thread_RestoreView = null;
			}
		}

		for(int i = 0; i < _thread_DirectTriangle_List.Count; i++) {
			
			if(!_thread_DirectTriangle_List[i].MoveNext()) {
				
				_thread_DirectTriangle_Expired_List.Add(_thread_DirectTriangle_List[i]);
			}
		}
		
		for(int i = 0; i < _thread_DirectTriangle_Expired_List.Count; i++) {
			
			_thread_DirectTriangle_List.Remove(_thread_DirectTriangle_Expired_List[i]);
		}
		
		
		for(int i = 0; i < _thread_DirectEffect_List.Count; i++) {
			
			if(!_thread_DirectEffect_List[i].MoveNext()) {
				
				_thread_DirectEffect_Expired_List.Add(_thread_DirectEffect_List[i]);
			}
		}
		
		for(int i = 0; i < _thread_DirectEffect_Expired_List.Count; i++) {
			
			_thread_DirectEffect_List.Remove(_thread_DirectEffect_Expired_List[i]);
		}
		
		
		_thread_DirectTriangle_Expired_List.Clear();
		_thread_DirectEffect_Expired_List.Clear();
	}



	/// <summary>
	/// Shared by piece and effect animations: 1 s in total, with the first 0.3 s as the rising or
	/// holding part.
	/// </summary>
	public float _Duration_Slice {
		get { 
			
			return 1f;
		}
	}

	public float _Duration_SlicePick {
		get {

			return 0.3f;
		}
	}

	/// <summary>
	/// True while any piece, effect or restore is running. Queued animations that DirectSlice has
	/// not started do not count.
	/// </summary>
	public bool _OnDirect {
		get {

			return 	(_thread_DirectTriangle_List.Count > 0 ||
			        _thread_DirectEffect_List.Count > 0 ||
			        _thread_RestoreView != null) ? true : false;

		}
	}
}
