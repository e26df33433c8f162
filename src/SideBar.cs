/*
 * Sizes a side bar from the screen aspect ratio and pins it to the left edge. It publishes the
 * remaining play width and centre in static fields for other code. The bar's width comes either
 * from its own height times widthRatio or from a fraction of the screen width.
 */
using System;
using UnityEngine;

[Serializable]
public class SideBar : MonoBehaviour
{
	
	static public float GameAreaWidth = 1.0f;
	static public float GameAreaCentreX = 1.0f;
	
	public float width = 1.0f;
	public float height = 1.0f;
	public float widthRatio = 0.0f;
	public float aspectRatio;
	
	void Awake () {
		float dw = (float)Globals.ScreenWidth;
		float dh = (float)Globals.ScreenHeight;
		// In these units the visible width equals the aspect ratio, centred on x 0.5.
		aspectRatio = dw / dh;
		
		if(widthRatio != 0) {
			Vector3 scale = transform.localScale;
			scale.x = (transform.localScale.y*widthRatio);
			transform.localScale = scale;
		}
		else {
			Vector3 scale = transform.localScale;
			scale.x = (aspectRatio*width);
			transform.localScale = scale;
		}
		
		// Puts the bar's left edge at 0.5 - aspect/2. For example, aspect 1.5 and width 0.1 give
		// scale.x 0.15 and p -0.175, so the left edge sits at -0.25.
		float p = 0.5f-(aspectRatio/2.0f)+transform.localScale.x/2.0f;		
		Vector3 pos = transform.position;
		pos.x = p;
		transform.position = pos;
		// Play width is the aspect minus half the bar, reduced by 2%.
		GameAreaWidth = (aspectRatio-transform.localScale.x/2.0f)*0.98f;
		GameAreaCentreX = 0.44f+transform.localScale.x/2.0f;		
		
		if(widthRatio != 0) {
			Vector3 scale = transform.localScale;
			scale.x = (transform.localScale.y*widthRatio);
			transform.localScale = scale;
		}
		else {
			Vector3 scale = transform.localScale;
			scale.x = (aspectRatio*width);
			transform.localScale = scale;
		}

		p = 0.5f-(aspectRatio/2.0f)+transform.localScale.x/2.0f;		
		pos = transform.position;
		pos.x = p;
		transform.position = pos;
	}
}
