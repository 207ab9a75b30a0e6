/*
 * Pairs a skill id with a kill threshold and a used flag, which Use sets only once the given
 * streak count reaches the threshold and Reset clears.
 */
using UnityEngine;

public class Killstreak {
	private int skillId;
	private int killCount;
	private bool used;

	public Killstreak(int skillId, int killCount) {
		this.skillId = skillId;
		this.killCount = killCount;
		this.used = false;
	}

	public int SkillID {
		get {
			return skillId;
		}
	}

	public int KillCount {
		get {
			return killCount;
		}
	}

	/// <summary>
	/// Goes negative once killed passes the threshold.
	/// </summary>
	public int KillCountLeft (int killed) {
		return killCount - killed;
	}

	public void Use(int killstreakCount) {
		if (killstreakCount >= killCount) {
			this.used = true;
		}
	}

	public void Reset() {
		this.used = false;
	}

	public bool IsUsed() {
		return this.used;
	}
}
