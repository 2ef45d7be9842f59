/*
 * Shows only the equipped weapon and sends a NavMeshAgent alternately to Target and back to its
 * starting point.
 */
using UnityEngine;

public class Controller3DExample1 : MonoBehaviour 
{
	public GameObject[] weapons;
	public Transform Target;
	public NavMeshAgent Agent;

	void Awake ()
	{
		refreshWeapon ();
	}

	public void refreshWeapon ()
	{

		int equippedWeapon = PreferenceManager.getItemEquipped () - 1;

		// A stored item of 0 gives -1 and leaves every weapon unchanged.
		if (equippedWeapon > -1) {
			weapons [equippedWeapon].SetActive (true);

			for (int itr = 0; itr < weapons.Length; itr++) {
				if (itr != equippedWeapon) {
					weapons [itr].SetActive (false);
				}
			}
		} 
	}

	private Vector3 startPosition;
	private bool atTarget;

	public void togglePosition ()
	{
		// atTarget starts false, so the first call heads to Target.
		Agent.SetDestination (atTarget ? startPosition : Target.position);
		atTarget = !atTarget;
	}

	void Start ()
	{
		startPosition = transform.position;
	}
	void Update ()
	{	
	}
	
}
