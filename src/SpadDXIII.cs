/*
 * Flies a player-controlled aircraft. Update reads the keyboard for camera switching, barrel
 * rolls, control-surface animation, throttle, slowing and engine stop, and refreshes speed and
 * altitude. FixedUpdate turns normalizedSpeed into forward thrust and steers the body toward the
 * euler angles built from the Yaw and Elevate axes. Update writes normalizedSpeed and FixedUpdate
 * consumes it. barrelRollActive keeps FixedUpdate from overwriting the roll. engineIsStopped is
 * set in Update and cleared in FixedUpdate once speed reaches 40.
 */
using System;
using UnityEngine;

[Serializable]
public class SpadDXIII : MonoBehaviour
{
    public bool engineIsStopped;
    public float turnSpeed = 10.0f;
    public float maxTurnLean = 50.0f;
    public float maxTilt = 50.0f;
    public float sensitivity = 10.0f;
    public float maximumSpeed = 1;

    bool startEngine;
    private bool stopEngine;
    private bool slowDown;

    public int audioClipSpeed = 10;

    public AudioClip engineSound;
    public AudioClip engineSoundStart;
    public AudioClip engineSoundStop;

    public Camera BumperCam;
    public Camera FollowCam;

    public GameObject aileronR;
    public GameObject aileronL;
    public GameObject rudder;
    public GameObject elevator;
    public GameObject propellerStatic;
    public GameObject propellerRunning;
    public GameObject contrail1;
    public GameObject contrail2;
    public GameObject engineSmoke;

    public WheelCollider wheelLeft;
    public WheelCollider wheelRight;
    public Transform wheelL;
    public Transform wheelR;

    private bool speedVariables;

    public float speed;
    public float altitude;
    
    /// <summary>
    /// Throttle level that drives thrust, gravity and drag; it starts at 0.2 and is capped at 2.
    /// </summary>
    private float normalizedSpeed = 0.2f;
    private Vector3 euler = Vector3.zero;
    private Vector3 accel;
    private Vector3 Acceleration;
    
    public int planeAngle = -10;
    public int planeAngle2 = 10;
    public int barrelRoll = 360;
    public int barrelRollSpeed = 200;

    //Prefab Inst
    public GameObject propellerOn;

    //GUI
    public GUITexture meterWarning;

    private bool barrelRollActive;
    private float barrelRollAngle;

    void Awake()
    {
        contrail1.active = false;
        contrail2.active = false;
        propellerStatic.renderer.enabled = true;
        propellerRunning.GetComponent("propellerOn");
        propellerOn.renderer.enabled = false;
    }

    void Start()
    {
        // One-time nose tilt of planeAngle degrees about x, -10 by default.
        transform.Rotate(planeAngle,0,0);
        BumperCam.enabled = false;
        FollowCam.enabled = true;
    }

