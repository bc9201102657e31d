/*
 * Checks the scripts end to end by feeding Host.Run the same lines a player would type, then
 * reading the static engine state. That state includes wheel values, GUI.drawn,
 * AudioSource.played, PlayerPrefs and Application.loadedLevel. Each test loads its own scene
 * first, and the expected numbers follow from the scenes Host builds and the 0.02 frame step.
 * HZInterstitialAd.shown is never reset, so tests read a baseline before counting.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of shared/JOBS.md, played through the example's scenes and input lines, then the
/// rules the jobs rest on. The engine stand-in is static, so the tests of this class run one by one.
/// </summary>
public class JobTests
{
	/// <summary>
	/// These are screen points, from the bottom left of the 320 by 480 screen, where the tests
	/// expect the drive and steer buttons to respond.
	/// </summary>
	private const string Forward = "touch 282 32", Backward = "touch 218 31", Left = "touch 43 32", Right = "touch 117 28";
	/// <summary>
	/// Taps use the same pixels. GUI.Button flips y, so Pause at 17, 440 lands near the top of the
	/// GUI's top-down rects.
	/// </summary>
	private const string HookButton = "tap 288 211", Pause = "tap 17 440", PlayAgain = "tap 156 261", Home = "tap 156 55", MoreGames = "tap 157 160";

	public JobTests()
	{
		// Every test gets a new instance, so this runs before each one. Pause leaves timeScale at
		// 0, and lift clears the touches and keys left by the previous test.
		Time.timeScale = 1;
		AudioSource.played.Clear();
		Play("lift", "pref sound 0", "pref Restart 0");
	}

	/// <summary>
	/// The lookup is done again on each use, because every load replaces all objects.
	/// </summary>
	private static game Game => GameObject.FindGameObjectWithTag("game").GetComponent<game>();
	private static Car Car => GameObject.FindGameObjectWithTag("car").GetComponent<Car>();
	private static WheelCollider[] Wheels => new[] { Car.frontLeft, Car.frontRight, Car.backLeft, Car.backRight };
	private static Transform Named(string name) => GameObject.scene.Find(o => o.name == name).transform;

	private static void Play(params string[] lines)
	{
		foreach (string line in lines)
		{
			Host.Run(line);
		}
	}

	/// <summary>
	/// Each drawn entry has a space after its style name, so "clear" matches "clear [...]" but not
	/// a style such as "clearbutton".
	/// </summary>
	private static bool Shows(string style) => GUI.drawn.Any(d => d.StartsWith(style + " "));

	[Fact]
	public void DriveGivesTorqueAndRampsSteering()
	{
		Play("load 0", Forward, "frames 2");
		// 60 equals maxTorque 3000 times the 0.02 frame step.
		Assert.All(Wheels, w => Assert.Equal(60, w.motorTorque, 3));
		Play(Backward, "frames 1");
		Assert.All(Wheels, w => Assert.Equal(-60, w.motorTorque, 3));
		Play(Right, "frames 10");
		// 12 equals turnSpeed 60 × 10 frames × 0.02. At that rate, 60 frames pass maxAngle 30, and
		// 10 frames back from -30 reach -18.
		Assert.Equal(12, Car.frontLeft.steerAngle, 3);
		Assert.Equal(12, Car.frontRight.steerAngle, 3);
		Assert.Equal(0, Car.backLeft.steerAngle);
		Assert.All(Wheels, w => Assert.Equal(0, w.motorTorque));
		Play("lift", "frames 1");
		Assert.Equal(12, Car.frontLeft.steerAngle, 3);
		Assert.All(Wheels, w => Assert.Equal(0, w.motorTorque));
	}

	[Fact]
	public void SteeringStopsAtMaxAngleAndTwoFingersSteerWhileDriving()
	{
		Play("load 0", Left, "frames 60");
		Assert.Equal(-30, Car.frontLeft.steerAngle);
		Play("touch 117 28 282 32", "frames 10");
		Assert.Equal(-18, Car.frontRight.steerAngle, 3);
		Assert.All(Wheels, w => Assert.Equal(60, w.motorTorque, 3));
	}

	[Fact]
	public void SpaceBrakesAndCutsTheDrive()
	{
		Play("load 0", Forward, "space", "frames 2");
		Assert.All(Wheels, w => Assert.Equal(1000, w.brakeTorque));
		Assert.All(Wheels, w => Assert.Equal(0, w.motorTorque));
		Play("lift", Forward, "frames 1");
		Assert.All(Wheels, w => Assert.Equal(0, w.brakeTorque));
	}

	[Fact]
	public void WheelsSitOnTheGroundOrHangAndSpin()
	{
		Play("load 0", "speed car 2", "frames 10");
		Transform mesh = Named("frontLeft mesh");
		// The wheel is at y 0.5 with radius 0.4, so 0.4 rests on the ground top at 0.
		Assert.Equal(0.4f, mesh.position.y, 3);
		// About 47.7 rpm × 6 degrees per second per rpm × 0.02 × 9 frames, which is about 51.6
		// degrees.
		float degrees = 2 / (2 * (float)Math.PI * 0.4f) * 60 * 6 * 0.02f * 9;
		Assert.Equal(Math.Cos(degrees * Math.PI / 180), (mesh.rotation * new Vector3(0, 1, 0)).y, 3);
		Play("move car 0 5 0", "frames 1");
		// After the move the wheel is at 4.9, and 4.7 is that less the 0.2 suspensionDistance.
		Assert.Equal(4.7f, mesh.position.y, 3);
	}

	[Fact]
	public void CountdownShowsTimeAndRunsOut()
	{
		// 50 frames × 0.02 is one second of the 60, and 3000 frames is the full 60 seconds.
		Play("load 0", "frames 50");
		Assert.True(Shows("time 00:59"));
		Play(Forward, "frames 3000");
		Assert.True(Shows("outoftime"));
		Assert.False(Shows("time"));
		Assert.True(Game.gameover && Car.gameover && Game.camscript.gameover);
		Assert.False(Car.forwardbtnTexture.enabled);
		Assert.All(Wheels, w => Assert.Equal(0, w.motorTorque));
		Play("hit car cone", "frames 1");
		Assert.True(Shows("crashed"));
		Assert.False(Shows("outoftime"));
	}

	[Fact]
	public void CrashEndsTheLevelWithItsSound()
	{
		Play("load 0", "pref sound 1", "hit car cone", "frames 1");
		Assert.True(Shows("crashed"));
		Assert.True(Shows("playagain") && Shows("home") && Shows("moregames"));
		Assert.Single(AudioSource.played);
	}

	[Fact]
	public void OnlyTheirOwnObstaclesCrashCarAndTrailer()
	{
		Play("load 1", "hit car garadge", "hit trailer wall", "frames 1");
		Assert.False(Game.gameover);
		Play("hit trailer garadge", "frames 1");
		Assert.True(Shows("crashed"));
		Assert.Empty(AudioSource.played);
	}

	[Fact]
	public void CargoIsLostOnlyOnOtherObjects()
	{
		Play("load 1", "hit crate trailer", "hit crate car", "hit crate crate", "frames 1");
		Assert.False(Game.gameover);
		Play("hit crate ground", "frames 1");
		Assert.True(Shows("cargolost"));
	}

	[Fact]
	public void ParkingTheCarClearsTheLevelAndLoadsTheNext()
	{
		// At z 20 the car's 2 by 4 box spans z 18 to 22, inside the zone's 17 to 23.
		Play("load 0", "move car 0 0.6 20", "frames 3");
		Assert.True(Shows("clear"));
		Assert.True(Shows("cpark"));
		Assert.All(Wheels, w => Assert.Equal(1000, w.brakeTorque));
		Play("frames 160");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void TheCarDoesNotParkMovingOrHalfInside()
	{
		Play("load 0", "move car 0 0.6 20", "speed car 1", "frames 2");
		Assert.False(Game.carParked);
		// Only the first carsensor moves, to x -3, which is outside the zone's x range of -2 to 2.
		Play("speed car 0", "move carsensor -3 0.6 22", "frames 2");
		Assert.False(Game.carParked);
		Assert.False(Shows("clear"));
	}

	[Fact]
	public void TrailerLevelsClearWithBothParked()
	{
		Play("load 1", "move car 0 0.6 20", "frames 2");
		Assert.True(Game.carParked);
		Assert.False(Shows("clear"));
		Assert.True(Shows("tnpark"));
		// The trailer's sensors land at world z 16.5, 12.5 and 14.5, inside the trailer zone's
		// 11.5 to 17.5.
		Play("move trailer 0 0.6 17.5", "frames 2");
		Assert.True(Game.trailerParked);
		Assert.True(Shows("tpark") && Shows("clear"));
	}

	[Fact]
	public void GaragesParkBothAndTheLastSceneLeadsToSceneZero()
	{
		Play("load 2", "move car 0 0.6 20", "move trailer 0 0.6 17.5", "frames 2");
		Assert.True(Game.carParked && Game.trailerParked);
		Play("frames 160");
		Assert.Equal(0, Application.loadedLevel);
		Play("load 2");
		Garage both = Named("trailer zone").gameObject.GetComponent<Garage>();
		both.parkCar = true;
		// Host calls Start only on load, so the test reruns it after changing the flag.
		both.Start();
		Play("move trailer 0 0.6 17.5", "frames 2");
		Assert.True(Game.trailerParked);
	}

	[Fact]
	public void HookButtonConnectsAndLetsGoOfTheTrailer()
	{
		Play("load 0", "frames 1");
		Assert.False(Shows("hook"));
		Play("load 1", HookButton, "frames 13");
		Assert.Null(Named("trailer").parent);
		Play("frames 20");
		Assert.True(Game.connected);
		Assert.Same(Named("hook"), Named("trailer").parent);
		Play("move car 0 0.6 20", "frames 1");
		// 17.5 is the hook's z: the car's 20 less 2.5.
		Assert.Equal(17.5f, Named("trailer").position.z, 3);
		Play(HookButton, "frames 2");
		Assert.False(Game.connected);
		Assert.Null(Named("trailer").parent);
	}

	[Fact]
	public void PauseFreezesTheCountdown()
	{
		Play("load 0", Pause, "frames 1");
		float left = Game.timeLeft;
		Play("frames 100");
		// With timeScale 0, deltaTime is 0, so timeLeft stays where it was.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(left, Game.timeLeft);
		Assert.True(Shows("help"));
		Play(Pause, "frames 10");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Game.timeLeft < left);
	}

	[Fact]
	public void EndScreenButtonsReloadGoHomeAndShowAds()
	{
		// Sound is turned off after the crash, so the More Games tap adds no sound.
		Play("load 0", "pref sound 1", "hit car cone", "frames 1", "pref sound 0");
		int shown = HZInterstitialAd.shown;
		Play(MoreGames, "frames 1");
		Assert.Equal(shown + 1, HZInterstitialAd.shown);
		Assert.Single(AudioSource.played);
		Play("pref sound 1", PlayAgain, "frames 1");
		Assert.Equal(2, AudioSource.played.Count);
		Assert.Equal(1, PlayerPrefs.GetInt("Restart"));
		Assert.False(Game.gameover);
		Play("load 1", "hit crate ground", "frames 1", Home, "frames 1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(0, PlayerPrefs.GetInt("Restart"));
	}

	[Fact]
	public void EachEndStateShowsOneInterstitialPerScene()
	{
		Play("load 0");
		int shown = HZInterstitialAd.shown;
		// Two crashes in the same scene still show only one interstitial.
		Play("hit car cone", "hit car cone", "frames 1");
		Assert.Equal(shown + 1, HZInterstitialAd.shown);
		Play("load 0", "move car 0 0.6 20", "frames 5");
		Assert.Equal(shown + 2, HZInterstitialAd.shown);
	}
}
