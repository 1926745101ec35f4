/*
 * Each frame stores the downward raycast distance in a static field shared by all instances, and
 * keeps the old value on a miss.
 */
using System;
using UnityEngine;

[Serializable]
public class rayCaster : MonoBehaviour
{
	[NonSerialized]
	public static float distanceToGround = 8;

	public virtual void Update()
	{
		RaycastHit hit;
		if (Physics.Raycast(transform.position, -Vector3.up, out hit))
    		distanceToGround = hit.distance;
	}
}
