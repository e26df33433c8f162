using System;
using UnityEngine;

/// <summary>
/// Turns a touch on this object into the FuncCall message, sent to target or, when none is set,
/// to this object.
/// </summary>
[Serializable]
public class TouchButton : MonoBehaviour
{
	public GameObject target;
	public string FuncCall = "OnClicked";
	
	void OnMouseUpAsButton () {
		if(target) target.SendMessage(FuncCall);
		else gameObject.SendMessage(FuncCall);
	}
}
