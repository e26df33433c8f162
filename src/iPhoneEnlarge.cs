/*
 * When Globals.isTablet is false, scales the object up by enlarge and shifts its local position by
 * Move once on wake.
 */
using System;
using UnityEngine;

[Serializable]
public class iPhoneEnlarge : MonoBehaviour
{
	
	public float enlarge = 1.2f;
	
	public Vector3 Move;
	
	void Awake ()
	{
		if(!Globals.isTablet) {
			transform.localScale = transform.localScale*enlarge;
			transform.localPosition = transform.localPosition+Move;
		}
	}
	
	void Update ()
	{
	
	}
}
