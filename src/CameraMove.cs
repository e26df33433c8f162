using System;
using UnityEngine;

[Serializable]
public class CameraMove : MonoBehaviour
{
	public float damp = 5.0f;
	
	private float startX;
	private float targetX;
	private bool moving = false;
	
	void Awake () {
		startX = transform.position.x;
		targetX = startX;
	}
	
	/// <summary>
	/// x is relative to where the camera started.
	/// </summary>
	public void setTarget (float x) {
		targetX = startX + x;
		moving = true;
	}
	
	void Update () {
		if(!moving) return;
		// Same frame-rate-scaled ease as SlideInOut, on x.
		float temp = 1f - damp*Time.deltaTime;
		if(temp < 0) temp = 0;
		float a = temp;
		float b = 1-a;
		Vector3 pos = transform.position;
		pos.x = transform.position.x*a + targetX*b;
		// Once there it stops following, so a camera moved directly (MainGame.LeaveGameArea) stays.
		if(Math.Abs(pos.x - targetX) < 0.001f) {
			pos.x = targetX;
			moving = false;
		}
		transform.position = pos;
	}
}
