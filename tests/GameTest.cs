/*
 * A test base class that runs one test at a time, because Host, the prefs file and the environment
 * variable are shared by all tests. Each test gets a new temporary PlayerPrefs file and collects
 * every logged message. Start builds the scene, and the helpers aim shots at numbered slots and
 * count UI dots. Dispose undoes the shared settings and then fails the test if any exception was
 * logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the scene that the player builds, in its own PlayerPrefs file, and fails on any exception
// that the engine logged.
public abstract class GameTest : IDisposable
{
	protected readonly List<string> log = new List<string>();
	readonly List<string> errors = new List<string>();
	readonly string prefs = Path.GetTempFileName();
	string commandCenter;
	protected PlayerScene scene;

	protected GameTest()
	{
		// GetTempFileName creates an empty file, so an empty JSON object is written for the prefs
		// to load.
		File.WriteAllText(prefs, "{}");
		Host.PrefsFile = prefs;
		Application.logMessageReceived += OnLog;
	}

	void OnLog(string message, string stack, LogType type)
	{
		log.Add(message);
		// Exceptions are kept, with their stack, for the check in Dispose.
		if (type == LogType.Exception) errors.Add(message + stack);
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		// The command-center path is cleared so that it does not reach the next test.
		Environment.SetEnvironmentVariable("GA_COMMAND_CENTER", null);
		Host.PrefsFile = null;
		File.Delete(prefs);
		if (commandCenter != null) File.Delete(commandCenter);
		// This runs after cleanup, so a failed test still removes its files.
		Assert.Empty(errors);
	}

	protected void Start(string commandCenterJson = null)
	{
		if (commandCenterJson != null)
		{
			commandCenter = Path.GetTempFileName();
			File.WriteAllText(commandCenter, commandCenterJson);
			Environment.SetEnvironmentVariable("GA_COMMAND_CENTER", commandCenter);
		}
		// A fixed seed makes the random layout the same on every run.
		UnityEngine.Random.InitState(7);
		log.Clear();
		scene = SceneBuilder.Build();
		Host.Run(0.5f);
	}

	protected static T Field<T>(object o, string name) =>
		(T)o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

	protected static Platform Plat => Levels.Manager.curPlatform;

	protected static List<Transform> Children(Transform t) =>
		Enumerable.Range(0, t.childCount).Select(t.GetChild).ToList();

	protected bool Logged(string text) => log.Any(l => l.Contains(text));

	// Turns the still platform so that slot (1-based) faces the ball, then taps.
	protected void Shoot(int slot)
	{
		Core.SpinManager.PauseSpin(true);
		Transform _any = Children(Plat.targets).First();
		Vector3 _d = _any.position - Plat.targets.position;
		// Slots are 12° apart, 30 of them making 360°: turning from slot 5 to slot 7 adds 24° to
		// the angle of the first target.
		float _angle = (float)(Math.Atan2(_d.z, _d.x) * 180 / Math.PI) + 12 * (slot - int.Parse(_any.name));
		Plat.transform.eulerAngles += new Vector3(0, _angle + 90, 0);
		Host.Tap();
		Host.Run(0.25f);
	}

	protected void Shoot(string tag) => Shoot(int.Parse(Children(Plat.targets).First(c => c.CompareTag(tag)).name));

	protected void ClearFloor()
	{
		int _floor = Levels.Manager.curFloor;
		// The cap of 80 shots stops the loop if the floor never advances, and the assert below
		// then fails.
		for (int i = 0; i < 80 && Levels.Manager.curFloor == _floor; i++)
		{
			Shoot("Target");
		}
		Assert.Equal(_floor + 1, Levels.Manager.curFloor);
	}

	protected static int Lit(Transform dots) =>
		Children(dots).Count(d => d.gameObject.activeSelf && d.Find("Foreground").gameObject.activeSelf);

	protected static int Shown(Transform dots) => Children(dots).Count(d => d.gameObject.activeSelf);
}
