/// <summary>
/// Static game-wide state shared across scenes: selected level and mode, current scene, door and
/// button flags, and the file cuts left. reset restores the flags, the discount info and
/// FileCutRemains to FILE_CUTS, leaving level, Selected_Level, mode, scene and the IAP string as
/// they are.
/// </summary>
public static class Constants
{
	public enum Android_Scene
	{
		MENU,
		GAMEPLAY
	}

	public enum GAME_MODE
	{
		DEFAULT,
		RIOT,
		LOCATION
	}

	public class WeaponInfo
	{
		public long id;
	}

	public const int FILE_CUTS = 3;

	public static int level;
	public static bool OnNextPressed;
	public static Android_Scene Current_Scene;
	public static string IAPEventFlowString;
	public static int Selected_Level = 1;
	public static GAME_MODE SelectedGameMode;
	public static bool retryWithPromoTank;
	public static WeaponInfo discountedWeaponInfo;
	public static bool PullButtonPressed;
	public static bool PushButtonPressed;
	public static bool InDoorCollider;
	public static int FileCutRemains = FILE_CUTS;
	public static bool firsttimedoorunlocked;

	public static void reset ()
	{
		retryWithPromoTank = false;
		discountedWeaponInfo = null;
		PullButtonPressed = false;
		PushButtonPressed = false;
		InDoorCollider = false;
		FileCutRemains = FILE_CUTS;
		firsttimedoorunlocked = false;
	}
}
