/*
 * Moves the ball along +z after a tap while the game is playing. On its first trigger contact it
 * acts on the other collider's tag: a Target cracks targets on the current platform, Lightning
 * ends the game and opens the continue panel, and an OutTarget cracks and is destroyed. Any
 * contact then hides the ball and hands it back to GameController, which supplies the next one.
 */
using UnityEngine;

public class Ball : MonoBehaviour {
	public bool canShoot;
	public bool isBomb;
	private bool shooting;

	public void InitBall() {
		shooting = false;
	}

	void Update() {
		if (Input.GetMouseButtonDown (0) && canShoot && !shooting && Core.GameController.gameState == GameState.Playing) {
			shooting = true;
			Core.UIManager.ShowStartPanel (false);
		}
		if (shooting) {
			// Each frame the ball moves ballSpeed times the frame time, so a speed of 30 at 60 fps
			// moves it 0.5 units per frame.
			transform.position += Vector3.forward * Levels.Difficulty.ballSpeed * Time.deltaTime;
		}
	}

	void OnTriggerEnter(Collider other) {
		if (!shooting) {
			return;
		}
		// The hit may finish the floor and move curPlatform on, so keep the one that was hit.
		Platform _platform = Levels.Manager.curPlatform;
		if (other.CompareTag ("Target")) {
			_platform.GetCrackTargets (int.Parse (other.name), isBomb);
			Core.ParticleManager.PlayHitPS (transform.position);
			_platform.StartCoroutine (_platform.ShakeSelf ());
		} else if (other.CompareTag ("Lightning")) {
			Core.GameController.gameState = GameState.Over;
			Core.SpinManager.PauseSpin (true);
			Core.ParticleManager.PlayExplosion (transform.position);
			Core.UIManager.ShowContinuePanel ();
		} else if (other.CompareTag ("OutTarget")) {
			Core.GameController.ShowCrackOutTarget (other.transform.position, other.transform.parent);
			Destroy (other.gameObject);
		}
		shooting = false;
		gameObject.SetActive (false);
		Core.GameController.PackBall (this);
		Core.GameController.GetBall ();
	}
}
