/*
 * The tests check the rules for spacing interstitials, the speed formula, the design data and a
 * missed shot, using GameTest's Start, Shoot and log. They call AdsManager, Levels.Difficulty and
 * the level data directly instead of going through the UI.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the features rest on.
public class RuleTests : GameTest
{
	[Fact]
	public void Later_interstitials_wait_the_delay_between_or_enough_games()
	{
		Start();
		// After 20 s the first interstitial may be shown.
		Host.Run(20);
		AdsManager.instance.ShowInterstitial(null);
		Assert.True(Logged("Displaying an interstitial ad"));

		log.Clear();
		ZensaroSauce.SendGameFinishedInfo(false, 0);
		// Two finished games since the last display are not enough, but a third is.
		ZensaroSauce.SendGameFinishedInfo(true, 0);
		AdsManager.instance.ShowInterstitial(null);
		Assert.True(Logged("conditions not met"));
		ZensaroSauce.SendGameFinishedInfo(false, 0);
		AdsManager.instance.ShowInterstitial(null);
		Assert.True(Logged("Displaying an interstitial ad"));

		log.Clear();
		Host.Run(39);
		AdsManager.instance.ShowInterstitial(null);
		// The time since the last display is then 39 s, which is not yet enough, while 40.1 s is.
		Assert.False(Logged("Displaying an interstitial ad"));
		Host.Run(1.1f);
		AdsManager.instance.ShowInterstitial(null);
		Assert.True(Logged("Displaying an interstitial ad"));
	}

	[Fact]
	public void Speed_rises_with_level_and_floor_drops_every_ten_levels_and_is_capped()
	{
		Start("{\"ab_speedFloor\":5}");
		Levels.Manager.curLevel = 10;
		Levels.Manager.curFloor = 2;
		// Level 10, floor 2, with a speed floor of 5, gives 350.
		Assert.Equal(150 + 200 + 10 - 10, Levels.Difficulty.CalculateSpeed());
		Levels.Manager.curLevel = 30;
		// By level 30 the speed is held at 500.
		Assert.Equal(500, Levels.Difficulty.CalculateSpeed());
	}

	[Fact]
	public void Every_level_row_has_a_rotation_and_enough_targets_in_its_sequences()
	{
		Start();
		var _design = Resources.Load("AutoGenAsset/TargetDesign") as TargetDesignDataTable;
		for (int _level = 1; _level <= 20; _level++)
		{
			for (int _floor = 0; _floor < 5; _floor++)
			{
				LevelDesignRowData _row = Levels.Data.GetLevelDesign(_level, _floor);
				Assert.InRange(_row.AnimType, 1, 3);
				var _sorts = _design.dataList.Where(r => r.Type == _row.ObstacleType).SelectMany(r => r.IdList).ToList();
				Assert.NotEmpty(_sorts);
				Assert.All(_sorts, s => Assert.Equal(30, s.Length));
				// More '0' slots than Target + 1 leave room for the up to one extra target seen in
				// the layout.
				Assert.All(_sorts, s => Assert.True(s.Count(c => c == '0') > _row.Target + 1));
			}
		}
	}

	[Fact]
	public void A_ball_through_an_empty_slot_ends_at_the_centre_and_the_next_is_ready()
	{
		Start();
		string _sort = Field<string>(Plat, "targetSort");
		// IndexOf gives the 0-based index of the first empty slot, and the +1 turns it into the
		// 1-based slot Shoot expects.
		Shoot(_sort.IndexOf('1') + 1);
		Assert.Equal(0, Levels.Manager.curScore);
		Assert.Equal(GameState.Playing, Core.GameController.gameState);
		// A ball that misses ends at the centre, (0, 0, −12), without ending the game.
		Assert.Equal(new Vector3(0, 0, -12), Levels.Manager.curBall.transform.position);
		Shoot("Target");
		Assert.Equal(1, Levels.Manager.curScore);
	}
}
