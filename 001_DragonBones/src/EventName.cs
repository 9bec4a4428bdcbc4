/// <summary>
/// 通用事件定义
/// </summary>
public enum EventName
{
    /// <summary>
    /// character contact
    /// </summary>
    CharacterContact = 0,
    /// <summary>
    /// 验证码成功
    /// </summary>
    LoginGetCode = 1,
    /// <summary>
    /// 验证验证码
    /// </summary>
    LoginCommitCode = 2,
    /// <summary>
    /// 登陆出错
    /// </summary>
    LoginError = 3,
    /// <summary>
    /// 子界面调用父界面
    /// </summary>
    LoginSubView = 4,
	/// <summary>
	/// 切换选项点击
	/// </summary>
    LoginChangeItemClick = 5,
	/// <summary>
	/// 切换小创建点击
	/// </summary>
    LoginChangeDelClick = 6,
    /// <summary>
    /// 加载界面
    /// </summary>
    LoginLoading = 7,
    /// <summary>
    /// 本地化界面
    /// </summary>
    LoginLocal = 8,
    /// <summary>
    /// 快速登录初始化成功
    /// </summary>
    QuickInitSuccess = 9,
    /// <summary>
    /// 快速登录初始化失败
    /// </summary>
    QuickInitFailed = 10,
    /// <summary>
    /// 快速登录登录成功
    /// </summary>
    QuickLoginSuccess = 11,
    /// <summary>
    /// 快速登录切换账号成功
    /// </summary>
    QuickSwitchAccountSuccess = 12,
    /// <summary>
    /// 快速登录登录失败
    /// </summary>
    QuickLoginFailed = 13,
    /// <summary>
    /// 快速登录退出登录成功
    /// </summary>
    QuickLogoutSuccess = 14,
    /// <summary>
    /// 快速登录支付成功
    /// </summary>
    QuickPaySuccess = 15,
    /// <summary>
    /// 快速登录支付失败
    /// </summary>
    QuickPayFailed = 16,
    /// <summary>
    /// 快速登录支付取消
    /// </summary>
    QuickPayCancel = 17,
    /// <summary>
    /// 快速登录退出游戏成功
    /// </summary>
    QuickExitSuccess = 18,
    /// <summary>
    /// 分享成功
    /// </summary>
    QuickShareSuccess = 19,
    /// <summary>
    /// 分享取消
    /// </summary>
    QuickShareCancel = 20,
    /// <summary>
    /// 分享失败
    /// </summary>
    QuickShareFiled = 21,
}
