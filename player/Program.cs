using System;
using System.Globalization;
using UnityEngine;

// The player: builds the scene, runs the frames, reads one command a line from standard input and
// after each prints what the screen shows. End of input quits.
Host.PrefsFile = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "player.prefs";
var scene = SceneBuilder.Build();
Host.Run(0.5f);
Console.WriteLine(scene.Describe());

string line;
while ((line = Console.ReadLine()) != null)
{
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	float seconds = 0.5f;
	switch (words[0])
	{
		// 29 frames, a prime count, so that a steady spin does not bring the same slot round at every tap.
		case "tap": Host.Tap(); seconds = 29 / 60f; break;
		case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds): break;
		case "continue": Core.UIManager.OnBtnContinue(); break;
		case "restart": Core.UIManager.OnBtnRestart(); break;
		case "noads": Core.UIManager.OnBtnNoAds(); break;
		case "restore": Core.UIManager.OnBtnRestore(); break;
		case "settings": Core.UIManager.OnBtnSetting(); break;
		case "sound": Core.UIManager.OnBtnSound(); break;
		default:
			Console.WriteLine("usage: tap | wait SECONDS | continue | restart | noads | restore | settings | sound");
			continue;
	}
	Host.Run(seconds);
	Console.WriteLine(scene.Describe());
}
