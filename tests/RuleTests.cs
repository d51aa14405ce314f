/*
 * These tests start a level with Scene.Start, feed text commands to Scene.Do, and then read fields
 * of the returned CarParkGameRule, the names in UITween.shown and the captured console output.
 * Each Play sends console output to a new StringWriter, so Logged counts only what was written
 * since that level began. Do continues the same scene without touching the log, so a test can
 * assert part-way through and then keep playing. Tests share static state (the log, Scene.rule,
 * Time.timeScale and saved user data), which is why the assembly attribute turns off parallel test
 * runs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rule's play, run through the start program's scene and commands.
public class RuleTests
{
	static StringWriter log;
	/// <summary>
	/// The command run that completes one stop: wait for the car, park, take the fee, wait, then
	/// both hand-overs. The win test plays it twice because level 1 has two stops, which the "1/2"
	/// counter in other tests also shows.
	/// </summary>
	static readonly string[] stop = { "wait 1", "park", "fee", "wait 5", "gooff", "goin" };

	static CarParkGameRule Play(int level, params string[] commands)
	{
		// The log is replaced before the scene starts, so output from an earlier test or level is
		// never counted.
		Console.SetOut(log = new StringWriter());
		Scene.Start(level);
		return Do(commands);
	}
	static CarParkGameRule Do(params string[] commands)
	{
		Array.ForEach(commands, Scene.Do);
		return Scene.rule;
	}
	static bool Shown(string name)
	{
		return UITween.shown.Contains(name);
	}
	static int Logged(string line)
	{
		// Counts occurrences as the number of split pieces minus one; for example, a log holding
		// "Ad requested" twice splits into three pieces and gives 2.
		return log.ToString().Split(line).Length - 1;
	}

	[Fact]
	public void LevelStartsAtItsFirstStopAndShowsTheCarAfterItsDelay()
	{
		CarParkGameRule rule = Play(1);
		Assert.True(rule.levelCreator.motorGetOnAreaList[0].gameObject.activeSelf && !rule.levelCreator.motorGetOnAreaList[1].gameObject.activeSelf);
		// The expected time is one frame short of 30 because that much of the countdown has
		// already passed when Play returns.
		Assert.Equal(new[] { 30f - Engine.frameTime, 50f, 2f, 2f }, new[] { rule.time, rule.currentFee, rule.GetTotalPeople(), rule.peopleList[1].pizzaType });
		Assert.False(rule.userCar.gameObject.activeSelf);
		Do("wait 1");
		Assert.True(rule.userCar.gameObject.activeSelf);
		Assert.Equal("CityPop", rule.uiCtrl.currenMusicStateText.text);
	}

	[Fact]
	public void OnceTimeRunsOutComplaintsGrowAndTheHurryUpLinePlaysOnce()
	{
		// Thirty-two seconds is more than the 30-second stop time, so the countdown sits at zero
		// while complaints build. The hurry-up sound must still be logged just once.
		CarParkGameRule rule = Play(1, "wait 1", "park", "gooff", "goin", "wait 32");
		Assert.Equal(0f, rule.time);
		Assert.InRange(rule.currentComplaintValue, 10f, 20f);
		Assert.Equal(1, Logged("Sound: HurryUp"));
	}

	[Fact]
	public void ComplaintsAtTheMaximumFailTheLevelOnceWithTimeStopped()
	{
		CarParkGameRule rule = Play(1, "wait 41", "wait 1");
		Assert.True(rule.isFail && Shown("FailPanel"));
		Assert.Equal(0f, Time.timeScale);
		// Two ad requests are expected in one run to failure; this test does not show which events
		// make them.
		Assert.Equal(2, Logged("Ad requested"));
	}

	[Fact]
	public void ReversingFasterThanHalfTheTopSpeedIsCapped()
	{
		// A 30 reverse command is capped at 20, while 10 passes unchanged. This implies a top
		// speed of 40, since the cap is half of it.
		CarParkGameRule rule = Play(1, "wait 1", "reverse 30");
		Assert.Equal(20f, rule.userCar.Rigidbody.velocity.magnitude, 3);
		Do("reverse 10");
		Assert.Equal(10f, rule.userCar.Rigidbody.velocity.magnitude, 3);
	}

	[Fact]
	public void ParkingStopsTheCarAndShowsTheOrderThenTheSkipButton()
	{
		CarParkGameRule rule = Play(1, "wait 1", "park", "wait 0.5");
		Assert.False(rule.userCar.canControl);
		Assert.Equal("Pizza 1", rule.uiCtrl.pizzaBox.orderText.text);
		Assert.False(Shown("SkipButton"));
		Do("wait 0.5");
		Assert.True(Shown("SkipButton"));
	}

	[Fact]
	public void TheFeeAddsTheBaseFeeAndTheTimeLeftBonusToTheTotal()
	{
		CarParkGameRule rule = Play(1, "wait 1", "park", "fee", "wait 5");
		// The int cast truncates, so the time-left bonus counts whole fee units only. The time
		// left is 29 seconds minus one frame because one second was spent waiting for the car.
		Assert.Equal((int)(50f + 2f * (29f - Engine.frameTime)), rule.totalFee);
		Assert.Equal(0f, rule.time + rule.currentFee);
	}

	[Fact]
	public void BothHandOversFinishTheStopAndShowTheNext()
	{
		CarParkGameRule rule = Play(1, "wait 1", "park", "gooff");
		Assert.Equal(2, rule.missionCount);
		Do("goin");
		// After both hand-overs, the next stop starts with a fresh 30 seconds and its own base fee
		// of 60.
		Assert.Equal(new[] { 30f, 60f }, new[] { rule.time, rule.currentFee });
		Assert.True(rule.userCar.canControl && rule.missionCount == 1 && rule.uiCtrl.goodText.text == "1/2");
	}

	[Fact]
	public void SkipFinishesTheStopAfterTheFade()
	{
		CarParkGameRule rule = Play(1, "wait 1", "park", "wait 1", "skip");
		Assert.False(Shown("SkipButton"));
		// At 0.25 s the fade is still running and the mission index has not moved; by 0.5 s the
		// counter shows the stop as done.
		Do("wait 0.25");
		Assert.Equal(0, rule.currentMissionIndex);
		Do("wait 0.25");
		Assert.Equal("1/2", rule.uiCtrl.goodText.text);
	}

	[Fact]
	public void WinningPaysForTheStarsBeatenAndUnlocksTheNextLevel()
	{
		CarParkGameRule rule = Play(1, stop);
		Do(stop);
		Do("wait 5");
		Assert.True(rule.iswin && Shown("WinPanel") && Shown("Star3") && Shown("ToBuyNewCar"));
		// Three stars paid at 50 each, plus the 225 fee record, gives 375 money.
		Assert.Equal(new[] { 3, 225, 3 * 50 + 225 }, new[] { rule.currentLevelData.nowStars, rule.currentLevelData.MaxFeeRecord, Main.Sington().GetUserData().money });
		Assert.True(Main.Sington().GetNowLevelData(2).isunlcok);
	}

	[Fact]
	public void ALevelWithFewerBaseFeesThanStopsPlaysEachStopThenItsFinalPoint()
	{
		// Level 2's third stop still plays even though the level has fewer base fees than stops.
		// Only the final point, reached after it, wins the level.
		CarParkGameRule rule = Play(2, "wait 1", "park", "gooff", "goin", "park", "gooff", "goin");
		Assert.Equal(80f, rule.currentFee);
		Do("park", "gooff", "goin");
		Assert.True(rule.levelCreator.finalPoint.gameObject.activeSelf && !rule.iswin);
		Do("final", "wait 2");
		Assert.True(Shown("WinPanel"));
	}

	[Fact]
	public void CollisionsAddTheComplaintOfTheirLayerAndRaiseItsLevel()
	{
		// A cone hit at speed 1 and an unknown layer at speed 50 add no complaint. A building hit
		// at speed 10 adds 20 and stops the car.
		CarParkGameRule rule = Play(1, "wait 1", "hit TrafficCone 1", "hit Nothing 50");
		Assert.Equal(0f, rule.currentComplaintValue);
		rule.userCar.Rigidbody.velocity = new Vector3(0f, 0f, 9f);
		Do("hit Building 10");
		Assert.Equal(20f, rule.currentComplaintValue);
		Assert.Equal(0f, rule.userCar.Rigidbody.velocity.magnitude);
		Collider cone = new GameObject("Cone").AddComponent<Collider>();
		cone.gameObject.layer = Array.IndexOf(LayerMask.layerNames, "TrafficCone");
		rule.OnCollisionEnterbarrier(new Collision { collider = cone }, new Vector3(0f, 3f, 0f));
		// The same cone is reported twice but adds its 10 only once, giving 30 in total. After 1.1
		// s the cone is destroyed.
		rule.OnCollisionEnterbarrier(new Collision { collider = cone }, new Vector3(0f, 3f, 0f));
		Assert.Equal(30f, rule.currentComplaintValue);
		Assert.Equal(1, rule.GetCurrentComplaintLevel());
		Assert.False(Shown("AngryFace"));
		Do("wait 1.1");
		Assert.True(cone.gameObject == null);
		// The angry face appears only on a later building hit, once complaint level 1 has been
		// reached.
		Do("park", "gooff", "goin", "hit Building 10");
		Assert.True(Shown("AngryFace"));
	}

	[Fact]
	public void TheCameraCyclesItsViewsAndCanFollowTheDeliverer()
	{
		// The second camera press shows vehicle details and hides the dashboard. The third press
		// returns to Camera1.
		CarParkGameRule rule = Play(1, "wait 1", "camera", "camera", "wait 0.1");
		Assert.True(rule.vehicleDetailControls[0].details.activeSelf && !Shown("UIDashboard"));
		Do("camera");
		Assert.Equal("Camera1", rule.followCamera.currentView);
		Do("follow deliverer");
		Assert.Same(rule.busRoadInfo.deliver.transform, rule.followCamera.target);
		Do("follow car", "park", "camera");
		Assert.Same(rule.userCar.transform.FindChild("CameraTarget"), rule.followCamera.target);
		Assert.Equal("Camera1", rule.followCamera.currentView);
	}

	[Fact]
	public void PauseStopsTheCountdownUntilResumedAndNotWhileParked()
	{
		CarParkGameRule rule = Play(1, "wait 1", "pause", "wait 1");
		Assert.True(Shown("PausePanel"));
		Assert.Equal(29f - Engine.frameTime, rule.time);
		Do("resume", "wait 1");
		Assert.False(Shown("PausePanel"));
		Assert.Equal(28f - Engine.frameTime, rule.time);
		// While parked, pause leaves timeScale at 1.
		Do("park", "pause");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AChangedMusicIsKeptInTheNextScene()
	{
		CarParkGameRule rule = Play(1, "wait 1", "music");
		Assert.Equal("Jazz", rule.uiCtrl.currenMusicStateText.text);
		// Reset builds a new rule, and the music chosen before it carries over.
		Do("reset", "wait 1", "wait 1");
		Assert.NotSame(rule, Scene.rule);
		Assert.Equal("Jazz", Scene.rule.uiCtrl.currenMusicStateText.text);
	}

	[Fact]
	public void RidingTheCarHidesThePlayerAndLeavingPutsHimBesideIt()
	{
		CarParkGameRule rule = Play(1, "wait 1", "ride");
		Assert.True(!rule.player.activeSelf && rule.followCamera.currentView == "Camera2");
		Assert.Same(rule.userCar.transform, rule.followCamera.target);
		Do("unride");
		Assert.Same(rule.player.transform, rule.followCamera.target);
		Assert.Equal(2f, Vector3.Distance(rule.player.transform.position, rule.userCar.transform.position), 3);
	}

	[Fact]
	public void TheMenuButtonsLoadTheirScenesThroughTheLoadingScene()
	{
		// Menu restores timeScale to 1 and goes through the Loading scene before reaching Cover.
		Play(1, "pause", "menu");
		Assert.Equal(new object[] { "Loading", 1f }, new object[] { Application.loadedLevelName, Time.timeScale });
		Do("wait 1");
		Assert.Equal("Cover", Application.loadedLevelName);
		Play(2, "select", "wait 1");
		Assert.Equal("Garage", Application.loadedLevelName);
		Play(2, "next", "wait 1");
		Assert.Equal(new object[] { "Cover", 2 }, new object[] { Application.loadedLevelName, Main.Sington().GetUserData().nowlevel });
		Play(1, "next", "wait 1", "play", "wait 1");
		Assert.Equal(new object[] { "ingameDay", 2 }, new object[] { Application.loadedLevelName, Scene.rule.level });
	}

	[Fact]
	public void ARatingIsAskedForAfterEachThirdNewLevel()
	{
		// Only the third new level logs the rating button, so three runs log it exactly once.
		Play(1, "ratetest", "ratetest", "ratetest");
		Assert.Equal(1, Logged("Show Button"));
	}
}
