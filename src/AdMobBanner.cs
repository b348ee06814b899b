/*
 * Holds the ad unit ids, which stay empty until a subclass fills them, and virtual ad calls that
 * do nothing here and are overridden for Android. Initialize prepares full-screen ads only while
 * ads are enabled.
 */
using UnityEngine;


public class AdMobBanner
{
	protected bool isShown;
	public bool isShowingFullAd;
	protected bool isSmart = true;
	
	protected string bannerId = string.Empty;
	protected string smartBannerId = string.Empty;
	protected string fullScreenBannerId = string.Empty;
	
	protected bool isFirstShow = true;
	
	protected void Initialize()
	{
		if (ProductInfo.Instance.IsShowAd)
		{
			PrepareFullscreen();
		}
	}

	public virtual void Show()
	{
	}

	public virtual void ShowNotSmart()
	{
	}
	
	public virtual void Hide()
	{
	}
	
	public virtual void PrepareFullscreen()
	{
	}
	
	public virtual void ShowFullscreen(int adLocation)
	{
	}
	

}
