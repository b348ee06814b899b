/*
 * Places house-ad images on renderers: each renderer first gets a default material, then a
 * randomly chosen ad image once a list of ad ids is known. The id list comes from the server at
 * most once per day-of-year and is cached in PlayerPrefs. Renderers passed in while the first
 * request is pending are queued and served when it returns. Cached images on disk whose ids appear
 * in a new list are deleted.
 */
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;

public static class GSAd
{
	//Shared
	
	const string _imageUrl = "/ads/get_image/";
	const string _delimiter = "|";
	const string _adsUpdateAtName = "ads_updated_at";
	const string _adsIdsName = "ads_ids";
	
	//Static
	
	static string countryCode = string.Empty;
	static DeviceType deviceType = DeviceType.Unknown;
	static Material sourceMaterial = null;
	static string[] ids = null;
	static List<Renderer> renderers;
	static int day;

  #region Public

  /// <summary>
  /// Three states: a queue exists, so a request is pending and the renderer waits; no ids and no
  /// queue, so a request starts; ids known, so an image is fetched at once.
  /// </summary>
  public static void SetRandomAds(Renderer rend)
  {
    rend.material = getSourceMaterial();

		if ( !iOSUtils.IsAdSupport )
		{
			return;
		}

	  
		//If exists idsArray.count,choose random and loadImage
		day = PlayerPrefs.GetInt(_adsUpdateAtName);
		if (renderers != null)
    {
      if (rend)
        renderers.Add(rend);
    }
    else if (ids == null)
    {
      renderers = new List<Renderer>();
      if (rend)
        renderers.Add(rend);

      // onIdsLoaded is the completion handler; it stores ids and drains the queue.
      if (idsLoadedHandler == null)
        idsLoadedHandler = onIdsLoaded;
      getIds(idsLoadedHandler);
    }
		else
		{
			if ( rend != null )
			{
				string imageUrl = "http://api.example" + GSAd._imageUrl + ArrayUtils.RandomItem(ids).ToString();
				rend.material = getSourceMaterial();
				
				Server.GetMaterial(rend, imageUrl, true);
			}
		}
  }
  
  #endregion
  #region Private
  
  /// <summary>
  /// Builds the default material once and reuses it for every renderer until its image arrives.
  /// </summary>
  private static Material getSourceMaterial()
  {
    if (!sourceMaterial)
    {
      Shader shader = Shader.Find("Mobile/Diffuse");
      sourceMaterial = new Material(shader);
      sourceMaterial.mainTexture = Resources.Load("DefaultAd",typeof(Texture)) as Texture;
    }
    return sourceMaterial;
  }

  private static Action<string[]> idsLoadedHandler;

  private static void onIdsLoaded(string[] loadedIds)
  {
    ids = loadedIds;
    foreach (Renderer rend in renderers)
    {
      if (rend) 
      {
        string imageUrl = "http://api.example/ads/get_image/" + ArrayUtils.RandomItem(ids).ToString();
        Server.GetMaterial(rend, imageUrl, true);
      }
    }
    // Clearing the queue sends later SetRandomAds calls straight to the random-image branch.
    renderers = null;
  }

  /// <summary>
  /// Fetches when the saved day-of-year differs from today or nothing is cached, e.g. saved 45 and
  /// today 46 refetches; otherwise reuses the cached '|'-joined list.
  /// </summary>
  private static void getIds(Action<string[]> completed)
	{
		if (countryCode == string.Empty)
		{
			countryCode = CountryCode.Get();
		}
		
		
		//If it is first call on this day, makes new request to RESTServer
		//In else case returns the previous ids array
		if (day != DateTime.Now.DayOfYear || !PlayerPrefs.HasKey(_adsIdsName))
		{
			Server.GetAdsIds(countryCode,(ids)=>
			         {
				// An empty reply leaves completed uncalled and clears the queue, so queued renderers
				// keep the default material, yet the day and list are still saved.
				if (ids.Length > 0)
				{
					removeOldTextures(ids);
					completed(ids);
				}
				else
					renderers = null;
				
				//Update ads in PlayerPrefs
				PlayerPrefs.SetInt(_adsUpdateAtName,DateTime.Now.DayOfYear);
				PlayerPrefs.SetString(_adsIdsName, string.Join(GSAd._delimiter, ids));
				PlayerPrefs.Save();

				return;
			});
		}
		else
		{
			string[] newIds = PlayerPrefs.GetString(_adsIdsName).Split(_delimiter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			if (newIds.Length > 0)
				completed(newIds);
			else
				renderers = null;
		}
	}
	
	/// <summary>
	/// CreateDirectory does nothing if the folder exists. GetFiles returns full paths, so
	/// Path.Combine keeps fileName as it is.
	/// </summary>
	private static void removeOldTextures(string[] ids)
	{
		string path = getAdsPath();
		//Create ads directory
		Directory.CreateDirectory(path);

		string[] cachedFiles = Directory.GetFiles(path,"*.png");
		foreach (var fileName in cachedFiles)
		{
			if (Array.IndexOf(ids, Path.GetFileNameWithoutExtension(fileName)) != -1)
			{
				string destFile = Path.Combine(path, fileName);
				File.Delete(destFile);
			}
		}
	}
	
	private static string getAdsPath()
	{
		return Path.Combine(Application.persistentDataPath, "ads");
	}

	
	#endregion
	
  #region Public
	
  /// <summary>
  /// The tablet check picks between the two Android types, so Unknown is never returned.
  /// </summary>
  public static DeviceType GetDeviceType()
  {
    DeviceType type = DeviceType.Unknown;

	if (AndroidUtils.IsTablet)
	{
	  type = DeviceType.AndroidTablet;
	}
	else
	{
	  type = DeviceType.Android;
	}

    return type;
  }
	#endregion
}
