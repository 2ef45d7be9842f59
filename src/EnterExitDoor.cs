/*
 * Holds an overrideMovement flag, with no behaviour here.
 */
using UnityEngine;

public class EnterExitDoor : MonoBehaviour
{
	public bool overrideMovement;
}
