/*
 * Wraps the Android Facebook plugin as the app's social network. A single lazily created instance
 * subscribes to the plugin's session events, and a successful login builds a SocialUserInfo from
 * the session token, then fills its id and name from a Graph request. Share works through login
 * and publish-permission reauthorization before it opens the share dialog. GetFriendsId depends on
 * that login data and caches what it gets back. Graph calls go through static GET and POST helpers
 * that put the Graph base URI in front of the path.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

public class Facebook : ISocialGameNetwork, ISocialNetwork
{
    const string _graphURI = "https://graph.facebook.com/v2.2";
    const string _pathMe = "me";
    /// <summary>
    /// The path templates are filled by string.Format; for example, id 123 gives "123/friends".
    /// </summary>
    const string _pathFriends = "{0}/friends";
    const string _pathAvatar = "{0}/{1}/picture";
    const string _appAccessToken = "";    

    static ISocialNetwork instance;
    /// <summary>
    /// Set by the first successful friends request and never cleared here, so later calls reuse it.
    /// </summary>
    List<string> _friendsIds;
    readonly string[] _readPermissions = new string[] { "user_about_me" };
    readonly string[] _writePermissions = new string[] { "publish_actions" };
    SocialUserInfo socialUserInfo;



    #region interface

    #region events

    public event Action OnLoginSuccess = delegate { };
    public event Action<string> OnLoginFailed = delegate { };

    #endregion events



    /// <summary>
    /// Each instance subscribes to the plugin's static events, so more than one instance would run
    /// the login handling more than once; Create keeps to one. Login errors are passed on as their
    /// text.
    /// </summary>
    public Facebook()
    {
        FacebookManager.sessionOpenedEvent += OnLoginSucceeded;
        FacebookManager.loginFailedEvent += error => OnLoginFailed(error);
        FacebookAndroid.init(true);
    }



    public bool IsSignedIn
    {
        get
        {
            return FacebookAndroid.isSessionValid();
        }
    }



    public SocialUserInfo User
    {
        get
        {
            return socialUserInfo;
        }
    }



    public static ISocialNetwork Create()
    {
        return instance ?? (instance = new Facebook());
    }



    public static void FacebookGet(string path, NameValueCollection args, Action<JsonNode> completed)
    {
        Server.JsonGet(_graphURI, path, args, completed);
    }



    public static void FacebookPost(string path, NameValueCollection args, Action<JsonNode> completed)
    {
        Server.JsonPost(_graphURI, path, args, completed);
    }



    public void Login()
    {
        LoginAction();
    }



    /// <summary>
    /// Runs on every session open. The auto-connect flag, which LoginAction clears, is set again
    /// only here. OnLoginSuccess fires before the asynchronous /me request returns, so Id and Name
    /// can still be null when listeners run.
    /// </summary>
    void OnLoginSucceeded()
    {
        if (!GSApp.HasEverLoggedInFb)
            GALocal.FlurryEvent("FB first connect");
        else
            GALocal.FlurryEvent("FB auto connect");

        GSApp.FacebookAutoConnect = true;

        socialUserInfo = new SocialUserInfo(FacebookAndroid.getAccessToken());

        FacebookGet(_pathMe, new NameValueCollection() { { "access_token", socialUserInfo.AccessToken } }, node =>
        {
            socialUserInfo.Id = node.GetString("id");
            socialUserInfo.Name = node.GetString("name");
        });

        Vellatix.Achievements.CheckAtSocial();
        OnLoginSuccess();
    }



    void LoginAction()
    {
        AdMob.SkipNextFocusCount = true;
        GSApp.FacebookAutoConnect = false;

        FacebookAndroid.loginWithReadPermissions(_readPermissions);
    }



    void ReauthorizeWithWritePermissions()
    {
        FacebookAndroid.reauthorizeWithPublishPermissions(_writePermissions, FacebookSessionDefaultAudience.Friends);
    }



    public void Invite(Dictionary<string, string> args)
    {
        GSApp.HasEverInvitedFriend = true;

        FacebookAndroid.showDialog("apprequests", args);

        Vellatix.Achievements.CheckAtSocial();
    }



    void InviteAction(Dictionary<string, string> args)
    {
        FacebookAndroid.showDialog("apprequests", args);
    }



    /// <summary>
    /// Each pass takes the first step that is still unmet: with no session it calls Login, without
    /// publish permissions it reauthorizes, and only after both are in place does the dialog open.
    /// The handler removes itself from both events before it calls Share again, so the next pass
    /// checks the state afresh and a later session open does not share twice.
    /// </summary>
    public void Share(Dictionary<string, string> args)
    {
        Action dShare = null;

        dShare = () =>
        {
            FacebookManager.sessionOpenedEvent -= dShare;
            FacebookManager.reauthorizationSucceededEvent -= dShare;
            Share(args);
        };


        if (!FacebookAndroid.isSessionValid())
        {
            FacebookManager.sessionOpenedEvent += dShare;

            Login();
        }
        else if (!CheckWritePermissions())
        {
            FacebookManager.reauthorizationSucceededEvent += dShare;

            ReauthorizeWithWritePermissions();
        }
        else
        {
            ShareAction(args);
        }
    }



    void ShareAction(Dictionary<string, string> args)
    {
        FacebookAndroid.showDialog("stream.publish", args);
    }



    /// <summary>
    /// Returns true only when every entry of _writePermissions is among the session's permissions.
    /// </summary>
    bool CheckWritePermissions()
    {
        var sessionPermissions = FacebookAndroid.getSessionPermissions();

        foreach (var permission in _writePermissions)
        {
            if (!sessionPermissions.Contains(permission)) return false;
        }

        return true;
    }



    public void Like()
    {
        GSApp.HasEverLiked = true;
        UnityEngine.Application.OpenURL("http://m.facebook.com/Quaravo?v=feed");
    }



    public void Logout()
    {
        FacebookAndroid.logout();
    }



    public void ShowAchievements()
    {

    }



    public void ShowLeaderBoard()
    {

    }



    public void ShowQuests()
    {

    }



    public void PostScores(int scores)
    {
        
    }



    /// <summary>
    /// Ids starting with G or W are skipped. For any other id the avatar path is the Graph base
    /// URI, then the id, then /picture, and it is loaded into tex.
    /// </summary>
    public void GetAvatar(string id, UITexture tex)
    {
        if (!string.IsNullOrEmpty(id) && !id.StartsWith ("G") && !id.StartsWith ("W")) {
            Server.GetMaterial (tex, string.Format (_pathAvatar, _graphURI, id), true);
		}
    }



    /// <summary>
    /// Needs a logged-in user whose Id the /me request has already filled. The list starts with the
    /// user's own id and adds only friends whose installed field is true, so with no such friends
    /// the callback gets a one-item list.
    /// </summary>
    public void GetFriendsId(Action<List<string>> onComplete)
    {
        if (_friendsIds != null)
        {
            onComplete(_friendsIds);
            return;
        }

        var request = string.Format(_pathFriends, socialUserInfo.Id);
        var args = new NameValueCollection() { { "fields", "installed" }, { "access_token", socialUserInfo.AccessToken } };

        FacebookGet(request, args, node =>
        {
            _friendsIds = new List<string>();
            _friendsIds.Add(socialUserInfo.Id);

            foreach (JsonNode item in node.GetList("data"))
            {
                if (item.GetBool("installed"))
                {
                    _friendsIds.Add(item.GetString("id"));
                }
            }

            onComplete(_friendsIds);
        });
    }


    #endregion interface
}
