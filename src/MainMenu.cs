/*
 * Main-menu behaviour that moves between start, store and level-selection views, tracked in
 * currentView. The back button is routed through any open overlay (the IAP panel, then the energy
 * panel) before the view itself is changed, and it is ignored while ignoreInput is set. Start
 * restores saved defaults and the cash and XP displays. It then either goes straight to play when
 * Constants.OnNextPressed is set or shows the TapdaqManager menu ad, which covering panels hide
 * and a return to a view shows again. Playing spends energy, then tweens and fades before loading
 * a scene chosen by Constants.SelectedGameMode.
 */
using System;
using System.Collections;
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	public static event System.Action OnPlayPressed = delegate { };
	public static event System.Action OnPlayFromStore = delegate { };
	public static event System.Action OnLevel1Pressed = delegate { };
	public static event System.Action OnUpgradePressedEvent = delegate { };
	public static event System.Action OnBackPressed = delegate { };
	public static bool IsTutorialAllowed = false;

	public void SetIgnoreInput(bool flag)
	{
		ignoreInput = flag;
	}

	private void setDefaultLevels()
	{
		PreferenceManager.setLevelUnlocked (1);
	}

	/// <summary>
	/// Polls once a second, at most seven times, while the menu ad is unloaded and an ad is
	/// reported available, then hides the waiting overlay. If no ad is available the loop is
	/// skipped and the overlay goes at once.
	/// </summary>
	IEnumerator CheckAdLoad () {
		int attempts = 0;
		while (!FindObjectOfType<TapdaqManager> ().getIsMainMenuAdLoaded() && attempts < 7 && FindObjectOfType<TapdaqManager> ().isAdAvailable) {
			yield return new WaitForSeconds (1f);
			attempts++;
		}
		waitingBG.SetActive(false);

	}

	/// <summary>
	/// Refreshes the bar every ten seconds for as long as the coroutine runs. Unity stops it when
	/// the GameObject is deactivated or destroyed.
	/// </summary>
	private IEnumerator UpdateEnergyBar() {
		while (true) {
			mEnergyBar.updateBar (EnergyManager.EnergyValue);

			yield return new WaitForSeconds (10);
		}
	}

	private void hideTapdaqAd () {
		FindObjectOfType<TapdaqManager> ().HideMainMenuAd ();
	}

	private void showTapdaqAd () {
		FindObjectOfType<TapdaqManager> ().showMainMenu ();
	}

	void Start () 
	{
		StartCoroutine (UpdateEnergyBar ());
		
		fadeOverlay.SetScreenOverlayColor (new Color (0f, 0f, 0f, 0f));

		setDefaultLevels ();
		// Item 1 is marked bought on every Start, and it is equipped when the saved equipped item
		// is 0, so the store opens with an equipped item.
		PreferenceManager.setitemBought (1);
		
		if (PreferenceManager.getItemEquipped () == 0) {
			PreferenceManager.setItemEquipped (1);
		}

		Constants.level = PreferenceManager.getXP_LEVEL ();
		
		mEnergyBar.updateBar(EnergyManager.EnergyValue);
		
		// The splash event is logged only on a normal menu entry. OnNextPressed is read again
		// further down and is cleared in OnPlayButtonPressed.
		if(!Constants.OnNextPressed) {
			SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:MainMenuScreen");
		}
		Constants.reset ();
		
		reloadCash();
		Constants.Current_Scene = Constants.Android_Scene.MENU;
		
		//Set level
		int toNextLevel = 1;
		int playerLevel = 1;
		int levelNo = PreferenceManager.getXP_LEVEL(ref toNextLevel, ref playerLevel);
		levelNumber.text = levelNo.ToString();
		
		// The float cast keeps the ratio from truncating to 0, e.g. 30 of 120 scales the XP bar to
		// 0.25 on x.
		levelBar.localScale = new Vector3((float)toNextLevel/playerLevel, 1,1);
		
		InAppHandler.initialize();
		
		reloadCash();
		
		if(Constants.OnNextPressed)
		{
			OnPlayButtonPressed();
		}
		else 
		{
			showTapdaqAd();
		}
	}

	public bool IsStartScreen()
	{
		return currentView == View.START;
	}

	private void onStorePressed()
	{
		StorePrefab.GetComponent<NewStoreScript>().refreshItems();
		
		
		// Equipped ids start at 1, so subtracting 1 gives a zero-based index, and an id of 0 gives
		// -1, which is clamped to 0. Each item is 10% of the scroll, so item 4 scrolls to 0.3.
		var weaponID = PreferenceManager.getItemEquipped()-1;
		weaponID = weaponID==-1?0:weaponID;
		
		StoreScreen.gameObject.GetComponentInChildren<tk2dUIScrollableArea> ().SetScrollPercentWithoutEvent (weaponID * 0.1f);
		
		currentView = View.STORE;
		BackButton.MoveToPostion(0, false,0);
		PlayButton.SetActive (false);
		LeanTween.rotateZ(StoreScreen,0, 0.5f).setEase(LeanTweenType.easeOutBack);
		SingeltonBase<GAManager>.Instance.LogDesignEvent("Store");
	}
	
	/// <summary>
	/// Blocks the back button for 0.9 seconds. Invoke finds SelectionAnimationEnded by its name
	/// string, so renaming that method stops the unblock.
	/// </summary>
	public void ItemSelected () {
		ignoreInput = true;
		Invoke ("SelectionAnimationEnded", 0.9f);
	}
	
	void SelectionAnimationEnded () {
		ignoreInput = false;
	}

	public enum LevelType
	{
		SERIAL = 0,
		RANDOM,
		SPECIAL
	}

	/// <summary>
	/// Each subscription is undone in OnDisable so the static InAppHandler events don't call a
	/// disabled menu; the ad-wait coroutine restarts on every enable.
	/// </summary>
	void OnEnable () {
		InAppHandler.AdStatusRecieved += AdStatus;
		InAppHandler.CashPurchased += updateCash;
		
			
		StartCoroutine (CheckAdLoad ());
	}

	void OnDisable () {
		InAppHandler.AdStatusRecieved -= AdStatus;
		InAppHandler.CashPurchased -= updateCash;
	}

	void Update () {}
	
	// SETTING VALUES
	public void reloadCash () {
		coinCurrency.text = string.Empty+PreferenceManager.getPlayerCoins();
		cashCurrency.text = string.Empty+PreferenceManager.getPlayerCash();
	}
	
	void AdStatus(bool status) 
	{
		print("Ad Status = " + status);
		// A false status leaves AdsRemoved as it was, so a removal already recorded is not undone
		// here.
		if(status)
		{
			PreferenceManager.AdsRemoved = true;
		}
	}
	
	void updateCash (int c) {
		print ("Coins bought"+c);
		reloadCash ();
	}

	public GameObject waitingBG;

	void OnMoreGamePressed() {
	}

	public GameObject ModeObj;	
	
	public GameObject door;
	public GameObject player;
	public GameObject StorePrefab;
	public GameObject StoreScreen;
	public GameObject StoreButton;
	public GameObject PlayButton;
	public GameObject LeaderBoardButton;
	public GameObject energyFillButton;
	public Animator anim;
	public AnimateTweenUsingPositionArray BackButton;
	public AnimateTweenUsingPositionArray Energy;
	public AnimateTweenUsingPositionArray LevelsMain; //MODES
	public AnimateTweenUsingPositionArray LevelScreen;
	public AnimateTweenUsingPositionArray RiotLevelScreen;
	public AnimateTweenUsingPositionArray RateUs;
	public AnimateTweenUsingPositionArray LevelUp;
	public AnimateTweenUsingPositionArray IAPScreen;
	public TextMesh connectingScreenTxt;
	
	public TextMesh coinCurrency ;
	public TextMesh cashCurrency ;
	public TextMesh energyFillText;

	public TextMesh levelNumber;
	public Transform levelBar;
	public TextMesh levelUpScreenVal;
	public TextMesh levelUpScreenReward;

	public GameObject WeaponLockingItem;
	
	public EnergyBar mEnergyBar;
	public TextMesh energyTime;
	public Animator playerAnim;
	public bool isAttacking;
	public LevelButtonsInitializer levels;
	public GameObject loadingImage;

	public CameraFade fadeOverlay;

	public LevelType selectedLevelType;
	public View currentView;
	private bool ignoreInput;
	bool isEnergyView, isHealthView, isLeaderboardView, isOnConnectingScreen;
	bool isShowingConnectingForLeaderboard, loadingEnergy;
	public bool isIAPView; 
	public enum View
	{
		START,
		STORE,
		LEVELS,
		MODES
	}

	IEnumerator attackCoroutine () {
		OnAttackStart ();
		yield return new WaitForSeconds (1f);
		OnAttackEnd ();
	}
	
	public void OnAttackStart () {
		isAttacking = true;
		UpdateAttackStateMachine ();
	}
	
	public void OnAttackEnd () {
		isAttacking = false;
		UpdateAttackStateMachine ();
		playerAnim.SetFloat ("AttackVal", 0.0f);
		
	}
	
	void UpdateAttackStateMachine () {
		Debug.Log ("playerAnim.GetFloat('AttackVal'): " + playerAnim.GetFloat ("AttackVal"));
		
		
		playerAnim.SetBool ("Attacking", isAttacking);
		
	}
	
	public void animatemode () {
		ModeObj.SetActive (true);
	}
	
	public void OnBackButtonPressed () {
		print (currentView);
		if (ignoreInput) {
			return;
		}
		
		if(isIAPView)
		{
			// onBACK's return value becomes the new isIAPView, so the IAP screen decides whether
			// it stays open after handling back.
			isIAPView = IAPScreen.GetComponent<IAPScreenManager>().onBACK();
		}
		else if (isEnergyView) {
			isEnergyView = false;
			Energy.MoveToPostion (1);
		} else {
			if (currentView == View.START) {
				Application.Quit ();
			} else if (currentView == View.STORE) {
				BackButton.MoveToPostion (1);
				currentView = View.START;
				PlayButton.SetActive (true);
				LeanTween.rotateZ (StoreScreen, -180, 0.5f).setEase (LeanTweenType.easeOutBack);
				StartCoroutine (attackCoroutine ());
				LeanTween.moveLocalX (WeaponLockingItem, -1000, 0.25f);
				
			} else if (currentView == View.LEVELS) {
				LeanTween.rotateY (door, 0, 1f);
				currentView = View.START;
				LevelsMain.MoveToPostion (1, false, 0f, delegate() {});
				PlayButton.SetActive (true);
				BackButton.MoveToPostion (1);
			}
			// Runs after every view branch, so the menu ad returns after leaving the store or the
			// levels. The IAP and energy branches don't re-show it.
			showTapdaqAd ();
		}
	}
	
	void OnEnergyPressed () {
		hideTapdaqAd ();
		isEnergyView = true;
		
		// If both values are integers the division truncates, e.g. 250 remaining seconds at 120
		// per unit shows 2 + 1 = 3.
		var timeCounter = (EnergyManager.RemainingSeconds / EnergyManager.SECONDS_PER_ENERGY) + 1;
		
		energyTime.text = timeCounter.ToString ();
		energyFillButton.SetActive (EnergyManager.EnergyValue < EnergyManager.MAX_ENERGY);
		if(EnergyManager.EnergyValue == EnergyManager.MAX_ENERGY){
			energyFillText.text = "YOUR ENERGY IS CURRENTLY FULL";
			energyTime.text = " ";
		}
		Energy.MoveToPostion (0);
	}
	
	public AudioSource energyRefillSound;
	public AudioSource energyConsumedSound;
	public AudioSource levelUpSound;

	void OnEnergyRefillPressed () {
		// A refill costs 10 coins and needs energy below full. With fewer than 10 coins the in-app
		// panel opens instead; with enough coins but full energy nothing happens and the energy
		// panel stays open.
		if (PreferenceManager.getPlayerCoins () >= 10 && EnergyManager.EnergyPercentage < 1) {
			EnergyManager.FillEnergy ();
			PreferenceManager.decrementPlayerCoins (10);
			reloadCash ();
			OnEnergyRefillCanceled ();
			Methods.playSound (energyRefillSound);
			mEnergyBar.updateBar (EnergyManager.EnergyValue);
		} else if (PreferenceManager.getPlayerCoins () < 10) {
			StorePrefab.GetComponent<NewStoreScript>().ShowInAppPanel(true);
			OnEnergyRefillCanceled ();
		}
	}
	
	void OnEnergyRefillCanceled () {
		Energy.MoveToPostion (1);
	}


	void OnLevelUpContinuePressed () {
		SetIgnoreInput (false);

		// The rate prompt is decided in the tween's completion callback, so it appears only after
		// the level-up panel has moved away. It shows only at XP levels 2 and 5, and only for a
		// player who hasn't answered yes or no.
		LevelUp.MoveToPostion (1, false, 0f, delegate {
			if(PreferenceManager.HasRatedUs == false)
			{
				if(PreferenceManager.getXP_LEVEL() == 2 || PreferenceManager.getXP_LEVEL() == 5)
				{
					RateUs.MoveToPostion(0);
					SetIgnoreInput(true);
				}
			}
		});
	}

	void ShowLevelUpScreen (int level) {
		SetIgnoreInput (true);
		levelUpScreenVal.text = level.ToString ();
		LevelUp.MoveToPostion (0);
		
		Methods.playSound (levelUpSound);
	}

	void RateUsYES () {
		PreferenceManager.HasRatedUs = true;
		RateUs.MoveToPostion (1);
		SetIgnoreInput (false);
		Application.OpenURL ("market://details?id=com.example.app");
	}

	void RateUsNO () {
		PreferenceManager.HasRatedUs = true;
		RateUs.MoveToPostion (1);
		SetIgnoreInput (false);
	}

	/// <summary>
	/// Later closes the prompt without setting HasRatedUs, so it can appear again at the next
	/// qualifying level.
	/// </summary>
	void RateUsLATER () {
		RateUs.MoveToPostion (1);
		SetIgnoreInput (false);
	}

	void OnAdCoinsPressed () {

		hideTapdaqAd ();
		SetIgnoreInput(true);

		Constants.IAPEventFlowString = "IAPScreen";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.IAPEventFlowString);
		isIAPView = true;
		IAPScreen.MoveToPostion(0, false, 0f, delegate() {
				SetIgnoreInput(false);
		});
		
	}

	void OnAdCashPressed () {
		SetIgnoreInput(true);
		Constants.IAPEventFlowString = "IAPScreen";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.IAPEventFlowString);
		isIAPView = true;
		// Once the panel is in place, SendMessage calls onGetCash by name on the IAPScreen
		// GameObject.
		IAPScreen.MoveToPostion(0, false, 0f, delegate() {
			IAPScreen.SendMessage("onGetCash");
		});
	}

	public void OnPlayButtonPressed () {

		hideTapdaqAd ();
		LeanTween.rotateY (door, -70, 1f);
		
		// On first launch, level selection is skipped: level 1 is chosen and the scene load starts
		// at once if there is enough energy.
		if (PreferenceManager.isFirstLaunch ()) {
			PreferenceManager.setFirstLaunch ();
			Constants.Selected_Level = 1;
			if (!Constants.OnNextPressed) {
				SingeltonBase<GAManager>.Instance.LogDesignEvent ("SplashStart:MainMenuScreen:PlayButtonMainMenu");
			}
			
			loadGameplayScene ();
		} else {
			if (!Constants.OnNextPressed) {
				SingeltonBase<GAManager>.Instance.LogDesignEvent ("SplashStart:MainMenuScreen:PlayButtonMainMenu");
			}
			currentView = View.LEVELS;
			PlayButton.SetActive (false);
			levels.refreshLevels ();
			Invoke ("animatemode", .25f);
			LevelsMain.MoveToPostion (0, false);
			BackButton.MoveToPostion (0, false, 0.5f);
		}
		
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("SplashStart:MainMenuScreen:PlayButtonMainMenu:LevelScreen");
		// Cleared here so a later return to the menu runs as a normal entry unless the flag is set
		// again.
		Constants.OnNextPressed = false;
		
	}
	
	void enterPlayer () {
		player.GetComponentInChildren<EnterExitDoor> ().overrideMovement = false;
		player.GetComponent<Controller3DExample1>().togglePosition ();
	}
	
	public void loadGameplayScene () {
		
		// Energy is spent before the transition begins; without enough energy the energy panel
		// opens instead and no scene loads.
		if (EnergyManager.HasEnoughEnergyToPlay ()) {
			EnergyManager.UseEnergy ();
			mEnergyBar.updateBar(EnergyManager.EnergyValue);
			
			if (Constants.SelectedGameMode == Constants.GAME_MODE.DEFAULT)
			{
				LevelScreen.MoveToPostion(1, false, 0f, delegate {
					StartCoroutine(loadLevelAfterDelay());
				});
			}
			else if (Constants.SelectedGameMode == Constants.GAME_MODE.RIOT)
			{
				RiotLevelScreen.MoveToPostion(1, false, 0f, delegate {
					StartCoroutine(loadLevelAfterDelay());
				});
			}
			else  //Location based
			{
				LevelsMain.MoveToPostion(1, false, 0f, delegate {
					StartCoroutine(loadLevelAfterDelay());
				});
			}
		}
		else
		{
			OnEnergyPressed();
		}
	}

	IEnumerator loadLevelAfterDelay () {

		SingeltonBase<GAManager>.Instance.LogDesignEvent ("SplashStart:MainMenuScreen:PlayButtonMainMenu:LevelScreen:Mission" + Constants.Selected_Level);

		fadeOverlay.StartFade (new Color (0, 0, 0, 1f), 5f);
		yield return new WaitForSeconds(2f);
		Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
		
		// RIOT loads the hintMode scene and every other mode loads office environment, both by
		// scene name, so both have to be in the build's scene list.
		if(Constants.SelectedGameMode == Constants.GAME_MODE.RIOT)
		{
			Application.LoadLevel("hintMode");			
		}
		else
		{
			Application.LoadLevel("office environment");
		}
	}
	
	public void OnLeaderboardPressed () {
		PlayServicesManager.ShowLeaderboard();
	}
}
