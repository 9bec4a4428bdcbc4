/*
 * Lists the saved users by showPhone: choosing one makes it the current user, deleting one removes
 * it from the list, and the back button closes the view.
 */
using UnityEngine.UI;
using UnityEngine;

public class ChangeLoginView {
	private GameObject _go;

	private Button back;
	private GameObject list;
	/// <summary>
	/// Hidden template row; Refresh clones it once per saved user and never destroys it.
	/// </summary>
	private GameObject item;

	public ChangeLoginView() {
	}

	public void InitUI(GameObject go) {
		_go = go;

		back = UIUtil.FindGOWithName(_go, "bg/back").GetComponent<Button>();
		// Back only hides the view; the current user stays as it is.
		back.onClick.AddListener(() => {
			SetActive(false);
		});

		list = UIUtil.FindGOWithName(_go, "bg/list");
		item = UIUtil.FindGOWithName(_go, "bg/list/item");
		item.SetActive(false);
	}

	public void SetActive(bool active) {
		_go.SetActive(active);

		if (active) {
			Refresh();
		}
	}

	private void Refresh() {
		// Counts down over the children and destroys all but the template, so each refresh starts
		// from no rows.
		for (int i = list.transform.childCount - 1; i >= 0; i--) {
			GameObject child = list.transform.GetChild(i).gameObject;
			if (child != item) {
				Object.Destroy(child);
			}
		}

		for (int i = 0; i < LoginManager.Instance.ListUser.Count; i++) {
			ZJUserInfo data = LoginManager.Instance.ListUser[i];
			GameObject row = Object.Instantiate(item);
			row.name = "item" + i;
			row.SetParent(list);
			row.SetActive(true);
			UIUtil.FindComponentWithName<Text>(row, "Text").text = data.showPhone;
			// data is declared inside the loop, so each row's buttons capture their own user
			// rather than the last one.
			row.GetComponent<Button>().onClick.AddListener(() => {
				OnChoose(data);
			});
			UIUtil.FindGOWithName(row, "del").GetComponent<Button>().onClick.AddListener(() => {
				OnDel(data);
			});
		}
	}

	private void OnChoose(ZJUserInfo data) {
		LoginManager.Instance.CurUser = data;
		// Choosing does not hide this view, and the LoginLocal event carries no data.
		EventManager.Instance.TriggerEvent(EventName.LoginLocal, null);
	}

	private void OnDel(ZJUserInfo data) {
		LoginManager.Instance.DelUser(data);
		// The list is rebuilt from LoginManager after the deletion, so the removed user's row goes
		// away.
		Refresh();
	}
}
