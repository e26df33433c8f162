/*
 * Eases an object vertically toward a target y every frame. It starts off screen at -1.2 or where
 * it was placed. SlideIn and SlideOut change the target, ForcePositionOnCall jumps to the opposite
 * end first, and ForceOut snaps it fully out.
 */
using System;
using UnityEngine;

[Serializable]
public class SlideInOut : MonoBehaviour
{
	
	public float startY;
	public bool StartHidden = true;
	public float damp = 0.9f;
	public bool ForcePositionOnCall = false;
	public float targetY;
	/// <summary>
	/// Values of -100 or below mean no override, so SlideIn returns to startY.
	/// </summary>
	public float inY = -1000.0f;
	
	void Start () {
		// startY is recorded before any hiding so that SlideIn can return to the placed height.
		startY = transform.position.y;
		if(StartHidden) {
			Vector3 pos = transform.position;
			pos.y = -1.2f;
			transform.position = pos; 
			targetY = -1.2f;
		}
		else {
			targetY = transform.position.y;
		}
	}
	
	void SlideOut () {
		if(ForcePositionOnCall) {
			Vector3 pos = transform.position;
			pos.y = startY;
			transform.position = pos;
		}
		targetY = -1.2f;
	}
	
	void SlideIn () {	
		if(ForcePositionOnCall) {
			Vector3 pos = transform.position;
			pos.y = -1.2f;
			transform.position = pos;
		}
		targetY = startY;
		if(inY > -100.0f) targetY = inY;
	}
	
	void ForceOut () {	
		targetY = -1.4f;
		Vector3 pos = transform.position;
		pos.y = -1.4f;
		transform.position = pos;
	}
	
	void Update () {
		// Each frame covers damp*deltaTime of the remaining gap. With damp 0.9 and dt 0.02, a is
		// 0.982 and it covers 1.8%. Clamping a at 0 makes a long frame snap straight to the
		// target.
		float a = 1f - damp*Time.deltaTime;
		if(a < 0) a = 0;
		float b = 1-a;
		Vector3 pos = transform.position;
		pos.y = transform.position.y*a + targetY*b;
		transform.position = pos;
	}
}