    void Update()
    {
        // Escape reloads the scene at build index 0.
        if(Input.GetKey("escape")) Application.LoadLevel(0);
        if(Input.GetKey("c"))
        {
            BumperCam.enabled = true;
            FollowCam.enabled = false;        
        }
        if(Input.GetKey("f"))
        {
            BumperCam.enabled = false;
            FollowCam.enabled = true;       
        }
        // altitude still holds last frame's value here, since it is refreshed further down. A roll
        // can only start at 30 or above.
        if(Input.GetKeyDown("q") && !barrelRollActive && !(altitude < 30))
        {
            barrelRollActive = true;
            barrelRollAngle = 0;
        }
        if(barrelRollActive) {
            // At 60 fps, 200 * 0.0167 ≈ 3.3 degrees per frame, so 360 degrees takes about 108
            // frames. The frame that crosses the limit still rotates.
            float angle = barrelRollSpeed * Time.deltaTime;
            barrelRollAngle += angle;
            if(barrelRollAngle >= barrelRoll) barrelRollActive = false;
            transform.Rotate(0,0,angle);
            
            Debug.Log("Angle: " + barrelRollAngle + " dt: " + angle + "\n");
        }
        // Velocity magnitude scaled by 2.237, e.g. 30 gives about 67.1.
        speed = (rigidbody.velocity.magnitude * 2.237f);
        altitude = rigidbody.transform.position.y;
        if(speed >= 70 && rigidbody.transform.position.y <= 30)
        {
            meterWarning.enabled = true;
        }
        else
        {
            meterWarning.enabled = false;
        }
        // With audioClipSpeed 10, a velocity of 5 gives pitch 0.5 and 20 gives 2. Anything outside
        // that range is clamped.
        float pitch = rigidbody.velocity.magnitude/audioClipSpeed;
        audio.pitch = Mathf.Clamp(pitch , 0.5f, 2); 
       
        // Each KeyDown rotation is undone by the matching KeyUp rotation, so surfaces return to
        // rest only if both events arrive as a pair.
        if(Input.GetKeyDown("s"))
        {
            aileronR.transform.Rotate(35, 0, 0);
            aileronL.transform.Rotate(35, 0, 0);
            elevator.transform.Rotate(35, 0, 0);
        }
        
        if(Input.GetKeyUp("s"))
        {
            aileronR.transform.Rotate(-35, 0, 0);
            aileronL.transform.Rotate(-35, 0, 0);
            elevator.transform.Rotate(-35, 0, 0);
        }
        
        if(Input.GetKeyDown("w"))
        {
            aileronR.transform.Rotate(-35, 0, 0);
            aileronL.transform.Rotate(-35, 0, 0);
            elevator.transform.Rotate(-35, 0, 0);
        }
        
        if(Input.GetKeyUp("w"))
        {
            aileronR.transform.Rotate(35, 0, 0);
            aileronL.transform.Rotate(35, 0, 0);
            elevator.transform.Rotate(35, 0, 0);
        }
        
        if(Input.GetKeyDown("a"))
        {
            aileronR.transform.Rotate(-35, 0, 0);
            aileronL.transform.Rotate(35, 0, 0);
            rudder.transform.Rotate(0, 20, 0);
        }
        
        if(Input.GetKeyUp("a"))
        {
            aileronR.transform.Rotate(35, 0, 0);
            aileronL.transform.Rotate(-35, 0, 0);
            rudder.transform.Rotate(0, -20, 0);
        }
        
        if(Input.GetKeyDown("d"))
        {
            aileronR.transform.Rotate(35, 0, 0);
            aileronL.transform.Rotate(-35, 0, 0);
            rudder.transform.Rotate(0, -20, 0);
        }
        
        if(Input.GetKeyUp("d"))
        {
            aileronR.transform.Rotate(-35, 0, 0);
            aileronL.transform.Rotate(35, 0, 0);
            rudder.transform.Rotate(0, 20, 0);
        }
        
        if(Input.GetKey("left shift"))
        {
            transform.Rotate(planeAngle2*Time.deltaTime,0,0);
            stopEngine = false;
            
            propellerStatic.renderer.enabled = false;
            propellerRunning.GetComponent("propellerOn");
            propellerOn.renderer.enabled = true;
            rigidbody.mass = 0.5f;
            wheelR.Rotate(wheelRight.rpm*0.3f,0,0);
            wheelL.Rotate(wheelLeft.rpm*0.3f,0,0);

            // Adds 0.005 per frame while held, so going from 0.2 to 1 takes 160 frames.
            normalizedSpeed += 0.005f;
            if(normalizedSpeed > 2) normalizedSpeed = 2; 
        }
        
        // Below full throttle the plane falls and drag grows with speed, e.g. 0.5 gives drag 2.5.
        // At 1 or more, gravity is off.
        if(normalizedSpeed < 1)
        {
            rigidbody.useGravity = true;
            rigidbody.drag = normalizedSpeed * 4 + 0.5f;
        }
        else rigidbody.useGravity = false;
        if(Input.GetKey("x"))
            slowDown = true;
        // Subtracts 0.003 per frame. If shift is also held, the net change is +0.002. Once below
        // 0.2, the throttle snaps to 0 and slowing ends.
        if(slowDown)
        {
            normalizedSpeed -= 0.003f;
            if(normalizedSpeed < 0.2f)
            {
                normalizedSpeed = 0;
                slowDown = false;
            }    
        }
           

        if(Input.GetKey("space"))
        {
            stopEngine = true;
             propellerStatic.renderer.enabled = true;
            propellerRunning.GetComponent("propellerOn");
            propellerOn.renderer.enabled = false;
        }
        // stopEngine stays true until shift is pressed again, so the throttle is zeroed every
        // frame until then.
        if(stopEngine)
        {
            normalizedSpeed = 0;
            engineIsStopped = true;
        }
    }
    
    void FixedUpdate()
    {
        // Skipped on the first fixed step only. Contrails end up visible only when speed is above
        // 100.
        if(speedVariables)
        {
            if(speed >= 40) engineIsStopped = false;
            contrail1.active = true;
            contrail2.active = true;
            if(speed <= 100)
            {
                contrail1.active = false;
                contrail2.active = false;
            }
        }
        speedVariables = true;
        rigidbody.AddRelativeForce(0, 0, normalizedSpeed * maximumSpeed);
        Vector3 input = Input.acceleration;
        // Built from euler before this step updates it, so new angles take effect on the next
        // fixed step.
        Quaternion targetAngle = Quaternion.Euler(euler);
        // Quaternion.Lerp clamps t to 1, so a sensitivity of 10 snaps straight to the target.
        if(!barrelRollActive) transform.rotation = Quaternion.Lerp(transform.rotation, targetAngle, sensitivity);
        Acceleration.x = input.x * 0.8f + accel.x * 0.8f;
        Acceleration.y = input.y * 0.8f + accel.y * 0.8f;
        Acceleration.z = input.z * 0.8f + accel.z * 0.8f;
        accel = Acceleration;
        // The axis values replace the blended device values, while accel keeps the blend.
        Acceleration.y = -Input.GetAxis("Yaw");
        Acceleration.x = Input.GetAxis("Elevate");
        // Yaw accumulates, e.g. a Yaw axis of 1 with turnSpeed 10 adds 10 degrees each step.
        euler.y += -Acceleration.y * turnSpeed;
        // Pitch eases 10% toward Elevate * maxTilt, e.g. from 0 toward 50 it moves 5. Lean eases
        // 40% toward -Yaw * maxTurnLean.
        euler.x = Mathf.Lerp(euler.x, Acceleration.x * maxTilt, 0.1f);
        euler.z = Mathf.Lerp(euler.z, Acceleration.y * maxTurnLean, 0.4f); 
        // With the engine off, pitch and lean targets drop to zero and the nose turns by
        // planeAngle degrees per second.
        if(engineIsStopped)
        {
           euler.x = 0;
           euler.z = 0;
           transform.Rotate(planeAngle * Time.deltaTime,0,0);
        }        
    }

}
