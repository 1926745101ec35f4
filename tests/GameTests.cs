using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a scene as the start does and plays it with typed input, one line per Run.
public class RCTests
{
	/// <summary>
	/// Looks the component up again on every read, so after a reload it returns the new plane
	/// rather than the one held by an earlier test step.
	/// </summary>
	static SACV2 Plane { get { return GameObject.Find("BasePlane").GetComponent<SACV2>(); } }
	static Transform Find(string name) { return GameObject.Find(name).transform; }
	/// <summary>
	/// Counts every object in Engine.objects with that exact name, inactive ones included, because
	/// there is no activeInHierarchy filter; clones carry the "(Clone)" suffix.
	/// </summary>
	static int Count(string name) { return Engine.objects.Count(o => o.name == name); }

	/// <summary>
	/// Turns the plane toward a wall and flies into it; both the wreck test and the restart test
	/// start from this crashed state.
	/// </summary>
	static void CrashIntoWall()
	{
		Program.Start("spitfire", "keyboard");
		Program.Run("left 180");
		Program.Run("w 300");
	}

	[Fact]
	public void KeyboardSpeedsUpToMaxSpeedAndTurns()
	{
		Program.Start("spitfire", "keyboard");
		Program.Run("w 600");
		Assert.Equal(100, Plane.Speed);
		Program.Run("w 60");
		Assert.Equal(100, Plane.Speed);
		Program.Run("right 60");
		Program.Run("d 30");
		Assert.Equal(30, Find("BasePlane").eulerAngles.y, 0.5);
		Assert.Equal(50, Find("BasePlane").eulerAngles.z, 0.5);
	}

	[Fact]
	public void TouchSticksThrottleAndTurn()
	{
		Program.Start("spitfire");
		Program.Run("100,180 1004,100 60");
		Assert.Equal(11.8, Plane.Speed, 0.05);
		Assert.Equal(261.67, Find("BasePlane").eulerAngles.z, 0.1);
	}

	[Fact]
	public void StickIsTakenWithinItsRadiusAndHeldWithinTheUnitCircle()
	{
		Program.Start("spitfire");
		// The stick reference is taken once, before any input, so each assert below reads the same
		// stick across frames.
		EasyMobileJoystick stick = Plane.ThrottleStick;
		Program.Run("100,150");
		Assert.Equal(0.625, stick.position.y, 0.001);
		Program.Run("100,250");
		Assert.Equal(1, stick.position.y, 0.001);
		// After an empty line no touch is held, and the stick returns to zero; a new touch that
		// begins at 100,250 is then not taken, so its position stays zero and does not clamp to 1
		// as it did while dragging.
		Program.Run("");
		Assert.Equal(0, stick.position.magnitude);
		Program.Run("100,250");
		Assert.Equal(0, stick.position.magnitude);
	}

	[Fact]
	public void ConstantForcesTurnByTorque()
	{
		Program.Start("spitfire", "keyboard", "forces");
		Program.Run("right 30");
		Assert.Equal(300, Plane.constantForce.relativeTorque.y);
		Assert.InRange(Find("BasePlane").eulerAngles.y, 1, 180);
		// Starting again resets the scene, so the second half checks the touch path without the
		// keyboard option; 187.5 is the torque from that touch input, against 300 from the key.
		Program.Start("spitfire", "forces");
		Program.Run("150,100 30");
		Assert.Equal(187.5, Plane.constantForce.relativeTorque.y);
	}

	[Theory]
	[InlineData("spitfire", 0.2f, 100, 100, "spitfire_prefab")]
	[InlineData("biplane", 0.2f, 70, 50, "biplane")]
	[InlineData("f16a", 0.5f, 150, 500, "f16a")]
	[InlineData("biplane2", 0.2f, 70, 50, "biplane2")]
	[InlineData("glider", 0.1f, 30, 3, "glider")]
	public void PlaneTypeSetsItsSettings(string type, float acceleration, float turnSpeed, float maxSpeed, string model)
	{
		Program.Start(type, "keyboard");
		Assert.Equal(acceleration, Plane.Acceleration);
		Assert.Equal(turnSpeed, Plane.TurnSpeed);
		Assert.Equal(maxSpeed, Plane.MaxSpeed);
		Assert.Equal(model, Plane.TargetPlane.name);
	}

