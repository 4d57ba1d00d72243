/*
 * On Awake, finds the scene's LevelData, LevelDifficulty and LevelManager and stores them
 * statically for other scripts.
 */
using UnityEngine;

public class Levels : MonoBehaviour {
	public static LevelData Data;
	public static LevelDifficulty Difficulty;
	public static LevelManager Manager;

	private void Awake() {
		Data = (LevelData)FindObjectOfType (typeof(LevelData));
		Difficulty = (LevelDifficulty)FindObjectOfType (typeof(LevelDifficulty));
		Manager = (LevelManager)FindObjectOfType (typeof(LevelManager));
	}
}
