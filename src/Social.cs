/*
 * Static entry point that puts the Facebook social network and the GooglePlay.Create game network
 * behind one API. Actions that need a connection, such as login, invite and like, go through a
 * lazily created SocialMonoBehaviour worker, which calls them only after its connectivity check
 * passes. Friend ids are gathered from both networks through that same worker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public static class Social
{
    public static bool questSignIn;
    public static bool leaderboardSignIn;
    public static bool achievementsSignIn;

    static ISocialNetwork socialNetwork = null;
    static ISocialGameNetwork gameNetwork = null;

    static SocialMonoBehaviour _worker;


    /// <summary>
    /// Runs once, on first use of the class; Facebook.Create returns its shared instance, so this
    /// class and any other caller share one Facebook object.
    /// </summary>
    static Social()
    {
        socialNetwork = Facebook.Create();
        gameNetwork = GooglePlay.Create();
    }



    public static ISocialNetwork Network { get { return socialNetwork; } }
    public static ISocialGameNetwork GameNetwork { get { return gameNetwork; } }



    /// <summary>
    /// Creates a GameObject carrying the worker on first access, and again if that object has been
    /// destroyed, because Unity's null check reports destroyed objects as null.
    /// </summary>
    static SocialMonoBehaviour worker
    {
        get
        {
            if (_worker == null)
            {
                _worker = new GameObject("Social_worker", typeof(SocialMonoBehaviour)).GetComponent<SocialMonoBehaviour>();
            }

            return _worker;
        }
    }



    public static bool IsLoggedIn
    {
        get
        {
            return socialNetwork.IsSignedIn;
        }
    }



    public static bool IsGameLoggedIn
    {
        get
        {
            return gameNetwork.IsSignedIn;
        }
    }



    public static void Login()
    {
        if (socialNetwork != null)
        {
            worker.Try(socialNetwork.Login);
        }
    }


    public static void Logout()
    {
        socialNetwork.Logout();
    }


    public static void LoginGame()
    {
        if (gameNetwork != null)
        {
            worker.Try(gameNetwork.Login);
        }
    }


    public static void ShowLeaderBoard()
    {
        if (gameNetwork != null)
        {
            gameNetwork.ShowLeaderBoard();
        }
    }


    public static void ShowQuests()
    {
        if (gameNetwork != null)
        {
            gameNetwork.ShowQuests();
        }
    }


    /// <summary>
    /// The closure captures the arguments, so the invite runs with them only once the worker's
    /// connection check succeeds; a failed check drops it.
    /// </summary>
    public static void Invite()
    {
        if (socialNetwork != null)
        {
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("method", "apprequests");
            args.Add("title", "Invite");
            args.Add("message", "Come play with me! I will probably win, but let's give it a try.");

            worker.Try(() =>
            {
                socialNetwork.Invite(args);
            });
        }
    }


    /// <summary>
    /// Merges the ids from each signed-in network and calls onComplete once they have all answered
    /// or the worker's time limit runs out.
    /// </summary>
    public static void GetFriendsIds(Action<string[]> onComplete)
    {
        worker.GetFriendIds(new ISocialGameNetwork[] { socialNetwork, gameNetwork }, onComplete);
    }


    public static void Like()
    {
        if (socialNetwork != null)
        {
            worker.Try(socialNetwork.Like);
        }
    }


    public static void Share()
    {
    }



    /// <summary>
    /// Scores are dropped silently when the game network is not signed in.
    /// </summary>
    public static void PostScores(int scores)
    {
        if (IsGameLoggedIn)
        {
            gameNetwork.PostScores(scores);
        }
    }


    public static void ShowAchievements()
    {
        if (gameNetwork != null)
        {
            gameNetwork.ShowAchievements();
        }
    }

    public static void OpenLeaderboard()
    {

    }


    public static void GetAvatar(string id, UITexture tex)
    {
        socialNetwork.GetAvatar(id, tex);
    }




    public static SocialUserInfo UserInfo
    {
        get
        {
            return socialNetwork.User;
        }
    }

    public static SocialUserInfo GameUserInfo
    {
        get
        {
            return gameNetwork.User;
        }
    }
}
