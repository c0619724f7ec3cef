/*
 * Save record for user settings; sound and rating requests start on, and the tutorial starts as
 * not yet played.
 */
using UnityEngine;

[System.Serializable]
public class SaveData_Setting : SaveData {
	public bool _tutorialPlayed;
	public bool _onSound;
	public bool _showRequestRating;

	public SaveData_Setting(){
		_tutorialPlayed = false;
		_onSound = true;
		_showRequestRating = true;
	}
}
