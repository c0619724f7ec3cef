/*
 * Fills the base ObjectPool's two dictionaries with one Inspector prefab and one empty object list
 * per gameplay type, then prewarms the pool. For each type it takes a fixed number of objects with
 * GetObject, parented under this transform. Every batch is returned with PutObjectList only after
 * all types have been taken, the same take-then-return order as the GUI pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool_Imp : ObjectPool {

	//for Inspector
	public GameObject _prefab_Point;
	public GameObject _prefab_Triangle;
	public GameObject _prefab_CuttingEffect;
	public GameObject _prefab_Ball;
	public GameObject _prefab_Enemy;
	public GameObject _prefab_CreateEffect;
	public GameObject _prefab_BreakEffect;
	public GameObject _prefab_SliceEffect;

	protected override void Initialize_PrefabList( Dictionary<System.Type, GameObject> prefab_ByType_Dic, Dictionary<System.Type, List<GameObject>> objectList_ByType_Dic )
	{
		// Dictionary.Add throws on a duplicate key, so each type may be registered only once per
		// dictionary.
		prefab_ByType_Dic.Add( typeof(Point), _prefab_Point );
		prefab_ByType_Dic.Add( typeof(Triangle), _prefab_Triangle );
		prefab_ByType_Dic.Add( typeof(CuttingEffect), _prefab_CuttingEffect );
		prefab_ByType_Dic.Add( typeof(Ball), _prefab_Ball );
		prefab_ByType_Dic.Add( typeof(Enemy), _prefab_Enemy );
		prefab_ByType_Dic.Add( typeof(CreateEffect), _prefab_CreateEffect );
		prefab_ByType_Dic.Add( typeof(BreakEffect), _prefab_BreakEffect );
		// The SliceLine type is served by the _prefab_SliceEffect prefab.
		prefab_ByType_Dic.Add( typeof(SliceLine), _prefab_SliceEffect );

		// Every type registered with a prefab above also gets an empty list here, so the keys of
		// both dictionaries match.
		objectList_ByType_Dic.Add( typeof(Point), new List<GameObject>() );
		objectList_ByType_Dic.Add( typeof(Triangle), new List<GameObject>() );
		objectList_ByType_Dic.Add( typeof(CuttingEffect), new List<GameObject>() );
		objectList_ByType_Dic.Add( typeof(Ball), new List<GameObject>() );
		objectList_ByType_Dic.Add( typeof(Enemy), new List<GameObject>() );
		objectList_ByType_Dic.Add( typeof(CreateEffect), new List<GameObject>() );
		objectList_ByType_Dic.Add( typeof(BreakEffect), new List<GameObject>() );
		objectList_ByType_Dic.Add( typeof(SliceLine), new List<GameObject>() );

		Transform parent = transform;

		List<Point> pointList = new List<Point>();
		List<Triangle> triangleList = new List<Triangle>();
		List<CuttingEffect> slicedEffectList = new List<CuttingEffect>();
		List<Ball> ballList = new List<Ball>();
		List<Enemy> enemyList = new List<Enemy>();
		List<CreateEffect> createEffectList = new List<CreateEffect>();
		List<BreakEffect> breakEffectList = new List<BreakEffect>();
		List<SliceLine> sliceLineList = new List<SliceLine>();

		// Prewarm counts are 60 points, 30 triangles, 45 cutting effects, 1 ball, 50 enemies, 50
		// create effects, 60 break effects and 20 slice lines, for 316 objects in all.
		for( int ii=0; ii<60; ii++ )
		{
			pointList.Add( GetObject<Point>( parent ) );
		}

		for( int ii=0; ii<30; ii++ )
		{
			triangleList.Add( GetObject<Triangle>( parent ) );
		}

		for( int ii=0; ii<45; ii++ )
		{
			slicedEffectList.Add( GetObject<CuttingEffect>( parent ) );
		}

		for( int ii=0; ii<1; ii++ )
		{
			ballList.Add( GetObject<Ball>( parent ) );
		}

		for( int ii=0; ii<50; ii++ )
		{
			enemyList.Add( GetObject<Enemy>( parent ) );
		}

		for( int ii=0; ii<50; ii++ )
		{
			createEffectList.Add( GetObject<CreateEffect>( parent ) );
		}

		for( int ii=0; ii<60; ii++ )
		{
			breakEffectList.Add( GetObject<BreakEffect>( parent ) );
		}

		for( int ii=0; ii<20; ii++ )
		{
			sliceLineList.Add( GetObject<SliceLine>( parent ) );
		}

		// Batches go back in the same type order they were taken.
		PutObjectList( pointList );
		PutObjectList( triangleList );
		PutObjectList( slicedEffectList );
		PutObjectList( ballList );
		PutObjectList( enemyList );
		PutObjectList( createEffectList );
		PutObjectList( breakEffectList );
		PutObjectList( sliceLineList );
	}
}
