/*
 * Keeps energy and the time of its last change in PlayerPrefs as an int and a tick count.
 * EnergyValue runs Regain before reading, so EnergyPercentage, RemainingSeconds,
 * HasEnoughEnergyToPlay and UseEnergy all see up-to-date energy.
 */
using System;
using UnityEngine;

// Energy comes back one point every SECONDS_PER_ENERGY, counted from the time of the last change kept
// in PlayerPrefs, so it also comes back while the game is closed.
public static class EnergyManager
{
	public const int MAX_ENERGY = 10;
	public const int ENERGY_PER_PLAY = 1;
	public const int SECONDS_PER_ENERGY = 600;

	public static int EnergyValue {
		get {
			Regain ();
			// A missing key reads as MAX_ENERGY, so a fresh install starts full.
			return PlayerPrefs.GetInt ("Energy", MAX_ENERGY);
		}
	}

	public static float EnergyPercentage {
		get { return (float)EnergyValue / MAX_ENERGY; }
	}

	public static int RemainingSeconds {
		get {
			int missing = MAX_ENERGY - EnergyValue;
			// Example: 7 energy with 250 s since the last change gives 3 * 600 - 250 = 1550
			// seconds until full.
			return missing == 0 ? 0 : missing * SECONDS_PER_ENERGY - (int)(DateTime.UtcNow - LastChange ()).TotalSeconds;
		}
	}

	public static void FillEnergy ()
	{
		Save (MAX_ENERGY, DateTime.UtcNow);
	}

	public static bool HasEnoughEnergyToPlay ()
	{
		return EnergyValue >= ENERGY_PER_PLAY;
	}

	public static void UseEnergy ()
	{
		int energy = EnergyValue;
		// Spending from full starts the clock now; otherwise the old time is kept, so progress
		// toward the next point survives.
		Save (energy - ENERGY_PER_PLAY, energy == MAX_ENERGY ? DateTime.UtcNow : LastChange ());
	}

	static DateTime LastChange ()
	{
		// A missing time reads as now, so nothing is regained yet.
		return new DateTime (long.Parse (PlayerPrefs.GetString ("EnergyTime", DateTime.UtcNow.Ticks.ToString ())));
	}

	static void Save (int energy, DateTime time)
	{
		PlayerPrefs.SetInt ("Energy", energy);
		PlayerPrefs.SetString ("EnergyTime", time.Ticks.ToString ());
	}

	static void Regain ()
	{
		int energy = PlayerPrefs.GetInt ("Energy", MAX_ENERGY);
		int gained = (int)((DateTime.UtcNow - LastChange ()).TotalSeconds / SECONDS_PER_ENERGY);
		if (energy < MAX_ENERGY && gained > 0) {
			// Example: 4 energy after 1500 s gains 2, saves 6 and moves the time on 1200 s,
			// keeping 300 s toward the next point; reaching 10 resets the time to now.
			Save (Math.Min (MAX_ENERGY, energy + gained), energy + gained >= MAX_ENERGY ? DateTime.UtcNow : LastChange ().AddSeconds (gained * SECONDS_PER_ENERGY));
		}
	}
}
