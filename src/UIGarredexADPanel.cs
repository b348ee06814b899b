/*
 * Custom ad popup. Init downloads a text document and splits it on '*'. When there are exactly
 * three fields, it keeps the second as the target link and downloads the first as the image. Show
 * hides the banner and waits for the image before showing the content. Close counts dismissals per
 * source address in PlayerPrefs, up to 3, and Download sets that count to 3, opens the link and
 * closes.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIGarredexADPanel : MonoBehaviour {
    /// <summary>
    /// Static, so other code can check whether any panel is showing.
    /// </summary>
    public static bool isShowing = false;
    [SerializeField]
    UITexture texture;
    [SerializeField]
    GameObject content;

    string link;
    
    Texture2D tex;
    string rawLink;

    public void Init(string raw)
    {
        rawLink = raw;
        // Runs once the document has downloaded. Other field counts leave link and image unset.
        StartCoroutine(C_LoadDoc(raw, rawSettings => {
            Debug.LogWarning(rawSettings);
            var splitted = ParseRawAdSettings(rawSettings);
            if (splitted.Length == 3)
            {
                link = splitted[1];
                StartCoroutine("C_LoadAdImage", splitted[0]);
            }
        }));
    }

    public void InitAndShow(string raw)
    {
        rawLink = raw;
        Init(raw);
        Show();
    }

    public void Show()
    {
		AdMob.HideBanner();
        StartCoroutine("C_Show");
    }

    IEnumerator C_LoadDoc(string link, Action<string> cb)
    {
        WWW www = new WWW(link);
        yield return www;

        cb(www.text);
    }

    void LoadAdImage(string link)
    {
        StartCoroutine("C_LoadAdImage", link);
    }

    IEnumerator C_LoadAdImage(string link)
    {
        WWW www = new WWW(link);
        yield return www;

        tex = www.texture;
    }

    IEnumerator C_Show()
    {
        isShowing = true;
        while (true)
        {
            // Checks once per frame until the image texture is set.
            if (tex == null)
                yield return null;
            else
                break;
        }
        content.SetActive(true);
        texture.mainTexture = tex;
    }

    string[] ParseRawAdSettings(string raw)
    {
        return raw.Split('*');
    }

    public void Close()
    {
        isShowing = false;
        var closeCount = PlayerPrefs.GetInt("ADS_LOCATION" + rawLink, 0);
        closeCount++;
        // Caps the stored count at 3. Example: a stored 3 becomes 4, which is not saved.
        if (closeCount <= 3)
        {
            PlayerPrefs.SetInt("ADS_LOCATION" + rawLink, closeCount);
        }

        PlayerPrefs.Save();
        content.SetActive(false);
        StopCoroutine("C_Show");
    }

    public void Download()
    {
        // Records the maximum count before opening the link.
        PlayerPrefs.SetInt("ADS_LOCATION" + rawLink, 3);
        PlayerPrefs.Save();

        if (!String.IsNullOrEmpty(link))
        {
            Application.OpenURL(link);
        }
        Close();
    }
}
