/*
 * Sets the text of a sprite-font label, optionally zero-padded to six digits.
 */
using System;
using UnityEngine;

[Serializable]
public class ScoreNumber : MonoBehaviour
{	
	public float currentValue;
	public float targetValue;
	public float smooth = 0.0f;
	public bool format = false;
	
	void OnSetString (string text)
	{
		if(format) {
			((exSpriteFont)GetComponent("exSpriteFont")).text = String.Format("{0:000000}",text);
		}
		else {
			((exSpriteFont)GetComponent("exSpriteFont")).text = text;			
		}
	}
	
	/// <summary>
	/// Stores the value as the target and shows it at once; with format on, 42 is shown as
	/// "000042".
	/// </summary>
	void OnSetValue (int value)	{
		targetValue = value;
		if(format) {
			((exSpriteFont)GetComponent("exSpriteFont")).text = value.ToString("000000");
		}
		else {
			((exSpriteFont)GetComponent("exSpriteFont")).text = value.ToString("");
		}
	}
}
