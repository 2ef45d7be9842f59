/*
 * Drives the main menu scene built by Scenes.Menu through button presses and SendMessage calls.
 * After each step it runs frames and checks the view, the panels, the stored preferences, the HUD
 * texts and the log lines the menu writes.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	MainMenu menu;

	/// <summary>
	/// Three frames let Start and the first Updates run before a test inspects the menu.
	/// </summary>
	MainMenu Open ()
	{
		menu = Scenes.Menu ();
		Run (0.1f);
		return menu;
	}

	/// <summary>
	/// A panel counts as on screen once its world y is no lower than just under zero; the small
	/// margin allows for float error in the tween.
	/// </summary>
	static bool Shown (AnimateTweenUsingPositionArray panel)
	{
		return panel.transform.position.y > -0.01f;
	}

	[Fact]
	public void StartShowsTheHudAndTheAd ()
	{
		PlayerPrefs.SetInt ("Coins", 7);
		PlayerPrefs.SetInt ("XP", 130);
		Open ();
		Assert.True (PreferenceManager.isLevelUnlocked (1));
		Assert.True (PreferenceManager.isItemBought (1));
		Assert.Equal (1, PreferenceManager.getItemEquipped ());
		Assert.Equal ("7", menu.coinCurrency.text);
		Assert.Equal ("0", menu.cashCurrency.text);
		Assert.Equal ("2", menu.levelNumber.text);
		Assert.Equal (0.15f, menu.levelBar.localScale.x, 3);
		Assert.Contains ("Billing: initialised", Log);
		Assert.Contains ("Tapdaq: show main menu ad", Log);
		Assert.True (menu.waitingBG.activeSelf);
		// After one second the waiting overlay must be gone and the energy bar full.
		Run (1);
		Assert.False (menu.waitingBG.activeSelf);
		Assert.Equal (1f, menu.mEnergyBar.transform.localScale.x);
		EnergyManager.UseEnergy ();
		Run (10);
		// The bar at 0.9 means 9 of the 10 energy, so none came back within 10 s.
		Assert.Equal (0.9f, menu.mEnergyBar.transform.localScale.x, 3);
	}

	[Fact]
	public void StartAfterNextGoesStraightToPlay ()
	{
		PreferenceManager.setFirstLaunch ();
		Constants.OnNextPressed = true;
		Open ();
		Assert.Equal (MainMenu.View.LEVELS, menu.currentView);
		Assert.DoesNotContain ("Tapdaq: show", Log);
		Assert.False (Constants.OnNextPressed);
	}

	[Fact]
	public void FirstPlayLoadsLevelOneThenTheLevelScreenOpens ()
	{
		Open ().OnPlayButtonPressed ();
		Assert.Equal (9, EnergyManager.EnergyValue);
		// 2.4 s is 72 frames: the fade is past 0.3 alpha but no level is loaded yet; 6 more frames
		// load the first level.
		Run (2.4f);
		Assert.Null (Application.levelToLoad);
		Assert.True (menu.fadeOverlay.overlayColor.a > 0.3f);
		Run (0.2f);
		Assert.Equal ("office environment", Application.levelToLoad);

		// The same test plays a second time, after level one has already been loaded once; now
		// play opens the levels screen instead, with only the first level unlocked.
		Open ().OnPlayButtonPressed ();
		Run (1);
		Assert.Equal (MainMenu.View.LEVELS, menu.currentView);
		Assert.True (menu.ModeObj.activeSelf);
		Assert.True (Shown (menu.LevelsMain));
		Assert.False (menu.levels.locks [0].activeSelf);
		Assert.True (menu.levels.locks [1].activeSelf);
		menu.SendMessage ("OnModePressed", 1);
		menu.SendMessage ("OnLevelPressed", 1);
		Run (3);
		Assert.Equal ("hintMode", Application.levelToLoad);
	}

	[Fact]
	public void PlayWithoutEnergyOpensTheEnergyPanel ()
	{
		// Uses up every energy point so that the next play cannot start.
		for (int itr = 0; itr < EnergyManager.MAX_ENERGY; itr++) {
			EnergyManager.UseEnergy ();
		}
		Open ().loadGameplayScene ();
		Run (3);
		Assert.Null (Application.levelToLoad);
		Assert.True (Shown (menu.Energy));
	}

	[Fact]
	public void StoreOpensAtTheEquippedWeaponAndBackMakesThePlayerAttack ()
	{
		PreferenceManager.setItemEquipped (3);
		Open ().SendMessage ("onStorePressed");
		Run (1);
		Assert.Equal (MainMenu.View.STORE, menu.currentView);
		// With item 3 equipped, the store must open scrolled to 0.2 with no z rotation. Back later
		// turns it to 180.
		Assert.Equal (0.2f, menu.StoreScreen.GetComponentInChildren<tk2dUIScrollableArea> ().Value, 3);
		Assert.Equal (0f, menu.StoreScreen.transform.rotation.eulerAngles.z, 1);
		var items = menu.StorePrefab.GetComponent<NewStoreScript> ().items;
		// Item 1 is bought by default, as the start test asserts; item 2 is locked and item 3 is
		// equipped.
		Assert.Equal (new[] { "BOUGHT", "LOCKED", "EQUIPPED" }, System.Array.ConvertAll (items, item => item.text));

		menu.OnBackButtonPressed ();
		Run (0.1f);
		Assert.Equal (MainMenu.View.START, menu.currentView);
		// Going back to the start view sets Attacking on the menu player's animator for under a
		// second.
		Assert.Equal (true, menu.playerAnim.values ["Attacking"]);
		Run (1);
		Assert.Equal (false, menu.playerAnim.values ["Attacking"]);
		Assert.Equal (180f, menu.StoreScreen.transform.rotation.eulerAngles.z, 1);
	}

	[Fact]
	public void BackClosesPanelsStepsToStartThenQuits ()
	{
		PreferenceManager.setFirstLaunch ();
		// While input is ignored, back must do nothing, not even quit.
		Open ().SetIgnoreInput (true);
		menu.OnBackButtonPressed ();
		Assert.False (Application.hasQuit);
		menu.SetIgnoreInput (false);

		menu.OnPlayButtonPressed ();
		Run (1);
		menu.OnBackButtonPressed ();
		Assert.Equal (MainMenu.View.START, menu.currentView);
		// Splitting on a string gives one more piece than it has matches, so this asserts exactly
		// two ad shows so far.
		Assert.Equal (2, Log.Split ("Tapdaq: show").Length - 1);
		menu.SendMessage ("OnEnergyPressed");
		Run (1);
		menu.OnBackButtonPressed ();
		Run (1);
		Assert.False (Shown (menu.Energy));
		Assert.False (Application.hasQuit);
		menu.OnBackButtonPressed ();
		Assert.True (Application.hasQuit);
	}

	[Fact]
	public void EnergyRefillCostsTenCoinsBelowFullEnergy ()
	{
		// 25 coins and two used energy: a refill restores 10 energy and costs 10 coins, leaving
		// 15.
		PlayerPrefs.SetInt ("Coins", 25);
		EnergyManager.UseEnergy ();
		EnergyManager.UseEnergy ();
		Open ().SendMessage ("OnEnergyPressed");
		Assert.Equal ("3", menu.energyTime.text);
		Assert.True (menu.energyFillButton.activeSelf);
		menu.SendMessage ("OnEnergyRefillPressed");
		Assert.Equal (10, EnergyManager.EnergyValue);
		Assert.Equal ("15", menu.coinCurrency.text);
		Assert.True (menu.energyRefillSound.isPlaying);

		// At full energy the panel shows the full message and hides the refill button, and a
		// refill press charges nothing.
		menu.SendMessage ("OnEnergyPressed");
		Assert.Equal ("YOUR ENERGY IS CURRENTLY FULL", menu.energyFillText.text);
		Assert.False (menu.energyFillButton.activeSelf);
		menu.SendMessage ("OnEnergyRefillPressed");
		Assert.Equal (15, PreferenceManager.getPlayerCoins ());

		// With only 5 coins a refill fails, energy stays at 9, and the store's in-app panel opens
		// instead.
		PlayerPrefs.SetInt ("Coins", 5);
		EnergyManager.UseEnergy ();
		menu.SendMessage ("OnEnergyRefillPressed");
		Assert.Equal (9, EnergyManager.EnergyValue);
		Assert.True (menu.StorePrefab.GetComponent<NewStoreScript> ().inAppPanel.activeSelf);
	}

	[Fact]
	public void LevelUpThenRateUsAtLevelTwo ()
	{
		PlayerPrefs.SetInt ("XP", 100);
		Open ();
		// Each answer runs the whole level-up and rate-us sequence. HasRatedUs is reset after each
		// one so the rate-us panel shows again; only LATER leaves it false.
		foreach (var answer in new[] { "RateUsLATER", "RateUsYES", "RateUsNO" }) {
			menu.SendMessage ("ShowLevelUpScreen", 2);
			Run (1);
			Assert.Equal ("2", menu.levelUpScreenVal.text);
			Assert.True (Shown (menu.LevelUp));
			menu.SendMessage ("OnLevelUpContinuePressed");
			Run (1);
			Assert.True (Shown (menu.RateUs));
			// Back while rate-us is showing must not quit the application.
			menu.OnBackButtonPressed ();
			Assert.False (Application.hasQuit);
			menu.SendMessage (answer);
			Run (1);
			Assert.False (Shown (menu.RateUs));
			Assert.Equal (answer != "RateUsLATER", PreferenceManager.HasRatedUs);
			PreferenceManager.HasRatedUs = false;
		}
		// One of the answers has opened the store page.
		Assert.Equal ("market://details?id=com.example.app", Application.openedURL);
		Assert.True (menu.levelUpSound.isPlaying);
	}

	[Fact]
	public void InAppScreenOpensAndBillingReachesTheMenu ()
	{
		Open ().SendMessage ("OnAdCoinsPressed");
		Run (1);
		Assert.True (Shown (menu.IAPScreen));
		menu.OnBackButtonPressed ();
		Run (1);
		Assert.False (menu.isIAPView || Shown (menu.IAPScreen));

		menu.SendMessage ("OnAdCashPressed");
		Run (1);
		var screen = menu.IAPScreen.GetComponent<IAPScreenManager> ();
		Assert.True (screen.cashOffers.activeSelf);
		// Back from the cash offers returns to the coin offers inside the IAP view; a second back
		// leaves the view.
		menu.OnBackButtonPressed ();
		Assert.True (menu.isIAPView && screen.coinOffers.activeSelf);
		menu.OnBackButtonPressed ();
		Assert.False (menu.isIAPView);

		// Cash is stored before the purchase is reported, so the menu's refresh reads 50.
		PlayerPrefs.SetInt ("Cash", 50);
		InAppHandler.ReportPurchase (true, 50);
		Assert.Equal ("50", menu.cashCurrency.text);
		Assert.True (PreferenceManager.AdsRemoved);
	}

	[Fact]
	public void LeaderboardButtonAsksPlayGames ()
	{
		Open ().OnLeaderboardPressed ();
		Assert.Contains ("Play Games: not signed in", Log);
	}

	[Fact]
	public void MenuPlayerShowsTheEquippedWeaponAndWalksThroughTheDoor ()
	{
		PreferenceManager.setItemEquipped (2);
		var player = Open ().player.GetComponent<Controller3DExample1> ();
		// Item 2 equipped means only the second weapon of the three is active.
		Assert.Equal (new[] { false, true, false }, System.Array.ConvertAll (player.weapons, weapon => weapon.activeSelf));
		menu.SendMessage ("enterPlayer");
		Run (2);
		// After 2 s the player stands at Target and the door no longer overrides movement; a
		// second enterPlayer walks it back to the origin.
		Assert.Equal (player.Target.position, player.transform.position);
		Assert.False (menu.player.GetComponentInChildren<EnterExitDoor> ().overrideMovement);
		menu.SendMessage ("enterPlayer");
		Run (2);
		Assert.Equal (Vector3.zero, player.transform.position);
	}
}
