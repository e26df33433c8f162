/*
 * Swaps in OtherTexture as the main texture at start when Globals.isTablet is false.
 */
using System;
using UnityEngine;

[Serializable]
public class iPhoneAlternateTexture : MonoBehaviour
{
	
	public Texture OtherTexture;
	
	void Start ()
	{
		if(!Globals.isTablet) {
			renderer.material.mainTexture = OtherTexture;
		}
	}
	
	void Update ()
	{
	
	}
}
