/*
 * Plays an intro by crossfading a two-material object through a texture list. Each step's duration
 * comes from frametimes. A touch or mouse press ends it early, and it destroys itself on reaching
 * index 9.
 */
using System;
using UnityEngine;

[Serializable]
public class XmasIntro : MonoBehaviour
{
	public Texture[] textures;
	public float alphaFadeValue = 0.0f;
	static public int fromTexture = 0;
	static public int toTexture = 0;
	
	public Texture blackTexture;
	
	public float[] frametimes;
	
	public int texid = 0;
	
	public GameObject FadeObject;
	
	void Start ()
	{
		fromTexture = 0;
		toTexture = 0;
		// Starting at -1 makes the first step take twice frametimes[0]. During that step both
		// materials show texture 0.
		alphaFadeValue = -1.0f;
		toTexture = texid;
	}
	
	void ProcessAlpha ()
	{
		// It advances 1/frametimes[texid] per second, so a step with frametime 2 lasts two
		// seconds.
		alphaFadeValue += Time.deltaTime*1.0f/frametimes[texid];
		if(alphaFadeValue > 1)
		{
			alphaFadeValue = 0.0f;
			++texid;
			fromTexture = toTexture;
			toTexture = texid;
			// Both arrays need entries for indices 0 to 8.
			if(texid == 9) Destroy(gameObject);
		}
	}
	
	void Update ()
	{	
		if(Input.touchCount > 0 || Input.GetMouseButton(0)) Destroy(gameObject);
		
		ProcessAlpha();
		// Destroy is deferred to the end of the frame, so this return keeps index 9 from being
		// read.
		if(texid == 9) return;
		
		FadeObject.renderer.materials[0].mainTexture = textures[fromTexture];
		FadeObject.renderer.materials[0].SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,1.0f-alphaFadeValue*1.0f));
		
		FadeObject.renderer.materials[1].mainTexture = textures[toTexture];
		FadeObject.renderer.materials[1].SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,alphaFadeValue*1.0f));
	}
}
