// The start. It plays the engine's other part: it builds the RC or the SPAD scene as the editor's
// scene file would, gives the engine stand-in each line of standard input as the input of its frames,
// runs them and prints what happened.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	static string plane;
	static bool keyboard;
	static bool forces;
	static List<string> shown = new List<string>();

	public static void Main(string[] args)
	{
		if(args.Length == 0)
		{
			Console.WriteLine("usage: example PLANE [keyboard] [forces] [width=N] < input");
			Console.WriteLine("PLANE: spitfire, biplane, f16a, biplane2 (the RC scene) or spad");
			return;
		}
		Start(args);
		string line;
		// Reads to the end of standard input; each line runs its frames and then prints one status
		// block.
		while((line = Console.ReadLine()) != null)
			Console.Write(Run(line));
	}

	/// <summary>Sets up the engine as the project does and loads scene 0.</summary>
	public static void Start(params string[] args)
	{
		// Tests call Start again in the same process, so the engine is reset before the statics
		// and the scene are set up anew.
		Engine.Reset();
		plane = args[0];
		keyboard = args.Contains("keyboard");
		forces = args.Contains("forces");
		string width = args.FirstOrDefault(a => a.StartsWith("width="));
		// "width=" is six characters long, so Substring(6) leaves N. Without the option the screen
		// is 1024 wide. A value that is not an integer makes int.Parse throw.
		Screen.width = width == null ? 1024 : int.Parse(width.Substring(6));
		// The project's input settings, as RestartLevel's help text tells them.
		Engine.axes["Accelerate"] = "w";
		Engine.axes["Decelerate"] = "s";
		Engine.axes["Turn"] = "a/d";
		Engine.axes["Yaw"] = "left/right";
		Engine.axes["Elevate"] = "down/up";
		Engine.axes["Vertical"] = "s,down/w,up";
		Engine.axes["Shooter"] = "space";
		// Any name other than spad builds the RC scene, including one no plane menu offers.
		Engine.scenes.Add(plane == "spad" ? (Action)BuildSpad : BuildRC);
		Engine.Load(0);
	}

	/// <summary>One line of input: keys held (_ for a space), touches as x,y, /Name to send Name to
	/// BasePlane, and the number of frames to hold it. Gives the status block.</summary>
	public static string Run(string line)
	{
		List<string> keys = new List<string>();
		List<Touch> touches = new List<Touch>();
		int frames = 1;
		// The checks run in order. A leading slash wins, then exactly one comma makes a touch,
		// then an integer sets the frame count, where the last one counts. Anything else is a held
		// key. An empty line runs one frame with nothing held.
		foreach(string token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] xy = token.Split(',');
			// The message goes out while the line is parsed, before any of its frames run.
			if(token.StartsWith("/"))
				GameObject.Find("BasePlane")?.SendMessage(token.Substring(1), null);
			else if(xy.Length == 2)
				touches.Add(new Touch { position = new Vector2(Number(xy[0]), Number(xy[1])) });
			else if(int.TryParse(token, out int n))
				frames = n;
			else
				keys.Add(token.Replace('_', ' '));
		}
		for(int i = 0; i < frames; i++)
		{
			Engine.Frame(keys, touches.ToArray());
			// Labels are compared after every frame, and the GUI line is printed only when they
			// change, so steady labels print once.
			if(!Engine.labels.SequenceEqual(shown))
			{
				shown = Engine.labels.ToList();
				Console.WriteLine("GUI: " + string.Join(" | ", shown));
			}
		}
		return plane == "spad" ? SpadStatus() : RCStatus();
	}

	static float Number(string text)
	{
		// Invariant culture keeps the decimal point a dot whatever the machine's locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject Make(string name, GameObject parent, float x, float y, float z)
	{
		GameObject o = new GameObject(name);
		// The offset is added to the parent's world position only; the parent's rotation is not
		// applied.
		o.transform.position = new Vector3(x, y, z) + (parent ? parent.transform.position : Vector3.zero);
		if(parent)
			o.transform.parent = parent.transform;
		return o;
	}

	static T Box<T>(GameObject o, float x, float y, float z) where T : Collider, new()
	{
		T box = o.AddComponent<T>();
		box.size = new Vector3(x, y, z);
		return box;
	}

	static void BuildRC()
	{
		GameObject sparks = Engine.Prefab(Make("Sparks", null, 0, 0, 0));
		sparks.AddComponent<ParticleEmitter>().emit = true;
		GameObject bullet = Engine.Prefab(Make("Bullet", null, 0, 0, 0));
		bullet.AddComponent<Bullet>().SparksPrefab = sparks;
		Box<Collider>(bullet, 0.2f, 0.2f, 0.2f).isTrigger = true;
		bullet.AddComponent<Rigidbody>().useGravity = false;
		GameObject flash = Engine.Prefab(Make("ShotParticles", null, 0, 0, 0));
		flash.AddComponent<ParticleEmitter>().emit = true;
		GameObject wreck = Engine.Prefab(Make("DestroyedPlane", null, 0, 0, 0));
		GameObject explosion = Engine.Prefab(Make("DestroyedExplosion", null, 0, 0, 0));
		explosion.AddComponent<ParticleEmitter>().emit = true;

		GameObject basePlane = Make("BasePlane", null, 0, 1.5f, 0);
		SACV2 sac = basePlane.AddComponent<SACV2>();
		basePlane.AddComponent<rayCaster>();
		basePlane.AddComponent<SignalRange>();
		basePlane.AddComponent<Rigidbody>().useGravity = false;
		basePlane.AddComponent<ConstantForce>();
		basePlane.AddComponent<AudioSource>();
		// The model is named spitfire_prefab for the spitfire and after the plane otherwise; the
		// tests check TargetPlane.name against this.
		GameObject model = Make(plane == "spitfire" ? "spitfire_prefab" : plane, basePlane, 0, 0, 0);
		model.tag = "Plane";
		Box<Collider>(model, 2, 1, 6);
		// Wheel boxes sit 1 below the model, so with BasePlane at y 1.5 their bottoms are at 1.5 -
		// 1 - 0.5 = 0, the top of the ground.
		Box<Collider>(Make("WheelLeft", model, -1.5f, -1, 0), 0.5f, 1, 0.5f).gameObject.tag = "Wheel";
		Box<Collider>(Make("WheelRight", model, 1.5f, -1, 0), 0.5f, 1, 0.5f).gameObject.tag = "Wheel";
		sac.contrail1 = Make("contrail1", basePlane, -3, 0, -3);
		sac.contrail2 = Make("contrail2", basePlane, 3, 0, -3);
		// Contrails start hidden.
		sac.contrail1.active = sac.contrail2.active = false;
		GameObject gun = Make("Gun", basePlane, 0, 0, 4);
		Shooter shooter = gun.AddComponent<Shooter>();
		shooter.BulletPrefab = bullet;
		shooter.ShotParticles = flash;
		gun.AddComponent<AudioSource>();
		sac.TargetPlane = model;
		sac.DestroyedPlane = wreck;
		sac.DestroyedExplosion = explosion;
		sac.MobileMode = !keyboard;
		sac.UseConstantForces = forces;
		sac.ThrottleStick = Make("ThrottleStick", null, 0, 0, 0).AddComponent<EasyMobileJoystick>();
		sac.ThrottleStick.center = new Vector2(100, 100);
		sac.YawClimbStick = Make("YawClimbStick", null, 0, 0, 0).AddComponent<EasyMobileJoystick>();
		// The right stick sits 100 px in from the right edge, so Screen.width must be set before
		// this runs; at width 1024 its center is (924, 100).
		sac.YawClimbStick.center = new Vector2(Screen.width - 100, 100);

		Make("ExplodeSound", null, 0, 0, 0).AddComponent<AudioSource>();
		foreach(string splash in new[] { "WaterSplash", "WaterSplash2", "WaterSplasher", "WaterSplasher2" })
			Make(splash, null, 0, 0, 1000).AddComponent<ParticleEmitter>();
		// Ground spans z -500 to 1000 and water 1000 to 3000, so the water starts where the ground
		// ends; both tops are at y 0.
		Box<Collider>(Make("Ground", null, 0, -5, 250), 600, 10, 1500);
		GameObject water = Make("Water", null, 0, -5, 2000);
		water.tag = "Water";
		Box<Collider>(water, 600, 10, 2000);
		water.AddComponent<WaterLand>();
		water.AddComponent<ScrollTexture>();
		water.AddComponent<Renderer>();
		// The target's near face is at x 145 and the wall's at x -145.
		Box<Collider>(Make("Target", null, 150, 5, 0), 10, 10, 20);
		Box<Collider>(Make("Wall", null, -150, 25, 0), 10, 50, 40);

		GameObject camera = Make("Main Camera", null, 0, 10, -20);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraFollowing>().target = basePlane.transform;
		camera.AddComponent<DetectDevice>();
		camera.AddComponent<RestartLevel>();

		GameObject board = Make("BackBoard", null, 0, 10, -100);
		Box<Collider>(board, 6, 1, 2);
		board.AddComponent<AudioSource>();
		BackBoardAnim anim = board.AddComponent<BackBoardAnim>();
		anim.move = true;
		// The clip is named so the status and the tests can tell the rim one-shot by name.
		anim.rim = new AudioClip { name = "rim" };
		GameObject ball = Make("Ball", null, 0, 15, -100);
		Box<Collider>(ball, 0.5f, 0.5f, 0.5f);
		ball.AddComponent<Rigidbody>();
		GameObject platform = Make("Platform", null, 50, 5, -100);
		Box<Collider>(platform, 10, 1, 10);
		platform.AddComponent<Rotateplat>();

		// As the plane menu would.
		sac.SetPlaneType(plane);
	}

	static void BuildSpad()
	{
		GameObject spad = Make("SPAD", null, 0, 1, 0);
		spad.AddComponent<Rigidbody>();
		Box<Collider>(spad, 2, 2, 6);
		SpadDXIII s = spad.AddComponent<SpadDXIII>();
		s.engineSound = new AudioClip { name = "spad_engine" };
		// The audio source plays the same clip as engineSound.
		spad.AddComponent<AudioSource>().clip = s.engineSound;
		s.maximumSpeed = 100;
		s.aileronR = Make("aileronR", spad, 2, 0, 0);
		s.aileronL = Make("aileronL", spad, -2, 0, 0);
		s.rudder = Make("rudder", spad, 0, 1, -3);
		s.elevator = Make("elevator", spad, 0, 0, -3);
		s.propellerStatic = Make("propellerStatic", spad, 0, 0, 3);
		s.propellerStatic.AddComponent<Renderer>();
		s.propellerRunning = Make("propellerRunning", spad, 0, 0, 3);
		s.propellerOn = Make("propellerOn", s.propellerRunning, 0, 0, 0);
		s.propellerOn.AddComponent<Renderer>();
		s.contrail1 = Make("contrail1", spad, -3, 0, -1);
		s.contrail2 = Make("contrail2", spad, 3, 0, -1);
		s.engineSmoke = Make("engineSmoke", spad, 0, 0, 3);
		s.wheelLeft = Box<WheelCollider>(Make("wheelLeft", spad, -1, -0.5f, 1), 0.5f, 1, 0.5f);
		s.wheelRight = Box<WheelCollider>(Make("wheelRight", spad, 1, -0.5f, 1), 0.5f, 1, 0.5f);
		// Bare transforms at the same places as the wheel colliders, kept apart from them.
		s.wheelL = Make("wheelL", spad, -1, -0.5f, 1).transform;
		s.wheelR = Make("wheelR", spad, 1, -0.5f, 1).transform;
		s.BumperCam = Make("BumperCam", spad, 0, 1, 3).AddComponent<Camera>();
		GameObject follow = Make("FollowCam", null, 0, 5, -20);
		s.FollowCam = follow.AddComponent<Camera>();
		follow.AddComponent<CameraFollowing>().target = spad.transform;
		follow.AddComponent<RestartLevel>();
		follow.AddComponent<DetectDevice>();
		s.meterWarning = Make("MeterWarning", null, 0, 0, 0).AddComponent<GUITexture>();

		// Ground spans z -2000 to 2000 and water 2000 to 3000; both tops are at y 0.
		Box<Collider>(Make("Ground", null, 0, -5, 0), 2000, 10, 4000);
		GameObject water = Make("Water", null, 0, -5, 2500);
		water.tag = "Water";
		Box<Collider>(water, 2000, 10, 1000);
		water.AddComponent<WaterLand>();
	}

	static string Show(Vector3 v)
	{
		// "0.##" keeps at most two decimals and drops trailing zeros, so 1.50 shows as 1.5 and 2
		// as 2.
		return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);
	}

	static string Show(float f)
	{
		return f.ToString("0.###", CultureInfo.InvariantCulture);
	}

	static int Count(string name)
	{
		// Instances of a prefab are counted by their "(Clone)" names.
		return Engine.objects.Count(o => o.name == name);
	}

	static string RCStatus()
	{
		GameObject basePlane = GameObject.Find("BasePlane");
		SACV2 sac = basePlane.GetComponent<SACV2>();
		// Runs after every line, so BasePlane, Main Camera, BackBoard, Platform and Water must
		// exist; a missing one throws.
		AudioSource audio = basePlane.audio;
		return "frame " + Engine.frame + "\n"
			+ "  BasePlane " + Show(basePlane.transform.position) + " angles " + Show(basePlane.transform.eulerAngles) + "\n"
			+ "  Speed " + Show(sac.Speed) + ", Grounded " + sac.Grounded + ", distanceToGround " + Show(rayCaster.distanceToGround) + "\n"
			+ "  model shown " + sac.TargetPlane.active + ", wreck " + (Count("DestroyedPlane(Clone)") > 0)
			+ ", fog " + RenderSettings.fog + ", timeScale " + Show(Time.timeScale) + "\n"
			+ "  splashes " + sac.Splasher.particleEmitter.emit + ", contrails " + sac.contrail1.active + "\n"
			+ "  sound " + (audio.clip ? audio.clip.name : "none") + ", pitch " + Show(audio.pitch) + ", playing " + audio.isPlaying + "\n"
			+ "  bullets " + Count("Bullet(Clone)") + ", sparks " + Count("Sparks(Clone)") + "\n"
			+ "  camera " + Show(GameObject.Find("Main Camera").transform.position) + "\n"
			+ "  backboard x " + Show(GameObject.Find("BackBoard").transform.position.x)
			+ ", rim sound " + (GameObject.Find("BackBoard").audio.oneShot ? "played" : "none")
			+ ", platform angle " + Show(GameObject.Find("Platform").transform.eulerAngles.z)
			+ ", water offset " + Show(GameObject.Find("Water").renderer.material.mainTextureOffset.x) + "\n";
	}

	static string SpadStatus()
	{
		GameObject spad = GameObject.Find("SPAD");
		SpadDXIII s = spad.GetComponent<SpadDXIII>();
		return "frame " + Engine.frame + "\n"
			+ "  SPAD " + Show(spad.transform.position) + " angles " + Show(spad.transform.eulerAngles) + "\n"
			+ "  speed " + Show(s.speed) + ", altitude " + Show(s.altitude) + ", engineIsStopped " + s.engineIsStopped
			+ ", meterWarning " + s.meterWarning.enabled + "\n"
			+ "  contrails " + s.contrail1.active + ", propeller " + (s.propellerOn.renderer.enabled ? "running" : "static")
			+ ", camera " + (s.BumperCam.enabled ? "BumperCam" : "FollowCam") + ", pitch " + Show(spad.audio.pitch) + "\n"
			+ "  water is trigger " + GameObject.Find("Water").collider.isTrigger + "\n";
	}
}
