using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One per music scene, next to the AudioSource holding the track. The static calls act on the
/// track loaded last and do nothing before one has arrived.
/// </summary>
[Serializable]
public class MusicScript : MonoBehaviour
{
	public static bool MusicEnabled;
	
	private static MusicScript current;
	private static bool playOnLoad;
	
	void Awake () {
		// A track loaded while another was still on its way replaces it.
		if(current != null && current != this) Destroy(current.gameObject);
		current = this;
		if(playOnLoad && MusicEnabled) audio.Play();
	}
	
	/// <summary>
	/// The scene loads additively, so the new track only becomes current when its Awake runs.
	/// </summary>
	public static void Load (string name, bool startPlaying) {
		if(current != null) Destroy(current.gameObject);
		current = null;
		playOnLoad = startPlaying;
		Application.LoadLevelAdditive(name);
	}
	
	/// <summary>
	/// Cancels a fade; a track that is still playing carries on rather than restarting.
	/// </summary>
	public static void Play () {
		if(current == null || !MusicEnabled) return;
		current.StopAllCoroutines();
		current.audio.volume = 1.0f;
		if(!current.audio.isPlaying) current.audio.Play();
	}
	
	public static void Stop () {
		if(current == null) return;
		current.StopAllCoroutines();
		current.audio.Stop();
	}
	
	public static void FadeMusicOut () {
		if(current == null) return;
		current.StopAllCoroutines();
		current.StartCoroutine_Auto(current.FadeOut());
	}
	
	IEnumerator FadeOut () {
		float startVolume = audio.volume;
		for(float t = 0.0f; t < Globals.FadeOutTime; t += Time.deltaTime) {
			audio.volume = startVolume * (1.0f - t / Globals.FadeOutTime);
			yield return null;
		}
		audio.volume = 0.0f;
		audio.Stop();
	}
}
