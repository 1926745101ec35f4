using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the plane by translating it forward by Speed every frame and keeps Speed inside the limits
/// set below.
/// </summary>
[Serializable]
public class SACV2 : MonoBehaviour
{
	public EasyMobileJoystick YawClimbStick;
	public EasyMobileJoystick ThrottleStick;
	
	public bool MobileMode = true;
	public bool HasCollided = false;
	public float barDisplay = 0;
	public GameObject contrail1;
	public GameObject contrail2;
	
	public GUISkin Skin;
	public float CrashGravity = 40;
	public float InitialSpeed; // Speed to start the airplane
	public float MinSpeed; //The minimum speed of the plane that can go backwards if CanBackwards is true
	public float Acceleration = 0.1f; //How fast the plane accelerates
	public float Decceleration = 0.1f; //How fast the plane deccelerates
	public float YawSpeed = 30;
	public float TurnSpeed = 30;
	public float ElevateSpeed = 30;
	public float MinLandingSpeed = 20;
	public float LandingDistance = 3;
	public float MaxSpeed = 3; //The maximum speed of the airplane
	public bool Paused;
	public bool CanBackwards; //If the airplane can move backwards
	public bool UseConstantForces;	//If you want to add rigidbody physics to the plane(allow bullets to affect plane etc)
	public Vector2 pos = new Vector2(30,40);
	public Vector2 size = new Vector2(100,20);
	
	private Texture2D progressBarEmpty;
	private Texture2D progressBarFull;
	private bool LandPhase = true;
	public bool Grounded = true;
	private bool HasCrashed = false;
	private bool WheelsFirst = false;
	public float Speed;
	private string PartTag;
	private object c;
	private Transform DestroyedPart;
	private bool ControlLost;
	
	private bool IsDoingContrails = false;
	private bool TailLost; //If the tail of the plane was lost
	private bool WingLost; //If a wing of the plane was lost
	private float TotalLost;
	
	public GameObject Splasher;
	public GameObject Splasher2;
	public GameObject WaterSplasher;
	public GameObject WaterSplasher2;
	public GameObject TargetPlane;
	public GameObject DestroyedPlane;
	public GameObject DestroyedExplosion;
	public GameObject DestroyedPlaneInstance;
	public GameObject DestroyedExplosionInstance;
	public GameObject DestroyedSound;
	
	public void Start()
	{
		DestroyedSound = GameObject.Find("ExplodeSound");
	}
	
	/// <summary>
	/// Unknown plane names match no case and leave every setting unchanged. Each case needs a scene
	/// object named "BasePlane" and the named model, or Find returns null.
	/// </summary>
	public void SetPlaneType(String planeType)
	{
		switch(planeType){
			case "spitfire":
				Acceleration = 0.2f;
				Decceleration = 0.2f;
				TurnSpeed = 100;
				ElevateSpeed = 30;
				MaxSpeed = 100;
				TargetPlane = GameObject.Find("spitfire_prefab");
				this.audio.clip = Resources.Load("Sounds/ambience_mechanical_whirring") as AudioClip;
				this.audio.Play();
				GameObject.Find("BasePlane").SendMessage("SetWarningRange", 2000000);
				GameObject.Find("BasePlane").SendMessage("SetDeadRange", 2500000);
			break;
			
			case "biplane":
				Acceleration = 0.2f;
				Decceleration = 0.2f;
				TurnSpeed = 70;
				ElevateSpeed = 20;
				MaxSpeed = 50;
				TargetPlane = GameObject.Find("biplane");
				this.audio.clip = Resources.Load("Sounds/ambience_mechanical_whirring") as AudioClip;
				this.audio.Play();
				GameObject.Find("BasePlane").SendMessage("SetWarningRange", 2000000);
				GameObject.Find("BasePlane").SendMessage("SetDeadRange", 2500000);
			break;
			
			case "f16a":
				Acceleration = 0.5f;
				Decceleration = 0.5f;
				TurnSpeed = 150;
				ElevateSpeed = 40;
				MaxSpeed = 500;
				TargetPlane = GameObject.Find("f16a");
				this.audio.clip = Resources.Load("Sounds/Jet") as AudioClip;
				this.audio.Play();
				GameObject.Find("BasePlane").SendMessage("SetWarningRange", 20000000);
				GameObject.Find("BasePlane").SendMessage("SetDeadRange", 25000000);
				break;
				
			case "biplane2":
				Acceleration = 0.2f;
				Decceleration = 0.2f;
				TurnSpeed = 70;
				ElevateSpeed = 20;
				MaxSpeed = 50;
				TargetPlane = GameObject.Find("biplane2");
				this.audio.clip = Resources.Load("Sounds/ambience_mechanical_whirring") as AudioClip;
				this.audio.Play();
				GameObject.Find("BasePlane").SendMessage("SetWarningRange", 2000000);
				GameObject.Find("BasePlane").SendMessage("SetDeadRange", 2500000);
			break;
		}
	}
	
