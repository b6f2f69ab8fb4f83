/*
 * Drives the game through Host, which loads a scene and advances its frames by time or by command
 * lines, then checks what GUI recorded as drawn, which AudioSources are playing, where objects
 * stand, static game state and the stored PlayerPrefs. The prefs file, Time.timeScale,
 * SystemInfo.operatingSystem and AdMobManager.instance are static and shared by all tests. For
 * that reason the assembly attribute turns off parallel runs, and the constructor resets that
 * state before each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, through the scenes that the start builds and its frame loop.
/// </summary>
public class GameTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test; with the file
	/// gone, Lines returns an empty array and GetInt gives 0 for every key.
	/// </summary>
	public GameTests()
	{
		File.Delete(PlayerPrefs.file);
		// Back to 1 so deltaTime is 0.02 a frame again, whatever the previous test left.
		Time.timeScale = 1;
		// A fixed value, so only the test that sets "Android" takes a different system path.
		SystemInfo.operatingSystem = "test";
	}
	
	public void Dispose() => File.Delete(PlayerPrefs.file);
	
	/// <summary>
	/// Host.Do returns whether it accepted the command; a false fails the test at that command.
	/// </summary>
	static void Do(params string[] lines) => Array.ForEach(lines, l => Assert.True(Host.Do(l)));
	
	/// <summary>
	/// The record GUI.Draw makes for an empty-text Box at that place; the coin test watches it
	/// appear and vanish.
	/// </summary>
	const string Sign = "Box \"\" at 32,30.7";
	
	static bool Drawn(string text) => GUI.drawn.Any(d => d.Contains(text));
	
	static bool Playing(string name) => GameObject.Find(name).GetComponent<AudioSource>().isPlaying;
	
	static Transform Car => GameObject.Find("Car").transform;
	
	/// <summary>
	/// Takes the first number after "score: " in all of this frame's records.
	/// </summary>
	static int Score => int.Parse(Regex.Match(string.Join("\n", GUI.drawn), "score: (\\d+)").Groups[1].Value);
	
	/// <summary>
	/// Reads RoadRacing_Best1 to RoadRacing_Best5; a missing key reads as 0.
	/// </summary>
	static int[] Bests => Enumerable.Range(1, 5).Select(i => PlayerPrefs.GetInt("RoadRacing_Best" + i)).ToArray();
	
	/// <summary>
	/// 5.1 s is just past 5.02 s, by which the first test sees the main camera on, so the run has
	/// started.
	/// </summary>
	static void Drive()
	{
		Host.Load("Main");
		Host.Run(5.1f);
	}
	
	[Fact]
	public void CountdownShowsThreeTwoOneGoThenDrives()
	{
		Host.Load("Main");
		// SEstart must start between 0.88 and 0.92 s after loading.
		Host.Run(0.88f);
		Assert.False(Playing("SEstart"));
		Host.Run(0.04f);
		Assert.True(Playing("SEstart"));
		Assert.False(GameObject.Find("MainCame").camera.enabled);
		foreach(var shown in new[] { "3", "2", "1", "GO" })
		{
			// The labels are checked at 1.42, 2.42, 3.42 and 4.42 s, and the cameras switch by
			// 5.02 s.
			Host.Run(shown == "3" ? 0.5f : 1);
			Assert.True(Drawn($"Label \"{shown}\""), shown);
		}
		Host.Run(0.6f);
		Assert.True(GameObject.Find("MainCame").camera.enabled);
		Assert.False(GameObject.Find("SabCame").camera.enabled);
	}
	
	[Fact]
	public void TakenBoxesCountCoinsAndAddToTheStoredSum()
	{
		PlayerPrefs.SetInt("RoadRacing_CoinSum", 5);
		Drive();
		Do("hit Box");
		Assert.True(Drawn("＄: 1") && Playing("SEoinuki"));
		Do("wait 0.16");
		Assert.True(Drawn(Sign));
		Do("wait 0.08");
		Assert.False(Drawn(Sign));
		Do("hit Box");
		Assert.True(Drawn(Sign) && Drawn("＄: 2"));
		Do("hit back", "wait 2.1");
		Assert.True(Drawn("get ＄: 2"));
		Assert.Equal(7, PlayerPrefs.GetInt("RoadRacing_CoinSum"));
	}
	
	[Fact]
	public void AdButtonsHideShowAndRefreshTheBanner()
	{
		AdMobManager.instance = new AdMobManager();
		Host.Load("Sample");
		Do("click 400 50", "click 400 350");
		Assert.False(AdMobManager.instance.shown);
		Do("click 400 150", "click 400 250");
		Assert.True(AdMobManager.instance.shown);
		Assert.Equal(1, AdMobManager.instance.ads);
	}
	
	[Theory]
	[InlineData(0, 2.2f)]
	[InlineData(5, 3.2f)]
	[InlineData(6, 0f)]
	public void ArrowKeysSteerAtTheWingModelsRateTiltAndTurnBack(int model, float rate)
	{
		PlayerPrefs.SetInt("RoadRacing_WingModel", model);
		Drive();
		Do("hold right 1");
		// Expected x is rate × 5 / 15 at idle speed 5, e.g. model 5 gives 3.2 × 5 / 15 ≈ 1.067;
		// model 6 has rate 0, so the car must not move.
		Assert.Equal(rate * 5 / 15, Car.position.x, 3);
		Assert.InRange(Car.localRotation.y, 0.05f, 0.054f);
		Do("hold left 1");
		Assert.Equal(0, Car.position.x, 3);
		Assert.InRange(Car.localRotation.y, -0.054f, -0.05f);
		Do("wait 0.2");
		// With no key held for 0.2 s, the tilt must return to within ±0.011.
		Assert.InRange(Car.localRotation.y, -0.011f, 0.011f);
	}
	
	[Theory]
	[InlineData(50, 50, -1, false)]
	[InlineData(200, 50, 1, false)]
	[InlineData(700, 200, 0, true)]
	[InlineData(50, 200, 0, false)]
	[InlineData(400, 50, 0, false)]
	[InlineData(700, 300, 0, false)]
	public void TouchZonesSteerAndSpeedUpOnAndroid(int x, int y, int side, bool faster)
	{
		SystemInfo.operatingSystem = "Android";
		Drive();
		Do($"touch {x} {y} 1");
		// Rounding to 3 places makes a tiny drift count as sign 0.
		Assert.Equal(side, Math.Sign(Math.Round(Car.position.x, 3)));
		Assert.Equal(faster, Road.speed > 5);
	}
	
	[Fact]
	public void SpeedRisesWhileUpIsHeldToSixteenThenFallsBackToFive()
	{
		Drive();
		var engine = GameObject.Find("SEengine").GetComponent<AudioSource>();
		Do("hold up 3");
		// Road starts at 5 and gains 2 a second: 5 + 2 × 3 = 11; three more seconds would reach
		// 17, which is capped at 16; then it loses 1 a second: 16 − 2 = 14, and 10 more seconds
		// floor at 5.
		Assert.Equal(11, Road.speed, 2);
		Assert.Equal((11 - 6) / 3.3f, engine.pitch, 2);
		Do("hold up 3");
		Assert.Equal(16, Road.speed);
		Do("wait 2");
		Assert.Equal(14, Road.speed, 2);
		Assert.Equal((14 - 9) / 3f, engine.pitch, 2);
		Do("wait 10");
		Assert.Equal(5, Road.speed);
		Assert.Equal(1.25f, engine.pitch, 2);
	}
	
	[Fact]
	public void ScoreCountsDistanceOnlyAboveSpeedTen()
	{
		Drive();
		// After 2.5 s the speed is exactly 10, so the score is still 0; one more second takes it
		// to 12 and the score to 11.
		Do("hold up 2.5");
		Assert.Equal(0, Score);
		Do("hold up 1");
		Assert.Equal(11, Score);
	}
	
	[Fact]
	public void CrashOnBackEndsTheRunAndKeepsTheFiveHighestBests()
	{
		for(var i = 1; i <= 5; i++)
		{
			PlayerPrefs.SetInt("RoadRacing_Best" + i, new[] { 50, 40, 30, 10, 5 }[i - 1]);
		}
		Drive();
		// A wall hit leaves gameMode at 1; only hitting back starts the crash.
		Do("hold up 3.9", "hit wall");
		Assert.Equal(1, GameController.gameMode);
		Assert.False(Playing("SEcrash"));
		Do("hit back");
		Assert.True(Playing("SEcrash"));
		Do("wait 1.9");
		Assert.False(Drawn("Game Over"));
		Do("wait 0.2");
		// 16 enters as the fourth best, and 5 drops out of the top five.
		Assert.True(Drawn("Game Over") && Drawn("\"score: 16\"") && Drawn("Your Best : 50"));
		Assert.Equal(new[] { 50, 40, 30, 16, 10 }, Bests);
		Do("hit back", "wait 2.1");
		// A second hit on back after the run has ended must not store again.
		Assert.Equal(new[] { 50, 40, 30, 16, 10 }, Bests);
	}
	
	[Theory]
	[InlineData(300, "Main")]
	[InlineData(500, "Menu")]
	public void ResultButtonsLoadTheirSceneHalfASecondAfterThePush(int x, string scene)
	{
		Drive();
		// Waits 2.6 s for the result buttons; the scene must load between 0.44 and 0.54 s after
		// the push.
		Do("hit back", "wait 2.6", $"click {x} 320");
		Assert.True(Playing("SEpush"));
		Do("wait 0.44");
		Assert.NotNull(GameObject.Find("back"));
		Do("wait 0.1");
		Assert.Null(GameObject.Find("back"));
		Assert.Equal(scene, Host.scene);
	}
	
	[Fact]
	public void PauseStopsTimeAndSoundsUntilResumeAndItsMenuStores()
	{
		Host.Load("Main");
		Do("wait 2.5", "click 20 110");
		Assert.True(Drawn("\"RESUME\"") && Drawn("Button \"MENU\""));
		Assert.False(Playing("SEstart") || Playing("SEengine"));
		// The timer must stay frozen for the 3 s of pause.
		var sky = GameController.timer;
		Do("wait 3");
		Assert.Equal(sky, GameController.timer);
		Assert.True(Drawn("Label \"2\""));
		Do("click 300 320");
		Assert.True(Playing("SEstart") && Playing("SEengine"));
		Do("wait 3", "hold up 4", "hit Box", "click 20 110");
		var score = Score;
		Do("wait 1");
		Assert.Equal(score, Score);
		Do("click 500 320");
		Assert.Equal(score, Bests[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("RoadRacing_CoinSum"));
		Do("wait 0.6");
		Assert.Equal("Menu", Host.scene);
	}
	
	[Fact]
	public void SkyPhasesFollowTheirTimersAndTheLightFollowsTheSky()
	{
		Host.Load("Main");
		var light = GameObject.Find("Light").GetComponent<Light>();
		var t = 0f;
		// Each entry is the time since load, the expected Sky and the light intensity within
		// ±0.01; Sky is back to 0 by 60.1 s.
		foreach(var (at, sky, intensity) in new[] { (29.9f, 0, 0.8f), (35f, 1, 0.4f), (38.5f, 2, 0.12f), (45f, 3, 0.05f), (52f, 4, 0.16f), (55f, 5, 0.4f), (60.1f, 0, 0.8f) })
		{
			Host.Run(at - t);
			t = at;
			Assert.Equal(sky, GameController.Sky);
			Assert.InRange(light.intensity, intensity - 0.01f, intensity + 0.01f);
		}
	}
	
	[Fact]
	public void FirstRoadSignComesAfterFiftyUnitsDriven()
	{
		Host.Load("Main");
		Do("wait 14.9");
		Assert.Null(GameObject.Find("Hyoushiki(Clone)"));
		Do("wait 0.2");
		Assert.Equal(20, GameObject.Find("Hyoushiki(Clone)").transform.position.z);
	}
	
	[Fact]
	public void OffTheRoadTheCarBumpsAndOnItStaysLevel()
	{
		Host.Load("Main");
		foreach(var (x, heights) in new[] { (2.8f, new[] { 0.26f, 0.29f }), (2.6f, new[] { 0.26f }) })
		{
			Host.Frame();
			Car.position = new Vector3(x, 0.29f, 0);
			// Select is lazy, so the 20 frames run only when the assertion enumerates seen.
			var seen = Enumerable.Range(0, 20).Select(i =>
			{
				Host.Frame();
				return Car.position.y;
			});
			Assert.Equal(heights, seen.Distinct().OrderBy(y => y));
		}
	}
	
	[Fact]
	public void MenuCameraOrbitsItsCentreAtThirtyDegreesASecond()
	{
		Host.Load("Menu");
		var centre = new Vector3(0, 0.26f, 0.8f);
		var before = GameObject.Find("MenuCamera").transform.position - centre;
		Host.Run(1);
		var after = GameObject.Find("MenuCamera").transform.position - centre;
		// Angle between the horizontal offsets, from atan2 of their cross and dot products; the
		// next lines check that the radius and height are kept.
		var turned = Math.Atan2(before.x * after.z - before.z * after.x, before.x * after.x + before.z * after.z);
		Assert.Equal(30, Math.Abs(turned) * 180 / Math.PI, 1);
		Assert.Equal(before.x * before.x + before.z * before.z, after.x * after.x + after.z * after.z, 3);
		Assert.Equal(before.y, after.y, 3);
	}
}
