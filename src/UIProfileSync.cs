/*
 * Loads the user profile from Facebook in a coroutine, shows progress text, and reports the
 * elapsed Stopwatch milliseconds to analytics when the load ends. On success it saves the profile
 * locally, broadcasts bike and character change messages, starts a save back to Facebook and
 * returns after one second. On failure it shows an error text and returns after one second as
 * well.
 */
using System.Collections;
using System.Diagnostics;

using UnityEngine;
using Debug = UnityEngine.Debug;

public class UIProfileSync : MonoBehaviour {
    /// <summary>
    /// This flag is static so other code can tell a sync is running. The success and error
    /// callbacks of both the load and the save set it back to false.
    /// </summary>
    public static bool InProgress;

    public UILabel State;
    public UIPanel back;

    private Stopwatch watch = null;


    void Activate() {
        StartCoroutine(C_LoadFromFacebook());

        watch = Stopwatch.StartNew();
    }

    void ChangeState(string text) {
        State.text = text;
    }

    IEnumerator C_LoadFromFacebook() {
        StartWatch();
        InProgress = true;
        ChangeState(Localizator.Get(LocalizatorStrings.InProgress) + "...");
        yield return StartCoroutine(UserProfile.LoadFacebook(Social.UserInfo.Id, Social.UserInfo.AccessToken, delegate {
            StopWatch(true);
            GSApp.UserProfile.Save();
            ChangeState("Done");
            Messenger<string>.Invoke("BikeChanged", GSApp.Bike);
            Messenger<string>.Invoke("CharacterConfigChanged", GSApp.Character);
            InProgress = false;
            
            // The save starts after InProgress was cleared, sets it to true again, and keeps it
            // true until one of the save callbacks runs.
            StartCoroutine(C_SaveToFacebook());
            Vellatix.Achievements.ForceSilenceCheck();
            Invoke("Back", 1.0f);
        }, delegate(string error) {
            StopWatch(true);
            ChangeState(Localizator.Get(LocalizatorStrings.Error) + ".");
            InProgress = false;
            Invoke("Back", 1.0f);
        }));
    }

    void Back() {
        // When no back panel is assigned, this falls back to the UI's initial panel.
        UI.instance.ShowPanel(this.back != null? this.back : UI.instance.initialPanel);
    }

    IEnumerator C_SaveToFacebook() {
        InProgress = true;
        State.text = "Saving...";
        yield return StartCoroutine(UserProfile.SaveFacebook(delegate {
            Debug.Log("Saving prtofile done!");
            InProgress = false;
        }, delegate(string error) {
            Debug.Log("Saving prtofile fail!");
            InProgress = false;
        }));
    }

    void StartWatch() {
        if (watch != null) {
            if (watch.IsRunning) {
                watch.Stop();
            }
            watch.Reset();
            watch.Start();
        }
    }

    void StopWatch(bool isReport) {
        if (watch != null) {
            if (watch.IsRunning) {
                watch.Stop();
            }
            if (isReport) {
                print("######## time for loadProfile is "+watch.ElapsedMilliseconds);
                GALocal.LoadProfileTimer(watch.ElapsedMilliseconds);
            }
        }
    }

	
}
