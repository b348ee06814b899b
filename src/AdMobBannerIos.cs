/*
 * AdMobBanner subclass that adds nothing, so it behaves exactly as its base class.
 */
using UnityEngine;

public class AdMobBannerIos : AdMobBanner {
}
