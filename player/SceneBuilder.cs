/*
 * Builds the whole game scene in code, then the prefabs it loads at run time, by creating
 * GameObjects with components and filling their serialized fields by reflection. Build resets the
 * host, sets a 1125x2436 screen and hands BuildScene to Host.LoadScene. BuildScene makes the
 * managers, level data, canvas and UI, wires that UI into UIManager and keeps the same objects in
 * a PlayerScene. RegisterPrefabs then registers the platform, block, ball, dot and crack prefabs
 * under path names. PlayerScene.Describe reads those UI objects back into one status line: texts,
 * lit dot counts, the game state and the active panels.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using VelviTix;

/// <summary>
/// Builds the game's scene and the prefabs it loads, as the Unity editor would have saved them:
/// the components with their serialized fields, blank placeholders, no art.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// Three colours, one per slot: Mats uses indices 0 to 2 for its three materials, and the same
	/// array becomes the target dot colours.
	/// </summary>
	static readonly Color[] palette = { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.6f, 0.9f), new Color(0.4f, 0.8f, 0.4f) };

	// Sets fields (public or private) by name: name, value, name, value...
	static void Set(object o, params object[] pairs)
	{
		// Walks the pairs two at a time, so an odd-length list throws on pairs[i + 1]. A misspelt
		// name makes GetField return null and the call throws. A private field must be declared on
		// the runtime type itself, because GetField does not return a base class's private fields.
		for (int i = 0; i < pairs.Length; i += 2)
			o.GetType().GetField((string)pairs[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, pairs[i + 1]);
	}

	/// <summary>
	/// SetParent with worldPositionStays false keeps the new object's local transform, so a child
	/// starts at its parent's origin. A null parent leaves the object at the root.
	/// </summary>
	static GameObject Go(string name, Transform parent, params Type[] types)
	{
		var go = new GameObject(name, types);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component => Go(name, parent, typeof(T)).GetComponent<T>();

	/// <summary>
	/// An empty object that starts inactive; Describe lists it only once something activates it.
	/// </summary>
	static GameObject Hidden(string name, Transform parent)
	{
		var go = Go(name, parent);
		go.SetActive(false);
		return go;
	}

	static Text Txt(string name, Transform parent, string text = "")
	{
		var t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>
	/// Describe's Lit finds the child named "Foreground" by name and treats it as the lit half, so
	/// that child name must stay. IsShow(false) runs only after both fields are set.
	/// </summary>
	static Dot MakeDot(string name, Transform parent)
	{
		var dot = Add<Dot>(name, parent);
		Set(dot, "backgroundObj", Go("Background", dot.transform, typeof(Image)), "foregroundObj", Go("Foreground", dot.transform, typeof(Image)));
		dot.IsShow(false);
		return dot;
	}

	/// <summary>
	/// The mid colour is the main colour at 70%, so (0.9, 0.3, 0.3) gives (0.63, 0.21, 0.21).
	/// </summary>
	static Material Mat(string name, Color c)
	{
		var m = new Material { name = name };
		m.SetColor("_MainColor", c);
		m.SetColor("_MidColor", new Color(c.r * 0.7f, c.g * 0.7f, c.b * 0.7f));
		m.SetColor("_SpecColor", Color.white);
		m.SetFloat("_Weights", 0.5f);
		return m;
	}

	/// <summary>
	/// Three materials named kind plus 1 to 3, in palette order, for example Bg1, Bg2 and Bg3.
	/// </summary>
	static Material[] Mats(string kind) => new[] { Mat(kind + "1", palette[0]), Mat(kind + "2", palette[1]), Mat(kind + "3", palette[2]) };

	static LevelDataRotation Rot(AnimationCurve curve, float sequenceTime, bool force, params float[] changeTimes)
	{
		var r = ScriptableObject.CreateInstance<LevelDataRotation>();
		// One rotation segment: the curve, its length in seconds, whether direction changes are
		// forced, and the times at which a change is checked. The params array is copied into a
		// new list.
		Set(r, "_rotation", curve, "_sequenceTime", sequenceTime, "_forceDirectionChanges", force, "_timesToCheckRotationChange", new List<float>(changeTimes));
		return r;
	}

	/// <summary>
	/// A level's rotation is made of these segments, kept in the given order.
	/// </summary>
	static LevelRotation Rots(params LevelDataRotation[] r) => new LevelRotation { dataList = new List<LevelDataRotation>(r) };

	// A target-like block: 1x1x2 world units under a platform (scale 4), deep along its local z.
	static GameObject Block(string name, string tag, Vector3 size)
	{
		var go = Go(name, null, typeof(BoxCollider));
		// Ball chooses its action by this tag, and for a Target it parses the hit object's name as
		// an int. A copy the ball hits therefore needs a numeric name, which the name "Target" is
		// not.
		go.tag = tag;
		go.transform.localScale = Vector3.one * 0.25f;
		go.GetComponent<BoxCollider>().size = size;
		return go;
	}

	// Crack pieces around the middle, off the ball's line, which the burst pushes away.
	static GameObject Crack(string name, string tag)
	{
		var go = Go(name, null);
		go.transform.localScale = Vector3.one * 0.25f;
		for (int i = 0; i < 4; i++)
		{
			var piece = Go("Piece", go.transform, typeof(BoxCollider));
			piece.tag = tag;
			// The pieces sit at the four corners: i = 0 gives (0.75, 0.75), 1 gives (-0.75, 0.75),
			// 2 gives (0.75, -0.75) and 3 gives (-0.75, -0.75), each with a collider 0.4 wide.
			piece.transform.localPosition = new Vector3(i % 2 == 0 ? 0.75f : -0.75f, i < 2 ? 0.75f : -0.75f, 0);
			piece.GetComponent<BoxCollider>().size = Vector3.one * 0.4f;
		}
		return go;
	}

	static GameObject Sphere(string name, Transform parent, float radius)
	{
		var go = Go(name, parent, typeof(SphereCollider));
		go.GetComponent<SphereCollider>().radius = radius;
		return go;
	}

	/// <summary>Starts afresh (Host.Reset) and loads the scene; Awake runs, Start with the first frame.</summary>
	public static PlayerScene Build()
	{
		Host.Reset();
		// A 1125x2436 portrait screen, against which the canvas's 750x1334 reference resolution is
		// compared.
		Screen.width = 1125;
		Screen.height = 2436;
		var s = new PlayerScene();
		Host.LoadScene(() => BuildScene(s));
		return s;
	}

	static void BuildScene(PlayerScene s)
	{
		// Core's Awake looks the managers up with FindObjectOfType, so each manager must exist by
		// the time that Awake runs.
		Go("Levels", null, typeof(Levels), typeof(Core));

		var data = Add<LevelData>("LevelData");
		// Three levels. The first holds the curve at 1 for 2 s. The second rises from 0.6 to 1.4
		// and back over 3 s, with a check at half time. The third has two forced-change segments:
		// a dip to 0.2 over 2.5 s, then a ramp from 0.5 to 1.5 with checks at 0.3 and 0.7.
		Set(data, "_rotationList", new List<LevelRotation> {
			Rots(Rot(AnimationCurve.Linear(0, 1, 1, 1), 2, false)),
			Rots(Rot(new AnimationCurve(new Keyframe(0, 0.6f), new Keyframe(0.5f, 1.4f), new Keyframe(1, 0.6f)), 3, false, 0.5f)),
			Rots(Rot(new AnimationCurve(new Keyframe(0, 1.2f), new Keyframe(0.4f, 0.2f), new Keyframe(0.6f, 0.2f), new Keyframe(1, 1.2f)), 2.5f, true, 0.5f),
				Rot(AnimationCurve.Linear(0, 0.5f, 1, 1.5f), 2, true, 0.3f, 0.7f)) });
		data.bgMaterials = Mats("Bg");
		data.targetMaterials = Mats("Target");
		data.outTargetMaterial = Mat("OutTarget", Color.gray);
		data.planeMaterials = Mats("Plane");
		data.ballMaterials = Mats("Ball");
		data.targetDotColors = palette;
		// Each shader reference field gets its own white material named after the field.
		foreach (var n in new[] { "bgRef", "ballRef", "ballSpriteRef", "targetRef", "planeRef", "centerRef", "trailRef" })
			Set(data, n, Mat(n, Color.white));

		Add<LevelDifficulty>("LevelDifficulty");
		Add<LevelManager>("LevelManager").scrollType = ScrollType.Vertical;

		var scroll = Go("Scroll", null).transform;
		// Scale 4 here is what the 0.25 scale of Block and Crack makes up for.
		scroll.localScale = Vector3.one * 4;
		var ballRoot = Go("BallRoot", null).transform;
		// The ball root sits 12 units back on z. Ball moves along +z, so shots travel towards the
		// scroll at z 0.
		ballRoot.position = new Vector3(0, 0, -12);
		Set(Add<GameController>("GameController"), "scrollObj", scroll, "ballObj", ballRoot, "crackTargetObj", Go("CrackTargets", null).transform);
		Add<SpinManager>("SpinManager");

		var hit = Add<ParticleSystem>("HitPS");
		var explosion = Add<ParticleSystem>("ExplosionPS");
		// The same particle objects are registered as prefabs and also handed to ParticleManager.
		Host.RegisterPrefab("Particles/Hit", hit.gameObject);
		Host.RegisterPrefab("Particles/Explosion", explosion.gameObject);
		Set(Add<ParticleManager>("ParticleManager"), "hitPS", hit, "explosionPS", explosion);

		var audio = Go("AudioManager", null, typeof(AudioSource), typeof(AudioManager));
		// If this field were left empty, AudioManager's Awake would fetch the AudioSource itself.
		Set(audio.GetComponent<AudioManager>(), "audioSource", audio.GetComponent<AudioSource>());

		var ui = Add<UIManager>("UIManager");
		Add<AdsManager>("AdsManager");
		Add<ZensaroSauceBehaviour>("ZensaroSauce");
		var cam = Add<Camera>("Main Camera");
		// This is the tag Camera.main looks for.
		cam.gameObject.tag = "MainCamera";

		var canvas = Go("Canvas", null, typeof(RectTransform), typeof(CanvasScaler), typeof(ScreenScaler));
		var c = canvas.transform;
		var scaler = canvas.GetComponent<CanvasScaler>();
		// Against the 1125x2436 screen, the 750x1334 reference gives a width ratio of 1.5 and a
		// height ratio of about 1.83.
		scaler.referenceResolution = new Vector2(750, 1334);
		var start = Go("Start", c, typeof(RectTransform));
		Set(canvas.GetComponent<ScreenScaler>(), "canvasScaler", scaler, "startPanel", (RectTransform)start.transform, "mainCamera", cam);
		// Settings is hidden inside the start panel; within it the sound button is up and the
		// no-sound button is down.
		var setting = Hidden("Setting", start.transform);
		s.sound = Go("BtnSound", setting.transform);
		s.noSound = Hidden("BtnNoSound", setting.transform);
		s.settings = setting;
		s.noAds = Go("BtnNoAds", start.transform);
		s.start = start;
		s.passed = Hidden("LevelPassed", c);
		s.levelPassed = Txt("LevelPassedTxt", s.passed.transform);
		s.boss = Hidden("BossComing", c);
		s.cont = Go("Continue", c);
		var circle = Add<Image>("Circle", s.cont.transform);
		var adsObj = Go("Ads", s.cont.transform);
		var continueScore = Txt("ContinueScore", s.cont.transform, "0");
		var restart = Txt("Restart", s.cont.transform, "No thanks");
		// The children are added before the panel is switched off, so each stays active itself and
		// appears as soon as the panel is shown.
		s.cont.SetActive(false);
		s.targetDots = Go("TargetDots", c).transform;
		s.floorDots = Go("FloorDots", c).transform;
		var floorDots = new List<Dot>();
		// Five floor dots, FloorDot1 to FloorDot5, go to UIManager as a list. The target dot row
		// starts with no children.
		for (int i = 1; i <= 5; i++)
			floorDots.Add(MakeDot("FloorDot" + i, s.floorDots));
		s.curLevel = Txt("CurLevel", c);
		s.nextLevel = Txt("NextLevel", c);
		s.score = Txt("Score", c, "0");
		// Every UI field of UIManager is set by its serialized name. Describe reads these same
		// objects, so what it prints is what UIManager has set.
		Set(ui, "levelPassedPanel", s.passed, "levelPassedTxt", s.levelPassed, "bossComingPanel", s.boss, "scoreTxt", s.score,
			"targetObj", s.targetDots, "FloorDots", floorDots, "continuePanel", s.cont, "circle", circle, "adsObj", adsObj,
			"continueScoreTxt", continueScore, "restartTxt", restart, "curLevelTxt", s.curLevel, "nextLevelTxt", s.nextLevel,
			"startPanel", start, "settingObj", setting, "btnNoAds", s.noAds, "btnSkin", Go("BtnSkin", start.transform),
			"btnSound", s.sound, "btnNoSound", s.noSound);

		RegisterPrefabs();
	}

	static void RegisterPrefabs()
	{
		var plat = Go("Platform", null, typeof(Platform));
		var p = plat.GetComponent<Platform>();
		p.center = Sphere("Center", plat.transform, 1);
		p.plane = Go("Plane", plat.transform);
		p.targets = Go("Targets", plat.transform).transform;
		p.outTargets = Go("OutTargets", plat.transform).transform;
		// A one-channel clip of 22050 samples at 44100 Hz, which is half a second long.
		p.explosionAudio = AudioClip.Create("Explosion", 22050, 1, 44100, false);
		Host.RegisterPrefab("Prefabs/Platform", plat);

		// Target, Lightning and OutTarget share one shape and differ only in name and tag, which
		// is how Ball tells them apart.
		var box = new Vector3(1, 1, 2);
		Host.RegisterPrefab("Prefabs/Target", Block("Target", "Target", box));
		Host.RegisterPrefab("Prefabs/Lightning", Block("Lightning", "Lightning", box));
		Host.RegisterPrefab("Prefabs/OutTarget", Block("OutTarget", "OutTarget", box));

		var ball = Go("Ball", null, typeof(SphereCollider), typeof(Rigidbody), typeof(Ball));
		var col = ball.GetComponent<SphereCollider>();
		// A trigger collider on a kinematic body without gravity: the ball moves only through its
		// own Update and reports hits through OnTriggerEnter.
		col.isTrigger = true;
		col.radius = 0.3f;
		var rb = ball.GetComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;
		Host.RegisterPrefab("Prefabs/Ball", ball);

		Host.RegisterPrefab("Prefabs/TargetDot", MakeDot("TargetDot", null).gameObject);

		// Pieces shown when a platform explodes or a target cracks; the plane piece lies under the targets.
		for (int i = 1; i <= 3; i++)
		{
			Host.RegisterPrefab("Prefabs/Center" + i, Sphere("Center" + i, null, 1));
			var plane = Go("Plane" + i, null, typeof(BoxCollider));
			var planeCol = plane.GetComponent<BoxCollider>();
			// A thin 3x0.05x3 slab lying 0.2 below the piece's origin.
			planeCol.center = new Vector3(0, -0.2f, 0);
			planeCol.size = new Vector3(3, 0.05f, 3);
			Host.RegisterPrefab("Prefabs/Plane" + i, plane);
			// Crack pieces carry CrackTarget or CrackOutTarget tags. If one touches a moving ball,
			// Ball matches none of its three tags and only stops and repacks the ball.
			Host.RegisterPrefab("Prefabs/Target" + i, Crack("Target" + i, "CrackTarget"));
			Host.RegisterPrefab("Prefabs/OutTarget" + i, Crack("OutTarget" + i, "CrackOutTarget"));
		}
	}
}

/// <summary>
/// What the screen shows, read from the scene's UI objects.
/// </summary>
public class PlayerScene
{
	public Text curLevel, nextLevel, score, levelPassed;
	public GameObject start, cont, passed, boss, settings, noAds, sound, noSound;
	public Transform targetDots, floorDots;

	/// <summary>
	/// One line: the level texts, the score with line breaks turned into spaces, lit/shown counts
	/// for both dot rows, the game state, then every watched object active in the hierarchy, or "-"
	/// when none is.
	/// </summary>
	public string Describe()
	{
		var up = new List<string>();
		// activeInHierarchy means a button that is itself active still counts as down while the
		// closed settings panel holds it.
		void Up(GameObject go, string name) { if (go.activeInHierarchy) up.Add(name); }
		Up(start, "start");
		Up(cont, "continue");
		// The level-passed text is read even while its panel is down; only the entry is left out
		// of the list.
		Up(passed, "level passed \"" + levelPassed.text + "\"");
		Up(boss, "boss coming");
		Up(settings, "settings");
		Up(noAds, "no-ads button");
		Up(sound, "sound button");
		Up(noSound, "no-sound button");
		return "SCREEN level " + curLevel.text + ", next " + nextLevel.text + " | score " + score.text.Replace("\n", " ")
			+ " | targets " + Lit(targetDots) + " | floors " + Lit(floorDots) + " | state " + Core.GameController.gameState
			+ " | up: " + (up.Count > 0 ? string.Join(", ", up) : "-");
	}

	// Lit dots of the shown ones, e.g. "2/8".
	static string Lit(Transform dots)
	{
		int lit = 0, shown = 0;
		for (int i = 0; i < dots.childCount; i++)
		{
			var dot = dots.GetChild(i);
			// A dot that is switched off itself is not counted. A shown dot counts as lit when its
			// Foreground child is active, so 3 shown dots with 2 foregrounds on give "2/3".
			if (!dot.gameObject.activeSelf) continue;
			shown++;
			if (dot.Find("Foreground").gameObject.activeSelf) lit++;
		}
		// When the whole row is off, " (hidden)" is appended so the counts are still reported.
		return lit + "/" + shown + (dots.gameObject.activeInHierarchy ? "" : " (hidden)");
	}
}
