/*
 * Fades a sprite-font label out over its lifetime while drifting it slowly upward, then destroys
 * it.
 */
using System;
using UnityEngine;

[Serializable]
public class ScoreFader : MonoBehaviour
{	
	private exSpriteFont sf;

	public float life = 1.0f;

	// Use this for initialization
	void Start () {
		sf = (exSpriteFont)GetComponent("exSpriteFont");
	}
	
	// Update is called once per frame
	void Update () {
		// life counts down in seconds and is used directly as alpha, so life 0.5 gives
		// half-transparent text.
		life -= Time.deltaTime;
		Color top = sf.topColor;
		top.a = life;
		sf.topColor = top;
		Color bot = sf.botColor;
		bot.a = life;
		sf.botColor = bot;
		// The object is destroyed once life goes negative.
		if(life < 0.0f) Destroy(gameObject);
		Vector3 pos = transform.position;
		pos.y += Time.deltaTime*0.05f;
		transform.position = pos;
	}
}
