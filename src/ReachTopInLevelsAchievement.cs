/*
 * Passes a reported place numbered no higher than MinimumTopPlace, as the any-level version does,
 * and keeps a count in PlayerPrefs.
 */
using UnityEngine;

public class ReachTopInLevelsAchievement : Achievement {
	public int LevelsCount = 5;

	public int MinimumTopPlace = 100;

	private int CompletedLevelsCount {
		get {
			return PlayerPrefs.GetInt(GenerateKey(), 0);
		}
		set {
			PlayerPrefs.SetInt(GenerateKey(), value);
		}
	}

	/// <summary>
	/// The key encodes both thresholds, so the defaults give "A_5_100" and instances with other
	/// settings keep separate counts.
	/// </summary>
	private string GenerateKey() {
		return string.Format("A_{0}_{1}", LevelsCount, MinimumTopPlace);
	}

	public override bool Check(int number) {
		return number <= MinimumTopPlace;
	}
}
