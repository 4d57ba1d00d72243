/*
 * Holds the tunable visual and physics settings for levels. At startup it loads the generated
 * design tables, and it picks values by level and floor. Rotation sequences are chosen from a
 * designer-made list, using an animation type that a remote value can override. Palette arrays
 * cycle with the level number and are copied into shared reference materials, so every renderer
 * that uses those materials changes color together.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One group of rotation sequences, selected by animation type; GetRotation picks one entry from it
/// at random.
/// </summary>
[System.Serializable]
public class LevelRotation {
	public List <LevelDataRotation> dataList;
}

public class LevelData : MonoBehaviour {
	#region 外部参数
	[Tooltip("靶子平均每个间隔角度")] public float averageAngle;
	[SerializeField] private LevelDesignDataTable levelDesign;
	[SerializeField] private TargetDesignDataTable targetDesign;

	//=====For Gameplay=====
	[SerializeField, Tooltip("所有的动画曲线列表")] private List <LevelRotation> _rotationList;

	//=====For Appearance=====
	[Tooltip("背景材质球")] public Material[] bgMaterials;
	[Tooltip("靶子材质球")] public Material[] targetMaterials;
	[Tooltip("外围靶子材质球")] public Material outTargetMaterial;
	[Tooltip("平台材质球")] public Material[] planeMaterials;
	[Tooltip("ball材质球")] public Material[] ballMaterials;
	[Tooltip("目标数颜色")] public Color[] targetDotColors;

	[Header("基础材质")]
	[SerializeField, Tooltip("背景（参考）")] Material bgRef;
	[SerializeField, Tooltip("ball（参考）")] Material ballRef;
	[SerializeField, Tooltip("ball图片（参考）")] Material ballSpriteRef;
	[SerializeField, Tooltip("靶子（参考）")] Material targetRef;
	[SerializeField, Tooltip("平台（参考）")] Material planeRef;
	[SerializeField, Tooltip("中心点（参考）")] Material centerRef;
	[SerializeField, Tooltip("拖尾（参考）")] Material trailRef;

	[Tooltip("靶子最大个数")] public int targetMaxCount = 30;
	[Tooltip("靶子距离中心点的距离")] public float radius = 5.65f;
	[Tooltip("BOSS外围靶子距离中心点的距离")] public float outRadius = 8.2f;

	[SerializeField, Tooltip("重力加速度")] private Vector3 gravity = new Vector3 (0, -10, 0);

	[Tooltip("靶子碎裂时爆炸力的大小")] public float targetExpForce = 1000;
	[Tooltip("靶子碎裂时向前移动的距离")] public float targetExpDis = 2.5f;
	[Tooltip("平台等碎裂时爆炸力的大小")] public float otherExpForce = 1000;
	[Tooltip("平台震动的幅度")] public float platMoveDis = 0.01f;
	#endregion
	void Awake() {
		Physics.gravity = gravity;
		// Uses integer division, so the default of 30 targets gives 12 degrees, and 7 would give
		// 51 rather than 51.43. It reads through Levels.Data, so Levels must have run its Awake
		// first.
		averageAngle = 360 / Levels.Data.targetMaxCount;
		LoadGenAsset();
	}

	private void LoadGenAsset()
	{
		levelDesign = Resources.Load("AutoGenAsset/LevelDesign") as LevelDesignDataTable;
		targetDesign = Resources.Load("AutoGenAsset/TargetDesign") as TargetDesignDataTable;
	}

	public LevelDataRotation GetRotation() {
		int rotationAnimType = GetRotationAnimType ();
		// The animation type is 1-based, so type 1 selects the first group; the chosen sequence is
		// also stored as the manager's current rotation.
		List <LevelDataRotation> rotationList = _rotationList [rotationAnimType - 1].dataList;
		int _index = Random.Range(0, rotationList.Count);
		Levels.Manager.curRotation = rotationList [_index];
		return rotationList [_index];
	}

	private int GetRotationAnimType()
    {
		int level = Levels.Manager.curLevel;
		int floor = Levels.Manager.curPlatform.platID + 1;
		int defaultRotationAnimType = GetLevelDesign(Levels.Manager.curLevel, Levels.Manager.curPlatform.platID).AnimType;
		// The remote key uses the 1-based floor, for example ab_anim_3_2, and falls back to the
		// design table's type. int.Parse throws if the value is not an integer.
		string type = ZensaroSauce.GetCommandCenterValueAsString("ab_anim_" + level + "_" + floor, defaultRotationAnimType.ToString());
		return int.Parse(type);
    }

	public LevelDesignRowData GetLevelDesign(int _level, int _floor) {
		// Assumes five rows per level with a zero-based floor: level 3, floor 2 gives row 12.
		int _row = (_level - 1) * 5 + _floor;
		return levelDesign.GetData(_row) as LevelDesignRowData;
	}

	public TargetDesignRowData GetTargetDesign(int _difficulty)
    {
		TargetDesignRowData targetRowData = null;
		int count = targetDesign.GetDataCount();
		List<TargetDesignRowData> targetList = new List<TargetDesignRowData>();
		for (int i = 0; i < count; i++)
		{
			TargetDesignRowData targetData = targetDesign.GetData(i) as TargetDesignRowData;
			// Collects every row whose Type equals the difficulty and returns one at random, or
			// null when none match.
			if(targetData.Type == _difficulty)
            {
				targetList.Add(targetData);
			}
		}
		if(targetList.Count > 0)
        {
			int _index = Random.Range(0, targetList.Count);
			targetRowData = targetList[_index];
		}
		return targetRowData;
	}

	public Material GetMaterial(Material[] _materials) {
		if (_materials.Length <= 0) {
			return null;
		}
		int _curLevel = Levels.Manager.curLevel;
		// Cycles through the array by level: with 3 materials, level 5 uses index 1.
		int _matIndex = (_curLevel - 1)%_materials.Length;
		return _materials [_matIndex];
	}

	public Color GetColor (Color[] _colors) {
		if (_colors.Length <= 0) {
			return targetRef.GetColor ("_MainColor");
		}
		int _curLevel = Levels.Manager.curLevel;
		int _matIndex = (_curLevel - 1)%_colors.Length;
		return _colors [_matIndex];
	}

	public void SwitchColors() {
		// The ball reference must be switched before its main color is read below for the sprite
		// and the trail.
		SwitchColorsLerped(bgRef, GetMaterial(bgMaterials));
		SwitchColor(ballRef, GetMaterial(ballMaterials));
		SwitchColor(targetRef, GetMaterial (targetMaterials));
		SwitchColor(planeRef, GetMaterial(planeMaterials));

		Color _color = ballRef.GetColor ("_MainColor");
		ballSpriteRef.SetColor("_Color", ballRef.GetColor ("_MainColor"));
		// The trail uses the ball color at 40% alpha.
		_color.a = 0.4f;
		trailRef.SetColor ("_Color", _color);
	}

	private void SwitchColor(Material matRef, Material mat) {
		matRef.SetColor ("_MainColor", mat.GetColor ("_MainColor"));
		matRef.SetColor ("_MidColor", mat.GetColor ("_MidColor"));
		matRef.SetColor ("_SpecColor", mat.GetColor ("_SpecColor"));
	}

	public void SwitchTargetDotColor (UnityEngine.UI.Image _targetDot) {
		_targetDot.color = GetColor (targetDotColors);
	}

	private void SwitchColorsLerped(Material matRef, Material mat)
    {
		matRef.SetColor("_MainColor", mat.GetColor("_MainColor"));
		matRef.SetColor("_MidColor", mat.GetColor("_MidColor"));
		// The background copies a _Weights float instead of the specular color that SwitchColor
		// copies.
		matRef.SetFloat("_Weights", mat.GetFloat("_Weights"));
	}
}
