/*
 * Panel for an already logged-in user. It shows the current user's display phone and offers back,
 * delete-or-bind and change-account buttons. It reads and changes LoginManager state, and it asks
 * TopLeftHeadScript to switch subviews by raising LoginSubView with a subview constant. InitUI
 * must be called before SetActive.
 */
using UnityEngine.UI;
using UnityEngine;

public class HasLoginView {
	private GameObject _go;

	private Button back;
	private Button del;
	private Button change;

	private Text phone;
	private Text delText;

	public HasLoginView() {
	}

	public void InitUI(GameObject go) {
		_go = go;

		phone = UIUtil.FindGOWithName(_go, "bg/login_phone/phone").GetComponent<Text>();

		back = UIUtil.FindGOWithName(_go, "bg/login_phone/back").GetComponent<Button>();
		back.onClick.AddListener(() => {
			OnBack();
		});

		del = UIUtil.FindGOWithName(_go, "bg/login_phone/del").GetComponent<Button>();
		del.onClick.AddListener(() => {
			OnDel();
		});
		delText = UIUtil.FindComponentWithName<Text>(del.gameObject, "Text");

		change = UIUtil.FindGOWithName(_go, "bg/login_phone/change").GetComponent<Button>();
		change.onClick.AddListener(() => {
			OnChange();
		});
	}

	public void SetActive(bool active) {
		_go.SetActive(active);

		// Text is refreshed only when the panel is shown with a current user; the delete button's
		// label depends on whether that user has a phone.
		if (active && LoginManager.Instance.CurUser != null) {
			phone.text = LoginManager.Instance.CurUser.showPhone;
			
			if (LoginManager.Instance.CurUser.isPhone) {
				delText.text = "注 销";
			} else {
				delText.text = "绑 定";
			}
		}
	}

	private void OnBack() {
		SetActive(false);
	}

	private void OnDel() {
		if (LoginManager.Instance.CurUser.isPhone) {
			
			LoginManager.Instance.DelUser(LoginManager.Instance.CurUser);
			// Clearing CurUser also persists the empty current user. SetLoginMode turns the
			// change-account request below into the login view when no stored users remain.
			LoginManager.Instance.CurUser = null;
			
		    CommonEventData cData = new CommonEventData();
			cData.intValue = TopLeftHeadScript.SUBVIEW_CHANGELOGIN;
			EventManager.Instance.TriggerEvent(EventName.LoginSubView, cData);
		} else {
			CommonEventData cData = new CommonEventData();
			cData.intValue = TopLeftHeadScript.SUBVIEW_LOGIN;
			// A phone-less user is bound rather than deleted: the flag makes the next verified
			// code attach the phone to this device's users.
			LoginManager.Instance.isBinding = true;
			EventManager.Instance.TriggerEvent(EventName.LoginSubView, cData);
		}
	}

	private void OnChange() {
		CommonEventData cData = new CommonEventData();
		cData.intValue = TopLeftHeadScript.SUBVIEW_CHANGELOGIN;
		EventManager.Instance.TriggerEvent(EventName.LoginSubView, cData);
	}
}
