using System;
using UnityEngine;

[Serializable]
public class LevelCompleteManager : MonoBehaviour
{
	private bool sliding = false;
	
	/// <summary>
	/// Each value goes to the panel's child of the same name.
	/// </summary>
	public void SetData (string title, string time, string timeLeft, string score, string matches, string match4, string match5) {
		Send("title", title);
		Send("time", time);
		Send("timeLeft", timeLeft);
		Send("score", score);
		Send("matches", matches);
		Send("match4", match4);
		Send("match5", match5);
	}
	
	public void SlideIn () {
		// BroadcastMessage also reaches this method, so the flag stops the recursion.
		if(sliding) return;
		sliding = true;
		BroadcastMessage("SlideIn");
		sliding = false;
	}
	
	void Send (string child, string value) {
		transform.Find(child).gameObject.SendMessage("SetValue", value);
	}
}
