/*
 * Each test builds the scene with Start, which can feed command-center JSON overrides, and then
 * drives it with Shoot, ClearFloor, Host.Run and the UIManager button handlers. Results are read
 * from the scene's UI objects, from private fields through reflection, from PlayerPrefs and from
 * messages caught in the engine log. PlayerPrefs live in one file per test, so a second Start
 * within a test sees what the first one saved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VelviTix;
using Xunit;

// One test a feature, played through the scene as the player builds it.
public class FeatureTests : GameTest
{
	/// <summary>
	/// The asset is loaded again on each use, and the as cast gives null instead of throwing if the
	/// asset has another type.
	/// </summary>
	static TargetDesignDataTable TargetDesign => Resources.Load("AutoGenAsset/TargetDesign") as TargetDesignDataTable;

	[Fact]
	public void Start_lays_out_level_one_from_the_design_and_starts_the_ads()
	{
		Start();
		Assert.Equal("1", scene.curLevel.text);
		Assert.Equal("2", scene.nextLevel.text);
		// The level is laid out as five platforms, one for each floor.
		Assert.Equal(5, Core.GameController.platforms.Count);
		// Level 1 floor 0: Target 3 (plus 0 or 1), laid out from a Type 1 sequence.
		Assert.InRange(Plat.totalTargetCount, 3, 4);
		// One dot is shown for each target on the floor.
		Assert.Equal(Plat.totalTargetCount, Shown(scene.targetDots));
		// In the 30-character sequence, '0' marks a Target, '1' an empty slot and '2' a Lightning.
		string _sort = Field<string>(Plat, "targetSort");
		Assert.Contains(_sort, TargetDesign.dataList.Where(r => r.Type == 1).SelectMany(r => r.IdList));
		Assert.Equal(_sort.Count(c => c == '0'), Children(Plat.targets).Count(t => t.CompareTag("Target")));
		Assert.Equal(_sort.Count(c => c == '2'), Children(Plat.targets).Count(t => t.CompareTag("Lightning")));
		float _yaw = Plat.transform.eulerAngles.y;
		Host.Run(0.1f);
		// The platform spins by itself, so its yaw changes within 0.1 s.
		Assert.NotEqual(_yaw, Plat.transform.eulerAngles.y);
		Material _targetRef = Field<Material>(Levels.Data, "targetRef");
		// The shared target material takes the level data's first target colour.
		Assert.Equal(Levels.Data.targetMaterials[0].GetColor("_MainColor"), _targetRef.GetColor("_MainColor"));
		Assert.True(GameObject.Find("Main Camera").GetComponent<Camera>().fieldOfView > 60);
		// These messages reach the test through GameTest.OnLog.
		Assert.True(Logged("banner example-banner-unit shown"));
		Assert.True(Logged("progression Start"));
	}

	[Fact]
	public void Tap_cracks_a_target_lights_a_dot_and_saves_the_best_score()
	{
		Start();
		int _targets = Plat.targetsList.Count;
		Shoot("Target");
		Assert.Equal(1, Lit(scene.targetDots));
		Assert.Equal(1, Levels.Manager.curScore);
		Assert.Equal("BEST:1", scene.score.text);
		Assert.Equal(1, PlayerPrefs.GetInt("Score"));
		Assert.Single(Field<List<ParticleSystem>>(Core.ParticleManager, "hitPSList"));
		// The start panel hides after the first tap.
		Assert.False(scene.start.activeSelf);
		Assert.Equal(_targets - 1, Plat.targetsList.Count);

		// A bomb at the end of the ring wraps round: a hit on 30 cracks slots 1 and 2 as well.
		Start("{\"ab_obstacle_1_1\":5,\"ab_target_1_1\":8}");
		// Targets are named by their 1-based slot, so this picks the targets in slots 1 and 2.
		List<GameObject> _wrapped = Plat.targetsList.FindAll(t => int.Parse(t.name) <= 2);
		Assert.NotEmpty(_wrapped);
		// The platform is called directly, with no ball or tap, so only its own choice of slots is
		// tested.
		Plat.GetCrackTargets(30, true);
		Assert.All(_wrapped, t => Assert.DoesNotContain(t, Plat.targetsList));
	}

	[Fact]
	public void Clearing_floors_explodes_scrolls_and_brings_the_boss_ring()
	{
		Start();
		Platform _first = Plat;
		GameObject _center = _first.center;
		Assert.Equal(0, _first.outTargets.childCount);
		ClearFloor();
		// This uses Unity's object truth test, so it passes once the centre has been destroyed.
		Assert.False(_center);
		// The floor's explosion plays a sound when the game is not muted.
		Assert.True(Core.audioManager.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(1, Lit(scene.floorDots));
		Assert.Same(Core.GameController.platforms[1], Plat);
		Host.Run(3);
		// After the first floor the Scroll object has moved down 20; the 3 is the number of
		// decimal places compared.
		Assert.Equal(-20, GameObject.Find("Scroll").transform.localPosition.y, 3);
		Assert.False(_first.gameObject.activeSelf);
		ClearFloor();
		Host.Run(3);
		ClearFloor();
		Host.Run(3);
		ClearFloor();
		// After the fourth floor the boss panel shows within 2.5 s and is gone by 3.5 s, when the
		// fifth floor has its ring of 30 out targets.
		Host.Run(2.5f);
		Assert.True(scene.boss.activeSelf);
		Assert.Equal(30, Plat.outTargets.childCount);
		Host.Run(1);
		Assert.False(scene.boss.activeSelf);
		// The ring stands in front: the first shot breaks an out target and scores nothing.
		int _score = Levels.Manager.curScore;
		Shoot("Target");
		Assert.Equal(29, Plat.outTargets.childCount);
		Assert.Equal(_score, Levels.Manager.curScore);
		Shoot("Target");
		Assert.Equal(_score + 1, Levels.Manager.curScore);
	}

	[Fact]
	public void Passing_the_level_saves_it_and_starts_the_next()
	{
		// Each of the five floors of level 1 gets one target, which keeps each ClearFloor short.
		Start("{\"ab_target_1_1\":1,\"ab_target_1_2\":1,\"ab_target_1_3\":1,\"ab_target_1_4\":1,\"ab_target_1_5\":1}");
		// Waiting 20 s lets the interstitial delay run out before the level is passed, as in the
		// restart test.
		Host.Run(20);
		for (int i = 0; i < 5; i++)
		{
			ClearFloor();
			// The first three clears wait 3 s for the scroll; the boss floor's 30 out targets plus
			// one target fit within ClearFloor's 80 shots.
			Host.Run(i < 3 ? 3 : 0.1f);
		}
		Assert.Equal(GameState.Pass, Core.GameController.gameState);
		Assert.Equal("LEVEL 1 PASSED", scene.levelPassed.text);
		// The next level is saved at once, before the pass panel closes.
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		Host.Run(2);
		Assert.True(Logged("Displaying an interstitial ad"));
		Assert.False(scene.passed.activeSelf);
		Assert.Equal("2", scene.curLevel.text);
		Assert.Equal("3", scene.nextLevel.text);
		Assert.Equal(GameState.Playing, Core.GameController.gameState);
		Assert.Equal(0, Levels.Manager.curFloor);
		// A fresh Start reads the same prefs file, so level 2 is kept.
		Start();
		Assert.Equal("2", scene.curLevel.text);
		Assert.StartsWith("BEST:", scene.score.text);
	}

	[Fact]
	public void Lightning_offers_one_revive_with_a_video_then_restarts()
	{
		Start();
		// A failed load, whose message need not name the ad unit, is fetched again.
		log.Clear();
		// The failure event is raised by hand with a message that does not name the ad unit.
		MoPubManager.OnRewardedVideoFailedEvent("example-rewarded-video-unit", "no fill");
		Assert.True(Logged("Rewarded video ad loaded"));
		Shoot("Target");
		// One target is hit first, so the score is 1 when the game ends.
		Shoot("Lightning");
		Assert.Equal(GameState.Over, Core.GameController.gameState);
		Assert.True(scene.cont.activeSelf);
		float _yaw = Plat.transform.eulerAngles.y;
		Host.Run(0.5f);
		// The spin stops while the game is over.
		Assert.Equal(_yaw, Plat.transform.eulerAngles.y);

		Core.UIManager.OnBtnContinue();
		Assert.True(Logged("rewarded video example-rewarded-video-unit played"));
		Assert.False(scene.cont.activeSelf);
		Assert.Equal(GameState.Playing, Core.GameController.gameState);
		// The revive keeps the score of 1.
		Assert.Equal(1, Levels.Manager.curScore);
		// Shoot pauses the spin, so it is resumed here before checking that the platform turns
		// again.
		Core.SpinManager.PauseSpin(false);
		Host.Run(0.5f);
		Assert.NotEqual(_yaw, Plat.transform.eulerAngles.y);

		// The revive is used: the next lightning restarts the level at once.
		Shoot("Lightning");
		Assert.False(scene.cont.activeSelf);
		Assert.Equal(GameState.Playing, Core.GameController.gameState);
		// The restart sets the score back to 0 and shows the start panel again.
		Assert.Equal(0, Levels.Manager.curScore);
		Assert.True(scene.start.activeSelf);
		Assert.True(Logged("progression Fail"));
	}

	[Fact]
	public void Restart_shows_an_interstitial_once_its_delay_passed_and_resets_the_score()
	{
		Start();
		Shoot("Target");
		Core.UIManager.OnBtnRestart();
		// The first restart comes before the interstitial delay has passed, so no ad is shown, but
		// the score is still reset.
		Assert.True(Logged("Interstitial ad display conditions not met."));
		Assert.Equal(0, Levels.Manager.curScore);
		Host.Run(20);
		Assert.Equal(0, Lit(scene.targetDots));
		Core.UIManager.OnBtnRestart();
		Assert.True(Logged("Displaying an interstitial ad"));
		Assert.True(Logged("interstitial example-interstitial-unit played"));
		Host.Run(0.5f);
		Assert.Equal(GameState.Playing, Core.GameController.gameState);
		Assert.Equal(0, Levels.Manager.curFloor);
		// Counting with Unity's object truth test counts only live platforms: all five were built
		// again.
		Assert.Equal(5, Core.GameController.platforms.Count(p => p));
	}

	[Fact]
	public void Settings_toggle_the_buttons_and_the_mute_is_kept()
	{
		Start();
		Core.UIManager.OnBtnSetting();
		Assert.True(scene.settings.activeSelf);
		// Opening the settings hides the no-ads button and shows the sound button.
		Assert.False(scene.noAds.activeSelf);
		Assert.True(scene.sound.activeSelf);
		Core.UIManager.OnBtnSound();
		Assert.True(Core.audioManager.isMute);
		Assert.True(scene.noSound.activeSelf);
		Assert.False(scene.sound.activeSelf);
		Core.UIManager.OnBtnSetting();
		Assert.False(scene.settings.activeSelf);
		Assert.True(scene.noAds.activeSelf);

		Start();
		// The mute setting survives a new Start through PlayerPrefs.
		Assert.True(Core.audioManager.isMute);
		ClearFloor();
		// Muted, the floor explosion plays no sound.
		Assert.False(Core.audioManager.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void No_ads_is_answered_unpaid_and_only_a_valid_purchase_removes_the_ads()
	{
		Start();
		Core.UIManager.OnBtnNoAds();
		// The store declines the purchase, so the premium flag stays 0.
		Assert.True(Logged("Purchase of " + AdsManager.NoAdsProductId + " failed: PaymentDeclined"));
		Assert.Equal(0, PlayerPrefs.GetInt("ZensaroSauce.Premium"));

		// A completed purchase is delivered straight to the handler, without going through the
		// store.
		AdsManager.instance.OnPurchaseComplete(AdsManager.NoAdsProductId);
		Assert.Equal(1, PlayerPrefs.GetInt("ZensaroSauce.Premium"));
		Assert.True(Logged("Destroying banner"));
		bool _done = false;
		AdsManager.instance.ShowInterstitial(() => _done = true);
		// With no interstitial unit registered, the callback still runs at once.
		Assert.True(_done);
		Assert.True(Logged("No registered interstitial ad unit."));

		Start();
		// After a restart as premium no banner is shown, but rewarded videos stay available.
		Assert.False(Logged("banner example-banner-unit shown"));
		Assert.True(AdsManager.instance.IsRewardedVideoAvailable());
	}

	[Fact]
	public void Restore_is_not_supported_off_iOS()
	{
		Start();
		Core.UIManager.OnBtnRestore();
		Assert.True(Logged("Restore purchases is not supported on this platform."));
	}

	[Fact]
	public void Command_center_values_override_speed_animation_targets_and_obstacles()
	{
		Start("{\"ab_speedLevel1\":300,\"ab_anim_1_1\":\"3\",\"ab_target_1_1\":8,\"ab_obstacle_1_1\":5}");
		// An override of 300 yields a stored speed of 320, so the value is not copied as it is.
		Assert.Equal(320f, Field<float>(Core.SpinManager, "currentSpeed"));
		List<LevelRotation> _lists = Field<List<LevelRotation>>(Levels.Data, "_rotationList");
		// Animation "3" picks the rotation from the third list, index 2.
		Assert.Contains(Levels.Manager.curRotation, _lists[2].dataList);
		Assert.InRange(Shown(scene.targetDots), 8, 9);
		// Obstacle 5 picks a Type 5 sequence.
		Assert.Contains(Field<string>(Plat, "targetSort"), TargetDesign.dataList.Where(r => r.Type == 5).SelectMany(r => r.IdList));
	}
}
