/*
 * Sets the render queue of up to 20 materials to BaseOrder plus a per-material offset. Because it
 * runs in edit mode and on every Update, edits take effect immediately.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class ZorderMaterialManager : MonoBehaviour
{
	
	public Material[] MaterialList = new Material[20];
	public float[] MaterialZorder = new float[20];
	
	public int BaseOrder = 2000;
	
	void Start ()
	{
		for(int i=0; i < 20; ++i) {
			if(MaterialList[i]) {
				// The sum is truncated, so an offset of 3.7 gives 2003.
				MaterialList[i].renderQueue = (int)(BaseOrder+MaterialZorder[i]);
			}
		}
	}

	void Update ()
	{
		Start ();	
	}
}
