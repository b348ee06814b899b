/*
 * Unlocks when every level of the package at PackageIndex has been passed and each of those levels
 * has a clear victory.
 */
using UnityEngine;

namespace Vellatix {
    public class ClearCompletePackageAchievement : Achievement {
        public int PackageIndex;

        public override bool Check() {
            return IsAllLevelsCompleteInPackage();
        }

        private bool IsAllLevelsCompleteInPackage() {
            // Requires an in-range index and PassedLevel equal to the level count; e.g. a package
            // of 10 levels with PassedLevel 9 fails here.
            if (PackageIndex < ProductInfo.Instance.packages.Length && ProductInfo.Instance.packages[PackageIndex].PassedLevel == ProductInfo.Instance.packages[PackageIndex].levels.Length) {
                LevelInfo[] levels = ProductInfo.Instance.packages[PackageIndex].levels;
                foreach (LevelInfo levelInfo in levels) {
                    if (!levelInfo.IsClearVictory) {
                        return false;
                    }
                }
                return true;
            }
            // Reached whenever the condition above fails, including a valid index whose package
            // still has unpassed levels.
            Debug.LogError("Achievements. Wrong package index! " + base.name);
            return false;
        }
    }
}
