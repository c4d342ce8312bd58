// One test a job of shared/jobs.md, then the rules they rest on; all drive PlayerCar through the example's host.
// The stand-ins keep state in static fields, so the tests stay in this one class and run one at a time.
using UnityEngine; using Xunit;

public class JobTests {
	const string Freeride = "tap 100 450", Levels = "tap 600 450", Level1 = "tap 100 350", Level2 = "tap 300 350";
	const string ResetButton = "tap 50 100", PlayButton = "tap 50 550", HomeButton = "tap 50 450";
	static readonly Vector3 startPoint = new Vector3(0, 0.4620857f, 0);
	static AndroidAdMobController Ads => Singletone<AndroidAdMobController>.instance;
	/// <summary>
	/// The saved level is written before Build so that Start reads it. Each line then runs in
	/// order, most of them taking at least one frame.
	/// </summary>
	static PlayerCar Play(int savedLevel, params string[] lines) {
		PlayerPrefs.SetInt("aktuelleslevel", savedLevel); var car = Host.Build();
		foreach (var line in lines) Host.Run(line);
		return car;
	}

	[Fact] public void StartReadsSavedLevelLowersCentreOfMassAndSwitchesExplosionOff() {
		// Written before Play so that Start sees 7 alongside saved level 2.
		PlayerPrefs.SetInt("sekundengesamt", 7); var car = Play(2);
		Assert.Equal((2, 7, -1f), (car.aktuelleslevel, car.sekundengesamt, car.rigidbody.centerOfMass.y));
		Assert.False(car.explosion.transform.particleEmitter.active);
	}
	[Fact] public void MainMenuHoldsCarAtStartAndEscapeQuits() {
		// The car is moved away, then five frames must put it back at startPoint, facing 90
		// degrees with a brake of 1000.
		var car = Play(0); car.transform.position = new Vector3(5, 5, 5); Host.Run("wait 0.1");
		Assert.Equal((startPoint, 90f, 1000f), (car.transform.position, car.transform.rotation.eulerAngles.y, car.FrontLeftWheel.brakeTorque));
		Assert.Equal(new[] { "Freeride", "Levels" }, GUI.drawn);
		Host.Run("escape"); Assert.True(Application.quitting);
	}
	[Fact] public void FreerideLoadsAdMovesLevelSetAndShowsNoTimer() {
		// Freeride plus 100 frames must shift the level set to x -300 and load exactly one ad.
		var car = Play(0, Freeride, "wait 2");
		Assert.Equal(("imspielplay", -300f, 1), (car.menu, car.levelsammlung.transform.position.x, Ads.loaded));
		Assert.Equal(new[] { "lenkpfeil", "gaspfeil", "Reset" }, GUI.drawn);
	}
	[Fact] public void LevelListShowsUnlockedLevelsAndStartsTheChosenOne() {
		// With saved level 1 the list is expected to show buttons "1" and "2". Level2 then moves
		// the set to 900 with levelziel 1.
		var car = Play(1, Levels, "wait 0.02");
		Assert.Equal(("levels", 1), (car.menu, Ads.loaded)); Assert.Equal(new[] { "1", "2" }, GUI.drawn);
		Host.Run(Level2);
		Assert.Equal(("imspielplay", 900f, 1), (car.menu, car.levelsammlung.transform.position.x, car.levelziel));
	}
	[Fact] public void TapsOutsideButtonsChangeNothingAndEscapeLeavesLevelList() {
		// Neither (900,100) in the list nor (500,100) in the main menu hits a button. The single
		// ad load comes from opening the list.
		var car = Play(0, Levels, "tap 900 100"); Assert.Equal("levels", car.menu);
		Host.Run("escape"); Host.Run("tap 500 100");
		Assert.Equal(("hauptmenu", 1), (car.menu, Ads.loaded));
	}
	[Fact] public void ThrottleDrivesOrReversesAndBrakeCounterGrowsWithout() {
		// (100,200) is the throttle zone and (100,100) the reverse zone. Six frames in, both
		// wheels carry ±40.25 torque with no brake.
		var car = Play(0, Freeride, "touch 100 200", "wait 0.1");
		Assert.Equal((40.25f, 40.25f, 0f), (car.FrontLeftWheel.motorTorque, car.FrontRightWheel.motorTorque, car.FrontLeftWheel.brakeTorque));
		Host.Run("touch 100 100"); Host.Run("wait 0.1"); Assert.Equal(-40.25f, car.FrontRightWheel.motorTorque);
		// After release the brake reads 3 after one frame and 55 after fifty more.
		Host.Run("release"); Assert.Equal(3, car.FrontLeftWheel.brakeTorque);
		Host.Run("wait 1"); Assert.Equal(55, car.FrontRightWheel.brakeTorque);
	}
	[Fact] public void SteeringTurnsFullyAndThrottleOrLiftStraightens() {
		// A touch at x 600 steers to -14 and one at x 800 steers to 14; a throttle touch or a
		// release returns the angle to 0.
		var car = Play(0, Freeride, "touch 600 100"); Assert.Equal(-14, car.FrontLeftWheel.steerAngle);
		Host.Run("touch 800 100"); Assert.Equal(14, car.FrontRightWheel.steerAngle);
		Host.Run("touch 100 200"); Assert.Equal(0, car.FrontLeftWheel.steerAngle);
		Host.Run("touch 800 100"); Host.Run("release"); Assert.Equal(0, car.FrontRightWheel.steerAngle);
	}
	[Fact] public void FingersOutsideTheZonesNeitherSteerNorDrive() {
		// The second line replaces all touches. Neither new point is in a zone, so the earlier
		// steer of 14 stays and torque is 0.
		var car = Play(0, Freeride, "touch 800 100", "touch 300 100 100 400");
		Assert.Equal((14f, 0f, 6f), (car.FrontLeftWheel.steerAngle, car.FrontLeftWheel.motorTorque, car.FrontLeftWheel.brakeTorque));
	}
	[Fact] public void GearboxShiftsUpAndDownAndSetsPitch() {
		// Without a menu tap this runs in the main menu. The expected pitch 1 + 2000/3000 matches
		// 500 rpm times the first ratio of 4.
		var car = Play(0, "rpm 500"); Assert.Equal((0, 1 + 2000f / 3000), (car.CurrentGear, car.audio.pitch));
		Host.Run("rpm 800"); Assert.Equal(1, car.CurrentGear);
		Host.Run("rpm 300"); Assert.Equal(0, car.CurrentGear);
	}
	[Fact] public void GearKeptWhenNoRatioFitsAndPitchCappedAtTwo() {
		// 800 rpm shifts to gear 1, 100 rpm keeps it, and 5000 rpm keeps it too while capping
		// pitch at 2.
		var car = Play(0, "rpm 800", "rpm 100"); Assert.Equal(1, car.CurrentGear);
		Host.Run("rpm 5000"); Assert.Equal((1, 2f), (car.CurrentGear, car.audio.pitch));
	}
	[Fact] public void LevelTimerCountsAndResetRestartsIt() {
		// 150 frames give a drawn timer of 00:00:03 ahead of the controls.
		var car = Play(0, Levels, Level1, "wait 3");
		Assert.Equal(new[] { "00:00:03", "lenkpfeil", "gaspfeil", "Reset" }, GUI.drawn);
		// 3725 s is 1 h, 2 min and 5 s, hence "01:02:05".
		car.sekunden = 3725; Host.Run("wait 0.02"); Assert.Contains("01:02:05", GUI.drawn);
		car.transform.position = new Vector3(5, 0, 5); car.rigidbody.velocity = new Vector3(9, 0, 0); Host.Run(ResetButton);
		Assert.Equal((0, startPoint, Vector3.zero), (car.sekunden, car.transform.position, car.rigidbody.velocity));
	}
	[Fact] public void PauseStopsTimeUntilPlayOrHome() {
		// Escape pauses the game. With timeScale 0, the next 100 frames must leave the seconds
		// unchanged.
		var car = Play(0, Levels, Level1, "wait 2", "escape"); int seconds = car.sekunden;
		Host.Run("wait 2"); Assert.Equal(("imspielpause", 0f, seconds), (car.menu, Time.timeScale, car.sekunden));
		Host.Run(PlayButton); Assert.Equal(("imspielplay", 1f), (car.menu, Time.timeScale));
		Host.Run("escape"); Host.Run(HomeButton); Assert.Equal(("hauptmenu", 1f), (car.menu, Time.timeScale));
	}
	[Fact] public void FinishingTheHighestLevelUnlocksAndSavesTheNext() {
		// Hitting "ziel" with an empty tag saves level 1. A fresh Build reads that value back.
		var car = Play(0, Levels, Level1, "hit ziel");
		Assert.Equal(("levels", 1, 1, 1), (car.menu, car.aktuelleslevel, PlayerPrefs.GetInt("aktuelleslevel"), Ads.shown));
		Assert.Equal(1, Host.Build().aktuelleslevel);
	}
	[Fact] public void FinishingALowerLevelUnlocksNothing() {
		// Finishing level 1 with saved level 2 must keep both stored and current level at 2.
		var car = Play(2, Levels, Level1, "hit ziel");
		Assert.Equal(("levels", 2, 2), (car.menu, car.aktuelleslevel, PlayerPrefs.GetInt("aktuelleslevel")));
	}
	[Fact] public void CrashExplodesBrakesAndResetsAfterEightTenths() {
		var car = Play(0, Freeride, "touch 100 200", "wait 2");
		// The "tot" collision must at once show the explosion, play impact, stop the car and show
		// one ad. Its coroutine finishes 40 frames later, and the second ad load follows the one
		// from Freeride.
		car.transform.position = new Vector3(5, 0, 5); car.rigidbody.velocity = new Vector3(9, 0, 0); Host.Run("hit tot");
		Assert.Equal((true, "impact", Vector3.zero, 1), (car.explosion.transform.particleEmitter.active, car.audio.played.name, car.rigidbody.velocity, Ads.shown));
		Host.Run("wait 0.8");
		Assert.Equal((false, startPoint, 0, 2), (car.explosion.transform.particleEmitter.active, car.transform.position, car.sekunden, Ads.loaded));
	}
	[Fact] public void CrashByTagWaitsWhilePaused() {
		// Named "wall" but tagged "tot", so the tag alone triggers the crash. While paused the
		// coroutine's wait does not expire, and after Play one second lets it finish.
		var car = Play(0, Freeride, "hit wall tot", "escape", "wait 2"); Assert.True(car.explosion.transform.particleEmitter.active);
		Host.Run(PlayButton); Host.Run("wait 1"); Assert.False(car.explosion.transform.particleEmitter.active);
	}
}
