/*
 * Runs one sequence of energy checks: spending lowers the value and starts a countdown, backdating
 * the stored timestamp fakes elapsed time, and draining then refilling flips the play check.
 */
using System;
using UnityEngine;
using Xunit;

public class StateTests : GameTest
{
	/// <summary>
	/// Stores "EnergyTime" as UTC ticks moved back by secondsAgo, so time can be faked without
	/// waiting.
	/// </summary>
	static void SetLastEnergyChange (int secondsAgo)
	{
		PlayerPrefs.SetString ("EnergyTime", DateTime.UtcNow.AddSeconds (-secondsAgo).Ticks.ToString ());
	}

	[Fact]
	public void EnergyIsSpentRegainedOverTimeAndFilled ()
	{
		Assert.Equal (10, EnergyManager.EnergyValue);
		EnergyManager.UseEnergy ();
		EnergyManager.UseEnergy ();
		EnergyManager.UseEnergy ();
		Assert.Equal (7, EnergyManager.EnergyValue);
		// The one-second range allows for clock movement between the spend and the read.
		Assert.InRange (EnergyManager.RemainingSeconds, 1799, 1800);

		// 1300 seconds back is expected to give 9 energy with about 500 seconds left.
		SetLastEnergyChange (1300);
		Assert.Equal (9, EnergyManager.EnergyValue);
		Assert.InRange (EnergyManager.RemainingSeconds, 499, 500);
		SetLastEnergyChange (5000);
		Assert.Equal (10, EnergyManager.EnergyValue);
		Assert.Equal (0, EnergyManager.RemainingSeconds);

		// Ten spends from full energy leave none.
		for (int itr = 0; itr < 10; itr++) {
			EnergyManager.UseEnergy ();
		}
		Assert.False (EnergyManager.HasEnoughEnergyToPlay ());
		EnergyManager.FillEnergy ();
		Assert.Equal (1f, EnergyManager.EnergyPercentage);
		Assert.True (EnergyManager.HasEnoughEnergyToPlay ());
	}
}
