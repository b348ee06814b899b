/*
 * Central singleton that survives scene loads and switches between full-screen UI panels,
 * remembering the last one shown as currentPanel. Start picks one startup panel from saved flags
 * and launch counters. ShowPanel and ShowPanelNow close the old panel, optionally glide the main
 * camera to the new panel's frame, and then activate the new panel alone among the panels array.
 * The dialog helpers fill the shared quest or message panel and record where to return, and the
 * Show helpers set a back target before switching. Scene changes go through loadScene, which
 * covers the screen with the fader widgets, loads asynchronously and restores the menu camera.
 */
using Vellatix;
using Parse;
using Prime31;
using SkydeoSDK;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; later copies destroy themselves, so every static call through it
	/// reaches the surviving object.
	/// </summary>
	public static UI instance;
	/// <summary>
	/// Cache behind CurrentLevel; null means the next read looks the level up again from the loaded
	/// scene name.
	/// </summary>
	private static LevelInfo currentLevel;
	public UIQuestion quest;
	public UIMessage message;
	public UIPanel[] panels;
	public UIPanel initialPanel;
	/// <summary>
	/// Panel most recently passed to ShowPanelNow; dialogs and Show helpers read it as their return
	/// target, so it must already be set when they run.
	/// </summary>
	private UIPanel currentPanel;
	public UIMenu menu;
	public UIPackages packages;
	public UIGame game;
	public UIInapp inapp;
	public UICustomize customize;
	public UIBikeCustomize bikeCustomize;
	public UIRate rate;
	public UIFacebookConnection facebookConnection;
	public UIFacebookAppInvite facebookAppInvite;
	public UIScores scores;
	public UILevelScores levelScores;
	public UINotifications notifications;
	public UILevels levels;
	public UIPause pause;
	public UIDefaultControlChoice defaultControlChoice;
	public UIProfileSync profileSync;
	public UIWidget[] faders;
	public Transform mainCameraPos;
	public UITeaser teaser;
	public UIPackageUnlock unlockPanel;
	public UIUpgrade uprgade;
	public UILinks getMoreGame;
	public UIUpdate updatePanel;
	public UIGarredexADPanel garredexADPanel;
	public UISummerSale summerSalePanel;
	public UIQuest questPanel;
	public UINoVideo noVideo;
	public UIPrivacy privacy;
	/// <summary>
	/// The getter resolves the level lazily from the loaded scene name on the first read after the
	/// cache was cleared; LoadMainMenu clears it and LoadLevel overwrites it.
	/// </summary>
	public static LevelInfo CurrentLevel
	{
		get
		{
			if (UI.currentLevel == null)
			{
				UI.currentLevel = ProductInfo.Instance.GetLevel(Application.loadedLevelName);
			}
			return UI.currentLevel;
		}
		set
		{
			UI.currentLevel = value;
		}
	}
	public bool IsOnInitialScreen
	{
		get
		{
			return this.currentPanel == this.initialPanel;
		}
	}
	protected void Awake()
	{
		UnityEngine.Debug.Log("^^^^^^^^^^^^^ UI Awake");
		Screen.orientation = ScreenOrientation.Landscape;
		// Only the first instance initializes launch counters and SDKs; a copy that arrives with a
		// reloaded scene is destroyed at once, so the counters advance once per process launch.
		if (!UI.instance)
		{
			base.useGUILayout = false;
			UI.instance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			// This is checked before the increment below, so the first-launch flag is set only
			// when no launch was recorded yet.
			if (GSApp.TotalLaunches == 0)
			{
				TX3_session_item.is_first_launch = true;
			}
			GSApp.TotalLaunches++;
			GSApp.TotalLaunchesSinceUpdate++;
			GSApp.TotalLaunchesSinceOctoberUpdate++;
			UpalyticsPlugin.init();
			IAPA.IAPA.Init();
			Skydeo.InitializeSDK("YOUR_SKYDEO_APP_ID", "YOUR_SKYDEO_API_KEY", LoggingLevel.Verbose);
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
		}
		else
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}
	}
	/// <summary>
	/// Runs on the surviving instance after Awake: it hides every fader and panel, then shows
	/// exactly one startup panel.
	/// </summary>
	private IEnumerator Start()
	{
		GalveTia.instance.startGalveTia();
		UnityEngine.Debug.Log("^^^^^^^^^^^^^ UI Start");
		TX3_session_item.platform = "android";
		TX3_session_item.game_version = "1.8";
		TX3_session_item.platform_version = SystemInfo.operatingSystem;
		TX3_session_item.unique_user_id = SystemInfo.deviceUniqueIdentifier;
		TX3_session_item.checkIfNewSession();
		GALocal.GameModeControls();
		bool shouldShowUpdate = false;
		bool shouldShowSummerSale = false;
		bool shouldShowNewQuest = false;
		bool shouldShowPrivacy = false;
		GSApp.LaunchCount++;
		Achievements.Initialize();
		GALocal.SetPage("MainMenu");
		UIWidget[] faderWidgets = this.faders;
		for (int i = 0; i < faderWidgets.Length; i++)
		{
			UIWidget fader = faderWidgets[i];
			fader.color = Color.white;
			fader.gameObject.SetActive(false);
		}
		UIPanel[] allPanels = this.panels;
		for (int i = 0; i < allPanels.Length; i++)
		{
			UIPanel panel = allPanels[i];
			panel.gameObject.SetActive(false);
		}
		// The update panel needs the saved flag, no recorded update and fewer than three earlier
		// showings; for example, TotalUpdateShow of 3 suppresses it.
		if (PlayerPrefs.GetInt("shouldShowUpdate", 0) == 1)
		{
			shouldShowUpdate = true;
			if (PlayerPrefs.GetInt("MADE_UPDATE", 0) == 1)
			{
				shouldShowUpdate = false;
			}
			else if (GSApp.TotalUpdateShow >= 3)
			{
				shouldShowUpdate = false;
			}
		}
		if (GSApp.IsSummerSale)
		{
			UnityEngine.Debug.Log("~~~~~~~~~~~~~ UI isSummerSale");
			if (PlayerPrefs.GetInt("SHOW_SUMMER_SALE", 0) == 1)
			{
				shouldShowSummerSale = false;
				UnityEngine.Debug.Log("~~~~~~~~~~~~~ UI isSummerSale false");
			}
			else
			{
				shouldShowSummerSale = true;
				UnityEngine.Debug.Log("~~~~~~~~~~~~~ UI isSummerSale true");
			}
		}
		// Whenever the quest panel becomes a candidate, today's day of year is stored under
		// QUEST_SHOW_DAY.
		if (GSApp.isNewQuest)
		{
			shouldShowNewQuest = true;
			PlayerPrefs.SetInt("QUEST_SHOW_DAY", DateTime.Now.DayOfYear);
			PlayerPrefs.Save();
		}
		if (PlayerPrefs.GetInt("PRIVACY_OK", 0) == 0)
		{
			shouldShowPrivacy = true;
		}
		// Priority order: privacy first, then quest, summer sale, update, the Facebook prompt on
		// exactly the sixth launch since the October update, and the rate prompt on launch 4 or
		// 10; otherwise the initial panel.
		if (shouldShowPrivacy)
		{
			this.ShowPanel(this.privacy);
		}
		else if (shouldShowNewQuest)
		{
			this.ShowPanel(this.questPanel);
		}
		else if (shouldShowSummerSale)
		{
			this.ShowPanel(this.summerSalePanel);
		}
		else if (shouldShowUpdate)
		{
			this.ShowPanel(this.updatePanel);
		}
		else if (!GSApp.HasEverLoggedInGameNetwork && !GSApp.FacebookAutoConnect && GSApp.TotalLaunchesSinceOctoberUpdate == 6)
		{
			this.ShowPanel(this.facebookConnection);
		}
		else if ((GSApp.LaunchCount == 4 || GSApp.LaunchCount == 10) && !GSApp.HasEverRated)
		{
			this.ShowPanel(this.rate);
		}
		else
		{
			this.ShowPanel(this.initialPanel);
		}
		// Sign-in is attempted only while the saved failure count is at most 4 and no session
		// exists.
		if (PlayerPrefs.GetInt("GOOGLEPLAYSIGNINFAIL", 0) <= 4 && !PlayGameServices.isSignedIn())
		{
			PlayGameServices.authenticate();
		}
		Screen.sleepTimeout = 180;
		// Full screen is requested a tenth of a second after the first panel is shown.
		yield return new WaitForSeconds(0.1f);
		Screen.fullScreen = true;
		yield break;
	}
	protected void OnEnable()
	{
		// Each registration is paired with a removal in OnDisable using the same handler, so a
		// disabled UI stops reacting to ride controllers starting.
		Messenger<GSRideController>.AddListener("ControllerStarted", new Action<GSRideController>(this.controllerStart));
		Messenger<string>.AddListener("Hint", new Action<string>(this.Hint));
	}
	protected void OnDisable()
	{
		Messenger<GSRideController>.RemoveListener("ControllerStarted", new Action<GSRideController>(this.controllerStart));
		Messenger<string>.RemoveListener("Hint", new Action<string>(this.Hint));
	}
	protected void Update()
	{
		// Only in the main scene does the screen orientation follow the device between the two
		// landscape sides.
		if (Application.loadedLevelName == ProductInfo.Instance.mainScene)
		{
			if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
			else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
			{
				Screen.orientation = ScreenOrientation.LandscapeRight;
			}
		}
		// Forces a garbage collection every 30th frame, which is twice a second at 60 fps.
		if (Time.frameCount % 30 == 0)
		{
			GC.Collect();
		}
	}
	private void OnApplicationQuit()
	{
		PlayerPrefs.Save();
		GALocal.reportLastEvent();
	}
	protected void OnApplicationPause(bool pause)
	{
		GC.Collect();
		if (pause)
		{
			UnityEngine.Debug.Log("^^^^^^^^^^^^^^^ Application paused");
			TX3_session_item.session_out_of_focus = DateTime.Now;
			Screen.sleepTimeout = 180;
			// The pause time is saved as text from realtimeSinceStartup so the resume branch can
			// measure the gap.
			PlayerPrefs.SetString("PauseExitTime", Time.realtimeSinceStartup + string.Empty);
			PlayerPrefs.Save();
		}
		else
		{
			UnityEngine.Debug.Log("^^^^^^^^^^^^^^^ Application un paused");
			TX3_session_item.checkIfNewSession();
			float pauseExitTime;
			// If the key is missing, parsing fails and leaves 0, so the gap becomes the whole run
			// time.
			float.TryParse(PlayerPrefs.GetString("PauseExitTime"), out pauseExitTime);
			// 1800 s is 30 minutes; for example, pausing at 100 s and resuming at 2000 s gives
			// 1900 and reports the last event.
			if (Time.realtimeSinceStartup - pauseExitTime >= 1800f)
			{
				GALocal.reportLastEvent();
			}
			Screen.sleepTimeout = 15;
		}
	}
	protected void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			Screen.sleepTimeout = 180;
		}
		else
		{
			UnityEngine.Debug.Log("^^^^^^^^^^^^^^^ Application out focus");
			Screen.sleepTimeout = 15;
		}
	}
	/// <summary>
	/// Both of these overloads take the UIPanel from the same object and pass it to
	/// ShowPanel(UIPanel).
	/// </summary>
	public void ShowPanel(GameObject obj)
	{
		this.ShowPanel(obj.GetComponent<UIPanel>());
	}
	public void ShowPanel(Component comp)
	{
		this.ShowPanel(comp.GetComponent<UIPanel>());
	}
	/// <summary>
	/// Overlays the message by hiding the current panel without replacing currentPanel, so
	/// HideMessagePanel can bring the same panel back.
	/// </summary>
	public void ShowMessagePanel(UIMessage message)
	{
		message.gameObject.SetActive(true);
		this.currentPanel.gameObject.SetActive(false);
	}
	public void HideMessagePanel()
	{
		this.currentPanel.gameObject.SetActive(true);
	}
	/// <summary>
	/// Records the panel name as the analytics page, then switches immediately.
	/// </summary>
	public void ShowPanel(UIPanel panel)
	{
		UnityEngine.Debug.Log("!!!!!!!Show pannel " + panel.name);
		GALocal.SetPage(panel.name);
		this.ShowPanelNow(panel);
	}
	/// <summary>
	/// The old panel gets OnClose, and its rotator is captured, before currentPanel is replaced.
	/// </summary>
	public void ShowPanelNow(UIPanel panel)
	{
		UICameraRotator previousRotator = null;
		if (this.currentPanel)
		{
			previousRotator = this.currentPanel.GetComponent<UICameraRotator>();
			this.currentPanel.SendMessage("OnClose", SendMessageOptions.DontRequireReceiver);
		}
		this.currentPanel = panel;
		UIFrame frame = this.currentPanel.GetComponent<UIFrame>();
		// The camera moves only when the new panel has a UIFrame and the main scene is loaded. The
		// old rotator first returns to its initial pose, and the new rotator is initialized after
		// the camera arrives.
		if (frame && Application.loadedLevelName == ProductInfo.Instance.mainScene)
		{
			UICameraRotator nextRotator = this.currentPanel.GetComponent<UICameraRotator>();
			if (previousRotator)
			{
				if (nextRotator)
				{
					base.StartCoroutine(this.moveCamera(frame.cameraPos, frame.duration, previousRotator.C_RotateToInitial(), new Action(nextRotator.Initialize)));
				}
				else
				{
					base.StartCoroutine(this.moveCamera(frame.cameraPos, frame.duration, previousRotator.C_RotateToInitial(), null));
				}
			}
			else if (nextRotator)
			{
				base.StartCoroutine(this.moveCamera(frame.cameraPos, frame.duration, null, new Action(nextRotator.Initialize)));
			}
			else
			{
				base.StartCoroutine(this.moveCamera(frame.cameraPos, frame.duration, null, null));
			}
		}
		// Every listed panel is deactivated, including the new one if it is listed, and then the
		// new panel alone is reactivated and sent Activate.
		UIPanel[] allPanels = this.panels;
		for (int i = 0; i < allPanels.Length; i++)
		{
			UIPanel otherPanel = allPanels[i];
			otherPanel.gameObject.SetActive(false);
		}
		if (this.currentPanel)
		{
			panel.gameObject.SetActive(true);
			panel.enabled = true;
			panel.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Fades the panel's widgets from alpha 0 to 1 over 0.3 s of real time, so Time.timeScale has
	/// no effect; widgets tagged Hidden keep their alpha.
	/// </summary>
	private IEnumerator showPanel(UIPanel panel)
	{
		UnityEngine.Debug.Log("!!!!!!!Show pannel " + panel.name);
		float duration = 0.3f;
		if (!panel)
		{
			yield break;
		}
		panel.gameObject.SetActive(true);
		panel.enabled = true;
		panel.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
		float start = 0f;
		float end = 1f;
		float startTime = Time.realtimeSinceStartup;
		float currentTime = Time.realtimeSinceStartup;
		while (currentTime - startTime < duration)
		{
			currentTime = Time.realtimeSinceStartup;
			float alpha = Mathf.Lerp(start, end, (currentTime - startTime) / duration);
			UIWidget[] componentsInChildren = panel.GetComponentsInChildren<UIWidget>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				UIWidget widget = componentsInChildren[i];
				if (widget.gameObject.tag != "Hidden")
				{
					widget.alpha = alpha;
				}
			}
			yield return 0;
		}
		// The loop can stop short of the target, so this final pass sets the exact end alpha.
		foreach (UIWidget current in panel.widgets)
		{
			if (current.gameObject.tag != "Hidden")
			{
				current.alpha = end;
			}
		}
		yield break;
	}
	/// <summary>
	/// Mirrors showPanel: it stops child coroutines and disables the panel, fades from 1 to 0, and
	/// then deactivates the object.
	/// </summary>
	private IEnumerator hidePanel(UIPanel panel)
	{
		float duration = 0.3f;
		if (!panel)
		{
			yield break;
		}
		float start = 1f;
		float end = 0f;
		panel.gameObject.BroadcastMessage("StopAllCoroutines", SendMessageOptions.DontRequireReceiver);
		panel.enabled = false;
		float startTime = Time.realtimeSinceStartup;
		float currentTime = Time.realtimeSinceStartup;
		while (currentTime - startTime < duration)
		{
			currentTime = Time.realtimeSinceStartup;
			float alpha = Mathf.Lerp(start, end, (currentTime - startTime) / duration);
			UIWidget[] componentsInChildren = panel.GetComponentsInChildren<UIWidget>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				UIWidget widget = componentsInChildren[i];
				if (widget.gameObject.tag != "Hidden")
				{
					widget.alpha = alpha;
				}
			}
			yield return 0;
		}
		foreach (UIWidget current in panel.widgets)
		{
			if (current.gameObject.tag != "Hidden")
			{
				current.alpha = end;
			}
		}
		panel.gameObject.SetActive(false);
		yield break;
	}
	/// <summary>
	/// Waits for prevTransition to finish, then interpolates position and rotation by time over
	/// duration; for example, with duration 0.5, the camera is halfway at 0.25 s. Camera.main is
	/// fetched again each frame, the final snap sets the exact target pose, and only then does
	/// callback run.
	/// </summary>
	private IEnumerator moveCamera(Transform target, float duration, IEnumerator prevTransition = null, Action callback = null)
	{
		if (prevTransition != null)
		{
			yield return base.StartCoroutine(prevTransition);
		}
		float time = 0f;
		Transform cameraTrans = Camera.main.transform;
		Vector3 startPosition = cameraTrans.position;
		Quaternion startRotation = cameraTrans.rotation;
		while (time < duration)
		{
			cameraTrans = Camera.main.transform;
			cameraTrans.position = Vector3.Lerp(startPosition, target.position, time / duration);
			cameraTrans.rotation = Quaternion.Lerp(startRotation, target.rotation, time / duration);
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		cameraTrans = Camera.main.transform;
		cameraTrans.position = target.position;
		cameraTrans.rotation = target.rotation;
		if (callback != null)
		{
			callback();
		}
		yield break;
	}
	public void Quest(string title, string text, Action handler, bool dontCloseOnAgree = false)
	{
		// Adapts a yes-only handler, which runs only when the answer is true.
		Action<bool> wrapper = delegate(bool res)
		{
			if (res && handler != null)
			{
				handler();
			}
		};
		this.Quest(title, text, wrapper, dontCloseOnAgree);
	}
	public void Quest(string title, string text, Action<bool> handler, bool dontCloseOnAgree = false)
	{
		this.quest.text.text = text;
		this.quest.title.text = title;
		// The dialog stores the panel to return to before ShowPanel makes the dialog itself
		// current.
		this.quest.prev = this.currentPanel;
		this.quest.handler = handler;
		this.quest.dontCloseOnAgree = dontCloseOnAgree;
		this.ShowPanel(this.quest.GetComponent<UIPanel>());
	}
	public void Message(string title, string text, Action handler = null)
	{
		this.message.text.text = text;
		this.message.title.text = title;
		// Unlike Quest, the message is shown as an overlay through ShowMessagePanel, so
		// currentPanel stays the caller's panel.
		this.message.prev = this.currentPanel;
		this.message.handler = handler;
		this.ShowMessagePanel(this.message);
	}
	public void Hint(string message)
	{
	}
	/// <summary>
	/// Bypasses ShowPanel, so no page name is recorded when a ride controller starts.
	/// </summary>
	private void controllerStart(GSRideController controller)
	{
		this.ShowPanelNow(this.game.GetComponent<UIPanel>());
	}
	public void LoadMainMenu()
	{
		// Clearing the cache makes CurrentLevel resolve from the menu scene the next time it is
		// read.
		UI.currentLevel = null;
		base.StartCoroutine(this.loadScene(ProductInfo.Instance.mainScene, null));
	}
	public void LoadLevel(LevelInfo info)
	{
		if (info == null)
		{
			this.LoadMainMenu();
		}
		else
		{
			UI.currentLevel = info;
			// Stops pending coroutines on this object, such as an earlier load or camera move,
			// before starting the new load.
			base.StopAllCoroutines();
			base.StartCoroutine(this.loadScene(UI.currentLevel.scene, null));
		}
		GC.Collect();
	}
	/// <summary>
	/// Every fader ends with the target color; with hideAfter set, each one is also deactivated.
	/// </summary>
	private void setFaderColor(Color start, Color target, bool hideAfter)
	{
		UIWidget[] startFaders = this.faders;
		for (int i = 0; i < startFaders.Length; i++)
		{
			UIWidget startFader = startFaders[i];
			startFader.color = start;
			startFader.gameObject.SetActive(true);
		}
		UIWidget[] targetFaders = this.faders;
		for (int j = 0; j < targetFaders.Length; j++)
		{
			UIWidget targetFader = targetFaders[j];
			targetFader.color = target;
			if (hideAfter)
			{
				targetFader.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Hides the current panel and shows the faders, waits two frames, loads asynchronously, then
	/// removes the faders. In the main scene the camera snaps to mainCameraPos and the menu is
	/// shown before callback, so a callback that reads currentPanel sees the menu.
	/// </summary>
	private IEnumerator loadScene(string sceneName, Action callback = null)
	{
		AdMob.HideBanner();
		this.currentPanel.gameObject.SetActive(false);
		this.fadeOut(callback);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return Application.LoadLevelAsync(sceneName);
		this.fadeIn(callback);
		if (sceneName == ProductInfo.Instance.mainScene)
		{
			Transform cameraTrans = Camera.main.transform;
			cameraTrans.position = this.mainCameraPos.position;
			cameraTrans.rotation = this.mainCameraPos.rotation;
			this.ShowPanel(this.menu);
		}
		if (callback != null)
		{
			callback();
		}
		yield break;
	}
	private void fadeOut(Action callback)
	{
		UIWidget[] faderWidgets = this.faders;
		for (int i = 0; i < faderWidgets.Length; i++)
		{
			UIWidget fader = faderWidgets[i];
			fader.color = Color.white;
			fader.gameObject.SetActive(true);
		}
	}
	private void fadeIn(Action callback)
	{
		UIWidget[] faderWidgets = this.faders;
		for (int i = 0; i < faderWidgets.Length; i++)
		{
			UIWidget fader = faderWidgets[i];
			fader.color = Color.white;
			fader.gameObject.SetActive(false);
		}
	}
	public void ReloadLevel()
	{
		// The restart flag is set before loading; a null current level makes LoadLevel fall back
		// to the main menu.
		GSRideController.restart = true;
		this.LoadLevel(UI.currentLevel);
	}
	/// <summary>
	/// Example: index 2 in a package of 3 levels gives nextIndex 3, which is not below 3, so the
	/// packages screen opens.
	/// </summary>
	public void CheckNextLevel(LevelInfo current)
	{
		if (current != null)
		{
			PackageInfo package = current.package;
			int nextIndex = current.index + 1;
			if (package.levels.Length > nextIndex)
			{
				this.CheckLevel(package.levels[nextIndex]);
			}
			else
			{
				this.ShowPackages();
			}
		}
	}
	/// <summary>
	/// On success, the level scores panel opens for that level.
	/// </summary>
	public void CheckLevel(LevelInfo info)
	{
		this.CheckLevel(info, delegate
		{
			this.levelScores.level = info;
			UI.instance.ShowPanel(this.levelScores);
		});
	}
	/// <summary>
	/// Opens the unlock panel only for unbought packages; ShowUnlockPanel below does the same
	/// without that check.
	/// </summary>
	public void UnlockPackage(PackageInfo pack)
	{
		if (!pack.IsBought)
		{
			this.unlockPanel.package = pack;
			this.unlockPanel.back = this.currentPanel.gameObject;
			this.ShowPanel(this.unlockPanel);
		}
	}
	public void ShowUnlockPanel(PackageInfo pInfo)
	{
		this.unlockPanel.package = pInfo;
		this.unlockPanel.back = this.currentPanel.gameObject;
		this.ShowPanel(this.unlockPanel);
	}
	public void ShowUnlockGoogleFeature()
	{
		// Turns on special-offer mode without assigning a package.
		this.unlockPanel.showSpecialOffer = true;
		this.unlockPanel.back = this.currentPanel.gameObject;
		this.ShowPanel(this.unlockPanel);
	}
	/// <summary>
	/// Checks in order: an unbought package opens the unlock panel, a playable level runs the
	/// handler, and a locked level that is not passed prompts. A passed level that cannot be played
	/// does nothing.
	/// </summary>
	public void CheckLevel(LevelInfo level, Action handler)
	{
		if (!level.IsBought)
		{
			this.unlockPanel.package = level.package;
			this.unlockPanel.back = this.currentPanel.gameObject;
			this.ShowPanel(this.unlockPanel);
		}
		else if (level.CanPlay)
		{
			if (handler != null)
			{
				handler();
			}
		}
		else if (!level.IsPassed)
		{
			int unlockPrice = level.GetUnlockPrice();
			// An initialized unlock condition is only described as text, with no offer to pay
			// coins.
			if (level.UnlockCondition.IsInitialized)
			{
				UI.instance.Message(Localizator.Get(LocalizatorStrings.Locked), level.UnlockCondition.GetDescription(), null);
			}
			else if (GSApp.Moneys < unlockPrice)
			{
				UI.instance.Quest(Localizator.Get(LocalizatorStrings.GetMoreCoins), string.Format(Localizator.Get(LocalizatorStrings.UnlockMoreCoinsRequest), unlockPrice), delegate(bool res)
				{
					GALocal.FlurryEvent("Need more coins pop up", "level");
					if (res)
					{
						GALocal.setIAPLocation(GALocal.Shops.ChooseLevelNoFunds);
						UI.instance.GetMoreCoins();
					}
				}, false);
			}
			else
			{
				// Agreeing unlocks the level, charges the price and logs it; the handler runs only
				// if the level is now playable.
				UI.instance.Quest(Localizator.Get(LocalizatorStrings.Unlock), string.Format(Localizator.Get(LocalizatorStrings.UnlockLevel), unlockPrice), delegate(bool res)
				{
					if (res)
					{
						GALocal.FlurryEvent("Coins spent", "levels");
						LevelInfo.Unlock(level);
						GSApp.Buy(unlockPrice);
						GALocal.CoinsSpentByUser(unlockPrice);
						if (handler != null && level.CanPlay)
						{
							handler();
						}
					}
				}, false);
			}
		}
	}
	public void GetMoreCoins()
	{
		this.inapp.back = this.currentPanel.gameObject;
		UI.instance.ShowPanel(this.inapp);
	}
	/// <summary>
	/// Outside the main scene the menu is loaded first and the packages panel is shown from the
	/// callback. Inside it, a player without a default control choice sees that choice screen
	/// instead.
	/// </summary>
	public void ShowPackages()
	{
		if (Application.loadedLevelName != ProductInfo.Instance.mainScene)
		{
			base.StartCoroutine(this.loadScene(ProductInfo.Instance.mainScene, delegate
			{
				UI.instance.ShowPanel(this.packages);
			}));
		}
		else if (GSApp.HasDefaultControlChoised)
		{
			UI.instance.ShowPanel(this.packages);
		}
		else
		{
			UI.instance.ShowPanel(this.defaultControlChoice);
		}
	}
	public void ShowCustomization(bool goToInitial = false)
	{
		if (Application.loadedLevelName != ProductInfo.Instance.mainScene)
		{
			base.StartCoroutine(this.loadScene(ProductInfo.Instance.mainScene, delegate
			{
				this.customize.back = this.currentPanel.gameObject;
				UI.instance.ShowPanel(this.customize);
			}));
		}
		else
		{
			// goToInitial makes Back lead to the initial panel instead of the caller.
			this.customize.back = ((!goToInitial) ? this.currentPanel.gameObject : this.initialPanel.gameObject);
			UI.instance.ShowPanel(this.customize);
		}
	}
	public void ShowBikeCustomization(bool goToInitial = false)
	{
		if (Application.loadedLevelName != ProductInfo.Instance.mainScene)
		{
			base.StartCoroutine(this.loadScene(ProductInfo.Instance.mainScene, delegate
			{
				this.bikeCustomize.back = this.currentPanel.gameObject;
				UI.instance.ShowPanel(this.bikeCustomize);
			}));
		}
		else
		{
			this.bikeCustomize.back = ((!goToInitial) ? this.currentPanel.gameObject : this.initialPanel.gameObject);
			UI.instance.ShowPanel(this.bikeCustomize);
		}
	}
	public void BackFromLevelScores()
	{
		if (Application.loadedLevelName != ProductInfo.Instance.mainScene)
		{
			base.StartCoroutine(this.loadScene(ProductInfo.Instance.mainScene, delegate
			{
				UI.instance.ShowPanel(this.levels);
			}));
		}
		else
		{
			UI.instance.ShowPanel(this.levels);
		}
	}
	public void ShowScores()
	{
		this.scores.back = this.currentPanel.gameObject;
		UI.instance.ShowPanel(this.scores);
	}
	public void ShowUpgrade()
	{
		if (Application.loadedLevelName != ProductInfo.Instance.mainScene)
		{
			base.StartCoroutine(this.loadScene(ProductInfo.Instance.mainScene, delegate
			{
				this.uprgade.back = this.currentPanel.gameObject;
				UI.instance.ShowPanel(this.uprgade);
			}));
		}
		else
		{
			this.uprgade.back = this.currentPanel.gameObject;
			UI.instance.ShowPanel(this.uprgade);
		}
	}
	public void ShowGMG()
	{
		if (Application.loadedLevelName != ProductInfo.Instance.mainScene)
		{
			base.StartCoroutine(this.loadScene(ProductInfo.Instance.mainScene, delegate
			{
				this.getMoreGame.back = this.currentPanel.gameObject;
				UI.instance.ShowPanel(this.getMoreGame);
			}));
		}
		else
		{
			this.getMoreGame.back = this.currentPanel.gameObject;
			UI.instance.ShowPanel(this.getMoreGame);
		}
	}
	public void ShowNotifications()
	{
		// This panel takes its return target through a Back property, not a back field.
		this.notifications.Back = this.currentPanel.gameObject;
		UI.instance.ShowPanel(this.notifications);
	}
	public void RateNow()
	{
		GSApp.HasEverRated = true;
		Application.OpenURL(ProductInfo.Instance.GetFullVersionUrl());
	}
	public void SubscribeYoutube()
	{
		GSApp.HasEverSubscribedYoutube = true;
		Application.OpenURL("http://www.youtube.com/ExampleStudio");
	}
	public void ShowInternetWarning(Action callback)
	{
		this.Message(string.Empty, Localizator.Get(LocalizatorStrings.NoInternet), callback);
	}
	public void ShowSync()
	{
		// Stores the UIPanel itself, not its game object, as the return target.
		this.profileSync.back = this.currentPanel;
		this.ShowPanel(this.profileSync);
	}
	public void ShowLevelsScore()
	{
		UnityEngine.Debug.Log("!!!!!!!!!!!!!!!!!! ShowLevelsScore");
		// Reading CurrentLevel may resolve the level from the loaded scene name.
		this.levelScores.level = UI.CurrentLevel;
		UI.instance.ShowPanel(this.levelScores);
	}
	public void showNoVideo()
	{
		UI.instance.ShowPanel(this.noVideo);
	}
}
