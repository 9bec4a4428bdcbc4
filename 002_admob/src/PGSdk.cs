/*
 * The game's SDK. OnStart reads StreamingAssets/pgsdk.json (function switches, share and rating
 * addresses, local cross-promotion ads), makes the PGAdManager and starts ad loading. Ads are
 * shown through PGAdManager; analytics events, float messages and shares are logged here. The
 * store's pay callback logs the payment's revenue and hands the product id to the pay handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using JsonFx.Serialization;

public class PGSdk : MonoBehaviour
{
    public const string sdkGoName = "PGSdkGameObject";
    private const string CONFIG_FILE = "pgsdk.json";

    public delegate int CurrencyFromIdHandler(string id, ref double currency, ref double virtualCurrency);

    public class SaveData
    {
        public string shareUrl = string.Empty;
    }

    public class GameConfig
    {
        public bool isEvaluateButton;
    }

    private static PGSdk _sdkInstance;
    private static PGAdManager adManager;
    private static readonly Dictionary<PGFuncType, bool> funcOpen = new Dictionary<PGFuncType, bool>();
    private static string evaluateUrl = string.Empty;
    private static Action<string> shareSuccessHandler;

    public SaveData sdkSaveData = new SaveData();
    public GameConfig gameConfig = new GameConfig();
    public CurrencyFromIdHandler GetCurrencyFromId;
    private Action<string> paySuccessHandler;

    public static PGSdk sdkInstance
    {
        get
        {
            if (_sdkInstance == null)
            {
                GameObject host = new GameObject(sdkGoName);
                _sdkInstance = host.AddComponent<PGSdk>();
                DontDestroyOnLoad(host);
            }
            return _sdkInstance;
        }
    }

    public static void OnStart()
    {
        string text = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, CONFIG_FILE));
        var config = JsonReader.Deserialize<Dictionary<string, object>>(text);

        var funcs = (Dictionary<string, object>)config["funcs"];
        foreach (PGFuncType func in Enum.GetValues(typeof(PGFuncType)))
        {
            funcOpen[func] = funcs.ContainsKey(func.ToString()) && (bool)funcs[func.ToString()];
        }
        sdkInstance.sdkSaveData.shareUrl = PGSdkUtil.ReadStrVal(config, "share_url");
        evaluateUrl = PGSdkUtil.ReadStrVal(config, "evaluate_url");
        sdkInstance.gameConfig.isEvaluateButton = (bool)config["evaluate_button"];

        var bannerConfig = new List<string>();
        foreach (var item in (object[])config["banner_config"])
        {
            bannerConfig.Add(item.ToString());
        }
        adManager = new PGAdManager();
        adManager.ReadBannerAds(bannerConfig, (object[])config["banner_ads"]);
        adManager.GameStartLoadAd();
    }

    public static bool CheckFuncOpen(PGFuncType func)
    {
        return funcOpen.ContainsKey(func) && funcOpen[func];
    }

    public static bool IsAdLoaded(PGSdkAdsType type)
    {
        return adManager != null && adManager.IsAdLoaded(type);
    }

    /// <summary>
    /// Shows an ad of this kind; todo runs when it closes.
    /// </summary>
    public static void ShowAd(PGSdkAdsType type, Action todo)
    {
        adManager.ResetAdEvent();
        adManager.AdFinishedEvent(sceneId =>
        {
            if (todo != null)
            {
                todo();
            }
        });
        adManager.ShowAd(type);
    }

    public static void LogLogin()
    {
        Debug.Log("PGSdk event: Login");
    }

    public static void ReyunInit()
    {
        Debug.Log("PGSdk analytics init, channel " + PGSdkConfig.channelId);
    }

    public static void LogGameOver(string a, string b, string key, string json)
    {
        Debug.Log("PGSdk event: " + key + " " + json);
    }

    public static void ShowFloatMsg(string text)
    {
        Debug.Log("Float message: " + text);
    }

    /// <summary>
    /// Shares, then reports success to the share handlers.
    /// </summary>
    public static void ShareMessage(string title, string content, string url)
    {
        Debug.Log("Share: " + title + " " + content + " " + url);
        if (shareSuccessHandler != null)
        {
            shareSuccessHandler(url);
        }
    }

    public static void AddShareSuccessHandler(Action<string> handler)
    {
        shareSuccessHandler += handler;
    }

    public static void OpenEvaluateUrl()
    {
        Application.OpenURL(evaluateUrl);
    }

    /// <summary>
    /// Asks the store to restore purchases; the store here has none to restore.
    /// </summary>
    public static void RestorePatment()
    {
        Debug.Log("PGSdk restore purchases: none restored");
    }

    public void AddPaySuccessHandler(Action<string> handler)
    {
        paySuccessHandler += handler;
    }

    /// <summary>
    /// The store's callback for a paid product.
    /// </summary>
    public void paySuccessCallback(string productId)
    {
        double currency = 0;
        double virtualCurrency = 0;
        if (GetCurrencyFromId != null)
        {
            GetCurrencyFromId(productId, ref currency, ref virtualCurrency);
        }
        Debug.Log("PGSdk revenue: " + productId + " money " + currency + " gold " + virtualCurrency);
        if (paySuccessHandler != null)
        {
            paySuccessHandler(productId);
        }
    }
}
