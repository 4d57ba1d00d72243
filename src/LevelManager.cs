/*
 * Tracks the current level, floor, platform and ball, and saves level progress between sessions.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	#region 外部参数
	//=====For Gameplay=====
	[SerializeField, Tooltip("设置初始的关卡")] int initLevel;
	[SerializeField, Tooltip("设置初始的层级")] int initFloor;
	#endregion

	public ScrollType scrollType = ScrollType.Horizontal;

	public int curLevel;
	public int curFloor;
	public int totalFloors;
	public Platform curPlatform;
	public LevelDataRotation curRotation;
	public Platform lastPlatform;
	public Ball curBall;
	public int curScore;

	void Awake() {
		int _level = PlayerPrefs.GetInt ("Level");
		// A missing saved level reads as 0 and becomes level 1; a positive initLevel overrides
		// both.
		if (_level == 0) {
			_level = 1;
		}
		curLevel = _level;
		if (initLevel > 0) {
			curLevel = initLevel;
		}
	}

    private void Start()
    {
		SetLevel();
	}

    public void FloorDone() {
		curFloor++;

		Core.UIManager.SetFloorDone (curFloor);
	}

	public bool IsAllFloorsDone() {
		return curFloor >= totalFloors;
	}

	public bool IsBossFloor() {
		// The boss floor is the last one: with 5 floors, it is curFloor 4.
		return curFloor + 1 == totalFloors;
	}

	public void NextLevel () {
		curLevel++;
		PlayerPrefs.SetInt ("Level", curLevel);
	}

	public void Reset () {
		curPlatform = null;
		lastPlatform = null;
		totalFloors = Levels.Difficulty.CalculateNumberOfFloors ();
		curFloor = 0;
		// A positive initFloor starts the level partway up, which also moves the first scroll
		// there.
		if (initFloor > 0) {
			curFloor = initFloor;
		}

		Core.UIManager.SetFloorToDo();
	}

	public void SetLevel() {
		Core.UIManager.SetLevel ();
		Levels.Data.SwitchColors ();
	}
}
