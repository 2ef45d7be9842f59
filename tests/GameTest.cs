/*
 * Shared base for the test classes. Its constructor redirects console output into a buffer that
 * Log exposes, clears the engine and the stored preferences, and resets the shared game constants
 * and input. Run then drives the engine in frames of 1/30 second.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class GameTest
{
	readonly StringWriter output = new StringWriter ();

	protected GameTest ()
	{
		Console.SetOut (output);
		Engine.Clear ();
		PlayerPrefs.DeleteAll ();
		Constants.reset ();
		Constants.OnNextPressed = false;
		Constants.SelectedGameMode = Constants.GAME_MODE.DEFAULT;
		Application.hasQuit = false;
		Input.touches = new Touch[0];
		Input.heldKeys.Clear ();
	}

	protected string Log {
		get { return output.ToString (); }
	}

	protected static void Run (float seconds)
	{
		// Seconds are rounded to whole frames: 0.1 gives Math.Round(3) = 3 frames, 2.4 gives 72,
		// and 1/30 gives 1.
		for (int frames = (int)Math.Round (seconds * 30); frames > 0; frames--) {
			Engine.Frame (1 / 30f);
		}
	}
}
