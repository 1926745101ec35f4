/*
 * Sets a 60 fps target, logs the screen width and pixel light count, and picks the Good quality
 * level on screens 2048 pixels wide.
 */
using System;
using UnityEngine;

[Serializable]
public class DetectDevice : MonoBehaviour
{
	public virtual void Start()
	{
		int simpleQL = 0;
		// Stays 0 if no quality level is named Good.
		int goodQL=0;
		Application.targetFrameRate = 60;
		string[] quals = QualitySettings.names;
		for(int j=0;j< quals.Length;j++)
		{
			if(quals[j] == "Simple")
				simpleQL=j;
			if(quals[j] == "Good")
				goodQL=j;
		}
		
		print( "Screen width "+Screen.width);
		if(Screen.width==2048)
		{
			QualitySettings.SetQualityLevel(goodQL);
		}
		print( "num lights"+QualitySettings.pixelLightCount);
	}
	
	public virtual void Update()
	{
	}
}
