/*
 * Lock i stays shown while level i + 1 is locked; a level press stores the level and loads
 * gameplay only when unlocked.
 */
using UnityEngine;

public class LevelButtonsInitializer : MonoBehaviour
{
	public GameObject[] locks;

	public void refreshLevels ()
	{
		for (int itr = 0; itr < locks.Length; itr++) {
			locks [itr].SetActive (!PreferenceManager.isLevelUnlocked (itr + 1));
		}
	}

	void OnModePressed (int mode)
	{
		Constants.SelectedGameMode = (Constants.GAME_MODE)mode;
	}

	void OnLevelPressed (int level)
	{
		if (PreferenceManager.isLevelUnlocked (level)) {
			Constants.Selected_Level = level;
			FindObjectOfType<MainMenu> ().loadGameplayScene ();
		}
	}
}
