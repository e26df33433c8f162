/*
 * On Awake this sizes the tile to GameBoard's 3D icon width on x and z and its height on y, and
 * records the result in scale.
 */
using UnityEngine;

[System.Serializable]
public class GlowTile3D : MonoBehaviour
{
	float IconActualSize;
	public Vector3 scale;
		
	public void Awake()
	{
		Vector3 localScale = transform.localScale;
		localScale.z = GameBoard.icon3DWidth;
		localScale.x = GameBoard.icon3DWidth;
		localScale.y = GameBoard.icon3DHeight;
		transform.localScale = localScale;
		
		scale = transform.localScale;

	}
}
