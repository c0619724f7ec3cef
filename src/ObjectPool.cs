using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// Pool of game objects, with one standby list per pooled type.
/// </summary>
public abstract class ObjectPool : MonoBehaviour {

	static ObjectPool _instance;

	/// <summary>
	/// Derived class: register the prefab and a standby list for every pooled type.
	/// </summary>
	protected abstract void Initialize_PrefabList (Dictionary<Type, GameObject> prefab_ByType_Dic, Dictionary<Type, List<GameObject>> objectList_ByType_Dic);

	static Dictionary<Type, GameObject> _prefab_ByType_Dic = new Dictionary<Type, GameObject>();

	static Dictionary<Type, List<GameObject>> _objectList_ByType_Dic = new Dictionary<Type, List<GameObject>>();

	public static void Initialize () {
		// Needs exactly one derived pool in the scene; returned objects are kept under it.
		_instance = FindObjectOfType<ObjectPool>();

		_prefab_ByType_Dic.Clear();
		_objectList_ByType_Dic.Clear();
		_instance.Initialize_PrefabList(_prefab_ByType_Dic, _objectList_ByType_Dic);
	}

	/// <summary>
	/// Takes a standby object of type T, or copies the prefab when none is left. It is handed out
	/// inactive under parentTransform, so the caller must activate it.
	/// </summary>
	public static T GetObject<T> (Transform parentTransform) where T : MonoBehaviour {
		List<GameObject> standby_List = _objectList_ByType_Dic[typeof(T)];
		GameObject go = null;

		if ( standby_List.Count > 0 ) {
			go = standby_List[0];
			standby_List.RemoveAt(0);
		}
		else {
			go = Instantiate(_prefab_ByType_Dic[typeof(T)], Vector3.zero, Quaternion.identity) as GameObject;
		}

		Transform _transform = go.transform;
		_transform.parent = parentTransform;
		_transform.localScale = Vector3.one;
		_transform.localEulerAngles = Vector3.zero;
		_transform.localPosition = Vector3.zero;

		go.SetActive(false);

		return go.GetComponent<T>();
	}

	/// <summary>
	/// Putting the same object back twice does not add a second entry.
	/// </summary>
	public static void PutObject<T> (GameObject go) where T : MonoBehaviour {
		List<GameObject> standby_List = _objectList_ByType_Dic[typeof(T)];

		if ( standby_List.Contains(go) == false ) {
			standby_List.Add(go);
		}

		go.transform.parent = _instance.transform;
		go.SetActive(false);
	}

	public static void PutObjectList<T> (List<T> list) where T : MonoBehaviour {
		for ( int i = 0 ; i < list.Count ; i ++ )
			PutObject<T>(list[i].gameObject);
	}
}
