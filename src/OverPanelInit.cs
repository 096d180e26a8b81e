using UnityEngine;

/// <summary>
/// The match's end panel. GameManager activates it before TryNextLevel marks the level Complete,
/// so a level still UnLock here is cleared for the first time.
/// </summary>
public class OverPanelInit : MonoBehaviour {

	public GameObject winPart;
	public GameObject losePart;
	public UILabel scoreLbl;
	public StarCtrl starCtrl;

	void OnEnable() {
		bool win = GameManager.instance.nextLevel;
		winPart.SetActive(win);
		losePart.SetActive(!win);
		scoreLbl.text = GameManager.instance._CurScore.ToString();
		if(win && Global.CurrentMode == GameManager.GameMode.Level) {
			int reward = Global.CurLevel.PassageReward;
			if(Global.CurLevel.state == Level.State.UnLock) {
				reward = Global.CurLevel.FirstPassageReward;
			}
			PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin", 0) + reward);
		}
	}

	// Runs a frame after the panel opens, once GameManager has stored the stars.
	void Start() {
		if(GameManager.instance.nextLevel) {
			starCtrl.SetStar(Global.CurLevel.starNum);
		}
	}
}
