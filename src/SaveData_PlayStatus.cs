/*
 * Save record whose _Status stays null until a play status is stored, so readers must check for
 * null.
 */
using UnityEngine;

[System.Serializable]
public class SaveData_PlayStatus : SaveData {
	//プレー状態を保持している。
	public PlayStatus _Status;

	//=======================================================
	//　コンストラクタ。
	//=======================================================
	public SaveData_PlayStatus(){
		_Status = null;
	}
}
