/*
 * Places the object at x 1.2 and moves it left every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class tankscript : MonoBehaviour
{
	
	public float speed = 1.3f;
	void Start ()
	{
		Vector3 pos = transform.position;
		pos.x = 1.2f;
		transform.position = pos;
	}
	
	void LateUpdate ()
	{
		Vector3 pos = transform.position;
		// At speed 1.3 it moves about 0.975 units per second.
		pos.x -= Time.deltaTime*0.75f*speed;
		transform.position = pos;
		
		// Any touch removes it.
		if(Input.touchCount > 0) Destroy(gameObject);
	}
}
