/*
 * Save record pairing a list of CatalogueData with the _newGameArrival flag, which defaults to
 * false.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SaveData_Catalogue : SaveData{
	public List<CatalogueData> _catalogueData_List;
	public bool _newGameArrival;

	//=======================================================
	//　コンストラクタ。
	//=======================================================
	public SaveData_Catalogue(){
		// Starts as an empty list, not null, so entries can be added right away.
		_catalogueData_List = new List<CatalogueData>();
	}
}
