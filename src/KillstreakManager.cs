/*
 * Keeps one static list of three killstreaks at 2, 4 and 6 kills, built by SetupKillstreaks;
 * ResetKillstreak clears the game's streak and every used flag.
 */
using System.Collections.Generic;
using UnityEngine;

public static class KillstreakManager {
	private static List<Killstreak> killstreaks = new List<Killstreak>();

	public static void SetupKillstreaks(int[] skills) {
		killstreaks.Clear ();

		// Needs at least three skills, or indexing throws.
		Killstreak killstreak1 = new Killstreak (skills [0], 2);
		Killstreak killstreak2 = new Killstreak (skills [1], 4);
		Killstreak killstreak3 = new Killstreak (skills [2], 6);
		killstreaks.Add (killstreak1);
		killstreaks.Add (killstreak2);
		killstreaks.Add (killstreak3);
	}
	
	/// <summary>
	/// Returns the first unused entry, or a used one whose threshold killCount has not reached;
	/// null if none qualifies.
	/// </summary>
	public static Killstreak GetCurrentKillstreak (int killCount) {
		foreach (Killstreak killstreak in killstreaks) {
			if (!killstreak.IsUsed ()) {
				return killstreak;
			}

			if (killCount < killstreak.KillCount) {
				return killstreak;
			}
		}
		return null;
	}

	public static void ResetKillstreak() {
		GameManager.Instance.ClearKillstreak ();

		foreach (Killstreak killstreak in killstreaks) {
			killstreak.Reset ();
		}
	}
}