	public void Update () { 
	
		// IsDoingContrails is set as soon as DoContrails starts, so only one contrail cycle runs
		// at a time.
		if(!IsDoingContrails && Speed > 40)
			StartCoroutine(DoContrails());
		
		// For example, Speed 28 gives pitch 1.0. Only Speeds from about 25.2 to 33.6 change the
		// pitch; outside that range the last pitch stays.
		float pitch = Speed / 28;
	
		if(pitch > 0.9f && pitch < 1.2f)
			this.audio.pitch = pitch;
	
			//If control of the plane was lost, have it fall like a brick
		if(ControlLost) {
			// Returning here skips landing, translation and input, so gravity alone moves the
			// plane.
			this.audio.Stop();
			this.rigidbody.useGravity = true;
			Speed = 0;
			return;
		}
		
		//Adjust the landing stages of the plane
		if(rayCaster.distanceToGround <= LandingDistance && Speed <= MinLandingSpeed) {
			// Near the ground and below MinLandingSpeed, gravity takes over. Clearing LandPhase
			// also turns off the airborne MinLandingSpeed floor in the clamps below.
			if(LandPhase) 
				Speed -= 0.01f;
				
				this.rigidbody.useGravity = true;
				LandPhase = false;
			}
			// Back at landing speed: clear the vertical constant force, drop gravity and restore
			// LandPhase.
			if(Speed >= MinLandingSpeed)
			{
				Vector3 force = this.constantForce.force;
				force.y = 0;
				this.constantForce.force = force;
				transform.Translate(0, 0, 0);
				force = this.constantForce.force;
				force.y = 0;
				this.constantForce.force = force;
				this.rigidbody.useGravity = false;
				LandPhase = true;
			}
			
			// This runs before input is read, so speed changes show next frame. It still runs
			// while Paused, which only blocks input.
			transform.Translate(Vector3.forward * Speed * Time.deltaTime);
			
		if(!Paused) { 
			
		  //Process for mobile mode
		  if(MobileMode) {
				// Added once per frame, not scaled by Time.deltaTime.
				Speed += ThrottleStick.position.y * Acceleration;
			
			if(Speed <= MinSpeed && Grounded && CanBackwards) //No going backwards while on ground!
				Speed = MinSpeed;
			// When backwards is off, MinSpeed itself is overwritten, so a negative value does not
			// come back.
			if(MinSpeed <= 0 && !CanBackwards)
				MinSpeed = 0;
			if(Speed <= MinSpeed && Grounded && !CanBackwards)
				Speed = MinSpeed;
			if(Speed <= MinLandingSpeed && !Grounded && LandPhase)
				Speed = MinLandingSpeed;
			// MaxSpeed is checked last, so it wins over the MinLandingSpeed floor if that floor is
			// set higher.
			if(Speed >= MaxSpeed)
				Speed = MaxSpeed;
				
			// Needs a ConstantForce component. Each axis sets one torque component: yaw and turn
			// are scaled by 10, elevate by 2. For example, stick x 0.5 with YawSpeed 30 gives a
			// yaw torque of 150.
			if(UseConstantForces) {
				Vector3 torque = this.gameObject.constantForce.relativeTorque;
				torque.y = ThrottleStick.position.x * YawSpeed * 10;
				torque.z = YawClimbStick.position.x * TurnSpeed * 10;
				torque.x = YawClimbStick.position.y * ElevateSpeed * 2;
				this.gameObject.constantForce.relativeTorque = torque;
			}
			else {
				//Rotate the plane
				transform.Rotate(0, ThrottleStick.position.x * YawSpeed * Time.deltaTime, 0); //Yaw
				transform.Rotate(0, 0, YawClimbStick.position.x * -1 * TurnSpeed * Time.deltaTime); // Turn
				transform.Rotate(YawClimbStick.position.y * ElevateSpeed * 2 * Time.deltaTime, 0, 0); // Elevate
			}
		  } //End Mobile Mode If
		  else {
			
			
			//Process for keyboard/gamepad controls
			if(Input.GetAxis("Accelerate") != 0) 
				Speed += Acceleration;
			if(Input.GetAxis("Decelerate") != 0)
				Speed -= Decceleration;
		  
			// The mobile path has its own clamps and turning above.
			if(Speed <= MinSpeed && Grounded && CanBackwards) //No going backwards while on ground!
				Speed = MinSpeed;
			if(MinSpeed <= 0 && !CanBackwards)
				MinSpeed = 0;
			if(Speed <= MinSpeed && Grounded && !CanBackwards)
				Speed = MinSpeed;
			if(Speed <= MinLandingSpeed && !Grounded && LandPhase)
				Speed = MinLandingSpeed;
			if(Speed >= MaxSpeed)
				Speed = MaxSpeed;
			
			//move the plane based on input
			if(UseConstantForces) {
				Vector3 torque = this.gameObject.constantForce.relativeTorque;
				torque.y = Input.GetAxis("Yaw") * YawSpeed * 10;
				torque.z = Input.GetAxis ("Turn") * TurnSpeed * 10;
				torque.x = Input.GetAxis ("Elevate") * ElevateSpeed * 2;
				this.gameObject.constantForce.relativeTorque = torque;
			}
			else {
				//Rotate the plane
				transform.Rotate(0, Input.GetAxis("Yaw") * YawSpeed * Time.deltaTime, 0); //Yaw
				transform.Rotate(0, 0, Input.GetAxis("Turn") * TurnSpeed * Time.deltaTime); // Turn
				transform.Rotate(Input.GetAxis ("Elevate") * ElevateSpeed * 2 * Time.deltaTime, 0, 0); // Elevate
			}
		  } //End Keyboard If
	   } //End Check for Paused state
	}
	
