/*
 * Phone login panel with a phone field, a code field, a countdown on the get-code button, a
 * tourist login button, and back and login buttons. It passes the entered phone to LoginManager,
 * which reports results by events. It shows the tourist button only when no user is stored and
 * none is current.
 */
using UnityEngine.UI;
using UnityEngine;

public class LoginView {
	private GameObject _go;

	
	private Button back;
	private Button tourist;
	private Button getcode;
	private Button login;

	private InputField ipPhone;
	private InputField ipCode;

	private NumCountDown cd;

	public LoginView() {

	}

	public void InitUI(GameObject go) {
		_go = go;

		ipPhone = UIUtil.FindGOWithName(_go, "bg/login_phone/phone").GetComponent<InputField>();
		ipCode = UIUtil.FindGOWithName(_go, "bg/login_phone/code").GetComponent<InputField>();

		back = UIUtil.FindGOWithName(_go, "bg/login_phone/back").GetComponent<Button>();
		back.onClick.AddListener(() => {
			OnBack();
		});

		tourist = UIUtil.FindGOWithName(_go, "bg/login_phone/tourist").GetComponent<Button>();
		tourist.onClick.AddListener(() => {
			OnTourist();
		});

		getcode = UIUtil.FindGOWithName(_go, "bg/login_phone/getcode").GetComponent<Button>();
		getcode.onClick.AddListener(() => {
			OnGetcode();
		});
		cd = UIUtil.FindGOWithName(_go, "bg/login_phone/getcode/Text").GetComponent<NumCountDown>();

		login = UIUtil.FindGOWithName(_go, "bg/login_phone/login").GetComponent<Button>();
		login.onClick.AddListener(() => {
			OnLogin();
		});
	}

	public void SetActive(bool active) {
		_go.SetActive(active);

		if (active) {
			if (LoginManager.Instance.HasUser() || LoginManager.Instance.CurUser != null) {
				tourist.gameObject.SetActive(false);
			} else {
				tourist.gameObject.SetActive(true);
			}

			ipCode.text = string.Empty;
		} else {

		    // Hiding stops the countdown and ends binding mode, so closing the panel by any path
		    // cancels a bind started from HasLoginView.
		    cd.Stop();
		    
			LoginManager.Instance.isBinding = false;
		}
	}
	
	private void OnBack() {
		SetActive(false);
	}

	private void OnTourist() {
		DebugUtil.Log("OnTourist!");
		
		LoginManager.Instance.LoginTourist();
	}

	private void OnGetcode() {
		DebugUtil.Log("OnGetcode!");
		// The countdown restarts on every request, before the SMS call is made.
		cd.Reset();
		LoginManager.Instance.sendPhone = ipPhone.text;
		LoginManager.Instance.GetTextCode(LoginManager.Instance.sendPhone, "86");
	}


  private void OnLogin() {
    DebugUtil.Log("OnLogin!");

    CommonEventData cData = new CommonEventData();
    cData.boolValue = true;
    // TriggerEvent runs handlers directly, so the loading overlay is on before CommitCode starts;
    // TopLeftHeadScript hides it again when CommitCode raises LoginCommitCode or LoginError.
    EventManager.Instance.TriggerEvent(EventName.LoginLoading, cData);

    LoginManager.Instance.sendPhone = ipPhone.text;
    LoginManager.Instance.CommitCode(ipCode.text, LoginManager.Instance.sendPhone, "86");
  }
}
