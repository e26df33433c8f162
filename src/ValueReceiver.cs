/*
 * Shows a received string in the object's TextMesh when SetValue is called.
 */
using System;
using UnityEngine;

[Serializable]
public class ValueReceiver : MonoBehaviour
{	
	void SetValue (string value)
	{
		((TextMesh)GetComponent(typeof(TextMesh))).text = value;
	}
}
