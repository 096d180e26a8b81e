using UnityEngine;

/// <summary>
/// The options panel of the start page.
/// </summary>
public class Options : MonoBehaviour {

	public GameObject panel;

	public void ShowOrHide() {
		panel.SetActive(!panel.activeSelf);
	}
}
