// Stand-in for ex2D's sprite-font text: it keeps the text and its two colours; nothing is drawn.
using UnityEngine;

public class exSpriteFont : MonoBehaviour
{
	public string text = "";
	public Color topColor = new Color(1, 1, 1, 1);
	public Color botColor = new Color(1, 1, 1, 1);
}
