/*
 * A table asset of level rows; GetData indexes the list directly, so a row past its end throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelDesignDataTable : ScriptableObject {
	public List<LevelDesignRowData> dataList;

	public LevelDesignRowData GetData(int _row) {
		return dataList [_row];
	}
}

[System.Serializable]
public class LevelDesignRowData {
	public int AnimType;
	public int Target;
	public int ObstacleType;
}
