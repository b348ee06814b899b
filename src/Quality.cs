/*
 * Picks a quality tier from the device hardware at start and applies it. Applying sets the global
 * shader LOD, swaps the UI, game and font atlas replacements, and sets Unity's quality level. Each
 * tier's values come from a serialized AdditionQualitySettings set in the inspector. ChangeQuality
 * cycles through the tiers at run time, and Japanese or Korean language settings override the
 * tier's font.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AdditionQualitySettings
{
    public int QualitySettingIndex;
    public UIAtlas UIAtlasRef;
    public UIAtlas GameAtlasRef;
    public UIFont FontRef;
    public int ShaderLOD = 200;
}


public class Quality : MonoBehaviour
{

    public static Quality Instance;


    /// <summary>
    /// Starts as Good, but Start overwrites it before anything is applied.
    /// </summary>
    public static QualityLevels Level = QualityLevels.Good;

    public UIAtlas UIAtlasInstance;
    public UIAtlas GameAtlasInstance;
    public UIFont FontInstance;

    public AdditionQualitySettings BadAdditionQualitySettings;

    public AdditionQualitySettings NormalAdditionQualitySettings;

    public AdditionQualitySettings GoodAdditionQualitySettings;


    public UIFont JapanesFont;
    public UIFont KoreanFont;



    void Awake()
    {
		Instance = this;
    }



    /// <summary>
    /// The checks run in order and later ones win. A tablet at least 1000 pixels wide becomes Bad,
    /// but two or more cores, over 1000 MB of memory, a gyroscope and over 256 MB of graphics
    /// memory bring it back to Normal. Good is never chosen here.
    /// </summary>
    void Start()
    {
        Level = QualityLevels.Normal;

        if (Screen.currentResolution.width >= 1000 && AndroidUtils.IsTablet)
        {
            Level = QualityLevels.Bad;            
        }

        if (SystemInfo.processorCount >= 2 && SystemInfo.systemMemorySize > 1000 && SystemInfo.supportsGyroscope && SystemInfo.graphicsMemorySize > 256)
        {
            Level = QualityLevels.Normal;            
        }
        switch (Level)
        {
            case QualityLevels.Bad:
                ApplyQualityOption(BadAdditionQualitySettings);
                break;
            
            case QualityLevels.Normal:
                ApplyQualityOption(NormalAdditionQualitySettings);
                break;
            case QualityLevels.Good:
                ApplyQualityOption(GoodAdditionQualitySettings);
                break;
        }
    }



    void ApplyQualityOption(AdditionQualitySettings aqo)
    {
        Shader.globalMaximumLOD = aqo.ShaderLOD;
        UIAtlasInstance.replacement = aqo.UIAtlasRef;
        GameAtlasInstance.replacement = aqo.GameAtlasRef;

        if (Localizator.CurrentLanguage == LocalizatorLanguages.JP)
            ForceJappanFont();
        else if (Localizator.CurrentLanguage == LocalizatorLanguages.KR)
            ForceKoreanFont();
        else
            FontInstance.replacement = aqo.FontRef;

        QualitySettings.SetQualityLevel(aqo.QualitySettingIndex, true);
    }



	/// <summary>
	/// Cycles Bad to Normal to Good and back to Bad, returning the new tier's name; "error" is
	/// returned only for a value outside the three tiers.
	/// </summary>
	public string ChangeQuality()
	{
		switch(Level)
		{
		case QualityLevels.Bad:
            ApplyQualityOption(NormalAdditionQualitySettings);
                Level = QualityLevels.Normal;
			return "Normal";
		case QualityLevels.Normal:
            ApplyQualityOption(GoodAdditionQualitySettings);
                Level = QualityLevels.Good;
			return "Good";
		case QualityLevels.Good:
            ApplyQualityOption(BadAdditionQualitySettings);
                Level = QualityLevels.Bad;
			return "Bad";
		}

		return "error";
	}

    public void ForceJappanFont()
    {
        FontInstance.replacement = JapanesFont;
    }

    public void ForceKoreanFont()
    {
        FontInstance.replacement = KoreanFont;
    }
}
