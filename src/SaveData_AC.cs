/*
 * Serializable save record with one float, which the constructor sets to 0.
 */
using UnityEngine;

[System.Serializable]
public class SaveData_AC : SaveData {
	//再開時に復旧させる経過時間。
	public float _elapsedTime;

	//=======================================================
	//　コンストラクタ。
	//=======================================================
	public SaveData_AC(){
		_elapsedTime = 0f;
	}
}
