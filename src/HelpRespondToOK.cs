/*
 * Destroys its own object when OnOKClicked is called; Start caches the MainGame component found by
 * object name.
 */
using UnityEngine;

[System.Serializable]
public class HelpRespondToOK : MonoBehaviour
{
	
	public MainGame mainGameScript;
	
	public void Start()
	{
		mainGameScript = (MainGame)GameObject.Find("MainGame").GetComponent(typeof(MainGame));		
	}
	
	public void OnOKClicked () {
		Destroy(gameObject);
	}
	
}
