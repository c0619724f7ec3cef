/*
 * Save record for the best score, which starts at 0.
 */
using UnityEngine;

[System.Serializable]
public class SaveData_Progress : SaveData {
	public int _score_Best;
	
	public SaveData_Progress(){
		_score_Best = 0;
	}
}
