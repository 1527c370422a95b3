/*
 * Slides the object's material texture back and forth horizontally each frame, between offset 0
 * and max, leaving the vertical offset unchanged.
 */
using UnityEngine;

public class WiggleTexture : MonoBehaviour 
{
	public float speedX = 0.1f;
	public float speedY;
	
	public float max = 0.01f;
	
	private Material material;
	
	void Start()
	{
		material = GetComponent<Renderer>().material;
	}
	void Update () 
	{
		material.mainTextureOffset = new Vector2(Mathf.PingPong(Time.time * speedX, max), 
		                                         material.mainTextureOffset.y);

	}
}
