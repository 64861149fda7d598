/*
 * Scrolls two textures vertically each frame by the public offset times a per-layer speed, so with
 * defaults offset 10 moves the background 0.2 and the foreground 0.6.
 */
using UnityEngine;

public class ParallaxScroll : MonoBehaviour 
{
	public Renderer background;
	public Renderer foreground;
	
	public float offset;
	public float backgroundSpeed = 0.02f;
	public float foregroundSpeed = 0.06f;
	
	private float devHeight = 19.2f;
	private float devWidth = 10.8f;
	
	void Update () 
	{
		float bgOffset = offset * backgroundSpeed;
		float fgOffset = offset * foregroundSpeed;

		background.material.mainTextureOffset = new Vector2 (0, bgOffset);
		foreground.material.mainTextureOffset = new Vector2 (0, fgOffset);
	}
}
