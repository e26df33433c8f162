/*
 * Destroys this object on the first frame its world y position drops below the threshold.
 */
using System;
using UnityEngine;

[Serializable]
public class DeleteBelowY : MonoBehaviour
{
	
	public float below;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
		if(transform.position.y < below) Destroy(gameObject);
	}
}
