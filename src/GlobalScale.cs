/*
 * In edit mode only, this reapplies Scale each frame with the parent detached, so Scale sets the
 * object's world scale.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class GlobalScale : MonoBehaviour
{
	public Vector3 Scale = new Vector3(1,1,1);
	
	public void Awake () {
	}

	public void Update () {
		if (Application.isPlaying)
		{
			enabled = false;
			return;
		}
		Transform oldParent = transform.parent;
		transform.parent = null;
		transform.localScale = Scale;
		transform.parent = oldParent;
	}
}
