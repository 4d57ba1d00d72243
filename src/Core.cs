/*
 * Caches one instance of each manager in static fields during Awake, found by type in the loaded
 * scene, so other scripts reach them as Core.UIManager and so on. A manager that is absent at that
 * moment stays null.
 */
using UnityEngine;

public class Core : MonoBehaviour {
	public static UIManager UIManager;
	public static GameController GameController;
	public static SpinManager SpinManager;
	public static AudioManager audioManager;
	public static ParticleManager ParticleManager;

	private void Awake() {
		UIManager = (UIManager)FindObjectOfType (typeof(UIManager));
		GameController = (GameController)FindObjectOfType (typeof(GameController));
		SpinManager = (SpinManager)FindObjectOfType (typeof(SpinManager));
		audioManager = (AudioManager)FindObjectOfType (typeof(AudioManager));
		ParticleManager = (ParticleManager)FindObjectOfType (typeof(ParticleManager));
	}
}
