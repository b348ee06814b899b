/*
 * Contract for a game network service whose login outcome arrives through OnLoginSuccess or
 * OnLoginFailed, with a failure message, rather than from Login itself; ISocialNetwork adds
 * invites, sharing, likes and avatar loading into an NGUI UITexture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface ISocialGameNetwork
{
    event Action OnLoginSuccess;
    event Action<string> OnLoginFailed;
    
    SocialUserInfo User {get;}
    bool IsSignedIn{get;}
    void Login();
    void ShowAchievements();
    void Logout();
    void PostScores(int scores);
    /// <summary>
    /// Friend ids come back through onComplete instead of a return value.
    /// </summary>
    void GetFriendsId(Action<List<string>> onComplete);
    void ShowLeaderBoard();
    void ShowQuests();
}

public interface ISocialNetwork : ISocialGameNetwork
{
    void Invite(Dictionary<string, string> args);
    void Share(Dictionary<string, string> args);
    void Like();
    void GetAvatar(string id, UITexture tex);
}
