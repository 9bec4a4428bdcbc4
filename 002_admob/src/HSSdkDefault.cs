/*
 * Fallback backend that HSSdk.Initialize selects on platforms other than Android. The init, login,
 * payment and user-name calls only log that the default SDK cannot do them, so no native code is
 * needed. HSGetUserName returns an empty string, and the pay notification does nothing.
 */
using UnityEngine;

public class HSSdkDefault : HSSdkAbstract
{
    public override void HSSdkInit(string appId, string appKey, string gameVer, string sdkGoName, bool isRequireLogin)
    {
        Debug.Log("default sdk cannot init");
    }

    public override void HSLogin(bool ispopup)
    {
        Debug.Log("default sdk cannot Login");
    }

    public override void HSCreatePayment(string serverId, string nickName, string payAmount,string callBack="", string goodId = "",string money="")
    {
        Debug.Log("default sdk cannot create payment");
    }

    public override string HSGetUserName()
    {
        Debug.Log("default sdk cannot get username");
        return string.Empty;
    }

    #region 抽象方法实现

    public override void HSSdkInit(string sdkGoName)
    {
        Debug.Log("default sdk cannot init");
    }

  

    public override void HSLogin(string appId, string appkey)
    {
        Debug.Log("default sdk cannot Login");
    }

    public override void iOSPaySuccessNotification(string payCallBacks)
    {
        // nothing
    }

    #endregion
}
