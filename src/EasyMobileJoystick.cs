using System;
using UnityEngine;

/// <summary>
/// An on-screen touch stick. Its position is the offset of the touch on it divided by the radius,
/// held within the unit circle, and zero while no touch is on it. A touch takes the stick where it
/// lands within the radius, and keeps it while it is dragged out to twice the radius.
/// </summary>
[Serializable]
public class EasyMobileJoystick : MonoBehaviour
{
	public Vector2 center; // screen pixels
	public float radius = 80;
	public Vector2 position;
	private bool held;
	
	public virtual void Update()
	{
		Vector2 offset = Vector2.zero;
		bool found = false;
		foreach(Touch touch in Input.touches)
		{
			Vector2 t = (touch.position - center) / radius;
			if(t.magnitude <= (held ? 2 : 1) && (!found || t.magnitude < offset.magnitude))
			{
				offset = t;
				found = true;
			}
		}
		held = found;
		position = offset.magnitude > 1 ? offset.normalized : offset;
	}
}
