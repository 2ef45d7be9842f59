/*
 * Assembles each scene in code. Begin clears the engine and any pending level load and makes an
 * inactive root, and New parents objects under it unless given a parent. The scene's known fields
 * are set by hand, then Fill gives each still-null public GameObject, Transform or concrete
 * Component field a fresh object. Only then is the root switched on. The static root ties these
 * steps together, so Begin must run first.
 */
using System.Linq;
using UnityEngine;

// Builds the scenes as Unity loads them: every object created under an inactive root, the inspector's
// fields filled, then the root switched on.
public static class Scenes
{
	/// <summary>
	/// Root of the scene being built; replaced by each Begin.
	/// </summary>
	static GameObject root;

	static GameObject New (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var gameObject = new GameObject (name);
		// The parent is set before the position, so x, y and z are local to that parent.
		gameObject.transform.parent = (parent ?? root).transform;
		gameObject.transform.localPosition = new Vector3 (x, y, z);
		return gameObject;
	}

	static GameObject[] Many (string name, int count, GameObject parent = null)
	{
		// Numbering starts at 1: Many ("Weapon", 3) gives Weapon1, Weapon2 and Weapon3.
		return Enumerable.Range (1, count).Select (i => New (name + i, parent)).ToArray ();
	}

	static void Begin (string name)
	{
		Engine.Clear ();
		// Clearing the request keeps Program.Wait from rebuilding gameplay again on the next
		// frame.
		Application.levelToLoad = null;
		root = new GameObject (name);
		root.SetActive (false);
	}

	static void Fill (Component script)
	{
		// Only public instance fields still null are filled, so references set earlier are kept;
		// fields of other types stay null.
		foreach (var field in script.GetType ().GetFields ().Where (f => !f.IsStatic && f.GetValue (script) == null)) {
			if (field.FieldType == typeof (GameObject)) {
				field.SetValue (script, New (field.Name));
			} else if (field.FieldType == typeof (Transform)) {
				field.SetValue (script, New (field.Name).transform);
			} else if (typeof (Component).IsAssignableFrom (field.FieldType) && !field.FieldType.IsAbstract) {
				var component = New (field.Name).AddComponent (field.FieldType);
				// The panel starts at its index-1 spot (0, -20, 0), so MoveToPostion (0) tweens it
				// to the origin and MoveToPostion (1) back.
				if (component is AnimateTweenUsingPositionArray panel) {
					panel.positions = new[] { Vector3.zero, new Vector3 (0, -20, 0) };
					panel.transform.position = panel.positions [1];
				}
				field.SetValue (script, component);
			}
		}
	}

	public static MainMenu Menu ()
	{
		Begin ("menu");
		var menu = New ("MainMenu").AddComponent<MainMenu> ();
		menu.levels = menu.gameObject.AddComponent<LevelButtonsInitializer> ();
		// LevelLock1 to LevelLock5, one per level button.
		menu.levels.locks = Many ("LevelLock", 5);
		New ("Tapdaq").AddComponent<TapdaqManager> ();
		menu.door = New ("door", null, 0, 0, 3);
		menu.player = New ("player");
		var player = menu.player.AddComponent<Controller3DExample1> ();
		player.weapons = Many ("Weapon", 3, menu.player);
		// Only the first weapon starts active.
		player.weapons [1].SetActive (false);
		player.weapons [2].SetActive (false);
		player.Target = New ("Target", null, 0, 0, 5).transform;
		player.Agent = menu.player.AddComponent<NavMeshAgent> ();
		New ("Door", menu.player).AddComponent<EnterExitDoor> ();
		menu.playerAnim = New ("playerAnim", menu.player).AddComponent<Animator> ();
		var store = (menu.StorePrefab = New ("StorePrefab")).AddComponent<NewStoreScript> ();
		store.items = Many ("StoreItem", 3, menu.StorePrefab).Select (item => item.AddComponent<TextMesh> ()).ToArray ();
		store.inAppPanel = New ("InAppPanel", menu.StorePrefab);
		store.inAppPanel.SetActive (false);
		menu.StoreScreen = New ("StoreScreen");
		menu.StoreScreen.transform.localRotation = Quaternion.Euler (0, 0, -180);
		New ("ScrollArea", menu.StoreScreen).AddComponent<tk2dUIScrollableArea> ();
		// Fill runs after the hand-set fields, so it only creates what is missing, including
		// IAPScreen and ModeObj used below.
		Fill (menu);
		// The manager goes on the IAPScreen object that Fill just made; its own Fill then creates
		// coinOffers and cashOffers.
		var inApp = menu.IAPScreen.gameObject.AddComponent<IAPScreenManager> ();
		Fill (inApp);
		// With cash offers hidden, onBACK skips its first branch until onGetCash shows them.
		inApp.cashOffers.SetActive (false);
		menu.ModeObj.SetActive (false);
		root.SetActive (true);
		return menu;
	}

