using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// 공용 : GUI 오브젝트 재사용을 위한 Pool 클래스
/// </summary>
public abstract class ObjectPool_GUI : MonoBehaviour {

	static ObjectPool_GUI _instance;


	/// <summary>
	/// 파생클래스 : Pool에서 관리할 GUI Prefab을 등록해주세요.
	/// </summary>
	/// <param name="prefab_ByType_Dic">List to initialize</param>
	protected abstract void Initialize_PrefabList (Dictionary<Type, GameObject> prefab_ByType_Dic);


	static Dictionary<Type, GameObject> _prefab_ByType_Dic = new Dictionary<Type, GameObject>();

	static List<GameObject> _object_List = new List<GameObject>();

	public static void Initialize () {
		// Needs exactly one derived pool in the scene; PutObject later reparents returned objects
		// under this instance.
		_instance = FindObjectOfType<ObjectPool_GUI>();
		_instance.Initialize_PrefabList(_prefab_ByType_Dic);
	}

	/// <summary>
	/// Get a GUI object from pool
	/// </summary>
	/// <param name="parentTransform">Transform(GUI) to set GUIObject's parent</param>
	public static T GetObject<T> (Transform parentTransform) where T : MonoBehaviour {
		GameObject go = null;
		go = GetObjectOnStandBy<T>();

		if ( go != null) {
			Transform _transform = go.transform;
			_transform.parent = parentTransform;
			_transform.localScale = Vector3.one;
			_transform.localEulerAngles = Vector3.zero;
			_transform.localPosition = Vector3.zero;

			// Handed out inactive, so the caller must activate it.
			go.SetActive(false);
			// Leaving the standby list marks the object as handed out; a freshly instantiated
			// object was never in the list, so Remove does nothing for it.
			_object_List.Remove(go);

			return go.GetComponent<T>();
		}
		
		return null;
	}

	static GameObject GetObjectOnStandBy<T> () where T : MonoBehaviour {
		for ( int i = 0 ; i < _object_List.Count ; i ++ ) {
			// The first standby object carrying T is reused, found by a linear scan.
			if ( _object_List[i].GetComponent<T>() != null ) {
				return _object_List[i];
			}
		}

		// With no prefab registered for T, nothing is created and null is returned.
		if ( _prefab_ByType_Dic.ContainsKey( typeof(T) ) == true )
			return Instantiate(_prefab_ByType_Dic[typeof(T)], Vector3.zero, Quaternion.identity) as GameObject;

		return null;
	}

	public static void PutObject (GameObject go) {
		// Putting the same object back twice does not add a second entry.
		if ( _object_List.Contains(go) == false ) {
			_object_List.Add(go);
		}

		go.transform.parent = _instance.transform;
		go.SetActive(false);
	}

	/// <summary>
	/// Save GUIs on list to pool
	/// </summary>
	/// <param name="list">List which have object(s) you want to save in pool</param>
	public static void PutObjectList<T> (List<T> list) where T : MonoBehaviour {
		for ( int i = 0 ; i < list.Count ; i ++ )
			PutObject(list[i].gameObject);
	}


}
