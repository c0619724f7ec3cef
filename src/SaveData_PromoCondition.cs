/*
 * Save record for the rating and fan-page prompts: a play count, whether the game was rated or the
 * page visited, and two expiry times.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SaveData_PromoCondition : SaveData {

	//Request Rateの条件:プレー回数
	public int _playCount;

	public bool _isRated;

	//Request Rateの条件:ファンページを訪問したことがあるかどうか。
	public bool _isFacebookVisited;

	/// <summary>
	/// Both expiry times start at the local DateTime.Now at construction, so a new record's expiry
	/// is its creation moment, not a future time.
	/// </summary>
	public DateTime _expiredTime_RequestRate;

	public DateTime _expiredTime_RequestFacebookVisit;

	//=======================================================
	//　コンストラクタ。
	//=======================================================
	public SaveData_PromoCondition(){
		_playCount = 0;
		_isRated = false;
		_isFacebookVisited = false;
		_expiredTime_RequestRate = DateTime.Now;
		_expiredTime_RequestFacebookVisit = DateTime.Now;
	}
}
