/*
 * Computes the floor count, the difficulty bounds and the speed. Each speed term can be overridden
 * by a remote integer value, which int.Parse reads.
 */
using UnityEngine;

public class LevelDifficulty : MonoBehaviour
{
	[SerializeField] float maximumSpeed = 500;
	[SerializeField] float speedAtLevel1 = 150;
	[SerializeField] float speedDecrementAfterBossLevel = -10;
	[SerializeField] float speedIncrementPerFloor = 10;
	[SerializeField] float speedIncrementPerLevel = 20;

	[SerializeField] public float ballSpeed = 100;

	public int CalculateMaxDifficulty(int level, int floor) {
		if (floor == 0) return 0;
		// For example, level 3, floor 2 gives ceil(2.5) = 3; floor 0 always gives 0.
		int difficulty = Mathf.CeilToInt((level + floor)/2f);
		return Mathf.Max (1, difficulty);
	}

	public int CalculateMinDifficulty(int level, int floor) {
		return floor;
	}

	public int CalculateNumberOfFloors()
    {
		return 5;
    }

	public float CalculateSpeed() {
		float speed = GetSpeedAtLevel1();
		speed += Levels.Manager.curLevel * GetSpeedIncrementPerLevel();
		speed += Levels.Manager.curFloor * GetSpeedIncrementPerFloor();
		// Integer division means that one decrement is applied per ten levels. With the defaults,
		// level 12 on floor 2 gives 150 + 240 + 20 - 10 = 400, which is under the 500 cap.
		speed += Mathf.FloorToInt(Levels.Manager.curLevel / 10) * speedDecrementAfterBossLevel;
		return Mathf.Min (speed, GetMaximumSpeed());
	}

	private float GetSpeedAtLevel1()
	{
		string value = ZensaroSauce.GetCommandCenterValueAsString("ab_speedLevel1", speedAtLevel1.ToString());
		return int.Parse(value);
	}

	private float GetMaximumSpeed()
	{
		string value = ZensaroSauce.GetCommandCenterValueAsString("ab_maximumSpeed", maximumSpeed.ToString());
		return int.Parse(value);
	}

	private float GetSpeedIncrementPerLevel()
	{
		string value = ZensaroSauce.GetCommandCenterValueAsString("ab_speedLevel", speedIncrementPerLevel.ToString());
		return int.Parse(value);
	}

	private float GetSpeedIncrementPerFloor()
	{
		string value = ZensaroSauce.GetCommandCenterValueAsString("ab_speedFloor", speedIncrementPerFloor.ToString());
		return int.Parse(value);
	}
}
