/*
 * Applies an optional texture to the renderer's material and sets x scale so the quad matches the
 * texture's aspect ratio, then applies a uniform Scale.
 */
using System;
using UnityEngine;


[Serializable]
public class Texture3D : MonoBehaviour
{
	public Texture texture;
	public float Scale = 1.0f;
	
	void Awake ()
	{
		if (texture) renderer.material.mainTexture = texture;
	}
	
	void Start ()
	{
		texture = renderer.material.mainTexture;
		float tx = texture.width;
	 	float ty = texture.height;
		Vector3 scale = transform.localScale;
		// With a 512x256 texture and y scale 1, x becomes 2.
		scale.x = (transform.localScale.y*(tx/ty));
		transform.localScale = scale;
		transform.localScale = transform.localScale*Scale;
	}
}