	// pad: null for the stick, "touchpad" or "throwable" to move the player with that pad instead.
	public static Controller3DExample Gameplay (string pad)
	{
		Begin ("office environment");
		var camera = New ("Main Camera", null, 0, 8, -8);
		// Camera.main finds its camera through this tag.
		camera.tag = "MainCamera";
		camera.transform.localRotation = Quaternion.Euler (45, 0, 0);
		camera.AddComponent<Camera> ();
		camera.AddComponent<CameraMove> ();
		camera.AddComponent<CameraFollowExample> ();
		var pullSound = New ("PullPushSound");
		pullSound.tag = "PullPushSound";
		pullSound.AddComponent<AudioSource> ();
		var door = New ("LockedDoor", null, 0, 0, 6);
		door.tag = "LockedDoor";
		door.AddComponent<AudioSource> ();
		door.AddComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotationY;
		New ("BrokenSink", null, 2, 1, 0).tag = "BrokenSink";
		New ("Enemy", null, 0, 0, 1).tag = "Enemy";

		var player = New ("Player").AddComponent<Controller3DExample> ();
		player.gameObject.AddComponent<AttackAnimationEventReciever> ();
		player.gameObject.AddComponent<NavMeshAgent> ();
		player.gravity = new Vector3 (0, -9.81f, 0);
		player.runThreshold = 0.5f;
		// Each weapon object gets a WeaponCollisionCheck and starts inactive; the array holds
		// those components, not the objects.
		player.weapons = Many ("Weapon", 3, player.gameObject).Select (weapon => weapon.AddComponent<WeaponCollisionCheck> ()).ToArray ();
		foreach (var weapon in player.weapons) {
			weapon.gameObject.SetActive (false);
		}
		player.playerAnim = New ("PlayerModel", player.gameObject).AddComponent<Animator> ();
		New ("KillRange", player.playerAnim.gameObject, 0, 0, 0.5f).AddComponent<KillEnemyRange> ();
		player.characterControllerCenterSource = New ("Hips", player.playerAnim.gameObject, 0, 1, 0).transform;
		foreach (var name in new[] { "SuperMoveButton", "KickButton", "PunchButton" }) {
			var button = New (name);
			New ("Collider", button).AddComponent<BoxCollider> ();
			// Each name must match a public field of Controller3DExample: GetField gives null for
			// any other name, and SetValue then throws.
			typeof (Controller3DExample).GetField (name).SetValue (player, button);
		}
		player.sinktohide = New ("Sink", player.gameObject, 0, 1, 0.5f);
		player.sinktohide.AddComponent<Rigidbody> ();
		player.sinktohide.AddComponent<BoxCollider> ().isTrigger = true;
		player.is_sink_in_hand = true;
		player.DoorToUnlock = door;
		player.ClimbDownPoint = New ("ClimbDownPoint", null, 0, 0.5f, 3).transform;
		player.ClimbDownPoint.localRotation = Quaternion.Euler (0, 180, 0);

		player.playerjoystick = New ("Joystick").AddComponent<CNJoystick> ();
		player.playerjoystick.Center = new Vector2 (100, 100);
		player.MovementJoystick = player.playerjoystick;
		if (pad != null) {
			// "throwable" picks the throwable touchpad; any other non-null value gets the plain
			// one.
			player.MovementJoystick = New ("Touchpad").AddComponent (pad == "throwable" ? typeof (CNThrowableTouchpad) : typeof (CNTouchpad)) as CNAbstractController;
			// At (400, 100) the pad sits 300 px from the stick, well outside the stick's default
			// 100 px touch zone.
			player.MovementJoystick.Center = new Vector2 (400, 100);
		}
		// Fill runs after the wiring so the hand-set fields are kept.
		Fill (player);
		root.SetActive (true);
		return player;
	}
}
