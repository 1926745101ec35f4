using System;
using UnityEngine;

[Serializable]
public class RestartLevel : MonoBehaviour
{
	public GUISkin Skin;		//A custom skin to display text clearly and not place it in the default unity style
	
	public	void Update () {
		// GetKey is true on every frame the key is held. Level 0 is the first scene in the build
		// list.
		if(Input.GetKey(KeyCode.P)) //Restart on 'P' pressed
			Application.LoadLevel(0);
	}
	
	/// <summary>
	/// Called on every GUI event, with fixed pixel positions 20 apart.
	/// </summary>
	public  void OnGUI() { //Controls overlay on top of screen in game
		GUI.skin = Skin;
		GUI.Label(new Rect(10,250,100,20), "ESC - Menu");
		GUI.Label(new Rect(10,270,100,20), "W/S - Accelerate/Decelerate");
		GUI.Label(new Rect(10,290,100,20), "P - Restart Level");
		GUI.Label(new Rect(10,310,100,20), "A/D - Turn Left/Right");
		GUI.Label(new Rect(10,330,100,20), "Arrows - Control the Airplane");
	}
	
	public void Main() {
		
	}
}
