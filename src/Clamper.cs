/*
 * Clamps race time to 0–300 seconds, money to 0–9999999 and scores to 0–20000.
 */
using UnityEngine;

public static class Clamper {
    public const float MaxTime = 300f;

    public static float RaceTime(float time) {
        return Mathf.Clamp(time, 0, MaxTime);
    }

    public static int Money(int money) {
        return Mathf.Clamp(money, 0, 9999999);
    }

    public static int Scores(int scores) {
        return Mathf.Clamp(scores, 0, 20000);
    }
}
