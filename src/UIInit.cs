/*
 * Runs the in-game HUD. Start sets the enemy icon and warning text, then SetUI lays out the
 * mission rows for the current mode. Update rewrites the time, score and count labels from
 * GameManager every frame, appending each row's suffix. The public methods flash the hurt and
 * warning effects, turn the zoom slider into a zoom factor and refresh the coin label.
 */
using UnityEngine;
using System.Collections;

public class UIInit : MonoBehaviour {
	public UILabel txt_Time;
	public UILabel txt_Score;

	public Transform EnemyTransform;
	public Transform CarTransform;
	public Transform ScoreTransform;

	public UISprite EnemyIcon;
	public UILabel EnemyNumLabel;
	public UILabel CarNumLabel;
	public UILabel ScoreNumLabel;
	
	public UILabel GoldNumLabel;

	public GameObject HurtEffect;

	public UISlider zoomSlider;
	public UILabel zoomLbl;


	private int[] targets;//Level Mode Only
	private int[] huntered;
	/// <summary>
	/// The suffixes are set once in SetUI; in Level mode they read "/target", so a label shows e.g.
	/// "3/10".
	/// </summary>
	private string EnemyNumSuffix , CarNumSuffix,ScoreNumSuffix;
	public GameObject _enemycome;
	void Start () {
		EnemyIcon.spriteName = Global.iconname;
		_enemycome.GetComponent<UILabel>().text = Global.enemycome;
		SetUI ();
	}

	void Update () {
		txt_Time.text = TimeUtil.FormatSecondToString ((int)GameManager.instance._CurTime);
		txt_Score.text = GameManager.instance._CurScore.ToString ();
		EnemyNumLabel.text = GameManager.instance.KillEnemyNum + EnemyNumSuffix;
		CarNumLabel.text = GameManager.instance.DestroyCarsNum + CarNumSuffix;
		ScoreNumLabel.text = GameManager.instance._CurScore + ScoreNumSuffix;
	}

	void SetUI()
	{
		switch (Global.CurrentMode) {
		case GameManager.GameMode.Level:
			// Rows with a positive target stack 70 units apart from y 0. Example: KillEnemy 0,
			// ShootCar 5 and GetScore 1000 hide the enemy row, put cars at 0 with "/5" and put the
			// score at -70.
			int no = 0;
			if (GameManager.instance.LevelDatas.Missions [GameManager.instance.curLevel].KillEnemy > 0) {
				EnemyTransform.localPosition = no * -70 * Vector3.up;
				no++;
				EnemyNumSuffix = "/" + GameManager.instance.LevelDatas.Missions [GameManager.instance.curLevel].KillEnemy;
			} else {
				EnemyTransform.gameObject.SetActive (false);
			}
			if (GameManager.instance.LevelDatas.Missions [GameManager.instance.curLevel].ShootCar > 0) {
				CarTransform.localPosition = no * -70 * Vector3.up;
				no++;
				CarNumSuffix = "/" + GameManager.instance.LevelDatas.Missions [GameManager.instance.curLevel].ShootCar;
			} else {
				CarTransform.gameObject.SetActive (false);
			}
			if (GameManager.instance.LevelDatas.Missions [GameManager.instance.curLevel].GetScore > 0) {
				ScoreTransform.localPosition = no * -70 * Vector3.up;
				no++;
				ScoreNumSuffix = "/" + GameManager.instance.LevelDatas.Missions [GameManager.instance.curLevel].GetScore;
			} else {
				ScoreTransform.gameObject.SetActive (false);
			}
			break;
		case GameManager.GameMode.Survival:
			// Survival hides the whole timer group by deactivating the time label's parent.
			txt_Time.GetComponent<Transform>().parent.gameObject.SetActive(false);
			InitSAndC();
			break;
		case GameManager.GameMode.Challenge:
			InitSAndC();
			break;
		default:
			break;
		}
		GoldNumLabel.text = PlayerPrefs.GetInt ("Coin", 0).ToString();
		HurtEffect.SetActive(false);
	}

	/// <summary>
	/// Survival and Challenge show all three rows with no targets, ordered enemy, score, car at y
	/// 0, -70 and -140.
	/// </summary>
	void InitSAndC()
	{
		int no = 0;
		EnemyNumSuffix = CarNumSuffix = ScoreNumSuffix = string.Empty; 
		EnemyTransform.localPosition = no * -70 * Vector3.up;
		no++;
		ScoreTransform.localPosition = no * -70 * Vector3.up ;
		no++;
		CarTransform.localPosition = no * -70 * Vector3.up;
	
	}

	public void GetHurt()
	{
		HurtEffect.SetActive (true);
		// Each hit restarts the 2-second hide, so an earlier hit does not hide a later one's flash.
		StopAllCoroutines ();
		StartCoroutine (HideEffect (2f));
	}

	IEnumerator HideEffect(float time)
	{
		yield return new WaitForSeconds (time);
		HurtEffect.SetActive (false);
	}

	public float SetValue()
	{
		// Maps slider 0..1 onto 1..weapon zoom; with weapon zoom 4 and slider 0.5 the factor is
		// 2.5, which is stored in GameManager and shown as "2x".
		float zoom = zoomSlider.value * (Global.CurWeapon.zoom - 1) + 1;
		if ((int)zoom > Global.CurWeapon.zoom)
			zoom = Global.CurWeapon.zoom;
		
		GameManager.instance.curZoom = zoom;
		zoomLbl.text = ((int)zoom).ToString() + "x";
		return zoom;
	}

	public void EnemyCome()
	{
		_enemycome.SetActive (true);
		States.AIContainer.Instance.PlayAudioClip ("Warning");
		// Invoke finds the method by name, so renaming EnemyHider stops the warning from hiding,
		// with no error at compile time.
		Invoke("EnemyHider",2.0f);
	}

	public void EnemyHider()
	{
		_enemycome.SetActive (false);
	}

	public void UpdateTotalCoin()
	{
		GoldNumLabel.text = PlayerPrefs.GetInt ("Coin", 0).ToString ();
	}
	
}
