/*
 * Save record wrapping a GiftizStatus whose package name comes from AppConfig, with the campaign
 * and cleared flags both starting false.
 */
using UnityEngine;

[System.Serializable]
public class SaveData_GiftizStatus : SaveData {

	public GiftizStatus _Status;
	public bool _isCleared;
	
	//=======================================================
	//　コンストラクタ。
	//=======================================================
	public SaveData_GiftizStatus(){
		_Status = new GiftizStatus();
		_Status._packageName = AppConfig._PackageName;
		_Status._onCampaign = false;
		_isCleared = false;
	}
}
