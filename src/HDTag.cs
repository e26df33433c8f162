/*
 * On Start this hides the tag unless it is a non-Kongregate tablet build, and shifts it right 0.4
 * unless it is a non-Kongregate demo.
 */
using UnityEngine;

[System.Serializable]
public class HDTag : MonoBehaviour
{
	public void Start()
	{
		if (Globals.isTablet == false || Globals.isKongregate == true)
		{
			Vector3 pos = transform.position;
			pos.y = -1000;
			transform.position = pos;
		}
		
		if (Globals.isDemo == false || Globals.isKongregate == true)
		{
			Vector3 pos = transform.position;
			pos.x = transform.position.x +.4f;
			transform.position = pos;
		}	
	}
}
