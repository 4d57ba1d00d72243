/*
 * A table asset of target rows, each holding a type and a list of ids; GetData throws for a row
 * outside the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetDesignDataTable : ScriptableObject {
	public List<TargetDesignRowData> dataList;

	public TargetDesignRowData GetData(int _row) {
		return dataList [_row];
	}

	public int GetDataCount() {
		return dataList.Count;
	}
}

[System.Serializable]
public class TargetDesignRowData {
	public int Type;
	public string[] IdList;
}
