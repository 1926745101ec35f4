/*
 * Scrolls the main texture sideways, with an offset that grows with game time, for example 0.5 per
 * second by default.
 */
using System;
using UnityEngine;

[Serializable]
public class ScrollTexture : MonoBehaviour
{
	public float scrollSpeed;
	
	public ScrollTexture()
	{
		scrollSpeed = 0.5f;
	}
	
	public virtual void Update()
	{
		float offset = Time.time * scrollSpeed;
		renderer.material.mainTextureOffset = new Vector2 (offset, 0);
	}
}
