/*
 * Drives the gameplay player built by Scenes.Gameplay through simulated touches, keys and direct
 * calls. After each step it runs frames and checks its transform, the values it set on its
 * animator stub, its weapons, and the buttons and shared constants it changes.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	Controller3DExample player;

	/// <summary>
	/// Equips item 1 when no item is equipped. The pad name chooses the movement control the scene
	/// gets, and three frames let Start run.
	/// </summary>
	Controller3DExample Open (string pad = null)
	{
		if (PreferenceManager.getItemEquipped () == 0) {
			PreferenceManager.setItemEquipped (1);
		}
		player = Scenes.Gameplay (pad);
		Run (0.1f);
		return player;
	}

	/// <summary>
	/// Returns the value last set under that name on the player's animator.
	/// </summary>
	object Animator (string name)
	{
		return player.playerAnim.values [name];
	}

	[Fact]
	public void StickTurnsAndRunsThePlayer ()
	{
		Open ();
		// A finger at (150, 100) acts as a stick push that must turn the player to +x and run it:
		// State 1, Translate 6, and height unchanged.
		Program.Finger (TouchPhase.Began, new Vector2 (150, 100));
		Run (0.5f);
		Assert.Equal (1f, player.transform.forward.x, 3);
		Assert.Equal (1, Animator ("State"));
		Assert.Equal (6f, Animator ("Translate"));
		Assert.Equal (0f, player.transform.position.y);

		// Blocking the horizontal axis for 15 frames must drop the run state to idle.
		Controller3DExample.BlockHorizontalAxis = true;
		Run (0.5f);
		Controller3DExample.BlockHorizontalAxis = false;
		Assert.Equal (0, Animator ("State"));
		// Dragging up and lifting must leave the player facing +z and idle.
		Program.Finger (TouchPhase.Moved, new Vector2 (100, 150));
		Program.Finger (TouchPhase.Ended, new Vector2 (100, 150));
		Run (0.1f);
		Assert.Equal (1f, player.transform.forward.z, 3);
		Assert.Equal (0, Animator ("State"));
	}

	[Fact]
	public void NothingMovesWhileAttackingOrDead ()
	{
		Open ().OnKickAtackStart ();
		Program.Finger (TouchPhase.Began, new Vector2 (150, 100));
		Run (0.5f);
		player.OnKickAtackEnd ();
		player.isDead = true;
		Run (0.5f);
		// A kick in progress and then death block all turning, so forward stays +z, the direction
		// of the identity rotation.
		Assert.Equal (1f, player.transform.forward.z, 3);
		Assert.Equal (0, Animator ("State"));
	}

	[Fact]
	public void EquippedOrPromoWeaponIsHandedToTheAttacks ()
	{
		PreferenceManager.setItemEquipped (2);
		var receiver = Open ().GetComponent<AttackAnimationEventReciever> ();
		// The equipped item n maps to weapons[n - 1], here weapons[1]; UpdateWeapon(0) hands
		// weapons[0] to the receiver as a player weapon.
		Assert.Same (player.weapons [1], receiver.weapon);
		Assert.True (player.weapons [1].gameObject.activeSelf);
		player.UpdateWeapon (0);
		Assert.Same (player.weapons [0], receiver.weapon);
		Assert.True (receiver.weapon.isPlayer && receiver.weapon.gameObject.activeSelf);

		// A retry with the promo weapon uses the discounted id 3 and gives weapons[2], whatever is
		// equipped.
		Constants.retryWithPromoTank = true;
		Constants.discountedWeaponInfo = new Constants.WeaponInfo { id = 3 };
		Assert.Same (Open ().weapons [2], player.GetComponent<AttackAnimationEventReciever> ().weapon);
	}

	[Fact]
	public void AttacksSetTheirAnimationAndEnd ()
	{
		Open ();
		// Each entry is a message name and the expected AttackType, split on the colon.
		foreach (var attack in new[] { "OnAtackStart:0", "OnKickAtackStart:1", "OnDownDefenseStart:2", "OnStabAtackStart:5", "OnStrangleAtackStart:6" }) {
			player.SendMessage (attack.Split (':') [0]);
			Assert.Equal (int.Parse (attack.Split (':') [1]), Animator ("AttackType"));
			Assert.Equal (true, Animator ("Attacking"));
			player.OnAtackEnd ();
			Assert.Equal (false, Animator ("Attacking"));
		}
		// The stab randomiser must be 5 or 10, and RandomKick 1 or 4; no enemy exists in this
		// scene.
		Assert.Contains ((float)Animator ("StabAttackRandom"), new[] { 5f, 10f });
		Assert.False (GameObject.FindGameObjectWithTag ("Enemy"));
		Assert.Contains (player.RandomKick (), new[] { 1, 4 });

		Run (0.1f);
		player.OnStrangleAtackStart ();
		Assert.False (player.isAttacking);
	}

	[Fact]
	public void SuperMoveRunsTheBarDownAndGivesTheButtonsBack ()
	{
		Open ().OnSuperMoveStart ();
		var superMove = player.SuperMoveButton.GetComponentInChildren<BoxCollider> ();
		var kick = player.KickButton.GetComponentInChildren<BoxCollider> ();
		Assert.Equal (3, Animator ("AttackType"));
		Assert.False (player.playerjoystick.enabled || kick.enabled || superMove.enabled);
		// 2.1 s is 63 frames: the super move is over and the stick and kick are back, but the
		// super-move button stays off while the bar drains from between 0.7 and 0.9 to zero over
		// the next 8.5 s.
		Run (2.1f);
		Assert.True (player.playerjoystick.enabled && kick.enabled);
		Assert.False (player.isAttacking || superMove.enabled);
		Assert.InRange (player.SuperMoveBar.Value, 0.7f, 0.9f);
		Run (8.5f);
		Assert.InRange (player.SuperMoveBar.Value, -0.01f, 0.01f);
		Assert.True (superMove.enabled);
	}

	[Fact]
	public void PullThrowsTheSinkPushAndClimb ()
	{
		// Pull must set the flag, trigger the Pull animation and play the sound tagged
		// PullPushSound. The flag clears within 1.1 s, when the sink sits at (2, 1, 0) under
		// BrokenSink.
		Open ().OnPull ();
		Assert.True (Constants.PullButtonPressed && player.playerAnim.values.ContainsKey ("Pull"));
		Assert.True (GameObject.FindGameObjectWithTag ("PullPushSound").GetComponent<AudioSource> ().isPlaying);
		Run (1.1f);
		Assert.False (Constants.PullButtonPressed);
		Assert.Equal ("BrokenSink", player.sinktohide.transform.parent.gameObject.name);
		Assert.Equal (new Vector3 (2, 1, 0), player.sinktohide.transform.position);
		// Two seconds later the sink is released: it has no parent and uses gravity, with a
		// forward force of 2000.
		Run (2);
		var sink = player.sinktohide.GetComponent<Rigidbody> ();
		Assert.True (player.sinktohide.transform.parent == null && sink.useGravity && !player.is_sink_in_hand);
		Assert.Equal (2000f, sink.force.z, 1);

		player.OnPush ();
		Assert.True (Constants.PushButtonPressed);
		Run (2.1f);
		Assert.False (Constants.PushButtonPressed);

		// Climbing turns off the agent and the stick for its duration. After 5 s (150 frames) both
		// are back, with the player at z = 3 and turned 180 degrees.
		player.OnClimb ();
		Assert.False (player.GetComponent<NavMeshAgent> ().enabled || player.playerjoystick.enabled);
		Run (5);
		Assert.True (player.GetComponent<NavMeshAgent> ().enabled && player.playerjoystick.enabled);
		Assert.Equal (3f, player.transform.position.z, 2);
		Assert.Equal (180f, player.transform.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void FileOnlyInADoorColliderWithCutsLeft ()
	{
		// The first call is outside any door collider. Inside one, filing starts only while at
		// least one cut remains.
		Open ().OnFile ();
		Constants.InDoorCollider = true;
		Constants.FileCutRemains = 0;
		player.OnFile ();
		Assert.False (player.playerAnim.values.ContainsKey ("File"));
		Constants.FileCutRemains = 1;
		player.OnFile ();
		Assert.True (player.playerAnim.values.ContainsKey ("File"));
	}

	[Fact]
	public void DoorUnlocksAndToolsAnimate ()
	{
		Open ().OnDoorUnlocked ();
		Run (3.1f);
		var door = GameObject.FindGameObjectWithTag ("LockedDoor");
		Assert.Equal (RigidbodyConstraints.None, door.GetComponent<Rigidbody> ().constraints);
		Assert.True (door.GetComponent<AudioSource> ().isPlaying && Constants.firsttimedoorunlocked);
		foreach (var tool in new[] { "File", "Wrench", "Rod", "Hammer", "Crawl" }) {
			// Maps each tool to its message: File through OnDoorUnlocked, Wrench through OnWrench,
			// Crawl through Crawl, and the others through HitWith plus the tool name.
			player.SendMessage (tool == "File" ? "OnDoorUnlocked" : tool == "Wrench" ? "OnWrench" : tool == "Crawl" ? "Crawl" : "HitWith" + tool);
			Assert.True (player.playerAnim.values.ContainsKey (tool));
		}
		player.LookAtTarget (door.transform);
		// The door lies along +z from the player, so looking at it gives forward z = 1.
		Assert.Equal (1f, player.transform.forward.z, 3);
	}

	[Fact]
	public void ArrowKeysPanTheCamera ()
	{
		Open ();
		var camera = Camera.main.transform;
		Input.heldKeys.Add (KeyCode.LeftArrow);
		Input.heldKeys.Add (KeyCode.UpArrow);
		// Holding left and up for 30 frames must move the camera to (-10, 18, 2).
		Run (1);
		Assert.Equal (-10f, camera.position.x, 1);
		Assert.Equal (18f, camera.position.y, 1);
		Assert.Equal (2f, camera.position.z, 1);
	}

	[Fact]
	public void TouchpadReportsTheFingersMovement ()
	{
		var pad = (CNTouchpad)Open ("touchpad").MovementJoystick;
		Vector3 moved = Vector3.zero;
		bool lifted = false;
		pad.ControllerMovedEvent += input => moved = input;
		pad.FingerLiftedEvent += () => lifted = true;
		Program.Finger (TouchPhase.Began, new Vector2 (400, 100));
		Program.Finger (TouchPhase.Moved, new Vector2 (410, 100));
		// A 10 px move right, normalised, reads (1, 0) and is passed on unchanged to
		// ControllerMovedEvent.
		Assert.Equal (new Vector2 (1, 0), pad.CurrentAxisValues);
		Assert.Equal (new Vector3 (1, 0, 0), moved);
		Run (0.1f);
		Assert.Equal (1f, player.transform.forward.x, 3);
		pad.IsAlwaysNormalized = false;
		// Values are the step since the previous touch, not since the start: (410, 100) to (413,
		// 104) gives (3, 4) when not normalised.
		Program.Finger (TouchPhase.Moved, new Vector2 (413, 104));
		Assert.Equal (new Vector2 (3, 4), pad.CurrentAxisValues);
		Program.Finger (TouchPhase.Ended, new Vector2 (413, 104));
		Assert.True (lifted);
		Assert.Equal (Vector2.zero, pad.CurrentAxisValues);
	}

	[Fact]
	public void ThrowableTouchpadGlidesAfterTheLift ()
	{
		var pad = (CNThrowableTouchpad)Open ("throwable").MovementJoystick;
		Program.Finger (TouchPhase.Began, new Vector2 (400, 100));
		Program.Finger (TouchPhase.Moved, new Vector2 (410, 100));
		// Each step multiplies the glide by 0.9: 0.9 while moving, 0.81 on lift, 0.729 after one
		// frame. Within 33 more frames it must reach exactly zero.
		Assert.Equal (0.9f, pad.CurrentAxisValues.x, 4);
		Program.Finger (TouchPhase.Ended, new Vector2 (410, 100));
		Assert.False (pad.IsCurrentlyTweaking);
		Assert.Equal (0.81f, pad.CurrentAxisValues.x, 4);
		Run (1 / 30f);
		Assert.Equal (0.729f, pad.CurrentAxisValues.x, 4);
		Run (1.1f);
		Assert.Equal (Vector2.zero, pad.CurrentAxisValues);
	}
}
