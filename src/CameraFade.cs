using System;
using UnityEngine;

/// <summary>
/// Receives MainGame's camera messages and fades the overlay in front of the camera: black when
/// faded out, half dark when dimmed, clear otherwise.
/// </summary>
[Serializable]
public class CameraFade : MonoBehaviour
{
	public GameObject overlay;
	public float alpha = 0.0f;
	public float targetAlpha = 0.0f;
	
	void ForceOut () {
		alpha = 1.0f;
		targetAlpha = 1.0f;
		SetAlpha();
	}
	
	void FadeOut () {
		targetAlpha = 1.0f;
	}
	
	void FadeIn () {
		targetAlpha = 0.0f;
	}
	
	void Bright () {
		targetAlpha = 0.0f;
	}
	
	void Dim () {
		targetAlpha = 0.5f;
	}
	
	void Update () {
		// A whole fade, clear to black, takes Globals.FadeOutTime.
		float change = Time.deltaTime/Globals.FadeOutTime;
		if(alpha < targetAlpha) alpha = Math.Min(alpha+change, targetAlpha);
		else alpha = Math.Max(alpha-change, targetAlpha);
		SetAlpha();
	}
	
	void SetAlpha () {
		overlay.renderer.material.SetColor("_TintColor",new Color(0.0f,0.0f,0.0f,alpha));
	}
}
