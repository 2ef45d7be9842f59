/*
 * Holds a reference to a weapon's collision check, with no behaviour here.
 */
using UnityEngine;

public class AttackAnimationEventReciever : MonoBehaviour
{
	public WeaponCollisionCheck weapon;
}
