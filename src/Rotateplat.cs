/*
 * Spins the object about its local z axis at 30 degrees per second.
 */
using System;
using UnityEngine;

[Serializable]
public class Rotateplat : MonoBehaviour
{
	public virtual void Update()
	{
        transform.Rotate(0, 0, 30 * Time.deltaTime);
	}
}
