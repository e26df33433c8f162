/*
 * Shrinks the object's local scale to 60% once when it wakes.
 */
using System;
using UnityEngine;

[Serializable]
public class TabletUIScaler : MonoBehaviour
{	
	void Awake ()
	{
		float TabletScale = 0.6f;
		transform.localScale = transform.localScale*TabletScale;
	}
}
