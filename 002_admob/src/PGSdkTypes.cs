using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ad kinds PGAdManager knows, with the names the game also uses for them.
/// </summary>
public enum PGSdkAdsType
{
    PageAds,
    ShortVideoAds,
    VideoAds,
    LocalAds,
    StartUpAds,

    Banner = PageAds,
    Interstitial = PageAds,
    INTERSTITIAL = PageAds,
    Video = VideoAds,
    Reward = VideoAds,
    REWARD = VideoAds,
    FULL_VIDEO = ShortVideoAds,
}

/// <summary>
/// Function switches of the SDK's settings.
/// </summary>
public enum PGFuncType
{
    FuncPageAds,
    FuncVideoAds,
}

/// <summary>
/// A local cross-promotion ad; it is picked when a random weight falls in [beginWeight, endWeight).
/// </summary>
public class PGLocalAds
{
    public string adsId;
    public string iconUrl;
    public string desc;
    public string jumpUrl;
    public int beginWeight;
    public int endWeight;
    public int showTime;
}

public static class PGSdkUtil
{
    public static string ReadStrVal(Dictionary<string, object> dict, string key)
    {
        if (dict.ContainsKey(key) && dict[key] != null)
        {
            return dict[key].ToString();
        }
        return string.Empty;
    }

    public static SystemLanguage GetLanguage()
    {
        return Application.systemLanguage;
    }
}

public static class PGSdkConfig
{
    public static int channelId;
}
