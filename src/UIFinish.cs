/*
 * Race result screen. Activate reports the score, shows ads, resets checkpoints and runs animate.
 * animate zeroes the labels, removes the ride controller, shows win, draw or loss, then counts up
 * time, points, coins, stars, scores and money one after another. The rank label is filled later,
 * when the server replies. The buttons lead to packages, a replay or level scores, advice or the
 * next level, and the shops.
 */
using System.Collections;
using UnityEngine;

public class UIFinish : MonoBehaviour
{
    public UIPanel game;
    public UIPanel menu;
    public AudioClip music;
    public AudioClip[] goods;
    public AudioClip[] bads;
    public GSRideController controller;
    public UILabel time;
    public UILabel points;
    public UILabel scores;
    public UILabel coins;
    public UILabel moneys;
    public UISlicedSprite[] stars;
    public UISlicedSprite cup;
    public UILabel rank;
	public UIAdvice advice;
	public UIButton videoShare;
	public UILevelScores levelScores;
    public GameObject ButtonsGroup;
    private Vector3 position;

    public void Activate()
    {
        // With ads on, the buttons stay hidden for 2.5 s.
        if (ProductInfo.Instance.IsShowAd)
        {
            ButtonsGroup.SetActive(false);
            StartCoroutine(C_DelayShowingButtons());
        }
        else
            ButtonsGroup.SetActive(true);
        PlayServicesEvents.increaseFinishLevel();

        AdMob.ShowBanner();
        AdMob.ShowFullscreenBanner(AdMobFullscreenShowConditions.LevelFinish);
        GSRideController.checkpointData = null;

        Time.timeScale = 1;
        Music.PlayMusic(music);

        LevelInfo level = UI.CurrentLevel;
		advice.currentLevel = level;

        ScoreInfo info = new ScoreInfo();
        info.level = level.scene;
        info.time = GSRideController.instance.distanceTime;
        info.points = GSRideController.instance.distancePoints;
        info.shadow = GSRideController.instance.distanceShadow;
        info.character = GSApp.Character;
        info.bike = GSApp.Bike;
        
        if (ProductInfo.Instance.IsShowAd)
        {
            rank.text = Localizator.Get(LocalizatorStrings.Finish);
        }
        else
        {
            rank.text = string.Empty;
        }
        // Only times below Clamper.MaxTime are reported; other times show "..." as the rank.
        if (info.time < Clamper.MaxTime)
        {
            Server.ReportScore(info, UI.CurrentLevel.OpponentScore,
                               val =>
                               {
                                   Vellatix.Achievements.CheckAtPositionLevelEnd(val);
                                   // Runs when the server answers. It counts the rank up over 1 s
                                   // after a 2 s delay.
                                   ComponentUtils.StartSafeCoroutine(this, animateTextValue(rank, val, Localizator.Get(LocalizatorStrings.Rank) + " #{0:#,##0}", 1, 2));
                               });
        }
        else
        {
			rank.text = "...";
        }


        StartCoroutine(animate());
        GSRideController.checkpointData = null;
        
        TX3_session_item.number_of_races_completed++;
    }

    private IEnumerator C_DelayShowingButtons()
    {
        yield return new WaitForSeconds(2.5f);
        ButtonsGroup.SetActive(true);
    }

    public void Exit()
    {
        GSRideController.checkpointData = null;

        UI.instance.ShowPackages();
    }

    /// <summary>
    /// A duel level (opponent with a user id) is reloaded from scratch, and any other level opens
    /// the level scores.
    /// </summary>
    public void Restart()
    {
        print("!!!!!!!!!!!!!!!!!! press restart");
        var level = UI.CurrentLevel;
        if (level.OpponentScore != null && level.OpponentScore.userId != null) // not obstacle in tutorial
        {
            GSRideController.checkpointData = null;
            UI.instance.ReloadLevel();
        }
        else
        {
            print("!!!!!!!!!!!!!!!!!! go to levelscores");
            UI.instance.ShowLevelsScore();
        }
    }

    public void Next()
    {
        GSRideController.checkpointData = null;
		//checking if need to open advice window
		if (advice.Check()){
			UI.instance.ShowPanel(advice);
		}
		else {
			//if not open next level
			UI.instance.CheckNextLevel(UI.CurrentLevel);
		}
    }

