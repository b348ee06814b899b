/*
 * Drives the opponent-selection screen for a level. It loads near, global or friends leaderboards
 * from the server into a grid, highlights the chosen tab and shows the player's rank. From there
 * the player races a chosen score's shadow, a random shadow, their own best run, or alone, and
 * each path ends in UI.LoadLevel. An isLoading flag keeps only one leaderboard request in flight,
 * and a stopwatch times score and shadow loads for analytics. The skip button is hidden at each
 * load and shown again by a delayed coroutine.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILevelScores : MonoBehaviour {

    private const string _playerRankFormat = "#{0:#,##0}";

    public LevelInfo level;
    public UILevelScoreView viewSource;
    public Transform meSource;
    public Transform randomSource;
    public Transform inviteSource;
    public UIGrid grid;
    public UIDraggablePanel gridPanel;
    public UIPanel clip;
    public Transform temp;
    public UILabel progressLabel;
    public UILabel playerRankLabel;
    public GameObject back;

    /// <summary>
    /// Clip position and range are captured in Awake so that each activation and each loaded list
    /// can restore the scroll view to its original place.
    /// </summary>
    private Vector3 clipPos;
    private Vector4 clipRange;
    /// <summary>
    /// False only during the first automatic load in initialize, so a failure then clears quietly
    /// instead of showing the internet warning dialog.
    /// </summary>
    private bool needInternetWarning = false;
    /// <summary>
    /// Set when a leaderboard request starts and cleared only on success or in the error handler.
    /// While it is set, further load requests are ignored.
    /// </summary>
    private bool isLoading = false;
    private bool isLoadingFight = false;

    private bool disablePositionInGrid;
    public UIButton NearButton;
    public UIButton GlobalButton;
    public UIButton FriendsButton;
    private UIButton[] stateButtons;

    //timers for analitics, from press Fight! to appear the shadow
    System.Diagnostics.Stopwatch watch;
    bool isSkip;

    public UIButton SkipButton;

    void Awake() {
        clipPos = clip.transform.position;
        clipRange = clip.clipRange;
    }

    void Activate() {
        GALocal.lastEvent = "Select opponent page";
        isSkip = false;
        // A fresh stopwatch is created here. StartWatch and StopWatch depend on it, so they cannot
        // run before Activate.
        watch = System.Diagnostics.Stopwatch.StartNew();
        gridPanel.ResetPosition();

        stateButtons = new UIButton[] { NearButton, GlobalButton, FriendsButton };
        clip.transform.position = clipPos;
        clip.clipRange = clipRange;
        grid.gameObject.SetActive(true);

        hideSkipButton(2);

        initialize();
    }

    /// <summary>
    /// Pads the list with empty objects under the grid until it has at least pos entries, then
    /// inserts a configured button clone at pos; with three entries and pos 5, two blanks are added
    /// first. The clone's button message targets this component, so its click calls methods here
    /// such as Invite.
    /// </summary>
    void insertAt(List<GameObject> list, Transform buttonSource, int pos) {
        while (list.Count < pos) {
            var g = new GameObject();
            g.transform.parent = grid.transform;
            list.Add(g);
        }
        Transform button = buttonSource.Clone();
        button.parent = grid.transform;
        button.localPosition = Vector3.zero;
        button.localRotation = Quaternion.identity;
        button.localScale = Vector3.one;
        UIButtonMessage message = button.GetComponentInChildren<UIButtonMessage>();
        if (message != null) {
            message.target = gameObject;
        }
        list.Insert(pos, button.gameObject);
    }

    void finalize(List<GameObject> list) {
        // A short list of fewer than four rows gets an invite button at the top, but only when the
        // player is logged in and the network is reachable.
        if (list.Count < 4 && Social.IsLoggedIn && Application.internetReachability != NetworkReachability.NotReachable) {
            insertAt(list, inviteSource, 0);
        }
        int i = 0;
        foreach (GameObject obj in list) {
            // Names are renumbered in list order as 000, 001 and so on before the grid is
            // repositioned.
            obj.name = string.Format("{0,3:000}", i++);
        }
        grid.Reposition();
        gridPanel.ResetPosition();
    }

    /// <summary>
    /// LoadNearScores picks its error branch while the flag is false, so this first failure clears
    /// quietly; every later load shows the warning.
    /// </summary>
    void initialize() {
        needInternetWarning = false;
        LoadNearScores();
        needInternetWarning = true;
    }

    private void PrepareGrid()
    {
        playerRankLabel.text = string.Empty;
        progressLabel.text = Localizator.Get(LocalizatorStrings.LoadingScores);
        grid.transform.Clear();
    }

    /// <summary>
    /// Marks the given tab green and the others white, setting both the default color and the tween
    /// target's current color so the change shows at once.
    /// </summary>
    void SetButtonsState(UIButton button) {
        foreach (UIButton stateButton in stateButtons) {
            if (stateButton == button) {
                stateButton.defaultColor = Color.green;
                stateButton.tweenTarget.GetComponent<UIWidget>().color = Color.green;
            }
            else {
                stateButton.defaultColor = Color.white;
                stateButton.tweenTarget.GetComponent<UIWidget>().color = Color.white;
            }
        }
    }

    /// <summary>
    /// Each loader follows the same steps: return early while a load is in flight, restart the
    /// skip-button delay, lock loading, clear the grid, time the request, and on success fill the
    /// grid and highlight its tab. The two branches differ only in whether a failure first shows
    /// the internet warning.
    /// </summary>
    void LoadNearScores() {
        if (!isLoading) {
            hideSkipButton(2);
            isLoading = true;
            disablePositionInGrid = true;
            PrepareGrid();
            if (needInternetWarning) {
                StartWatch();
                Server.GetNearScores(level.scene, (LevelScoreContainer c) => {
                    OnLoadScoresComplete(c);
                    SetButtonsState(NearButton);
                },
                                              () => {
                    UI.instance.ShowInternetWarning(() => ClearProgressLabelOnRequestError());
                });
            } else {
                StartWatch();
                Server.GetNearScores(level.scene, (LevelScoreContainer c) => {
                    OnLoadScoresComplete(c);
                    SetButtonsState(NearButton);
                },
                                              () => ClearProgressLabelOnRequestError());
            }
        }
    }
    void LoadWorldScores() {
        if (!isLoading) {
            hideSkipButton(2);
            isLoading = true;
            disablePositionInGrid = false;
            PrepareGrid();
            if (needInternetWarning) {
                StartWatch();
                Server.GetScores(level.scene,
                                 null,
                                 (LevelScoreContainer c) => {
                    OnLoadScoresComplete(c);
                    SetButtonsState(GlobalButton);
                },
                                 () => {
                    UI.instance.ShowInternetWarning(() => ClearProgressLabelOnRequestError());
                });
            } else {
                StartWatch();
                Server.GetScores(level.scene,
                                 null,
                                 (LevelScoreContainer c) => {
                    OnLoadScoresComplete(c);
                    SetButtonsState(GlobalButton);
                },
                                 () => ClearProgressLabelOnRequestError());
            }
        }
    }

    void LoadFriendsScores() {
        if (!isLoading) {
            // Friends scores need a social or game-service login; without one this starts a login
            // and loads nothing. Friend ids are fetched first and then passed to the score
            // request.
            if (Social.IsLoggedIn || Social.IsGameLoggedIn) {
                hideSkipButton(2);
                isLoading = true;
                disablePositionInGrid = false;
                PrepareGrid();
                if (needInternetWarning) {
                    StartWatch();
                    Social.GetFriendsIds((string[] ids) =>
                        Server.GetScores(level.scene,
                                         ids,
                                         (LevelScoreContainer c) => {
                        OnLoadScoresComplete(c, true);
                        SetButtonsState(FriendsButton);
                    },
                                         () => {
                        UI.instance.ShowInternetWarning(() => ClearProgressLabelOnRequestError());
                    }));
                } else {
                    StartWatch();
                    Social.GetFriendsIds((string[] ids) =>
                        Server.GetScores(level.scene,
                                         ids,
                                         (LevelScoreContainer c) => {
                        OnLoadScoresComplete(c, true);
                        SetButtonsState(FriendsButton);
                    },
                                         () => {
                        ClearProgressLabelOnRequestError();
                    }));
                }
            }
            else {
                Social.Login();
            }
        }
    }

    void OnLoadScoresComplete(LevelScoreContainer levelScoreContainer, bool isFriendScores = false) {
        print("############ OnLoadScoresComplete");
        // A load that finishes after the player chose to skip is not reported to analytics.
        if (isSkip) {
            StopWatch(false, false);
        }
        else {
            StopWatch(true, false);
        }
        // Clears previous rows and restores the clip so the new list starts at the top.
        grid.transform.Clear();
        clip.transform.position = clipPos;
        clip.clipRange = clipRange;
        List<GameObject> list = new List<GameObject>();
        foreach (ScoreInfo score in levelScoreContainer.Scores) {
            UILevelScoreView component = viewSource.Clone<UILevelScoreView>();
            component.info = score;
            component.transform.parent = grid.transform;
            component.transform.localPosition = Vector3.zero;
            component.transform.localScale = Vector3.one;
            component.transform.localRotation = Quaternion.identity;
            component.UpdateItem(isFriendScores);
            if ((list != null) && (component != null)) {
                list.Add(component.gameObject);
            }
        }
        if (list != null) {
            finalize(list);
        }
        progressLabel.text = string.Empty;
        UpdatePlayerRank(levelScoreContainer);

        isLoading = false;
    }

    public void Random() {
        TX3_session_item.number_of_races_started++;
        GALocal.GameModeClick(level.package.title, "random");
        GSApp.isPlayingAgainstShadow = true;
        print("Random fight");
        grid.gameObject.SetActive(false);
        progressLabel.text = Localizator.Get(LocalizatorStrings.LoadingShadow);
        progressLabel.gameObject.SetActive(true);
        Server.LoadRandomShadow(level, (ScoreInfo score) => {
            level.OpponentScore = score;
            progressLabel.text = Localizator.Get(LocalizatorStrings.LoadingLevel);
            UI.instance.LoadLevel(level);
        });
    }

    public void Alone() {
        TX3_session_item.number_of_races_started++;
        isSkip = true;
        StopWatch(false, false);
        GALocal.GameModeClick(level.package.title, "alone");
        GSApp.isPlayingAgainstShadow = false;
        if (isLoadingFight) {
            GALocal.GameModeSkipFight(level.package.title);
        } else {
            // Reports whether a leaderboard load was still running when the player skipped.
            GALocal.GameModeSkip(level.package.title, isLoading);
        }
        // Clearing OpponentScore loads the level with no opponent set.
        level.OpponentScore = null;
        UI.instance.LoadLevel(level);
    }

    public void Skip() {
        TX3_session_item.number_of_races_started++;
        isSkip = true;
        StopWatch(false, false);
        GALocal.GameModeClick(level.package.title, "alone");
        GSApp.isPlayingAgainstShadow = false;
        if (isLoadingFight) {
            GALocal.GameModeSkipFight(level.package.title);
        } else {
            GALocal.GameModeSkip(level.package.title, isLoading);
        }
        // Builds an opponent from the player's own best points, time, shadow, bike and character,
        // with a null user id and the localized "You" label, so the race is against the player's
        // own best run.
        ScoreInfo info = new ScoreInfo();
        info.userId = null;
        info.userName = Localizator.Get(LocalizatorStrings.You);
        info.points = level.BestPoints;
        info.time = level.BestTime;
        info.shadow = level.Shadow;
        info.bike = level.Bike;
        info.character = level.Character;
        level.OpponentScore = info;
        UI.instance.LoadLevel(level);
    }

    public void Fight(ScoreInfo score) {
        TX3_session_item.number_of_races_started++;
        // Uses the longer four-second skip delay while the shadow loads, and restarts the
        // stopwatch so the callback reports shadow load time.
        hideSkipButton(4);
        StopWatch(false, false);
        isLoadingFight = true;
        GALocal.GameModeClick(level.package.title, "multi player");
        GSApp.isPlayingAgainstShadow = true;
        print("Fight vs " + score.userName);
        grid.gameObject.SetActive(false);
        progressLabel.text = Localizator.Get(LocalizatorStrings.LoadingShadow);
        progressLabel.gameObject.SetActive(true);
        StartWatch();
        Server.LoadShadow(score, () => {
            StopWatch(true, true);
            isLoadingFight = false;
            level.OpponentScore = score;
            progressLabel.text = Localizator.Get(LocalizatorStrings.LoadingLevel);
            UI.instance.LoadLevel(level);
        });
    }

    public void Invite() {
        Social.Invite();
    }

    public void Back() {
        UI.instance.BackFromLevelScores();
    }

    private void UpdatePlayerRank(LevelScoreContainer levelScoreContainer)
    {
        int rank = levelScoreContainer.Position;
        // A position of -1 means no rank and leaves the label blank; 1234 shows as #1,234 with the
        // culture's separators.
        if (rank == -1)
        {
            playerRankLabel.text = string.Empty;
        }
        else
        {
            playerRankLabel.text = string.Format("{0} {1}", Localizator.Get(LocalizatorStrings.YouAre), (string.Format(_playerRankFormat, rank)));
        }
    }

    private void UpdatePlayerRank(string rankString)
    {       
        playerRankLabel.text = string.Format("{0} {1}", Localizator.Get(LocalizatorStrings.YouAre), (rankString));
    }

    /// <summary>
    /// Error path shared by all loaders: it empties the grid, shows the offline rank text, runs
    /// finalize on an empty list (which may add only the invite button) and releases isLoading. For
    /// a level not yet passed it starts an alone race automatically.
    /// </summary>
    private void ClearProgressLabelOnRequestError() {
        grid.transform.Clear();
        progressLabel.text = string.Empty;
        UpdatePlayerRank(Localizator.Get(LocalizatorStrings.Offline).ToLower());
        finalize(new List<GameObject>());
        grid.repositionNow = true;
        isLoading = false;
        if (!level.IsPassed)
        {
            Alone();
        }
    }

    /// <summary>
    /// Stops the watch if it is running, then resets and starts it, so every measurement begins at
    /// zero.
    /// </summary>
    void StartWatch() {
        if (watch.IsRunning) {
            watch.Stop();
        }
        watch.Reset();
        watch.Start();
    }

    /// <summary>
    /// Always stops the watch, but reports only when asked, to the shadow timer or the score timer
    /// depending on isShadow.
    /// </summary>
    void StopWatch(bool isReport, bool isShadow) {
        if (watch.IsRunning) {
            watch.Stop();
        }
        if (isReport) {
            if (isShadow) {
                GALocal.LoadShadowTimer(level.package.title, watch.ElapsedMilliseconds);
                print("######## time for loadShadow is " + watch.ElapsedMilliseconds);
            } else {
                GALocal.LoadScoreTimer(level.package.title, watch.ElapsedMilliseconds);
                print("######## time for loadScores is " + watch.ElapsedMilliseconds);
            }
        }
    }

    IEnumerator C_Delay2SecondsShowingButtons() {
        yield return new WaitForSeconds(2f);
        SkipButton.gameObject.SetActive(true);
    }

    IEnumerator C_Delay4SecondsShowingButtons() {
        yield return new WaitForSeconds(4f);
        SkipButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// StopAllCoroutines cancels any pending reveal so only the latest delay applies. A delay of 2
    /// waits two seconds, and any other value waits four.
    /// </summary>
    void hideSkipButton(int delay) {
        StopAllCoroutines();
        SkipButton.gameObject.SetActive(false);
        if (delay == 2) {
            StartCoroutine(C_Delay2SecondsShowingButtons());
        } else{
            StartCoroutine(C_Delay4SecondsShowingButtons());
        }
    }
}
