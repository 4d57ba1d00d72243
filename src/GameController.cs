/*
 * Drives a round: it builds one platform per floor under a scrolling parent, takes a ball from a
 * reusable pool, and scrolls the parent to the current floor when a floor is cleared. StartGame
 * fixes the setup order: old platforms are destroyed, level and spin state are reset, new
 * platforms are spawned and placed, and then the first cylinder starts. Scrolling runs in
 * coroutines that block shooting until the move ends. Broken target pieces are created under one
 * shared parent and get explosion forces; that parent is emptied after each downward scroll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour {

	#region 组件引用
	[SerializeField] Transform scrollObj;
	private Vector3 scrollPos;
	[SerializeField] Transform ballObj;
	[SerializeField] Transform crackTargetObj; //碎片物体的父物体
	#endregion
	[SerializeField] List <Ball> balls;
	public List <Platform> platforms;

	public float gameStartTime;
	public bool isPause;
	public bool isGameOver;
	public GameState gameState = GameState.Playing;

	void Awake () {
		// The starting offset of the scroll parent is cached here so that ResetPlatform can
		// restore it on every restart.
		scrollPos = scrollObj.localPosition;
	}
	void Start() {
		GetBall ();
		StartGame ();
	}
	private void SpawnPlat() {
		for (int i = 1; i <= Levels.Manager.totalFloors; i++) {
			// The number of platforms follows totalFloors, so Levels.Manager.Reset must have run
			// first, as it does in StartGame.
			Platform plat = Instantiate(Resources.Load("Prefabs/Platform") as GameObject).GetComponent<Platform>();
			platforms.Add(plat);
			plat.transform.SetParent(scrollObj);
			plat.transform.localScale = Vector3.one;
		}
	}
	private void SpawnBall () {
        Ball ball = Instantiate(Resources.Load("Prefabs/Ball") as GameObject).GetComponent<Ball>();
        balls.Add (ball);
		ball.transform.SetParent (ballObj);
	}
	/// <summary>
	/// Balls are pooled: the first pooled ball is reused, and a new one is spawned only when the
	/// pool is empty. It is removed from the pool while in play, and PackBall returns it.
	/// </summary>
	public void GetBall () {
		if (balls.Count <= 0) {
			SpawnBall ();
		}
		Levels.Manager.curBall = balls [0];
		Levels.Manager.curBall.transform.localPosition = Vector3.zero;
		Levels.Manager.curBall.gameObject.SetActive (true);
		balls.Remove (Levels.Manager.curBall);
		Levels.Manager.curBall.InitBall ();
	}
	public void PackBall (Ball _ball) {
		balls.Add (_ball);
	}
	public void SetPillarInfo() {
		//初始化
		for (int i = 0; i < platforms.Count; i++) {
			// Platforms are spaced 5 units apart along x or y, depending on the scroll type;
			// platID is the zero-based floor index used for design lookups.
			platforms [i].transform.localPosition = Levels.Manager.scrollType==ScrollType.Horizontal? new Vector3 (5 * i, 0, 0) : new Vector3 (0, 5 * i, 0);
			platforms [i].platID = i;
		}
		SetPos (0);
	}
	public void InitNextLevel() {
		ZensaroSauce.SendGameFinishedInfo (true, Core.GameController.gameStartTime);
		Core.UIManager.LevelPassed (Levels.Manager.curLevel);
		Levels.Manager.NextLevel ();
	}
	public void InitNextFloor() {
		Levels.Manager.curPlatform.PlayExplosionAnim ();
		Levels.Manager.FloorDone ();

		//如果层没过完
		if (!Levels.Manager.IsAllFloorsDone()) {
			// The next cylinder starts at once, but the scroll waits 2 seconds, which leaves time
			// for the explosion animation.
			Core.SpinManager.StartNewCylinder ();
            SetPos (2f);
		}
	}
	private void SetPos(float _time) {
		if (Levels.Manager.scrollType == ScrollType.Horizontal) {
			StartCoroutine (GoLeftCoroutine ());
		} else {
			StartCoroutine (GoDownCoroutine (_time));
		}
	}
	IEnumerator GoDownCoroutine (float _time) {
		Levels.Manager.curBall.canShoot = false;
		Core.UIManager.ShowTargetInfo(false);
		yield return new WaitForSeconds (_time);
		if (Levels.Manager.IsBossFloor()) {
			Core.UIManager.SetBossComing (true);
			yield return new WaitForSeconds (1);
			Core.UIManager.SetBossComing (false);
		}
		// The speed grows by 5 on every frame, so the descent accelerates. The position is clamped
		// to exactly -20 × curFloor; with curFloor 2, it stops at y = -40.
		float speed = 20;
		Vector3 _pos = scrollObj.localPosition;
		while (_pos.y > -20 * Levels.Manager.curFloor) {
			_pos += Vector3.down * Time.deltaTime * speed;
			speed += 5;
			if (_pos.y <= -20 * Levels.Manager.curFloor) {
				_pos.y = -20 * Levels.Manager.curFloor;
			}
			scrollObj.localPosition = _pos;
			yield return null;
		}
		ClearPlatform ();
		Levels.Manager.curBall.canShoot = true;
		Core.UIManager.ShowTargetInfo(true);
	}
	IEnumerator GoLeftCoroutine () {
		yield return new WaitForSeconds (0.2f);
		Levels.Manager.curBall.canShoot = false;
		// The move runs at a constant 12.5 units per second with no clamp, so the final x can pass
		// -12.5 × curFloor by up to one frame's step.
		while (scrollObj.localPosition.x > -12.5f * Levels.Manager.curFloor) {
			scrollObj.localPosition += Vector3.left * Time.deltaTime * 12.5f;
			yield return null;
		}
		Levels.Manager.curBall.canShoot = true;
	}
	//每次重新开始游戏
	public void StartGame () {
		Core.GameController.gameState = GameState.Playing;
		gameStartTime = Time.realtimeSinceStartup;
		ResetPlatform ();
		// This reset must come after ResetPlatform and before SpawnPlat, because it recomputes
		// totalFloors and curFloor, which the spawn and the first SetPos read.
		Levels.Manager.Reset ();
		Core.SpinManager.Reset ();
		SpawnPlat ();
		SetPillarInfo ();
		Core.SpinManager.StartNewCylinder ();
		ZensaroSauce.OnGameStarted ();
	}
	public void RestartGame () {
		// Sends a game-finished report with false before restarting; the score is then zeroed.
		ZensaroSauce.SendGameFinishedInfo (false, gameStartTime);
		Levels.Manager.curScore = 0;
		StartGame ();
	}
	public void ShowCrackTarget(int _index, Vector3 _pos, Transform _parent) {
		string _path = "Prefabs/Target" + _index;
		ShowCrack (_path, _pos, _parent, "CrackTarget");
	}
	public void ShowCrackOutTarget (Vector3 _pos, Transform _parent) {
		int i = Random.Range (1, 4);	//设计输出形状序号
		string _path = "Prefabs/OutTarget" + i;
		ShowCrack (_path, _pos, _parent, "CrackOutTarget");
	}
	void ShowCrack (string _path, Vector3 _pos, Transform _parent, string _tagName) {
		GameObject _target = Instantiate (Resources.Load (_path) as GameObject);
		// The piece is moved back along z by targetExpDis from the hit point before it explodes.
		_pos.z -= Levels.Data.targetExpDis;
		_target.transform.position = _pos;
		
		// The prefab's scale is reapplied after parenting to _parent, so it is taken in that
		// parent's space. Moving the piece under crackTargetObj then keeps that world scale and
		// groups it for later cleanup.
		Vector3 _scale = _target.transform.localScale;
		_target.transform.SetParent (_parent);
		_target.transform.localScale = _scale;
		_target.transform.SetParent (crackTargetObj);

		Vector3 pos = _target.transform.position;
		float radius = 5.0F;
		Collider[] colliders = Physics.OverlapSphere(pos, radius);
		foreach (Collider item in colliders) {
			Rigidbody rb = item.GetComponent<Rigidbody>();
			// Only tagged colliders that have no Rigidbody yet get one and are pushed, so pieces
			// from earlier hits inside the 5-unit sphere are not pushed again.
			if (item.gameObject.CompareTag (_tagName) && !rb) {
				item.gameObject.AddComponent<Rigidbody>();
				rb = item.GetComponent<Rigidbody>();
				rb.AddExplosionForce(Levels.Data.targetExpForce, pos, radius, 0.0F);
			}
		}
	}
	private void ResetPlatform() {
		foreach (var item in platforms) {
			GameObject.Destroy(item.gameObject);
		}
		platforms.Clear();
		scrollObj.localPosition = scrollPos;
	}
	private void ClearPlatform() {
		ClearCrackTarget ();
		if (Levels.Manager.lastPlatform) {
			Levels.Manager.lastPlatform.gameObject.SetActive (false);
		}
	}
	private void ClearCrackTarget() {
		Transform[] cracks = crackTargetObj.GetComponentsInChildren<Transform> ();
		foreach (var item in cracks) {
			// GetComponentsInChildren also returns the parent's own Transform, so the parent is
			// skipped to avoid destroying it.
			if (item != crackTargetObj) {
				Destroy (item.gameObject);
			}
		}
	}
}
