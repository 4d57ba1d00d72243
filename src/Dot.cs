/*
 * Toggles a dot between its background and foreground objects, and recolors the background from
 * the level's dot palette.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dot : MonoBehaviour {
	[SerializeField] GameObject backgroundObj;
	[SerializeField] GameObject foregroundObj;

	public void IsShow(bool isShow) {
		backgroundObj.SetActive(!isShow);
		foregroundObj.SetActive(isShow);
	}

	public void ChangeBgColor() {
		Levels.Data.SwitchTargetDotColor(backgroundObj.GetComponent <Image> ());
	}
}
