/*
 * Spins the object by rotation times the time elapsed, and follows an attached object's x and y
 * when one is set.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class GlowRotate : MonoBehaviour
{
	public Vector3 rotation;
	public Vector3 offset;
	public bool isParent = false;
	public float timer;
	public GameObject attached = null;
	
	public void Start()
	{
	}
	
	public void Attach(GameObject go)
	{
		attached = go;
	}
	
	public void Update()
	{
		timer += Time.deltaTime;
		
		// Resetting first makes the angle rotation times timer, not a running sum; at 90 degrees
		// per second, timer 2 gives 180.
		transform.eulerAngles = new Vector3(0,0,0);

		// Only x and y of the attached world position are copied into the local position, and z is
		// kept. Without an attachment, an isParent glow removes itself.
		if (attached)
		{
			Vector3 localPos = transform.localPosition;
			localPos.x = attached.transform.position.x;
			localPos.y = attached.transform.position.y;
			transform.localPosition = localPos;
		}
		else if (isParent)
		{
			// Edit mode allows only DestroyImmediate, after which the transform is gone.
			if (Application.isPlaying) Destroy(gameObject);
			else { DestroyImmediate(gameObject); return; }
		}
		
		transform.Rotate(rotation * timer);
	}
}
