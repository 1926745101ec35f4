using System;
using UnityEngine;

/// <summary>
/// Sits on BasePlane and takes the ranges that SACV2.SetPlaneType sends, as squared distances from
/// where the plane started. Beyond the warning range it shows a warning; beyond the dead range it
/// sends SignalLost, once. A range that is not set limits nothing.
/// </summary>
[Serializable]
public class SignalRange : MonoBehaviour
{
	public int WarningRange;
	public int DeadRange;
	private Vector3 StartPosition;
	private bool Warning;
	private bool Lost;
	
	public void Start()
	{
		StartPosition = transform.position;
	}
	
	public void SetWarningRange(int range)
	{
		WarningRange = range;
	}
	
	public void SetDeadRange(int range)
	{
		DeadRange = range;
	}
	
	public void Update()
	{
		float distance = (transform.position - StartPosition).magnitude;
		Warning = WarningRange > 0 && distance * distance > WarningRange;
		if(!Lost && DeadRange > 0 && distance * distance > DeadRange)
		{
			Lost = true;
			gameObject.SendMessage("SignalLost", null);
		}
	}
	
	public void OnGUI()
	{
		if(Warning)
			GUI.Label(new Rect(10,10,200,20), "Signal weak - turn back!");
	}
}
