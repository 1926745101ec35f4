using System;
using UnityEngine;
using UnityEngine.Internal;



[Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class CameraFollowing : MonoBehaviour
{
	public bool shake;
	public Transform target;
	public Transform target1;
	object temptarget;
	public int changecameratarget;
	Vector3 lastcheckpoint_collider;
	public float distance;
	public float height;
	public GUISkin guiskin;
	
	public float heightDamping;
	public float rotationDamping;
	public float a;
	public float b;
	public float d;
	float camerawait;
	float tr;
	bool t ;
	bool ckey;
	bool firsttime;
	float height1;
	public float temp1;
	public float temp2;
	public float cameraspeed;
	public float tim;
	public float calculatetime;
	bool ones;
	object tempcamera;
	bool fieldOfViewones;
	public bool cameraplayanimation;
	public bool camerabreakanimation;
	
	public float wantedRotationAngle;
	public float wantedHeight;

	
	public float currentRotationAngle;
	public float currentHeight;
	public Quaternion currentRotation;
	
	
	public CameraFollowing()
	{
		changecameratarget=1;
		distance = 10.0f;
		height = 5.0f;
		heightDamping = 5.0f;
		rotationDamping = 3.0f;
		height1 = 1.0f;
		temp1 = 50;
		temp2 = 50;
		cameraspeed = 2.0f;
		ones = true;
		fieldOfViewones = true;
	}
	
	public virtual void Start()
	{
		temptarget = target;
		// Remembers the framing chosen in the inspector, then forces framing 1 at start.
		tempcamera = changecameratarget;
		changecameratarget=1;
	}
	
	public virtual void FixedUpdate()
	{
		if(changecameratarget==3)
		{
			distance = 90.0f;
			height = -3.5f;
			b = 49;
		}
		if(changecameratarget==1)
		{
			distance = 120;
			height = 20;
			b = 1;
		}
		
		if(changecameratarget==2)
		{
			distance = 90.0f;
			height = 20;
			b=40;
		}
		
		if(changecameratarget==4)
		{
			distance = 30;
		}
		
		
		// Releases the key flag on any frame the key was not just pressed.
		if(!Input.GetKeyDown ("c"))
			
			ckey=false;
		
		
		// Moving backward raises the framing 1 height offset from 1 to 25.
		if(!(Input.GetAxis("Vertical") >= 0))
		{
			height1=25;
		}
		else
		{
			height1=1;
		}
		
		if(!(Input.GetAxis("Vertical") >= 0) && changecameratarget==2)
		{
			height=20;
		}
	}
	
	public virtual void LateUpdate()
	{
		// Calculate the current rotation angles
		
		if(changecameratarget==1)
		{
			wantedRotationAngle = - target.eulerAngles.y -a;
			wantedHeight = target.position.y + height;
			
			
			
			// Yaw is pinned to 220 degrees every frame, so currentRotationAngle is 220 plus b and
			// ignores the target's turning.
			Vector3 angles = transform.eulerAngles;
			angles.y = 220;
			transform.eulerAngles = angles;
			currentRotationAngle=transform.eulerAngles.y+b;
			
			currentHeight = transform.position.y;
			
			// Damp the height
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight+height1, heightDamping * Time.deltaTime);
			
			// Convert the angle into a rotation
			currentRotation = Quaternion.Euler (0, currentRotationAngle,0);
			
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			transform.position = target.position;
			// Places the camera distance units back along the fixed yaw from the target, before
			// height is applied.
			transform.position -= currentRotation * Vector3.forward * distance;
			
			
			// Set the height of the camera
			Vector3 position = transform.position ;
			position.y = currentHeight;
			transform.position = position;
			
			
			// Always look at the target
			transform.LookAt (target);
		}
		
		// Framings 2 to 4 share this path and differ only through distance, height and b.
		if(changecameratarget==2 || changecameratarget==3 ||changecameratarget==4)
		{
			
			wantedRotationAngle = - target.eulerAngles.y -a;
			wantedHeight = target.position.y + height;
			
			
			
			// Pinned yaw of 300 degrees; with b of 40 in framing 2 the orbit angle is 340.
			Vector3 angles =transform.eulerAngles;
			angles.y = 300;
			transform.eulerAngles = angles;
			currentRotationAngle=transform.eulerAngles.y+b;
			
			
			
			
			currentHeight = transform.position.y;
			
			// Damp the height
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			
			// Convert the angle into a rotation
			currentRotation = Quaternion.Euler (0, currentRotationAngle,0);
			
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			transform.position = target.position;
			transform.position -= currentRotation * Vector3.forward * distance;
			
			
			// Set the height of the camera
			Vector3 position = transform.position ;
			position.y = currentHeight;
			
			transform.position = position ;
			
			
			// Always look at the target
			transform.LookAt (target);
		}
	}
}
