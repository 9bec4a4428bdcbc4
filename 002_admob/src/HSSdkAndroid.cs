/*
 * Calls a Java SDK class through Unity's JNI wrappers. HSSdkInit(string) must run first, because
 * it loads the SDK class and the Unity player class and fetches the current activity.
 * HSCreatePayment and HSGetUserName then use those stored fields.
 */
using UnityEngine;

public class HSSdkAndroid : HSSdkAbstract
{
    private AndroidJavaClass agent;
    private AndroidJavaClass unityClass;
    private AndroidJavaObject unityActivity;
    private string JAVA_CLASS = "com.cyvenex.huoshulibs.huoshusdk";
    private string UNITY_CLASS = "com.unity3d.player.UnityPlayer";
    private string clientType = "android";

    public override void HSSdkInit(string sdkGoName)
    {
        agent = new AndroidJavaClass(JAVA_CLASS);
        unityClass = new AndroidJavaClass(UNITY_CLASS);
        // The activity is handed to the Java init here and read again before each payment.
        unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        agent.CallStatic("staticInit", new object[]{"YOUR_APP_ID","YOUR_APP_KEY", unityActivity });
    }

    public override void HSLogin(string appId, string appkey)
    {
        Debug.Log("Run Login");
    }
    public override void HSCreatePayment(string serverId, string nickName, string payAmount, string callBack = "", string goodId = "", string money = "")
    {
        string cp_params = "username,testuser,shop_id,Money10,app_id,YOUR_APP_ID";
        unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        // payAmount must be a decimal integer string: "10" parses, while "10.5" makes int.Parse
        // throw.
        var intAmount = int.Parse(payAmount);
        agent.CallStatic("HsStaicPay", new object[] { nickName, intAmount, "123", cp_params, unityActivity });
    }

    public override string HSGetUserName()
    {
        return agent.CallStatic<string>("HsGetUserName");
    }

    public override void HSLogin(bool ispopup)
    {
    }

    public override void HSSdkInit(string appId, string appKey, string gameVer, string sdkGoName, bool isRequireLogin)
    {
    }

    public override void iOSPaySuccessNotification(string payCallBacks)
    {
        //nothing
    }
}
