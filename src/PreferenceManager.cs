/*
 * Keeps the player's saved progress as PlayerPrefs integers: flags as 1 or 0, and per-item and
 * per-level values under the key with the number appended, such as LevelUnlocked3. A key never
 * written reads 0, so flags start false, coins, cash and XP start at 0, the equipped item is 0,
 * and isFirstLaunch stays true until setFirstLaunch.
 */
using UnityEngine;

public static class PreferenceManager
{
	public const int XP_PER_LEVEL = 100;

	public static bool AdsRemoved {
		get { return PlayerPrefs.GetInt ("AdsRemoved") == 1; }
		set { PlayerPrefs.SetInt ("AdsRemoved", value ? 1 : 0); }
	}

	public static bool HasRatedUs {
		get { return PlayerPrefs.GetInt ("HasRatedUs") == 1; }
		set { PlayerPrefs.SetInt ("HasRatedUs", value ? 1 : 0); }
	}

	public static int getItemEquipped ()
	{
		return PlayerPrefs.GetInt ("ItemEquipped");
	}

	public static void setItemEquipped (int item)
	{
		PlayerPrefs.SetInt ("ItemEquipped", item);
	}

	public static bool isItemBought (int item)
	{
		return PlayerPrefs.GetInt ("ItemBought" + item) == 1;
	}

	public static void setitemBought (int item)
	{
		PlayerPrefs.SetInt ("ItemBought" + item, 1);
	}

	public static bool isLevelUnlocked (int level)
	{
		return PlayerPrefs.GetInt ("LevelUnlocked" + level) == 1;
	}

	public static void setLevelUnlocked (int level)
	{
		PlayerPrefs.SetInt ("LevelUnlocked" + level, 1);
	}

	public static int getPlayerCoins ()
	{
		return PlayerPrefs.GetInt ("Coins");
	}

	public static int getPlayerCash ()
	{
		return PlayerPrefs.GetInt ("Cash");
	}

	public static void decrementPlayerCoins (int coins)
	{
		PlayerPrefs.SetInt ("Coins", getPlayerCoins () - coins);
	}

	public static bool isFirstLaunch ()
	{
		return PlayerPrefs.GetInt ("Launched") == 0;
	}

	public static void setFirstLaunch ()
	{
		PlayerPrefs.SetInt ("Launched", 1);
	}

	public static int getXP_LEVEL ()
	{
		int toNextLevel = 0;
		int playerLevel = 0;
		// The two locals only receive the unused outputs, so just the level is returned.
		return getXP_LEVEL (ref toNextLevel, ref playerLevel);
	}

	// Level n takes n * XP_PER_LEVEL points: toNextLevel is what is earned inside the current level,
	// playerLevel what the whole level takes.
	public static int getXP_LEVEL (ref int toNextLevel, ref int playerLevel)
	{
		// Example: 250 XP spends 100 on level 1, leaving 150, which is below the 200 that level 2
		// takes, so it returns 2 with toNextLevel 150 and playerLevel 200; 0 XP gives level 1, 0
		// and 100.
		int level = 1;
		toNextLevel = PlayerPrefs.GetInt ("XP");
		playerLevel = XP_PER_LEVEL;
		while (toNextLevel >= playerLevel) {
			toNextLevel -= playerLevel;
			level++;
			playerLevel = level * XP_PER_LEVEL;
		}
		return level;
	}
}
