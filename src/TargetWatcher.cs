/*
 * Watches a sprite-font label and, on the frame its text changes to "0", plays a sound, spawns a
 * particle object and then disables itself.
 */
using System;
using UnityEngine;


[Serializable]
public class TargetWatcher : MonoBehaviour
{
	
	private exSpriteFont textToWatch;
	public GameObject TriggerParticle;
	public AudioClip TriggerSound;
	
	/// <summary>
	/// Starts empty so that a label already reading "0" fires on the first Update.
	/// </summary>
	private string oldvalue = "";
	
	void Awake ()
	{
		textToWatch = (exSpriteFont)GetComponent("exSpriteFont");
	}
	void Update ()
	{
		// This is edge detection: it fires only on the transition into "0", not on every frame the
		// text stays "0".
		if(oldvalue != "0" && textToWatch.text == "0") Activate ();
		oldvalue = textToWatch.text;
	}
	
	void Activate ()
	{
		MainGame.PlaySFX(TriggerSound);
		Instantiate(TriggerParticle, transform.position, Quaternion.identity);
		((TargetWatcher)GetComponent(typeof(TargetWatcher))).enabled = false;
	}
}