	[Theory]
	[InlineData("biplane", "ambience_mechanical_whirring")]
	[InlineData("f16a", "Jet")]
	public void PlaneTypePlaysItsEngineSound(string type, string clip)
	{
		Program.Start(type, "keyboard");
		Assert.Equal(clip, Plane.audio.clip.name);
		Assert.True(Plane.audio.isPlaying);
	}

	[Fact]
	public void TakesOffAndLandsOnItsWheels()
	{
		Program.Start("spitfire", "keyboard");
		Program.Run("w 150");
		Assert.True(Plane.Grounded);
		// The ray measures from the plane down to the nearest collider it enters; Raycast skips
		// colliders that already hold the origin, so the plane's own box does not give a zero
		// distance.
		Assert.Equal(1.5, rayCaster.distanceToGround, 0.01);
		Program.Run("down 10");
		Program.Run("60");
		Assert.False(Plane.Grounded);
		Assert.InRange(rayCaster.distanceToGround, 5, 10);
		Program.Run("up 20");
		Program.Run("90");
		Assert.True(Plane.Grounded);
		Assert.InRange(rayCaster.distanceToGround, 1, 1.5);
		// Landing must not count as a crash, which would deactivate the model as in the wreck
		// test.
		Assert.True(Plane.TargetPlane.active);
	}

