/// <summary>
/// Contract each platform backend implements: two init overloads, two login overloads, payment
/// creation with optional callback, good id and money, a user-name lookup and a pay-success
/// notification.
/// </summary>
public abstract class HSSdkAbstract
{
    public abstract void HSSdkInit(string appId, string appKey, string gameVer, string sdkGoName, bool isRequireLogin);

    public abstract void HSSdkInit(string sdkGoName);

    public abstract void HSLogin(string appId, string appkey);

    public abstract void HSLogin(bool ispopup);

    public abstract void HSCreatePayment(string serverId, string nickName, string payAmount, string callBack = "", string goodId = "", string money = "");

    public abstract string HSGetUserName();

    public abstract void iOSPaySuccessNotification(string payCallBacks);
}