    IEnumerator animate()
    {
        // Update all to zero

        time.text = (0f).ToString("#,##0.00");
        points.text = "0";
        scores.text = "0";
        coins.text = "0";
        moneys.text = "0";

        // Sound position, 5 units above the camera. It is captured before the animation starts.
        position = Camera.main.transform.position + Vector3.up * 5f;

        // Removes the ride controller component. Later steps read the results through
        // GSRideController.instance.
        Destroy(controller);
        controller = null;

        foreach (UISlicedSprite star in stars)
        {
            star.spriteName = Const.StarOff;
        }

        cup.spriteName = Const.CupOff;

        // Each step is awaited, so the counters animate in sequence.
        yield return StartCoroutine(animateState());

        // Animate score calculation
        yield return StartCoroutine(animateTextValue(time, GSRideController.instance.distanceTime, "{0:#,##0.00}", 1, 0));
        yield return StartCoroutine(animateTextValue(points, GSRideController.instance.distancePoints, "{0:#,##0}", 1, 0));
        yield return StartCoroutine(animateTextValue(coins, GSRideController.instance.Coins, "{0:#,##0}", 1, 0));
        yield return StartCoroutine(animateStars());
        yield return StartCoroutine(animateTextValue(scores, ProductInfo.Instance.CalculateScores(), "{0:#,##0}", 1, 0));
        yield return StartCoroutine(animateTextValue(moneys, GSApp.Moneys, "{0:#,##0}", 1, 0));
    }

    IEnumerator animateState()
    {
        LevelInfo level = UI.CurrentLevel;
        if (level.OpponentScore != null && level.OpponentScore.userId != null) // not obstacle in tutorial
        {
            // Lower time wins: an opponent time greater than the player's is a win, and an equal
            // time is a dead heat.
            if (level.OpponentScore.time > GSRideController.instance.distanceTime) // Win, Deep Heat, Loose
            {
                rank.text = Localizator.Get(LocalizatorStrings.YouWin);
                Sfx.PlayClipAtPoint(goods, position);
                GALocal.lastEvent = "Finish duel Win";
				PlayServicesEvents.increaseWinRace();
            }
            else if (level.OpponentScore.time == GSRideController.instance.distanceTime)
            {
                rank.text = Localizator.Get(LocalizatorStrings.DeadHeat);
                Sfx.PlayClipAtPoint(bads, position);
                GALocal.lastEvent = "Finish duel draw";
            }
            else
            {
                rank.text = Localizator.Get(LocalizatorStrings.YouLose);
                Sfx.PlayClipAtPoint(bads, position);
                GALocal.lastEvent = "Finish duel lose";
            }
        }
        else
        {
            print("!!!!!!!!!!! finish alone");
            GALocal.lastEvent = "Finish alone";
        }

        // Waits one frame.
        yield return 0;
    }

    /// <summary>
    /// Each star lights when its bit is set in distanceBonus, with a 0.33 s pause per lit star. The
    /// cup lights when the run was clear. Example: First and Third set light stars 0 and 2 and take
    /// about 0.66 s.
    /// </summary>
    IEnumerator animateStars()
    {
        if ((GSRideController.instance.distanceBonus & GSBonusPositions.First) == GSBonusPositions.First)
        {
            stars[0].spriteName = Const.StarOn;

            PlayServicesEvents.increaseCollectStar();
            yield return new WaitForSeconds(0.33f);
        }
        else
        {
            stars[0].spriteName = Const.StarOff;
        }

        if ((GSRideController.instance.distanceBonus & GSBonusPositions.Second) == GSBonusPositions.Second)
        {
            stars[1].spriteName = Const.StarOn;

            PlayServicesEvents.increaseCollectStar();

            yield return new WaitForSeconds(0.33f);
        }
        else
        {
            stars[1].spriteName = Const.StarOff;
        }

        if ((GSRideController.instance.distanceBonus & GSBonusPositions.Third) == GSBonusPositions.Third)
        {
            stars[2].spriteName = Const.StarOn;

            PlayServicesEvents.increaseCollectStar();

            yield return new WaitForSeconds(0.33f);
        }
        else
        {
            stars[2].spriteName = Const.StarOff;
        }

        if (GSRideController.instance.distanceClear)
        {
            cup.spriteName = Const.CupOn;
            yield return new WaitForSeconds(0.33f);
        }
    }

    /// <summary>
    /// Counts the label linearly from 0 to value over duration after an optional delay, then writes
    /// the exact value. Example: value 120 with duration 1 shows 30 at 0.25 s.
    /// </summary>
    IEnumerator animateTextValue(UILabel label, float value, string format, float duration, float delay = 0)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        float time = 0;

        while (time < duration)
        {
            label.text = string.Format(format, Mathf.Lerp(0, value, time / duration));

            yield return new WaitForEndOfFrame();

            // Time advances after the end-of-frame wait, so the first frame shows 0.
            time += Time.deltaTime;
        }

        label.text = string.Format(format, value);
    }

    void Shop()
    {
        GSRideController.checkpointData = null;
        // Marks the shop as opened from the finish screen rather than the menu.
        GALocal.CharacterShopFromMenu = false;
        UI.instance.ShowCustomization(false);
    }

    void Upgrade()
    {
        GSRideController.checkpointData = null;
        GALocal.BikeShopFromMenu = false;
        UI.instance.ShowUpgrade();
    }
	
	void VideoShare()
	{
		GALocal.ClickCount("Share", "finish share");
		videoShare.gameObject.SetActive(false);
	}
}