	[Fact]
	public void FuselageCrashLeavesAWreckInSlowMotion()
	{
		CrashIntoWall();
		Assert.Equal(1, Count("DestroyedPlane(Clone)"));
		Assert.False(Plane.TargetPlane.active);
		Assert.True(GameObject.Find("ExplodeSound").audio.isPlaying);
		Assert.False(RenderSettings.fog);
		// The crash slows time to 0.3, and Time.deltaTime is scaled by it, so everything after the
		// crash moves at that rate until the scale returns to 1.
		Assert.Equal(0.3f, Time.timeScale);
		Program.Run("60");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void WaterCrashSplashesAndFogs()
	{
		Program.Start("spitfire", "keyboard");
		Program.Run("w 1000");
		Assert.False(Plane.TargetPlane.active);
		Assert.True(RenderSettings.fog);
		foreach(string splash in new[] { "WaterSplash", "WaterSplash2", "WaterSplasher", "WaterSplasher2" })
			Assert.True(GameObject.Find(splash).particleEmitter.emit);
	}

	[Fact]
	public void RestartUndoesTheCrash()
	{
		CrashIntoWall();
		Program.Run("200");
		// The crash is left to play out before the restart, so the wreck exists and then has to be
		// removed.
		Program.Run("/Restart");
		Assert.True(Plane.TargetPlane.active);
		Assert.Equal(0, Count("DestroyedPlane(Clone)"));
		Assert.True(Plane.audio.isPlaying);
	}

	[Fact]
	public void ContrailsShowAboveSpeed40ForTwoSeconds()
	{
		Program.Start("spitfire", "keyboard");
		Program.Run("w 200");
		// Holding w is not yet enough for contrails; the extra w input pushes the speed past 40,
		// and the final empty input lets them switch off again.
		Assert.False(Plane.contrail1.active);
		Program.Run("w 10");
		Assert.True(Plane.contrail1.active && Plane.contrail2.active);
		Program.Run("125");
		Assert.False(Plane.contrail1.active);
	}

	[Fact]
	public void EnginePitchFollowsSpeedNear28()
	{
		Program.Start("spitfire", "keyboard");
		Program.Run("w 141");
		// Pitch is exactly 1 at the reference speed and rises above it as the plane keeps
		// accelerating.
		Assert.Equal(1, Plane.audio.pitch, 0.001);
		Program.Run("w 100");
		Assert.InRange(Plane.audio.pitch, 1.15, 1.2);
	}

	[Fact]
	public void ShootsOnlyWhileTheButtonIsHeldAndBulletsSpark()
	{
		Program.Start("spitfire", "keyboard");
		Program.Run("right 180");
		Assert.Equal(0, Count("Bullet(Clone)"));
		Program.Run("space 12");
		Assert.Equal(1, Count("Bullet(Clone)"));
		Assert.True(GameObject.Find("Gun").audio.isPlaying);
		Program.Run("40");
		Assert.Equal(0, Count("Bullet(Clone)"));
		Assert.Equal(1, Count("Sparks(Clone)"));
		Assert.InRange(GameObject.Find("Sparks(Clone)").transform.position.x, 144, 150);
	}

	[Fact]
	public void CameraFollowsAtFramingOne()
	{
		Program.Start("spitfire", "keyboard");
		Program.Run("200");
		Vector3 offset = Find("Main Camera").position - Find("BasePlane").position;
		Assert.Equal(120, new Vector3(offset.x, 0, offset.z).magnitude, 0.01);
		Assert.Equal(21, offset.y, 0.01);
	}

	[Theory]
	[InlineData("width=2048", 2)]
	[InlineData("width=2047", 4)]
	public void DetectDeviceSetsQualityAtWidth2048(string width, int lights)
	{
		// The width option sets Screen.width; pixelLightCount is max(0, level - 1), so 2 lights
		// means quality level 3 ("Good") and 4 lights means level 5 ("Fantastic"), the default
		// level.
		Program.Start("spitfire", width);
		Program.Run("");
		Assert.Equal(lights, QualitySettings.pixelLightCount);
	}

	[Fact]
	public void PReloadsTheSceneWithThePlaneChoiceAndShowsHelp()
	{
		Program.Start("spitfire", "keyboard");
		Program.Run("w 50");
		SACV2 before = Plane;
		Assert.Contains("P - Restart Level", Engine.labels);
		Program.Run("p");
		// The old component must be destroyed (it converts to false), and the new plane starts at
		// speed 0 with the spitfire's maximum speed of 100 kept.
		Assert.True(before != Plane && !before);
		Assert.Equal(0, Plane.Speed);
		Assert.Equal(100, Plane.MaxSpeed);
	}

	[Fact]
	public void SignalRangeWarnsThenLosesThePlane()
	{
		Program.Start("spitfire", "keyboard");
		Program.Run("w 200");
		Program.Run("w down 20");
		// GUI.Label texts stay in Engine.labels for one frame, so the warning is checked after
		// each step of flying on.
		while(!Engine.labels.Contains("Signal weak - turn back!"))
			Program.Run("w 10");
		Assert.Equal(100, Plane.Speed);
		Assert.False(Plane.rigidbody.useGravity);
		Program.Run("w 400");
		Assert.Equal(0, Plane.Speed);
		Assert.True(Plane.rigidbody.useGravity);
	}

	[Fact]
	public void BackboardTurnsPastTwoAndRimSounds()
	{
		Program.Start("spitfire", "keyboard");
		// Each empty Run advances the scene, and the backboard's x is sampled after every one to
		// find how far it swings each way.
		float[] x = Enumerable.Range(0, 120).Select(i => { Program.Run(""); return Find("BackBoard").position.x; }).ToArray();
		Assert.InRange(x.Max(), 2, 2.11);
		Assert.InRange(x.Min(), -2.11, -2);
		Assert.Equal("rim", GameObject.Find("BackBoard").audio.oneShot.name);
	}

	[Fact]
	public void PlatformSpinsAndWaterScrolls()
	{
		Program.Start("spitfire", "keyboard");
		Program.Run("60");
		Assert.Equal(30, Find("Platform").eulerAngles.z, 0.01);
		Assert.Equal(0.5, GameObject.Find("Water").renderer.material.mainTextureOffset.x, 0.001);
		// In the RC scene water stays solid, so Physics gives collision messages and holds bodies
		// up on it; the SPAD test below expects the opposite.
		Assert.False(GameObject.Find("Water").collider.isTrigger);
	}
}

public class SpadTests
{
	static SpadDXIII Spad { get { return GameObject.Find("SPAD").GetComponent<SpadDXIII>(); } }

