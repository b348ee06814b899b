/*
 * Holds a level's score list and a position that starts at -1.
 */
using System.Collections.Generic;

public class LevelScoreContainer
{

    public List<ScoreInfo> Scores;
    public int Position;



    public LevelScoreContainer()
    {
        Scores = new List<ScoreInfo>();
        Position = -1;
    }
}
