/*
 * Slides the object along its local x axis while move is set, bouncing between world x of -2 and
 * 2, and plays rim on each collision.
 */
using System;
using UnityEngine;

[Serializable]
public class BackBoardAnim : MonoBehaviour
{
	public float speed;
	public bool goOtherDirection;
	public AudioClip rim;

	public bool move;
	
	public BackBoardAnim()
	{
		speed = 6;
	}
	
	public virtual void Update()
	{
		if(move)
		{
			if(goOtherDirection)
				transform.Translate(new Vector3(-1,0,0) * Time.deltaTime * speed);
			else
				transform.Translate(new Vector3(1,0,0) * Time.deltaTime * speed);
			
			// Checked after moving, so the object can pass a bound by one frame's step.
			if(transform.position.x>2)
			{
				goOtherDirection =true;
			}
			else if(transform.position.x <-2)
			{
				goOtherDirection =false;
			}
		}
	}
	
	public virtual void OnCollisionEnter (Collision collision)
	{
		 audio.PlayOneShot(rim);
	}
}
