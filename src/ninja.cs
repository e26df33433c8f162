/*
 * Plays the named animation clip on this object's Animation component when asked.
 */
using System;
using UnityEngine;

[Serializable]
public class ninja : MonoBehaviour
{		
	void PlayAnimationClip (string anim)
	{
		animation.Play(anim);
	}
}
