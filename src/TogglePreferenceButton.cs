/*
 * Shows an on/off button backed by an integer PlayerPrefs entry. It re-reads the entry every frame
 * so that outside changes show up. A click flips and saves the value, then broadcasts it to the
 * object named "MainGame".
 */
using System;
using UnityEngine;

[Serializable]
public class TogglePreferenceButton : MonoBehaviour
{
	
	public string preferenceName = "";
	public bool value = false;
	public Texture OnTexture;
	public Texture OffTexture;
	public string MainGameFunction = "";
	
	public GameObject mainGame;
	
	void Start ()
	{
		mainGame = GameObject.Find("MainGame");
		
		int defaultval = 0;
		
		if(value) defaultval = 1;
		
		// The current value serves as the fallback when the key is missing.
		int getvalue = PlayerPrefs.GetInt(preferenceName,defaultval);
		
		value = true;
		// Only a stored 1 counts as on; any other number, such as 2, reads as off.
		if(getvalue != 1) value = false;
		
		if(value) renderer.material.mainTexture = OnTexture;
		else renderer.material.mainTexture = OffTexture;
	}
	
	void Update ()
	{
		
		int defaultval = 0;
		
		if(value) defaultval = 1;
		
		int getvalue = PlayerPrefs.GetInt(preferenceName,defaultval);
		
		value = true;
		if(getvalue != 1) value = false;
		
		if(value) renderer.material.mainTexture = OnTexture;
		else renderer.material.mainTexture = OffTexture;
	}
	
	void OnClicked ()
	{
		if(value)
		{
			value = false;
			renderer.material.mainTexture = OffTexture;
			PlayerPrefs.SetInt(preferenceName,0);
		}
		else
		{
			value = true;
			PlayerPrefs.SetInt(preferenceName,1);
			renderer.material.mainTexture = OnTexture;
		}
		
		// Sends the new bool to every component on mainGame and its children under the configured
		// method name.
		mainGame.BroadcastMessage(MainGameFunction,value);
							
	}
}
