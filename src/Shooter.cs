using System;
using UnityEngine;

[Serializable]
public class Shooter : MonoBehaviour
{
	public GameObject BulletPrefab;
	public GameObject ShotParticles;
	public float fireRate = 0.2f;

	/// <summary>
	/// Fires only if the button is held at the moment of the call. With fireRate 0.2 that is at
	/// most 5 shots per second.
	/// </summary>
	public void Shoot () {		//This is called from InvokeRepeating in Main(), so it only shoots every fireRate seconds and doesnt clog the game too much)
		//when gun is done cooling down after the last shot, allow player to fire another shot if they hold down button
		if(Input.GetButton("Shooter")) {
			this.audio.Play();
			GameObject flash = (GameObject)Instantiate(ShotParticles, transform.position, transform.rotation);
			// The flash is parented so it follows the gun. The bullet is not, so it flies on its
			// own.
			flash.transform.parent = transform;
			Instantiate(BulletPrefab, transform.position, transform.rotation); //Instantiate the bullet
		}
	}
	
	/// <summary>
	/// InvokeRepeating reads fireRate once, so later changes have no effect.
	/// </summary>
	public void Main() {
		//schedule the <<Shoot>> method, starting now and repeating every <<fireRate>> seconds
		InvokeRepeating("Shoot", 0, fireRate);
	}
}
