/*
 * Connects the game to an Android-side SDK through the current Unity activity. Start stores the
 * singleton, fetches the activity object and then calls Init, so every Java call here depends on
 * jo having been set there first. Login and payment run on the Java side, and their success
 * callbacks come back into this component. A successful login continues a pending purchase from
 * the buy panel, and a successful payment grants it.
 */
using UnityEngine;

public class TALDELOR : MonoBehaviour
{
	public static TALDELOR Instance;
    AndroidJavaClass jc;
    AndroidJavaObject jo;
    public bool TaldelorIsLogin;
    // Use this for initialization
    void Start()
    {
        Instance = this;
         jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        Debug.LogError("PMSDK初始化！！！");
        jo.Call("InitSDK");
        jo.Call("LogOut");
        // int.Parse throws FormatException if the channel string returned from Java is not a plain
        // integer.
        PGSdkConfig.channelId = int.Parse(GetGameChannelId());
        Debug.LogError("PMSDK获取ID是："+ PGSdkConfig.channelId);
        PGSdk.ReyunInit();
    }
    
    
     /// <summary>
     /// 登录
     /// </summary>
    public void Login()
    {
        jo.Call("Login");
    }
     /// <summary>
     /// 支付
     /// </summary>
     /// <param name="productId"></param>
     /// <param name="money"></param>
    public void PmPay(string productId,string money)
    {
        Debug.LogError("PMSDK支付！！！");
        jo.Call("PmPay", productId, money);
    }

    /// <summary>
    /// 登录成功回调
    /// </summary>
    /// <param name="msg"></param>
    public void LoginSuccessedCallback(string msg)
    {
        Debug.LogError("PMDSK登录成功！！！");
        TaldelorIsLogin = true;
        // Payment starts only when the buy panel view exists, using its stored product id and
        // price. A login made from anywhere else starts no payment.
        UIBuyPanel BUY = UIManager.Instance.GetView(UIName.UIBuyPanel) as UIBuyPanel;
        if (BUY != null)
        {
            PmPay(BUY._produceID, BUY.SpendMoney);
        }
    }

    /// <summary>
    /// 支付成功回调
    /// </summary>
    /// <param name="msg"></param>
    public void PaySuccessCallback(string msg)
    {
        UIBuyPanel BUY = UIManager.Instance.GetView(UIName.UIBuyPanel) as UIBuyPanel;
        if (BUY != null)
        {
            // Grants the purchase keyed by the panel's product id.
            BUY.BuyGoldHandler(BUY._produceID);
        }
    }

    /// <summary>
    /// 上传数据
    /// </summary>
    public void SubmitRoleData()
    {
        jo.Call("submitRoleData");
    }
     /// <summary>
     /// 获取当前渠道ID
     /// </summary>
     /// <returns></returns>
    public string GetGameChannelId()
    {
        return jo.Call<string>("GetGameChannelId");
    }
    public string GetGameChannelId1()
    {
        return jo.Call<string>("GetGameChannelId1");
    }
    public string GetGameChannelId2()
    {
        return jo.Call<string>("GetGameChannelId2");
    }
    public string GetCustomValue()
    {
        return jo.Call<string>("GetCustomValue");
    }
}
