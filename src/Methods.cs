/*
 * Plays the given audio source as one shared helper.
 */
using UnityEngine;

public static class Methods
{
	public static void playSound (AudioSource sound)
	{
		sound.Play ();
	}
}
