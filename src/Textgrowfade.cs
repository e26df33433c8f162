/*
 * Fades a text object in, holds it, fades it out and destroys it, while scaling it up each frame.
 * The fade level and phase are static, so all instances share one timeline, and each Start resets
 * it. Update does nothing until StartDelay has passed.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Textgrowfade : MonoBehaviour
{

	static public bool fading = false;

	static public float a = 2.0f;

	public float Growsize = 1.01f;
	public bool LimitGrowth = false;
	public float LimitTime = 1.0f;
	public float FadeInSpeed = 3.0f;
	public float FadeOutSpeed = 1.5f;
	public float SolidStageTime = 1.5f;
	public float StartDelay = 0.0f;
	public bool started = false;
	
	IEnumerator Start ()
	{
		Textgrowfade.fading = false;
		// Starting at -0.5 keeps alpha at 0 for a short lead-in. At FadeInSpeed 3 that lead-in
		// lasts about 0.17 s.
		Textgrowfade.a = -0.5f;
		yield return new WaitForSeconds(StartDelay);
		started = true;
	}
	
	void Awake ()
	{
		renderer.material.SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,0.0f));
	}

	void Update ()
	{
		
	
		if(started) {
		float t = Time.deltaTime;
		// Frames longer than 0.1 s count as zero time, so a stall doesn't jump the fade.
		if(t > 0.1f) t = 0.0f;
		if(Textgrowfade.fading) {
			Textgrowfade.a -= FadeOutSpeed*t;
			if(Textgrowfade.a < 0) Destroy(this.gameObject,0.0f);
		}
		else {
			Textgrowfade.a += FadeInSpeed*t;
			// a climbs past 1 up to SolidStageTime. The range above 1 is a fully visible hold
			// before fading starts.
			if(Textgrowfade.a > SolidStageTime) { 
				Textgrowfade.a = SolidStageTime;
				Textgrowfade.fading = true;
			}
		}
	
		LimitTime -= t;
		if(!LimitGrowth || LimitTime > 0)
		{
			// The per-frame factor is scaled to 60 fps, so Growsize 1.01 adds about 1% per 1/60 s.
			float tempscale = (Growsize-1.0f)*t*60.0f;
			transform.localScale = transform.localScale*(1.0f+tempscale);
		}
		
		float n = Textgrowfade.a;
		if(n > 1)
	  	{
			n = 1;
		}
		if(n < 0)
	  	{
			n = 0;
		}
		
		// Shader alpha is the clamped level halved, ranging from 0 to 0.5.
		renderer.material.SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,n*0.5f));
				}
	}
}
