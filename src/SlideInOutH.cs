/*
 * Horizontal counterpart of the vertical slider. It eases x toward targetx each frame, starting
 * hidden at x -1 or in place. SlideOut and ForceOut aim for -1.4, SlideIn returns to the recorded
 * start x, and ForcePositionOnCall jumps to the opposite end first.
 */
using System;
using UnityEngine;

[Serializable]
public class SlideInOutH : MonoBehaviour
{
	
	public float startx;
	public bool StartHidden = true;
	public float damp = 0.9f;
	public bool ForcePositionOnCall = false;
	public float targetx;
	
	void Start () {
		startx = transform.position.x;
		if(StartHidden) {
			Vector3 pos = transform.position;
			pos.x = -1;
			transform.position = pos; 
			targetx = -1;
		}
		else {
			targetx = transform.position.x;
		}
	}
	
	void SlideOut () {
		if(ForcePositionOnCall) {
			Vector3 pos = transform.position;
			pos.x = startx;
			transform.position = pos;
		}
		// The out target is -1.4, further left than the -1 hidden start.
		targetx = -1.4f;
	}
	
	void SlideIn () {
		if(ForcePositionOnCall) {
			Vector3 pos = transform.position;
			pos.x = -1;
			transform.position = pos;
		}		
		targetx = startx;
	}
	
	void ForceOut () {
		targetx = -1.4f;
		Vector3 pos = transform.position;
		pos.x = -1.4f;
		transform.position = pos;
	}
	
	void Update () {
		// Same exponential easing as the vertical version: the fraction covered is damp*deltaTime,
		// clamped so it never overshoots.
		float a = 1f - damp*Time.deltaTime;
		if(a < 0) a = 0;
		float b = 1-a;
		Vector3 pos = transform.position;
		pos.x = transform.position.x*a + targetx*b;
		transform.position = pos;
	}
}
