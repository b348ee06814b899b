/*
 * Serializable holder of eight public string identifiers, four for iOS slots and four for Android
 * slots, with no logic.
 */
using System;

[Serializable]
public class AdMobIdsContainer
{
    public string iPhone;
    public string iPad;

    public string iOSSmart;
    public string iOSFullscreen;

    public string AndroidHandlets;
    public string AndroidTablets;
    public string AndroidSmart;
    public string AndroidFullscreen;
}
