/*
 * Fills the level briefing at start: the level number, the content text and the enemy icon, then
 * the mission rows.
 */
using UnityEngine;

public class TipInit : MonoBehaviour {
	public Transform EnemyIcon;
	public Transform CarIcon;
	public Transform Score;
	public UILabel _levelNameLbl,_levelContentLbl,_levelScoreLbl,_levelDescribe;

	void Start () {
		_levelNameLbl.text = "Level " + Global.CurLevel.index;
		_levelContentLbl.text = Global.CurLevel.content;
		EnemyIcon.GetComponent<UISprite>().spriteName = Global.iconname;
		SetLevelTarget ();
	}

	void SetLevelTarget()
	{
		LevelModeTarget ();
		// Only Challenge and Survival turn on the description line; Level mode leaves it as the
		// scene set it.
		switch (Global.CurrentMode) {
		case GameManager.GameMode.Challenge:
			_levelDescribe.gameObject.SetActive(true);
			_levelDescribe.text = "As far as possible to kill more dinosaurs!";
			break;
		case GameManager.GameMode.Survival:
			_levelDescribe.gameObject.SetActive(true);
			_levelDescribe.text = "As far as possible to live!";
			break;
		default:
			break;
		}
	}

	void LevelModeTarget()
	{
		// The enemy row, with its "X n" count, appears only for a positive kill target.
		if (Global.CurLevel.targetEnemy > 0) {
			EnemyIcon.gameObject.SetActive(true);
			EnemyIcon.Find("Num").GetComponent<UILabel>().text = "X " + Global.CurLevel.targetEnemy.ToString();
		} else {
			EnemyIcon.gameObject.SetActive(false);
		}
	}
}
