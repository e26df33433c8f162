using System;
using UnityEngine;

[Serializable]
public class Timer : MonoBehaviour
{
	public float levelTime = 180.0f;
	
	/// <summary>
	/// "m:ss" of the whole seconds, e.g. 75.4 gives "1:15"; zero or less gives "0:00".
	/// </summary>
	public static string TimeString (float seconds) {
		if(seconds <= 0) return "0:00";
		int s = (int)Math.Floor(seconds);
		return (s / 60) + ":" + (s % 60).ToString("00");
	}
	
	/// <summary>
	/// Always 0 outside timed mode.
	/// </summary>
	public float GetTimeLeft () {
		if(!MainGame.TimedMode) return 0.0f;
		return Math.Max(levelTime - GameBoard.GameTime, 0.0f);
	}
	
	void Update () {
		if(GameBoard.gameStarted) ((exSpriteFont)GetComponent("exSpriteFont")).text = TimeString(GetTimeLeft());
	}
}
