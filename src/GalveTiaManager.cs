/*
 * Handler component kept across scene loads. Each of its public methods takes one string, prints
 * it and, except Init, reports it through GALocal.GalveTiaEvent under a fixed label.
 * AdAlreadyInstalled and ShowDefaultAd also show a fullscreen banner under the GalveTiaFail
 * condition as a replacement ad.
 */
using UnityEngine;

public class GalveTiaManager : MonoBehaviour {

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void AdAlreadyInstalled(string packageName)
    {
        print("$$$$$$$$$$$$$$$$ packageAlready installed");
        AdMob.ShowFullscreenBanner(AdMobFullscreenShowConditions.GalveTiaFail);
        GALocal.GalveTiaEvent("Package Already Installed", packageName);
    }

    public void Log(string message)
    {
        print("$$$$$$$$$$$$$$$$$$ Log message " + message);
        GALocal.GalveTiaEvent("Log", message);
    }

    public void ShowAd(string message)
    {
        print("$$$$$$$$$$$$$$$$$$ ShowAd message " + message);
        GALocal.GalveTiaEvent("Show ad", message);
    }

    public void AdFailToLoad(string message)
    {
        print("$$$$$$$$$$$$$$$$$$ AdFailToLoad message " + message);
        GALocal.GalveTiaEvent("AdFailToLoad", message);
    }

    /// <summary>
    /// Only prints; no analytics event is sent for init.
    /// </summary>
    public void Init(string message)
    {
        print("$$$$$$$$$$$$$$$$$$ Init message " + message);

    }

    public void ShowDefaultAd(string message)
    {
        print("$$$$$$$$$$$$$$$$$$ ShowDefaultAd message " + message);
        AdMob.ShowFullscreenBanner(AdMobFullscreenShowConditions.GalveTiaFail);
        GALocal.GalveTiaEvent("Show Another Ad", message);
    }

}
