/*
 * Scales x by Globals.aspect over 4:3, and by Position; at 16:9, x=1 becomes about 1.33.
 */
using UnityEngine;

[System.Serializable]
public class HAlign : MonoBehaviour
{
	public float Position = 1;
	
	public void Awake()
	{
		Vector3 localPos = transform.localPosition;
		localPos.x = localPos.x / 1.3333333f * Globals.aspect * Position;
		transform.localPosition = localPos;
	}
}
