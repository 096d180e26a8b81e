using UnityEngine;

/// <summary>
/// Opens the message box window (the prefab at MessageBoxPath) as its own child. Made by Singleton.
/// </summary>
public class CommonUIManager : MonoBehaviour {

	public const string MessageBoxPath = "UI/MessageBox";

	public void ShowMessageBox(string title, string content, MessageBox.Style style, MessageBox.messageBoxCallback callback) {
		GameObject window = Instantiate(Resources.Load(MessageBoxPath)) as GameObject;
		window.transform.parent = transform;
		CommonUIDetail detail = window.GetComponent<CommonUIDetail>();
		detail._titleLbl.text = title;
		detail._contentLbl.text = content;
		// Only the button group of the given style is shown.
		for(int i = 0; i < detail.buttonGroups.Length; i++) {
			detail.buttonGroups[i].SetActive(i == (int)style);
		}
		// Each button closes the window, then calls back with its result.
		detail.messageBoxBuyCallback = delegate { Close(window, callback, MessageBox.Result.Buy); };
		detail.messageBoxReplayCallback = delegate { Close(window, callback, MessageBox.Result.Replay); };
		detail.messageBoxCancleCallback = delegate { Close(window, callback, MessageBox.Result.Close); };
		detail.messageBoxConfirmCallback = delegate { Close(window, callback, MessageBox.Result.OK); };
		detail.messageBoxFreeCoinCallback = delegate { Close(window, callback, MessageBox.Result.FreeCoin); };
	}

	private void Close(GameObject window, MessageBox.messageBoxCallback callback, MessageBox.Result result) {
		Destroy(window);
		callback(result);
	}

	public void ReMoveMessageBox() {
		foreach(Transform child in transform) {
			Destroy(child.gameObject);
		}
	}
}
