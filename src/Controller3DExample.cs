/*
 * Drives a player character from a virtual joystick and from public action methods. Each frame
 * Update reads the joystick, turns it into a camera-relative facing through CommonMovementMethod
 * and RotateCoroutine, applies gravity to the CharacterController and feeds movement values to the
 * Animator. Attack methods come in start/end pairs that set isAttacking, which pauses Update, and
 * mirror it into the Animator through UpdateAttackStateMachine. Pull, push, climb and door actions
 * set shared flags on Constants and finish later through Invoke or coroutines with fixed delays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(CharacterController))]
public class Controller3DExample : MonoBehaviour
{
	public const float ROTATE_SPEED = 2f;
	public TrySelection tray;
	private AudioSource pull_sink;
	private AudioSource unloack_door_sound;
	public AudioSource footsteps;

	public Vector3 gravity;

	
	public float movementSpeed = 5f;
	public float runThreshold = 1f;
	public CNAbstractController MovementJoystick;
	public GameObject HandAnim;
	public GameObject SuperMoveButton;
	public GameObject KickButton;
	public GameObject PunchButton;
	private int AttackID = 1;
	public CNJoystick playerjoystick;
	CharacterController _characterController;
	Transform _mainCameraTransform;
	Transform _transformCache;
	Transform _playerTransform;
	
	

	
	public Animator playerAnim;
	public Transform characterControllerCenterSource;
	public Vector3 centerFixOffset;
	public bool isDead = false;
	public Transform ClimbDownPoint;
	public bool is_sink_in_hand = false;
	public GameObject sinktohide;
	public GameObject DoorToUnlock;
	public WeaponCollisionCheck[] weapons;
	public tk2dUIProgressBar SuperMoveBar;
	
	/// <summary>
	/// Static, so one setting applies to every instance; while set, Update zeroes the matching
	/// joystick axis.
	/// </summary>
	public static bool BlockHorizontalAxis = false;
	public static bool BlockVerticalAxis = false;
	
	private void Awake()
	{
		if(HandAnim!=null)
		{
			LeanTween.moveLocalX(HandAnim,-100f,0.5f).setLoopPingPong().setUseEstimatedTime(true);
		}
		
		// The stored item number is treated as 1-based, so item 1 maps to weapons[0]; a promo
		// retry replaces it with the discounted weapon's id, shifted the same way.
		int equippedWeapon=PreferenceManager.getItemEquipped()-1;
		
		if(Constants.retryWithPromoTank && Constants.discountedWeaponInfo!=null)
		{
			equippedWeapon = ((int)Constants.discountedWeaponInfo.id-1);
		}
		
		// The chosen weapon is handed to the animation event receiver and its object is activated;
		// other weapons are left as they are.
		gameObject.GetComponent<AttackAnimationEventReciever>().weapon=weapons[equippedWeapon];
		
		weapons[equippedWeapon].gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Unlike Awake, equippedWeapon is already a 0-based index. Other weapons are not deactivated here.
	/// </summary>
	public void UpdateWeapon(int equippedWeapon)
	{
		gameObject.GetComponent<AttackAnimationEventReciever>().weapon=weapons[equippedWeapon];
		
		gameObject.GetComponent<AttackAnimationEventReciever>().weapon.SetIsPlayer(true);
		
		weapons[equippedWeapon].gameObject.SetActive(true);
	}
	
	private void Start()
	{
		pull_sink=GameObject.FindGameObjectWithTag("PullPushSound").GetComponent<AudioSource>();
		unloack_door_sound=GameObject.FindGameObjectWithTag("LockedDoor").GetComponent<AudioSource>();
		
		_characterController = GetComponent<CharacterController>();
		_mainCameraTransform = Camera.main.GetComponent<Transform>();
		_transformCache = GetComponent<Transform>();
		_playerTransform = transform;
		
		// GetComponentInChildren skips inactive objects by default, so each button is briefly
		// activated to find its collider and then returned to the state it had before.
		bool isKickActive = KickButton.activeSelf;
		bool isSuperMoveActive = SuperMoveButton.activeSelf;
		bool isPunchActive = PunchButton.activeSelf;
				
		KickButton.SetActive(true);
		SuperMoveButton.SetActive(true); 
		PunchButton.SetActive(true);
		if(PunchButton)
		{
			PunchButtonCollider = PunchButton.GetComponentInChildren<BoxCollider>();   
		}
		
		if(KickButton)
		{
			KickButtonCollider = KickButton.GetComponentInChildren<BoxCollider>();   
		}
		
		if(SuperMoveButton)
		{
			SuperMoveButtonCollider = SuperMoveButton.GetComponentInChildren<BoxCollider>();   
		}

		PunchButton.SetActive(isPunchActive);
		KickButton.SetActive(isKickActive);
		SuperMoveButton.SetActive(isSuperMoveActive);
		
		
		CameraFollowExample.GetInstance ().enabled = false;
		

	}

	private BoxCollider PunchButtonCollider;
	private BoxCollider KickButtonCollider;
	private BoxCollider SuperMoveButtonCollider;
	
	public void LookAtTarget(Transform target)
	{
		// Uses the player's own height for the target point, so the turn is only about the
		// vertical axis.
		Quaternion rotation = Quaternion.LookRotation(new Vector3(target.position.x, transform.position.y, target.position.z) - transform.position, Vector3.up);
		transform.rotation = rotation;
	}

	private int interval=0;
	
	
	public bool isAttacking;
	
	
	private void Update()
	{
		// While an attack runs or the player is dead, no input is read, no gravity is applied and
		// animator values stay as they were.
		if(isAttacking || isDead)
		{
			return;
		}

		Vector3 movement = new Vector3(MovementJoystick.GetAxis("Horizontal"), 0f, MovementJoystick.GetAxis("Vertical"));

		// With both blocks set, movement ends up zero.
		if(BlockHorizontalAxis)
		{
			movement=new Vector3(0,0,movement.z);
		}
		
		if(BlockVerticalAxis)
		{
			movement=new Vector3(movement.x,0,0);
		}
		
		CommonMovementMethod(movement);
		
		// This is the only Move call here and it applies gravity alone; joystick input only sets
		// facing and animator values.
		_characterController.Move(gravity * Time.deltaTime);
		// Above runThreshold the Animator State is 1; otherwise it is 0 and the footsteps sound is
		// stopped.
		if(movement.magnitude>runThreshold)
		{
			playerAnim.SetInteger ("State",1);
		}
		else
		{
			footsteps.Stop();
			playerAnim.SetInteger ("State",0);
		}
		
		// Runs when interval is a multiple of 10.
		if(interval%10==0)
		{
			// Magnitudes under 0.4 snap to 0, so 0.5 gives Translate 3 and 1.0 gives 6.
			float maxVal = Mathf.Sqrt((movement.z*movement.z)+(movement.x*movement.x));
			
			if(maxVal>0 && maxVal<0.4f)
			{
				maxVal=0;
			}
			
			playerAnim.SetFloat("Translate",maxVal*6);
		}	
		
		// The controller's center tracks characterControllerCenterSource, expressed in the
		// Animator object's local space, with its height pinned to 1.
		var center = playerAnim.transform.InverseTransformPoint(characterControllerCenterSource.transform.position);
		center.y = 1.0f;
		_characterController.center = center;

		
		// Any drop below world height 0 is undone by translating straight back up to 0.
		if (transform.position.y < 0)
		{
			transform.Translate(0, -transform.position.y, 0, Space.World);
		}
		
	}

	void MoveWithEvent(Vector3 inputMovement)
	{
		// Maps a 2D input (x, y) onto the ground plane (x, z).
		Vector3 movementDirection = new Vector3(inputMovement.x, 0f, inputMovement.y);
		CommonMovementMethod(movementDirection);
	}
	
	void CommonMovementMethod(Vector3 movement)
	{
		// Makes the input camera-relative, flattens it to the ground and normalizes it; a zero
		// input stays zero, which RotateCoroutine treats as no turn.
		movement = _mainCameraTransform.TransformDirection(movement);
		movement.y = 0f;
		movement.Normalize();
		
		FaceDirection(movement);
	}

	public void FaceDirection(Vector3 direction)
	{
		// Started and stopped by name because StopCoroutine with a string only stops coroutines
		// started with that string; a new direction thus replaces any turn in progress.
		StopCoroutine("RotateCoroutine");
		StartCoroutine("RotateCoroutine", direction);
	}
	
	IEnumerator RotateCoroutine(Vector3 direction)
	{
		if (direction == Vector3.zero)
			yield break;
		
		Quaternion lookRotation = Quaternion.LookRotation(direction);
		
		while(true)
		{
			// A Lerp factor of 1 returns lookRotation, so the rotation is set at once; the loop
			// ends on the next frame once forward is within a squared distance of 0.2 of the
			// direction.
			_playerTransform.rotation = Quaternion.Lerp(_playerTransform.rotation, lookRotation, 1f);
			yield return null;
			
			var dir = direction - _playerTransform.forward;
			
			if(dir.sqrMagnitude<=.2f)
			{
				break;
			}
		} 
	}
	
	/// <summary>
	/// Locks movement for the super move; after 2 seconds EnableButtons ends the attack and
	/// re-enables kick and joystick, while the super move button stays off until EnableSuperMove
	/// has drained its bar.
	/// </summary>
	public void OnSuperMoveStart()
	{
		isAttacking = true;
		UpdateAttackStateMachine();
		playerAnim.SetInteger("AttackType", 3);     
		Invoke("EnableButtons", 2);
		if(KickButton.activeSelf)
		{
			KickButtonCollider.enabled = false;
		}
		
		SuperMoveButtonCollider.enabled = false;
		
		StartCoroutine(EnableSuperMove());
		playerjoystick.enabled = false;
	}
	
	public void EnableButtons()
	{
		OnSuperMoveEnd();
		if(KickButton.activeSelf)
		{
			KickButtonCollider.enabled = true;
		}
		
		if(playerjoystick.gameObject.activeSelf)
		{
			playerjoystick.enabled = true;
		}
	}
	
	public void OnSuperMoveEnd()
	{
		isAttacking = false;
		UpdateAttackStateMachine();
		playerAnim.SetFloat("AttackVal",0);
	}
		
	/// <summary>
	/// Runs 1 second after OnPull. When the sink is held it is attached to the BrokenSink object at
	/// zero local offset, left with only rotation frozen, and thrown by OnSinkPullEnd 2 seconds
	/// later.
	/// </summary>
	public void OnSinkPullStart ()
	{
		OnPullEnd ();
		if (is_sink_in_hand) {
			sinktohide.transform.parent = GameObject.FindGameObjectWithTag ("BrokenSink").transform;
			sinktohide.transform.localPosition = Vector3.zero;
			sinktohide.transform.localRotation= Quaternion.identity;

			sinktohide.GetComponent<Rigidbody>().constraints=RigidbodyConstraints.None;

			
			sinktohide.GetComponent<Rigidbody>().constraints=RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY|RigidbodyConstraints.FreezeRotationZ;
			

			Invoke ("OnSinkPullEnd", 2.0f);	
		}	
	}
	

	public void OnPull ()
	{
		playerAnim.SetTrigger ("Pull");
		// The flag stays true for 1 second, until OnSinkPullStart calls OnPullEnd.
		Constants.PullButtonPressed = true;
		
		if (is_sink_in_hand) {
			pull_sink.Play ();
		}  
		
		
		Invoke ("OnSinkPullStart", 1.0f);
	}
	

	public void OnPush ()
	{
		playerAnim.SetTrigger ("Push");
		// The flag stays true for 2 seconds, until OnPushEnd.
		Constants.PushButtonPressed = true;
		
		Invoke ("OnPushEnd", 2.0f);
	}
	

	public void OnPushEnd ()
	{
		Constants.PushButtonPressed = false;
	}
	

	public void OnPullEnd ()
	{
		Constants.PullButtonPressed = false;
	}
	

	public void OnClimb ()
	{

		// NavMeshAgent and joystick stay off while the tweens move the player; climbforward turns
		// them back on.
		gameObject.GetComponent<NavMeshAgent>().enabled = false;
		playerjoystick.enabled = false;
		playerAnim.SetTrigger ("Climb");

		LeanTween.moveLocalY (gameObject, gameObject.transform.localPosition.y + 0.5f, 3.0f);
		StartCoroutine (climbforward ());
	}
	

	public IEnumerator climbforward ()
	{
		// Timing follows OnClimb: 3 s of rising by 0.5, a 0.5 s turn to ClimbDownPoint's yaw, then
		// a 1 s move to it; agent and joystick are re-enabled as that move starts.
		yield return new WaitForSeconds(3.0f);
		LeanTween.rotateY (gameObject, ClimbDownPoint.rotation.eulerAngles.y, 0.5f);
		yield return new WaitForSeconds(0.5f);
		LeanTween.move (gameObject, ClimbDownPoint.position, 1.0f);
		gameObject.GetComponent<NavMeshAgent>().enabled = true;
		playerjoystick.enabled = true;
	}
	

	public void OnWrench ()
	{
		playerAnim.SetTrigger ("Wrench");
	}
	

	public void OnFile ()
	{
		// Triggers only while Constants report the player inside a door collider with file cuts
		// remaining.
		if (Constants.InDoorCollider==true&&Constants.FileCutRemains > 0) {
			playerAnim.SetTrigger ("File");

		}
	}
	

	public void HitWithRod ()
	{
		playerAnim.SetTrigger ("Rod");
	}
	

	public void Crawl ()
	{
		playerAnim.SetTrigger ("Crawl");
	}
	

	public void HitWithHammer ()
	{
		playerAnim.SetTrigger ("Hammer");
	}
	

	public void OnDoorUnlocked ()
	{
		if (DoorToUnlock != null) {
			StartCoroutine (DoorUnlocked (DoorToUnlock));
			playerAnim.SetTrigger ("File");
		}
	}
	

	private IEnumerator DoorUnlocked (GameObject door)
	{
		// After 3 seconds all Rigidbody constraints on the door are removed so physics can move
		// it, the unlock sound plays and firsttimedoorunlocked is set.
		yield return new WaitForSeconds(3.0f);
		door.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		unloack_door_sound.Play ();
		Constants.firsttimedoorunlocked= true;
	}
	

	public void OnSinkPullEnd ()
	{
		// Releases the sink as a physics object: solid collider, no parent, a forward force of
		// 2000 and gravity on.
		sinktohide.GetComponent<Collider>().isTrigger=false;
		sinktohide.transform.parent = null;
		sinktohide.GetComponent<Rigidbody>().AddForce(transform.forward * 2000f);
		sinktohide.GetComponent<Rigidbody>().useGravity= true;
		is_sink_in_hand = false;
	}
	

	public void OnAtackStart ()
	{
	
		isAttacking = true;
		UpdateAttackStateMachine();
		playerAnim.SetInteger ("AttackType", 0);
	}
	
	public IEnumerator OnStabAtackStart()
	{
		isAttacking = true;
		UpdateAttackStateMachine();
		playerAnim.SetInteger ("AttackType", 5);
		// Random.Range(0,19) gives 0 to 18 and integer division by 10 gives 0 or 1, so the value
		// is 5 or 10; for example 7 gives (1+0)*5 = 5 and 14 gives (1+1)*5 = 10.
		var animType = (1+(Random.Range(0,19)/10))*5;
		playerAnim.SetFloat("StabAttackRandom", animType);
		yield return null;
	}

	public void OnStrangleAtackStart()
	{
		// Does nothing unless KillEnemyRange holds an enemy; otherwise the attack starts and that
		// enemy is killed as STRANGLED.
		if(playerAnim.gameObject.GetComponentInChildren<KillEnemyRange>().EnemyInKillRange != null)
		{
			isAttacking = true;
			UpdateAttackStateMachine();
			playerAnim.SetInteger ("AttackType", 6);
			playerAnim.gameObject.GetComponentInChildren<KillEnemyRange>().KillEnemy(KillEnemyRange.STRANGLED);
		}
	}
	public void OnKickAtackStart()
	{
		isAttacking=true;
		UpdateAttackStateMachine();
		playerAnim.SetInteger ("AttackType", 1);
	}
	

	public void OnKickAtackEnd()
	{
		isAttacking=false;
		UpdateAttackStateMachine();
		playerAnim.SetFloat("AttackVal",0);
	}

	public void OnAtackEnd ()
	{
		
		isAttacking=false;
		UpdateAttackStateMachine();
		playerAnim.SetFloat("AttackVal",0);
	}

	public void OnStrangleAtackEnd()
	{
		isAttacking = false;
		UpdateAttackStateMachine();
		playerAnim.SetFloat("AttackVal",0);
	}
	
	public void OnDownDefenseStart ()
	{
		isAttacking = true;
		UpdateAttackStateMachine();
		playerAnim.SetInteger ("AttackType", 2);
	}
	
	public void OnDownDefenseEnd ()
	{
		isAttacking = false;
		UpdateAttackStateMachine();
		playerAnim.SetFloat("AttackVal",0);
	}
	
	public int RandomKick ()
	{
		// Random.Range(0,100) gives 0 to 99; values 51 to 99 (49 of 100) return 1, the other 51
		// return 4.
		int rand = Random.Range (0, 100);
		if (rand > 50) {
			return 1;
		} else {
			return 4;
		}
	}
	
	IEnumerator EnableSuperMove()
	{
		int i=0;
		float barValue=1;
		
		// Runs 101 steps of 0.1 seconds, about 10 seconds, setting the bar to 1, 0.99 and so on
		// down to about 0 before re-enabling the super move collider.
		while(i<=100){
			SuperMoveBar.Value=barValue;
			barValue=barValue-0.01f;
			i++;
			yield return new WaitForSeconds(.1f);
		}
		
		if(SuperMoveButton != null && SuperMoveButton.activeSelf && SuperMoveButton.GetComponentInChildren<BoxCollider>() != null)
		{
			SuperMoveButton.GetComponentInChildren<BoxCollider>().enabled = true;   
		}
	}
	
	private void UpdateAttackStateMachine()
	{
		Debug.Log("playerAnim.GetFloat('AttackVal'): " + playerAnim.GetFloat("AttackVal"));
		// Keeps the Animator bool Attacking equal to isAttacking; every start and end method calls
		// this right after changing the field.
		playerAnim.SetBool("Attacking", this.isAttacking);
	}
	private void OnStabEnd()
	{
		// Stab start disables the punch collider and stab end re-enables it before ending the
		// attack.
		if(PunchButton)
		{
			PunchButtonCollider.enabled = true;   
		}
		OnAtackEnd();
	}
	private void OnStabStart()
	{
		if(PunchButton)
		{
			PunchButtonCollider.enabled = false;   
		}
	}
}
