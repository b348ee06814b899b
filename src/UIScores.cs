/*
 * Leaderboard panel with world and friends tabs. Each load clears the grid, shows a loading label
 * and asks Server.GetUsers for users: null ids for the world list, friend ids for the friends
 * list. On completion it highlights the matching tab, shows the rank, may add an invite button and
 * fills the grid with cloned rows. On error it shows a single offline row holding the locally
 * calculated score. isLoading blocks a second load until one of these ends.
 */
using System;
using UnityEngine;

public class UIScores : MonoBehaviour {
    /// <summary>
    /// For example, rank 1234 formats as "#1,234".
    /// </summary>
    private const string _playerRankFormat = "#{0:#,##0}";

    public UILabel Header;
    public UIScoreItem scoreItemSource;
    public UIGrid grid;
    public UIDraggablePanel gridPanel;
    public GameObject back = null;
    public UIStatistics statistics = null;

    public UILabel ProgressLabel;
    public UILabel playerRankLabel;

    public UIButtonMessage inviteSource = null;
    
    //buttons for switch between tabs
    public UIButton GlobalButton = null;
    public UIButton FriendsButton = null;
    private UIButton[] stateButtons = null;

    /// <summary>
    /// This is false only during the first load from Activate, so that load's failure goes straight
    /// to the offline row. Later loads first show the internet warning and then the offline row.
    /// </summary>
    private bool needInternetWarning = false;
    private bool isLoading = false;
    /// <summary>
    /// Records which tab the current or last load is for. OnLoadScoresComplete reads it to pick the
    /// highlighted button and to decide whether to add an invite.
    /// </summary>
    private bool friendScoreLoaded = false;

    protected void Activate() {
        gridPanel.ResetPosition();
        stateButtons = new UIButton[2] {GlobalButton, FriendsButton};
        playerRankLabel.text = string.Empty;
        needInternetWarning = false;
        LoadWorldScores();
        needInternetWarning = true;
    }

    private void SetButtonsState(UIButton button) {
        // The selected tab turns green and the other turns white. Both the default colour and the
        // current widget colour are set.
        foreach (UIButton b in stateButtons) {
            if ( b == button ) {
                b.defaultColor = Color.green;
                b.tweenTarget.GetComponent<UIWidget>().color = Color.green;
            } else {
                b.defaultColor = Color.white;
                b.tweenTarget.GetComponent<UIWidget>().color = Color.white;
            }
        }
    }

    private void LoadWorldScores() {
        if (!isLoading) {
            isLoading = true;
            friendScoreLoaded = false;
            ComponentUtils.Clear(grid.transform);
            UpdateProgressLabel(Localizator.Get(LocalizatorStrings.LoadingScores));
            Header.text = Localizator.Get(LocalizatorStrings.WorldScores);
            if (needInternetWarning) {
                Server.GetUsers(null, OnLoadScoresComplete, delegate {
                    UI.instance.ShowInternetWarning(delegate { OnLoadingError(); });
                });
            } else {
                Server.GetUsers(null, OnLoadScoresComplete, OnLoadingError);
            }
        }
    }

    private void LoadFriendsScores() {
        if (!isLoading) {
            // Without a social or game-service login, no friend scores load; a game login is
            // started instead and isLoading stays false.
            if (Social.IsLoggedIn || Social.IsGameLoggedIn) {
                isLoading = true;
                friendScoreLoaded = true;
            
                ComponentUtils.Clear(grid.transform);
                UpdateProgressLabel(Localizator.Get(LocalizatorStrings.LoadingScores));
                Header.text = Localizator.Get(LocalizatorStrings.FriendScores);
                if (needInternetWarning) {
                    // Friend ids are fetched first, then passed to GetUsers.
                    Social.GetFriendsIds(delegate(string[] ids) {
                        Server.GetUsers(ids,  OnLoadScoresComplete, delegate {
                            UI.instance.ShowInternetWarning(delegate { OnLoadingError(); });
                        });
                    });
                } else {
                    Social.GetFriendsIds(delegate(string[] ids) { Server.GetUsers(ids, OnLoadScoresComplete, OnLoadingError); });
                }
            } else {
                Social.LoginGame();
            }
        }
    }

    private void OnLoadScoresComplete(UserInfo[] scores, int position) {
        if (friendScoreLoaded) {
            SetButtonsState(FriendsButton);
        } else {
            SetButtonsState(GlobalButton);
        }
        // A negative position means the player has no rank, and the label is cleared.
        if (position >= 0) {
            playerRankLabel.text =string.Format("{0} {1}", 
                                                Localizator.Get(LocalizatorStrings.YouAre), 
                                                string.Format(_playerRankFormat,position));
        } else {
            playerRankLabel.text = string.Empty;
        }
        

        UpdateProgressLabel(string.Empty);

        // A friends list with fewer than two entries gets an invite button, cloned from
        // inviteSource and targeting this object, added to the grid.
        if (friendScoreLoaded && scores.Length < 2) {
            var invite = inviteSource.Clone<UIButtonMessage>();
            invite.transform.parent = grid.transform;
            invite.transform.localPosition = Vector3.zero;
            invite.transform.localRotation = Quaternion.identity;
            invite.transform.localScale = Vector3.one;
            invite.target = gameObject;
        }

        AddScoresToGrid(scores, friendScoreLoaded);
        isLoading = false;
    }

    private void AddScoresToGrid(UserInfo[] scores, bool isFriendScores = false) {
        int i = 0;
        foreach (var player in scores) {
            var item = scoreItemSource.Clone<UIScoreItem>();
            // Names such as 000Item and 001Item follow list order if the grid sorts its children
            // by name.
            item.gameObject.name = string.Format("{0:000}Item", i++);
            item.info = player;
            item.transform.parent = grid.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.transform.localRotation = Quaternion.identity;
            item.UpdateItem(isFriendScores);
        }
        gridPanel.ResetPosition();
        grid.Reposition();
    }

    public void Back() {
        UI.instance.ShowPanel(this.back);
    }

    public void Statistics() {
        UI.instance.ShowPanel(this.statistics);
    }

    public void Invite() {
        Social.Invite();
    }

    private void UpdateProgressLabel(string text) {
        ProgressLabel.text = text;
    }

    private void OnLoadingError() {
        UpdateProgressLabel(string.Empty);

        // The fallback row uses position 0, shown as "1.", and an empty facebookId.
        UserInfo myUserInfo = new UserInfo();
        myUserInfo.facebookId = string.Empty;
        myUserInfo.userName = Localizator.Get(LocalizatorStrings.YourScore);
        myUserInfo.position = 0;
        myUserInfo.points = ProductInfo.Instance.CalculateScores();
        myUserInfo.victories = 0;
        myUserInfo.defeats = 0;
        myUserInfo.rate = 0;
        AddScoresToGrid(new UserInfo[]{myUserInfo});
        playerRankLabel.text = string.Format("{0} {1}", Localizator.Get(LocalizatorStrings.YouAre), Localizator.Get(LocalizatorStrings.Offline).ToLower());
        isLoading = false;
    }

    /// <summary>
    /// Escape, which Unity also reports for the Android back key, returns to the back panel.
    /// </summary>
    protected void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Back();
        }
    }
}
