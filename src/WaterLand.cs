using System;
using UnityEngine;

[Serializable]
public class WaterLand : MonoBehaviour
{
	public GameObject BasePlane;

	/// <summary>
	/// This script never sets isTrigger back, even if BasePlane returns.
	/// </summary>
	public	void Update () {
		//Make the water a trigger while there is no BasePlane in the scene
		if(!BasePlane)
			collider.isTrigger = true;
	}
	
	public void Main() {
		BasePlane = GameObject.Find("BasePlane");
	}
}
