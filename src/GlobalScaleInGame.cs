/*
 * Each frame, in the editor and in play, this unparents the object, applies Scale, then reparents
 * it, so Scale becomes the world scale.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class GlobalScaleInGame : MonoBehaviour
{
	public Vector3 Scale = new Vector3(1,1,1);
	
	public void Awake () {
	}

	public void Update () {
		Transform oldParent = transform.parent;
		transform.parent = null;
		transform.localScale = Scale;
		transform.parent = oldParent;
	}
}
