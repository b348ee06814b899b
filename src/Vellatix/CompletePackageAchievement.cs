/*
 * Unlocks when the package at PackageIndex has PassedLevel equal to its number of levels, without
 * checking for clear victories.
 */
using UnityEngine;

namespace Vellatix {
	public class CompletePackageAchievement : Achievement {
		public int PackageIndex;
	
		public override bool Check() {
			return IsAllLevelsCompleteInPackage();
		}

		private bool IsAllLevelsCompleteInPackage() {
			// An index past the end logs an error and returns false instead of indexing the array.
			if (PackageIndex < ProductInfo.Instance.packages.Length) {
				return ProductInfo.Instance.packages[PackageIndex].PassedLevel == ProductInfo.Instance.packages[PackageIndex].levels.Length;
			}
			Debug.LogError("Achievements. Wrong package index! " + base.name);
			return false;
		}
	}
}