	[Fact]
	public void ThrottleRunsThePropellerPast100Mph()
	{
		Program.Start("spad");
		Program.Run("left_shift 200");
		Assert.InRange(Spad.speed, 100, 200);
		Assert.True(Spad.propellerOn.renderer.enabled);
		Assert.False(Spad.propellerStatic.renderer.enabled);
		Assert.True(Spad.contrail1.active);
	}

	[Fact]
	public void SpaceStopsTheEngine()
	{
		Program.Start("spad");
		Program.Run("left_shift 100");
		Program.Run("space");
		Assert.True(Spad.engineIsStopped);
		Assert.True(Spad.propellerStatic.renderer.enabled);
		Assert.False(Spad.propellerOn.renderer.enabled);
	}

	[Fact]
	public void XSlowsDownToIdle()
	{
		Program.Start("spad");
		Program.Run("left_shift 300");
		// At full throttle gravity is off; after x and a long idle it is back on, with drag at
		// 0.5.
		Assert.False(Spad.rigidbody.useGravity);
		Program.Run("x");
		Program.Run("600");
		Assert.True(Spad.rigidbody.useGravity);
		Assert.Equal(0.5, Spad.rigidbody.drag, 0.001);
	}

	[Fact]
	public void BarrelRollsOnlyFromAltitude30()
	{
		Program.Start("spad");
		// At low altitude q does nothing, so the roll angle stays 0; after the climb the same
		// input rolls the plane to about 103 degrees.
		Program.Run("q");
		Program.Run("30");
		Assert.Equal(0, Spad.transform.eulerAngles.z, 0.01);
		Program.Run("left_shift 200");
		Program.Run("left_shift down 100");
		Assert.InRange(Spad.altitude, 30, 100);
		Program.Run("q");
		Program.Run("30");
		Assert.Equal(103.33, Spad.transform.eulerAngles.z, 0.1);
	}

	[Fact]
	public void MeterWarnsWhenFastAndLow()
	{
		Program.Start("spad");
		Program.Run("");
		Assert.False(Spad.meterWarning.enabled);
		Program.Run("left_shift 200");
		Assert.True(Spad.meterWarning.enabled);
		Program.Run("left_shift down 100");
		Assert.False(Spad.meterWarning.enabled);
	}

	[Fact]
	public void CAndFSwitchTheCamera()
	{
		Program.Start("spad");
		Program.Run("c");
		Assert.True(Spad.BumperCam.enabled && !Spad.FollowCam.enabled);
		Program.Run("f");
		Assert.True(!Spad.BumperCam.enabled && Spad.FollowCam.enabled);
	}

	[Fact]
	public void ControlSurfacesDeflectWhileAKeyIsHeld()
	{
		Program.Start("spad");
		Program.Run("w");
		// The forward vector's y equals sin 35°, meaning the elevator is pitched 35 degrees while
		// w is held, then returns to level once no key is held.
		Assert.Equal(Math.Sin(35 * Math.PI / 180), (Spad.elevator.transform.rotation * Vector3.forward).y, 0.01);
		Program.Run("");
		Assert.Equal(0, (Spad.elevator.transform.rotation * Vector3.forward).y, 0.01);
	}

	[Fact]
	public void WaterTurnsIntoATriggerWithoutBasePlane()
	{
		Program.Start("spad");
		Program.Run("");
		// Without a BasePlane the water becomes a trigger, so Physics sends OnTriggerEnter for it
		// and no longer stops bodies from sinking into it.
		Assert.True(GameObject.Find("Water").collider.isTrigger);
	}
}
