/*
 * Registers the UILabel prefab with the GUI pool and prewarms it with 30 labels. The prefab's font
 * and style are set before any instance is made, so every pooled label copies them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool_GUI_Imp : ObjectPool_GUI {

	//for Inspector
	public GameObject _prefab_UILabel;

	protected override void Initialize_PrefabList( Dictionary<System.Type, GameObject> prefab_ByType_Dic )
	{
		_prefab_UILabel.GetComponent<UILabel>().trueTypeFont = FontHolder.GetFont();
		_prefab_UILabel.GetComponent<UILabel>().fontStyle = FontStyle.Normal;
		prefab_ByType_Dic.Add( typeof(UILabel), _prefab_UILabel);

		Transform parent = transform;

		List< GameObject> instanceList = new List<GameObject>();
		// All 30 labels are taken before any is returned, then handed back together.
		for( int ii=0; ii<30; ii++ ){
			instanceList.Add( GetObject<UILabel>( parent ).gameObject );
		}

		for( int ii=0; ii<instanceList.Count;ii++ ){
			PutObject ( instanceList[ii] );
		}
	}
}
