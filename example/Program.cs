/*
 * Replays a scripted session on the simulated engine. Main opens the prefs file, builds the first
 * scene, then reads standard input until it ends or the app quits, choosing a command by each
 * line's first word. Time only moves inside Wait, which steps Engine.Frame in 1/30 s frames and
 * rebuilds gameplay whenever a level load is pending. The static script is the target of tap
 * messages and is replaced on every rebuild.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The host's part: loads a scene, runs its frames and reads one command a line (see README.md).
public static class Program
{
	const float FRAME = 1 / 30f;
	static MonoBehaviour script;

	public static void Main (string[] args)
	{
		PlayerPrefs.Open ("prefs.txt");
		// A first argument of "gameplay" starts gameplay, with the second argument (or null) as
		// the pad choice; any other argument, or none, starts the menu.
		script = args.FirstOrDefault () == "gameplay" ? Scenes.Gameplay (args.Skip (1).FirstOrDefault ()) : Scenes.Menu ();
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine ()) != null) {
			// RemoveEmptyEntries turns a blank line into no words, so FirstOrDefault gives null
			// and the null case skips it.
			var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			switch (words.FirstOrDefault ()) {
			case null:
				break;
			case "tap":
				if (words.Length > 2) {
					script.SendMessage (words [1], Number (words [2]));
				} else {
					script.SendMessage (words [1]);
				}
				break;
			case "wait":
				Wait (Number (words [1]));
				break;
			case "key":
				var key = Enum.Parse<KeyCode> (words [1]);
				Input.heldKeys.Add (key);
				Wait (Number (words [2]));
				Input.heldKeys.Remove (key);
				break;
			case "touch":
				// A touch with no finger down begins; while one is held, a touch counts as a move.
				Finger (Input.touches.Length == 0 ? TouchPhase.Began : TouchPhase.Moved, new Vector2 (Number (words [1]), Number (words [2])));
				break;
			case "lift":
				Finger (TouchPhase.Ended, Input.touches.Select (touch => touch.position).FirstOrDefault ());
				break;
			case "show":
				Show ();
				break;
			default:
				Console.WriteLine ("unknown command: " + line);
				break;
			}
		}
	}

	static float Number (string word)
	{
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	static void Wait (float seconds)
	{
		// The 1e-4 slack stops float rounding from adding a frame: three steps of 1/30 could land
		// just under 0.1, yet "wait 0.1" still runs three frames.
		for (float passed = 0; passed < seconds - 1e-4f && !Application.hasQuit; passed += FRAME) {
			Engine.Frame (FRAME);
			if (Application.levelToLoad != null) {
				script = Scenes.Gameplay (null);
			}
		}
	}

	public static void Finger (TouchPhase phase, Vector2 position)
	{
		Input.touches = new[] { new Touch { fingerId = 0, phase = phase, position = position } };
		Wait (FRAME);
		// After its frame, the finger stays down as Stationary, or is gone after a lift.
		Input.touches = phase == TouchPhase.Ended ? new Touch[0] : new[] { new Touch { fingerId = 0, phase = TouchPhase.Stationary, position = position } };
	}

	static void Show ()
	{
		foreach (var gameObject in Engine.Objects.Where (o => o.activeInHierarchy)) {
			var text = gameObject.GetComponent<TextMesh> ();
			var animator = gameObject.GetComponent<Animator> ();
			var scale = gameObject.transform.localScale;
			Console.WriteLine (gameObject.name + " " + gameObject.transform.position + " " + gameObject.transform.rotation.eulerAngles
				+ (scale != new Vector3 (1, 1, 1) ? " scale " + scale : "")
				+ (text != null ? " \"" + text.text + "\"" : "")
				+ (animator != null ? " " + string.Join (" ", animator.values.Select (v => v.Key + "=" + v.Value)) : ""));
		}
	}
}
