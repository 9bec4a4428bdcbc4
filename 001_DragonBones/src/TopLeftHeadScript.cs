/*
 * Holds the user record type and the top-left head widget that routes the login flow. ZJUserInfo
 * stores a device id and an optional phone and derives display text from them. TopLeftHeadScript
 * finds its child objects in Start, builds the login, logged-in and change-account panels, and
 * shows at most one of them through SetLoginMode. It subscribes to login events on EventManager,
 * which must already be initialized, and unsubscribes in OnDestroy. Logins close the panels and
 * play a slide-in welcome banner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZJFramework;

public class ZJUserInfo {

  string _phone = string.Empty;
  public string phone {
    get {
      return _phone;
    }
    set {
      _phone = value;
    }
  }

  public string showPhone {
    get {
      string show = string.Empty;
      if (string.IsNullOrEmpty(phone)) {
        show = showDevice;
      } else {
        // Eleven digits are grouped 3-4-4, so "12345678901" becomes "123 4567 8901"; a phone
        // without that digit run is shown unchanged.
        show = System.Text.RegularExpressions.Regex.Replace(phone, @"(\d{3})(\d{4})(\d{4})", "$1 $2 $3");
      }

      return show;
    }
  }

  /// <summary>
  /// Any non-empty phone marks a phone account; tourists have none.
  /// </summary>
  public bool isPhone {
    get {
      return !string.IsNullOrEmpty(phone);
    }
  }

  public string device = string.Empty;
  public string showDevice {
    get {
      // Shows the last six characters of the device id: "ABCDEFGHIJ" gives "EFGHIJ", and shorter
      // ids are shown whole.
      return device.Substring(Mathf.Max(0, device.Length - 6));
    }
  }

  public void LoadFromDic(Dictionary<string, object> dic) {
    // Both keys must be present with non-null values, which are read with ToString.
    device = dic["device"].ToString();
    phone = dic["phone"].ToString();
  }
}


public class TopLeftHeadScript : MonoBehaviour {

  /// <summary>
  /// Subview modes, passed through LoginSubView events as CommonEventData.intValue.
  /// </summary>
  public const int SUBVIEW_NONE = 0;
  public const int SUBVIEW_LOGIN = 1;
  public const int SUBVIEW_HASLOGIN = 3;
  public const int SUBVIEW_CHANGELOGIN = 5;

  public const float WELCOME_MOVE_TIME = 1f;
  public const float WELCOME_STAY_TIME = 1.5f;
  /// <summary>
  /// The hidden welcome banner sits this many units above its layout position.
  /// </summary>
  public const int WELCOME_MOVE_Y = 240;

  int _loginMode = 0;

  Button head;
  GameObject welcome;
  Text phone;
  Vector3 welcomePos;

  LoginView loginView;
  HasLoginView hasLoginView;
  ChangeLoginView changeLoginView;

  GameObject goLoading;

  void Start() {
    InitUI(this.gameObject);
  }

  void OnDestroy() {
    RemoveEvent();
  }

  public void InitUI(GameObject go) {
    welcome = UIUtil.FindGOWithName(go, "welcome");
    welcomePos = welcome.transform.localPosition;
    // The banner's layout position is saved first, then the banner is moved up out of view until
    // PlayWelcome slides it back.
    Vector3 welcomeOut = new Vector3(welcomePos.x, welcomePos.y + TopLeftHeadScript.WELCOME_MOVE_Y, welcomePos.z);
    welcome.transform.localPosition = welcomeOut;
    phone = UIUtil.FindGOWithName(go, "welcome/phone").GetComponent<Text>();

    head = UIUtil.FindGOWithName(go, "head").GetComponent<Button>();
    head.onClick.AddListener(() => {
      OnHead();
    });

    goLoading = UIUtil.FindGOWithName(go, "loading");


    GameObject goLogin = UIUtil.FindGOWithName(go, "login");
    GameObject goHasLogin = UIUtil.FindGOWithName(go, "haslogin");
    GameObject goChange = UIUtil.FindGOWithName(go, "change");

    loginView = new LoginView();
    loginView.InitUI(goLogin);

    hasLoginView = new HasLoginView();
    hasLoginView.InitUI(goHasLogin);

    changeLoginView = new ChangeLoginView();
    changeLoginView.InitUI(goChange);

    // Handlers are registered before the first mode is set, and every panel starts hidden.
    AddEvent();
    SetLoginMode(SUBVIEW_NONE);
  }

  private void OnHead() {
    if (LoginManager.Instance.CurUser != null) {
      SetLoginMode(SUBVIEW_HASLOGIN);
    } else {
      SetLoginMode(SUBVIEW_LOGIN);
    }
  }

  private void PlayWelcome() {
    if (LoginManager.Instance.CurUser != null) {
      phone.text = LoginManager.Instance.CurUser.showPhone;
    }

    PlayWelcomeStart();
  }
  /// <summary>
  /// Three chained tweens: 1 s down to the saved y, a 1.5 s tween to that same y that acts as a
  /// hold, then 1 s back up by 240, about 3.5 s in all.
  /// </summary>
  private void PlayWelcomeStart() {
    var t = welcome.transform.DOLocalMoveY(welcomePos.y, WELCOME_MOVE_TIME);
    t.SetEase(DG.Tweening.Ease.OutQuad);
    t.OnComplete(() => {
      PlayWelcomeMiddle();
    });
  }
  private void PlayWelcomeMiddle() {
    var t = welcome.transform.DOLocalMoveY(welcomePos.y, WELCOME_STAY_TIME);
    t.SetEase(DG.Tweening.Ease.OutQuad);
    t.OnComplete(() => {
      PlayWelcomeEnd();
    });
  }
  private void PlayWelcomeEnd() {
    var t = welcome.transform.DOLocalMoveY(welcomePos.y + TopLeftHeadScript.WELCOME_MOVE_Y, WELCOME_MOVE_TIME);
    t.SetEase(DG.Tweening.Ease.OutQuad);
  }

  public void SetLoginMode(int mode) {
    // Change-account needs a stored user, so with none the widget falls back to the login panel.
    if (mode == TopLeftHeadScript.SUBVIEW_CHANGELOGIN && !LoginManager.Instance.HasUser()) {
      mode = TopLeftHeadScript.SUBVIEW_LOGIN;
    }

    switch (mode) {
    case TopLeftHeadScript.SUBVIEW_NONE:
      loginView.SetActive(false);
      hasLoginView.SetActive(false);
      changeLoginView.SetActive(false);
      break;
    case TopLeftHeadScript.SUBVIEW_LOGIN:
      loginView.SetActive(true);
      hasLoginView.SetActive(false);
      changeLoginView.SetActive(false);
      break;
    case TopLeftHeadScript.SUBVIEW_HASLOGIN:
      loginView.SetActive(false);
      hasLoginView.SetActive(true);
      changeLoginView.SetActive(false);
      break;
    case TopLeftHeadScript.SUBVIEW_CHANGELOGIN:
      loginView.SetActive(false);
      hasLoginView.SetActive(false);
      changeLoginView.SetActive(true);
      break;
    }

    // An unknown mode leaves panel visibility unchanged but is still stored.
    _loginMode = mode;
  }

  public int GetLoginMode() {
    return _loginMode;
  }

  private void AddEvent() {
    EventManager.Instance.AddEvent(EventName.LoginSubView, OnLoginSubView);
    EventManager.Instance.AddEvent(EventName.LoginLoading, OnLoginLoading);
    EventManager.Instance.AddEvent(EventName.LoginLocal, OnLoginLocal);
    EventManager.Instance.AddEvent(EventName.LoginGetCode, OnLoginGetCode);
    EventManager.Instance.AddEvent(EventName.LoginCommitCode, OnLoginCommitCode);
    EventManager.Instance.AddEvent(EventName.LoginError, OnLoginError);

    EventManager.Instance.AddEvent(EventName.QuickLoginSuccess, OnQuickLoginSuccess);
  }

  private void RemoveEvent() {
    EventManager.Instance.RemoveEvent(EventName.LoginSubView, OnLoginSubView);
    EventManager.Instance.RemoveEvent(EventName.LoginLoading, OnLoginLoading);
    EventManager.Instance.RemoveEvent(EventName.LoginLocal, OnLoginLocal);
    EventManager.Instance.RemoveEvent(EventName.LoginGetCode, OnLoginGetCode);
    EventManager.Instance.RemoveEvent(EventName.LoginCommitCode, OnLoginCommitCode);
    EventManager.Instance.RemoveEvent(EventName.LoginError, OnLoginError);

    EventManager.Instance.RemoveEvent(EventName.QuickLoginSuccess, OnQuickLoginSuccess);
  }

  private void OnLoginSubView(IEventData edata) {
    var data = edata as CommonEventData;
    // Payloads must be CommonEventData; any other type casts to null and the field access throws.
    SetLoginMode(data.intValue);
  }

  private void OnLoginLoading(IEventData edata) {
    var data = edata as CommonEventData;
    goLoading.SetActive(data.boolValue);
  }

  private void OnLoginLocal(IEventData edata) {
    SetLoginMode(SUBVIEW_NONE);
    PlayWelcome();
  }

  private void OnLoginGetCode(IEventData edata) {
    var data = edata as CommonEventData;
    DebugUtil.Log("OnLoginGetCode " + data.stringValue);
    // Only the exact string "true" closes the panels and plays the welcome; other values are only
    // logged.
    if (data.stringValue == "true") {
      SetLoginMode(SUBVIEW_NONE);
      PlayWelcome();
    }
  }

  private void OnLoginCommitCode(IEventData edata) {
    var data = edata as CommonEventData;
    DebugUtil.Log("OnLoginCommitCode " + data.stringValue);
    // A verified code hides the loading overlay, closes every panel and plays the welcome.
    goLoading.SetActive(false);
    SetLoginMode(SUBVIEW_NONE);
    PlayWelcome();
  }

  private void OnLoginError(IEventData edata) {
    var data = edata as CommonEventData;
    DebugUtil.Log("OnLoginError " + data.stringValue);
    goLoading.SetActive(false);
    // The error text goes to PGSdk.ShowFloatMsg after the overlay is hidden; the open panel stays
    // as it is.
    PGSdk.ShowFloatMsg(data.stringValue);
  }

  private void OnQuickLoginSuccess(IEventData edata) {
    DebugUtil.Log("aji!");
    PlayWelcome();
  }
}
