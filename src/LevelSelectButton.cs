using System;
using UnityEngine;

[Serializable]
public class LevelSelectButton : MonoBehaviour
{
	public int level = 1;
	
	/// <summary>
	/// Starts its level when it has been reached and is unlocked; a locked level does nothing.
	/// </summary>
	void OnClicked () {
		if(level > MainGame.MaxLevel || level > MainGame.GetUnlockedLevels()) return;
		MainGame.NextLevel = level;
		GameObject.Find("MainGame").SendMessage("ExitLevelSelectPlay");
	}
}
