/*
 * Singleton holding the current user and the list of known users, persisting each to storage as
 * JSON and driving the SMS code login. GetTextCode and CommitCode call SmsClient synchronously and
 * report results only through EventManager events (LoginGetCode, LoginCommitCode, LoginError),
 * which TopLeftHeadScript listens to. Init must run first so that LoadData restores both from
 * storage. Assigning CurUser or ListUser saves at once, but in-place list edits do not, so AddUser
 * and DelUser save explicitly.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Serialization;
using ZJFramework;
using SmsService;


public class LoginManager {

  private static readonly LoginManager _instance = new LoginManager();
  public static LoginManager Instance {
    get {
      return _instance;
    }
  }
  static LoginManager() {
  }

  private LoginManager() {
  }

  ZJUserInfo _curUser;
  List<ZJUserInfo> _listUser = new List<ZJUserInfo>();

  /// <summary>
  /// Set by HasLoginView before it opens the login view and cleared when that view hides; while
  /// true, CommitCode attaches the verified phone to the current device's users instead of
  /// switching user.
  /// </summary>
  bool _isBinding = false;

  #region API Access

  public void GetTextCode(string phone, string zone = "86") {
    string error;
    CommonEventData cData = new CommonEventData();
    if (SmsClient.SendCode(phone, zone, out error)) {
      cData.stringValue = "false";
      EventManager.Instance.TriggerEvent(EventName.LoginGetCode, cData);
    } else {
      cData.stringValue = error;
      EventManager.Instance.TriggerEvent(EventName.LoginError, cData);
    }
  }

  public void CommitCode(string code, string phone, string zone = "86") {
    string error;
    CommonEventData cData = new CommonEventData();
    if (!SmsClient.CheckCode(phone, zone, code, out error)) {
      cData.stringValue = error;
      EventManager.Instance.TriggerEvent(EventName.LoginError, cData);
      return;
    }

    // Binding example: a tourist on device D binds phone P. Every phone-less entry with device D
    // gets P, then the current user gets P, and both stores are saved. After LoginTourist the
    // current user is the same instance as its list entry, since it is added directly.
    if (isBinding && CurUser != null) {
      foreach (ZJUserInfo user in ListUser) {
        if (user.device == CurUser.device && !user.isPhone) {
          user.phone = phone;
        }
      }
      CurUser.phone = phone;
      SaveAllUser();
    } else {
      // Otherwise the first stored user with this phone becomes current, or a new user for this
      // device is added and made current.
      ZJUserInfo data = ListUser.Find(user => user.phone == phone);
      if (data == null) {
        data = new ZJUserInfo();
        data.phone = phone;
        data.device = SystemInfo.deviceUniqueIdentifier;
        AddUser(data);
      }
      CurUser = data;
    }

    cData.stringValue = phone;
    EventManager.Instance.TriggerEvent(EventName.LoginCommitCode, cData);
  }

  public void GetVoiceCode(string phone, string zone = "86") {
  }

  public void GetVersion() {

  }

  public void enableWarn(bool warn) {
  }

  public void GetSupportedCountryCode() {
  }

  public void GetFriends() {
  }
  #endregion

  #region public method

  public bool Init() {
    LoadData();
    return true;
  }

  protected void LoadData() {
    string strCurUser = StorageUtil.GetString("STOREGE_USER");
    string strList = StorageUtil.GetString("STOREGE_LIST_USER");

    // A cleared current user is saved as the JSON literal null, so that text is treated the same
    // as no data.
    if (!string.IsNullOrEmpty(strCurUser) && strCurUser != "null") {
      Dictionary<string, object> dic = JsonReader.Deserialize<object>(strCurUser) as Dictionary<string, object>;
      ZJUserInfo data = new ZJUserInfo();
      data.LoadFromDic(dic);
      CurUser = data;
    }

    if (!string.IsNullOrEmpty(strList) && strList != "null") {
      List<ZJUserInfo> listUser = new List<ZJUserInfo>();

      object arrUser = JsonReader.Deserialize<object>(strList);
      foreach (Dictionary<string, object> item in (object[])arrUser) {
        ZJUserInfo data = new ZJUserInfo();
        data.LoadFromDic(item);
        listUser.Add(data);
      }

      ListUser = listUser;
    }
  }

  public ZJUserInfo CurUser {
    get {
      return _curUser;
    }
    set {
      _curUser = value;
      SaveCurUser();
    }
  }
  public void SaveCurUser() {
    StorageUtil.SetString("STOREGE_USER", JsonWriter.Serialize(CurUser));
  }
  public List<ZJUserInfo> ListUser {
    get {
      return _listUser;
    }
    set {
      _listUser = value;
      SaveListUser();
    }
  }
  public void SaveListUser() {
    StorageUtil.SetString("STOREGE_LIST_USER", JsonWriter.Serialize(ListUser));
  }
  public void SaveAllUser() {
    SaveCurUser();
    SaveListUser();
  }

  public bool isBinding {
    get {
      return _isBinding;
    }
    set {
      _isBinding = value;
    }
  }

  public string sendPhone { get; set; }

  /// <summary>
  /// Matches by phone and removes only the first match, so for a phone-less user it removes the
  /// first phone-less entry. If the removed entry shares the current user's phone, the current user
  /// is cleared and saved too.
  /// </summary>
  public void DelUser(ZJUserInfo data) {
    for (int i = 0; i < ListUser.Count; i++) {
      if (ListUser[i].phone == data.phone) {
        if (CurUser != null && ListUser[i].phone == CurUser.phone) {
          CurUser = null;
        }
        ListUser.RemoveAt(i);
        break;
      }
    }
    SaveListUser();
  }

  public void AddUser(ZJUserInfo data) {
    ListUser.Add(data);
    SaveListUser();
  }

  public bool HasUser() {
    return ListUser.Count > 0;
  }

  public void LoginTourist() {
    var data = new ZJUserInfo();
    data.device = SystemInfo.deviceUniqueIdentifier;
    CurUser = data;

    AddUser(CurUser);

    EventManager.Instance.TriggerEvent(EventName.LoginLocal, null);
  }

  public bool Exit() {
    bool isExited = false;
    return isExited;
  }

  public void ExitGame() {
    Application.Quit();
  }
  #endregion
}
