/*
 * Forwards SDK calls to native functions linked into the iOS player, declared with
 * DllImport("__Internal"). The five-argument init, the bool login, the payment call and the pay
 * notification pass their arguments straight through. The one-argument init and the appId login
 * overload are empty, and HSGetUserName returns an empty string without a native call.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class HSSdkIos : HSSdkAbstract
{
    [DllImport ("__Internal")]
    private static extern void unitySDkInit(string appId, string appKey, string gameVer, string sdkGoName,bool isRequireLogin);

    [DllImport("__Internal")]
    private static extern void unityOpenLogin(bool ispopup);

    [DllImport("__Internal")]
    private static extern void unityOpenPay(string serverId, string nickName, string payAmount,string callBack, string goodId,string money);

    [DllImport("__Internal")]
    //payCallbacks=XXXXX|XXXXX
    private static extern void unityNotificationSDK(string payCallbacks);

    public override void HSSdkInit(string appId, string appKey, string gameVer, string sdkGoName, bool isRequireLogin)
    {
        unitySDkInit(appId,appKey,gameVer,sdkGoName,isRequireLogin); 
    }

    public override void HSSdkInit(string sdkGoName)
    {
    }

    public override void HSLogin(bool ispopup)
    {
        unityOpenLogin(ispopup);
    }

    public override void HSLogin(string appId, string appkey)
    {
    }

    public override void HSCreatePayment(string serverId, string nickName, string payAmount, string callBack = "", string goodId = "", string money = "")
    {
        unityOpenPay(serverId,nickName,payAmount,callBack,goodId, money);
    }

    public override string HSGetUserName()
    {
        return string.Empty;
    }

    public override void iOSPaySuccessNotification(string payCallBacks)
    {
        // Passes the callback list string to native code in the format noted on its declaration.
        unityNotificationSDK(payCallBacks);
    }

}
