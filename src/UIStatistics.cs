/*
 * Statistics panel that, on activation, fills its labels with total and highest scores, race and
 * duel counts, and the playing time.
 */
using System;
using UnityEngine;

public class UIStatistics : MonoBehaviour {

    public UILabel TotalScores;
    public UILabel HighestScores;

    public UILabel TotalRace;
    public UILabel Duels;
    public UILabel DuelsWon;
    public UILabel DuelsLost;
    
    public UILabel TimePlayed;    
    
    public GameObject back = null;

    void Activate() {
        TotalScores.text = ProductInfo.Instance.CalculateScores().ToString();
        HighestScores.text = ProductInfo.Instance.GetHighestScore().ToString();

        TotalRace.text = GSApp.TotalRaces.ToString();
        Duels.text = GSApp.Duels.ToString();
        DuelsWon.text = GSApp.DuelsWon.ToString();
        DuelsLost.text = GSApp.DuelsLost.ToString();
        TimeSpan playTime = TimeSpan.FromSeconds(GSApp.PlayingTime);
        // Hours come from TotalHours, so they can exceed 24. For example, 90061 seconds shows as
        // 25:01:01.
        TimePlayed.text = string.Format("{0:00}:{1:00}:{2:00}", (int)playTime.TotalHours, playTime.Minutes, playTime.Seconds);
    }
}
