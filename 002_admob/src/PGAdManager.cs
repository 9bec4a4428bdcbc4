/*
 * Manages ads through TGSDK and a weighted list of local banner ads. Each new instance initializes
 * TGSDK and preloads ads. The banner list and the weight total are static, so all instances share
 * them. ReadBannerAds rebuilds the list from config rows and ad records that match the current
 * language, and RandLocalAds picks an entry at random in proportion to its weight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PGAdManager
{

    /// <summary>
    /// Created by the first constructor and never replaced, so every instance and the static
    /// pickers see the same list.
    /// </summary>
    private static List<PGLocalAds> bannerAds = null;
    private static int totalWeight;

    public PGAdManager()
    {
        if (bannerAds==null)
        {
            bannerAds = new List<PGLocalAds>();
        }    
        Together.TGSDK.Initialize("YOUR_TGSDK_APP_ID");
        Together.TGSDK.PreloadAd();
    }

    //banner读取配表
    public void ReadBannerAds(List<string> bannerConfigList, object[] bannerDicObjs)
    {
        // Clearing both first makes each call a full rebuild rather than an append.
        totalWeight = 0;
        bannerAds.Clear();
        var begin = 0;
        foreach (var strConfig in bannerConfigList)
        {
            // Each row is "adsId,weight". Rows with fewer than two fields, or with no ad record in
            // the current language, are skipped and use no weight.
            var strArr = strConfig.Split(',');
            if (strArr == null || strArr.Length<2)
            {
                continue;
            }
            var adsId = strArr[0];
            var obj = GetAdsBannerObj(adsId, bannerDicObjs);
            if (obj==null)
            {
                continue;
            }
            // A non-numeric weight makes int.Parse throw. Each ad owns the half-open range [begin,
            // begin+weight): rows "a,3" and "b,5" give a [0,3) and b [3,8), for a total of 8.
            var weight = int.Parse(strArr[1]);
            var ads = new PGLocalAds();
            ads.beginWeight = begin;
            ads.endWeight = begin + weight;
            ads.adsId = adsId;
            ads.iconUrl = PGSdkUtil.ReadStrVal(obj, "icon_url");
            ads.desc = PGSdkUtil.ReadStrVal(obj, "ads_desc");
            ads.jumpUrl = PGSdkUtil.ReadStrVal(obj, "jump_url");
            bannerAds.Add(ads);
            begin += weight;
            totalWeight += weight;
        }
    }

    //拿到banner语言的对应的广告列表
    private Dictionary<string, object> GetAdsBannerObj(string adsId, object[] bannerDicObjs)
    {
        var currenctLanguage = PGSdkUtil.GetLanguage().ToString();
        // Each element must be a Dictionary<string, object>, or the foreach cast throws. The first
        // record that matches both ads_id and language wins.
        foreach (Dictionary<string,object> obj in bannerDicObjs)
        {
            if (PGSdkUtil.ReadStrVal(obj,"ads_id")==adsId && PGSdkUtil.ReadStrVal(obj,"language") == currenctLanguage)
            {
                return obj;
            }
        }
        return null;
    }

    //是否加载广告
    public bool IsAdLoaded(PGSdkAdsType adType)
    {
        // An ad is ready only when its PGSdk function switch is open and TGSDK can show its scene.
        // Both video types share the video switch.
        switch (adType)
        {
            case PGSdkAdsType.PageAds:
                return PGSdk.CheckFuncOpen(PGFuncType.FuncPageAds) && Together.TGSDK.CouldShowAd("YOUR_BANNER_SCENE_ID");
            case PGSdkAdsType.ShortVideoAds:
                return PGSdk.CheckFuncOpen(PGFuncType.FuncVideoAds) && Together.TGSDK.CouldShowAd("YOUR_SHORT_VIDEO_SCENE_ID");
            case PGSdkAdsType.VideoAds:
                return PGSdk.CheckFuncOpen(PGFuncType.FuncVideoAds) && Together.TGSDK.CouldShowAd("YOUR_VIDEO_SCENE_ID");
            case PGSdkAdsType.LocalAds:
                return false;
            case PGSdkAdsType.StartUpAds:
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// 加载广告
    /// </summary>
    /// <param name="adType"></param>
    public bool LoadAd(PGSdkAdsType adType)
    {
        // No TGSDK call happens here. The result depends only on the function switch: true for the
        // two video types when it is open, false for every other case.
        switch (adType)
        {
            case PGSdkAdsType.PageAds:
                if (!PGSdk.CheckFuncOpen(PGFuncType.FuncPageAds))
                {
                    return false;
                }
                return false;
            case PGSdkAdsType.VideoAds:
                if (!PGSdk.CheckFuncOpen(PGFuncType.FuncVideoAds))
                {
                    return false;
                }
                return true;
            case PGSdkAdsType.ShortVideoAds:
                if (!PGSdk.CheckFuncOpen(PGFuncType.FuncVideoAds))
                {
                    return false;
                }
                return true;
            case PGSdkAdsType.LocalAds:
                return false; ;
            case PGSdkAdsType.StartUpAds:
                return false;
            default:
                return false;
        }
    }

    //播放广告
    public void ShowAd(PGSdkAdsType adType)
    {
        // Each scene is shown only after IsAdLoaded passes, so a closed switch or an unready scene
        // shows nothing.
        switch (adType)
        {
            case PGSdkAdsType.PageAds:
                if (IsAdLoaded(PGSdkAdsType.PageAds))
                {
                    Together.TGSDK.ShowAd("YOUR_BANNER_SCENE_ID");
                }
                break;
            case PGSdkAdsType.ShortVideoAds:
                if (IsAdLoaded(PGSdkAdsType.ShortVideoAds))
                {
                    Together.TGSDK.ShowAd("YOUR_SHORT_VIDEO_SCENE_ID");
                }
                break;
            case PGSdkAdsType.VideoAds:
                if (IsAdLoaded(PGSdkAdsType.VideoAds))
                {
                    Together.TGSDK.ShowAd("YOUR_VIDEO_SCENE_ID");
                }
                break;
            case PGSdkAdsType.LocalAds:
                break;
            case PGSdkAdsType.StartUpAds:
                return;
            default:
                break;
        }
    }

    public void AdFinishedEvent(Action<string> finishAction)
    {
        // Handlers accumulate until ResetAdEvent clears both TGSDK callbacks.
        Together.TGSDK.AdCloseCallback += finishAction;
    }

    public void ResetAdEvent()
    {
        Together.TGSDK.AdCloseCallback = null;
        Together.TGSDK.AdRewardSuccessCallback = null;
    }

    public void AdRewardsSuccess(Action<string> rewards)
    {
        Together.TGSDK.AdRewardSuccessCallback += rewards;
    }

    //游戏开始时加载视频广告（保证任何时候都有广告播放）
    public void GameStartLoadAd()
    {
        LoadAd(PGSdkAdsType.PageAds);
        LoadAd(PGSdkAdsType.VideoAds);
    }

    public static PGLocalAds GetLocalAds()
    {
        return RandLocalAds();
    }

    public static PGLocalAds RandLocalAds()
    {
        // A zero total means nothing was read or every weight was zero, so there is nothing to
        // pick.
        if (totalWeight == 0)
        {
            return null;
        }
        // The int overload of Range excludes its upper bound, so the roll lies in [0,
        // totalWeight). With the rows above, a roll of 5 falls in b's range [3,8).
        var result = UnityEngine.Random.Range(0, totalWeight);
        foreach (var ad in bannerAds)
        {
            if (ad.beginWeight<= result && ad.endWeight>result)
            {
                ad.showTime += 1;
                return ad;
            }
        }
        return null;
    }

}
