/*
 * Static game-service API whose members do nothing: sign-in always reads false, the user id and
 * name are empty strings, and GetScores never invokes its callbacks.
 */
using System;


public static class GooglePlayGameService
{
    public static bool IsSignedIn { get { return false; } }
    public static string UserId { get { return string.Empty; } }
    public static string UserName { get { return string.Empty; } }




    public static void Init() { }



    public static void Authenticate()
    {

    }



    public static void ShowLeaderboard()
    {
       
    }


    public static void SubmitScores(int scores)
    {

    }



    public static void GetScores(string level, Action<LevelScoreContainer> completed, Action onError = null)
    {

    }

}
