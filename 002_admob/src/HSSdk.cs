/*
 * Connects the game to a platform login and payment SDK through one persistent GameObject. The
 * static sdkInstance property creates that object on first use, adds an HSSdk component and picks
 * a backend: HSSdkAndroid on Android and HSSdkDefault on any other platform. Static calls such as
 * Init and ShowLogin forward to that backend. loginSuccessCallback and paySuccessCallback take
 * JSON strings, parse them and pass the fields to delegates registered through the Add methods.
 * Init should run before a login result is handled, because the token check reads the appServerKey
 * that Init stores.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;
using JsonFx.Serialization;

public class HSSdk : MonoBehaviour
{

    public const string sdkGoName = "HSSdkGameObject";
    /// <summary>
    /// Backing field for sdkInstance. Unity's null check also treats a destroyed component as null,
    /// so a destroyed host leads to a fresh Initialize.
    /// </summary>
    private static HSSdk _sdkInstance;
    public string appServerKey;
    public HSSdkAbstract sdkAbstract;
    public HSLoginSuccessHandler loginSuccessHandler;
    public HSPaySuccessHandler paySuccessHandler;
    public string openId;

    public static HSSdk sdkInstance
    {
        get
        {
            if (_sdkInstance == null)
            {
                Initialize();
            }
            return _sdkInstance;
        }
    }

    private static void Initialize()
    {
        GameObject host = new GameObject(sdkGoName);
        _sdkInstance = host.AddComponent<HSSdk>();
        var platform = Application.platform;
        if (platform == RuntimePlatform.Android)
        {
            _sdkInstance.sdkAbstract = new HSSdkAndroid();
        }
        else
        {
            _sdkInstance.sdkAbstract = new HSSdkDefault();
        }
        host.SetActive(true); //继续其消息响应
        // Keeps the host alive across scene loads, so the registered handlers survive them.
        DontDestroyOnLoad(host);
    }

    void Start()
    {
        
    }

    public static void Init(string appId, string appKey, string gameVer, bool isRequireLogin, string appServerKey)
    {
        sdkInstance.sdkAbstract.HSSdkInit(appId, appKey, gameVer, sdkGoName, isRequireLogin);
        sdkInstance.appServerKey = appServerKey;
    }

    public static void ShowLogin(bool ispopup)
    {
        sdkInstance.sdkAbstract.HSLogin(ispopup);
    }

    public static string HSCreatePayment(string serverId, string nickName, string payAmount, string money, string goodId)
    {
        return null;
    }

    public void loginSuccessCallback(string data)
    {
        //openId:校验信息
        Debug.Log("login success " + data);
        var sourceDic = (Dictionary<string, object>)JsonReader.Deserialize(data);
        openId = ReadStrVal(sourceDic, "openId");
        string nickname = ReadStrVal(sourceDic, "nickname");
        string timestamp = ReadStrVal(sourceDic, "timestamp");
        string token = ReadStrVal(sourceDic, "token");
        // The token is valid only when it equals the lowercase hex MD5 of openId, timestamp and
        // appServerKey joined by '&'. For example, openId "a", timestamp "5" and key "k" hash the
        // string "a&5&k". Missing fields read as empty strings.
        bool isValidToken = token == MD5Encrypt(openId + "&" + timestamp + "&" + HSSdk.sdkInstance.appServerKey);
        if (loginSuccessHandler != null)
        {
            loginSuccessHandler(openId, nickname, isValidToken);
        }
    }

    public void paySuccessCallback(string data)
    {
        Debug.Log("pay success " + data);
        var sourceDic= (Dictionary<string, object>)JsonReader.Deserialize(data);
        if (sourceDic.ContainsKey("callbacks"))
        {
            // The value must deserialize to an object array. Elements that are not strings are
            // added to the list as null.
            var payCallbacks = sourceDic["callbacks"] as object[];
            var list = new List<string>();
            if (paySuccessHandler == null)
            {
                return;
            }
            for (var i = 0; i < payCallbacks.Length; i++)
            {
                list.Add(payCallbacks[i] as string);
            }
            paySuccessHandler(list);
        }
    }

    private string ReadStrVal(Dictionary<string,object> obj,string key)
    {
        if (obj.ContainsKey(key))
        {
            return obj[key].ToString();
        }
        return string.Empty;
    }

    public void AddLoginSuccessHandler(HSLoginSuccessHandler loginSCallBack)
    {
        // Delegates combine, so adding the same handler twice makes it run twice.
        loginSuccessHandler += loginSCallBack;
    }

    public void AddPaySuccessHandler(HSPaySuccessHandler paySCallBack)
    {
        paySuccessHandler += paySCallBack;
    }

    public string GetUserName()
    {
        return sdkInstance.sdkAbstract.HSGetUserName();
    }
    public static string MD5Encrypt(string strText)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] result = md5.ComputeHash(System.Text.Encoding.Default.GetBytes(strText));
        // BitConverter yields dash-separated uppercase pairs. Removing the dashes and lowercasing
        // gives 32 hex characters.
        return BitConverter.ToString(result).Replace("-", "").ToLower();
    }

    public static string GetTimeStamp()
    {
        // Gives whole seconds since the Unix epoch in UTC. Convert.ToInt64 rounds the fractional
        // seconds to the nearest integer.
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
    }
}