	/// <summary>
	/// Undoes what Crashed set up, but the wreck explosion and the global gravity stay.
	/// </summary>
	public void Restart()
	{
		Destroy(DestroyedPlaneInstance);
		TargetPlane.SetActiveRecursively(true);
		Speed = 0;
		HasCrashed = false;
		ControlLost = false;
		this.audio.Play(); 
		RenderSettings.fog = false;
	}

	 public	void Landed()
	{
		Grounded = true;
	}
	
	/// <summary>
	/// Same fall as a crash, but with no wreck, effects or HasCrashed, so collisions are still
	/// handled.
	/// </summary>
	public void SignalLost()
	{
		ControlLost = true;
		Grounded = true;
	}
	
	public void Crashed( bool hitWater ) //Process for Plane Crashes
	{
		// Set first so OnTriggerEnter and OnCollisionStay ignore later contacts.
		HasCrashed = true;
		ControlLost = true;
		
		// Spawned at the current pose, before TargetPlane is hidden.
		DestroyedPlaneInstance = (GameObject)Instantiate(DestroyedPlane, transform.position, transform.rotation);
		DestroyedExplosionInstance = (GameObject)Instantiate(DestroyedExplosion, transform.position, transform.rotation);
		
		if(hitWater) { //Turn on the splash particle emitters if plane hit water
			Splasher.particleEmitter.emit = true;
			Splasher2.particleEmitter.emit = true;
			WaterSplasher.particleEmitter.emit = true;
			WaterSplasher2.particleEmitter.emit = true;
			RenderSettings.fog = true;
		}
		
		TargetPlane.SetActiveRecursively(false);
		DestroyedSound.audio.Play();
		
		StartCoroutine(SlowMotion());
	}
	
	public IEnumerator DoContrails() {
		IsDoingContrails = true;
		contrail1.active = true;
		contrail2.active = true;
		// The integer overload excludes the max, so each wait is 2 seconds.
		yield return new WaitForSeconds(UnityEngine.Random.Range (2, 3));
		contrail1.active = false;
		contrail2.active = false;
		yield return new WaitForSeconds(UnityEngine.Random.Range (2, 3));
		IsDoingContrails = false;
	}
	
	public void OnTriggerEnter (Collider other)  {
		if(HasCrashed)
			return;
			
		if(other.tag == "Water") {
			Crashed( true ); //Called when plane hits water
		}
	}
	
	//Handles collision with ground -- this will be a plane crashing into the ground
	public IEnumerator OnCollisionStay(Collision collision) {
		// Runs as a coroutine but never waits. The first contact that matches decides the outcome.
		if(HasCrashed) //If the plane has already crashed, no need to go through this process
			yield break;
		
		foreach (ContactPoint contact in collision.contacts) {
			PartTag = contact.thisCollider.tag;
			
			// Water is tested by collider name before the part tags, so water always counts as a
			// water crash.
			if(collision.collider.name == "Water") { //If plane hit the water, than crash!
				Crashed( true ); //Called when plane hits water
				yield break;
			}
			
			if(PartTag == "Plane" && collision.collider.name != "Water") { //If the fuselage hit or (plane is above water and another part has collided, crash!)
				Crashed( false ); //not hitting the water
				yield break;
			}
			
			if(PartTag == "Wheel" && collision.collider.name != "Water") { //If the plane landed on wheels, we are landed!
				Landed();
				yield break;
			}
			
		}
	}
	
	/// <summary>
	/// Any contact ending clears Grounded and stops all splash emitters.
	/// </summary>
	public void OnCollisionExit() {
		Grounded = false;
		Splasher.particleEmitter.emit = false;
		Splasher2.particleEmitter.emit = false;
		WaterSplasher.particleEmitter.emit = false;
		WaterSplasher2.particleEmitter.emit = false;
	}
	
	public IEnumerator SlowMotion() {
		Time.timeScale = 0.3f; 
		// This wait runs in scaled time, so at 0.3 it lasts about 0.67 real seconds.
		yield return new WaitForSeconds(0.2f);
		Time.timeScale = 1;
	}
	
	public void Main() {
		// With CrashGravity 40, this gives 160.
		TotalLost = CrashGravity * 4;
		// Sets gravity for every rigidbody in the scene.
		Physics.gravity = new Vector3(0,-5,0);
		Splasher = GameObject.Find("WaterSplash");
		Splasher2 = GameObject.Find("WaterSplash2");
		WaterSplasher = GameObject.Find("WaterSplasher");
		WaterSplasher2 = GameObject.Find("WaterSplasher2");
	}
}
