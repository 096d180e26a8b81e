/*
 * Runs the level-select screen. It shows the coin total, sets the chapter from the saved current
 * level, and has LevelManager report level clicks to RecieveLevelCallBack. That callback either
 * fills the detail labels, sets Global.CurLevel and Global.CurrentMode and moves the highlight
 * particle, or shows a locked message. Arrows step Global.ChapterCurrentIndex within
 * 1..ChapterCount, and scene changes remove the ChapterController singleton first. Rewarded ad
 * slot 2 credits 200 coins.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour {

	public UILabel _levelNameLbl;
		public UILabel _levelTitleLbl;
		public UILabel _levelContentLbl;
		public UILabel _levelTargetLbl;
		public UILabel _levelRewardLbl;
		public GameObject _playBtn;
		public GameObject _backBtn;
		public GameObject _getCoinBtn;
		public UILabel _totalCoinLbl;
		public GameObject _leftBtn;
		public GameObject _rightBtn;
		public GameObject Partical;

		public LevelManager levelManager;
		public CommonUIManager commonUIManager;//消息栏
		public ChapterController chapterController;
		public UISprite CarIcon;
		public UISprite EnemyIcon;
		private int frames;

		public Renderer render;

		void Awake(){
			// Slot 2 is this screen's ad slot, and GetFreeCoin runs when it pays out.
			SDKInit.Instance.PrepareFreeView(2, GetFreeCoin);
			
			UIEventListener.Get(_backBtn).onClick = OnBackClick;
			UIEventListener.Get(_playBtn).onClick = OnPlayClick;
			UIEventListener.Get(_getCoinBtn).onClick = OnGetCoinClick;
			UIEventListener.Get(_leftBtn).onClick = OnLeftClick;
			UIEventListener.Get(_rightBtn).onClick = OnRightClick;

			_totalCoinLbl.text = PlayerPrefs.GetInt("Coin", 0).ToString();
			// Five levels per chapter with integer division: CurLevel 7 gives 6 / 5 + 1 = 2.
			Global.ChapterCurrentIndex = (PlayerPrefs.GetInt("CurLevel", 1) - 1) / 5 + 1;
			UIPlaySound[] audios = FindObjectsOfType<UIPlaySound>();
			foreach(UIPlaySound audio in audios){
				audio.volume = PlayerPrefs.GetFloat("Sound",1);
			}
			AudioManager.Instance.Play("MainBgm");
		}
		


		void Start() {
			RiseSdk.Instance.ShowBanner("default", 4);
			// InitLevel runs last because it fires RecieveLevelCallBack at once, and that needs
			// commonUIManager and the labels.
			commonUIManager = Singleton.getInstance("CommonUIManager") as CommonUIManager;
			chapterController = Singleton.getInstance("ChapterController") as ChapterController;
			chapterController.SetChapterIndexLbl(Global.ChapterCurrentIndex);
			// Shifts the chapter panel one ChapterOffset per chapter; chapter 3 sits at x = -2 *
			// ChapterOffset.
			chapterController.ChapterPanel.transform.localPosition = new Vector3(-(Global.ChapterCurrentIndex - 1) * Global.ChapterOffset,0,0);
			CheckWards();
			levelManager.InitLevel(RecieveLevelCallBack);
			EnemyIcon.spriteName = Global.iconname;
		}
		



		private void SetParticalPosition(int index){
			// Level indices are 1-based, so index 1 maps to levelGroup[0]; reparenting makes the
			// particle sit on that item.
			Partical.transform.parent = levelManager.levelGroup[index - 1].transform;
			Partical.transform.localPosition = Vector3.zero;
		}
		//进入关卡接收事件
		private void RecieveLevelCallBack(int index, Level level) {
			switch(level.state) {
			case Level.State.Lock:
				commonUIManager.ShowMessageBox(Global.ChapterTitle, Global.ChapterLockedTip, MessageBox.Style.OnlyOK, RecieveMessageBoxCallBack); 
				//消息盒子弹出（当前章节，章节锁定提示，消息类型，返回调用据）
				break;
			case Level.State.UnLock:
			case Level.State.Complete:
				Global.CurLevel = levelManager.levelGroup[index - 1].level;

				_levelNameLbl.text = "Level " + Global.CurLevel.index;
				_levelTitleLbl.text = Global.CurLevel.title;
				_levelContentLbl.text = Global.CurLevel.content;
				
				// The enemy icon shows only when the level has a kill target.
				EnemyIcon.gameObject.SetActive(Global.CurLevel.targetEnemy > 0);
				_levelTargetLbl.text = "X " + Global.CurLevel.targetEnemy.ToString();
				_levelRewardLbl.text = Global.CurLevel.PassageReward.ToString();
				// A level that is unlocked but not yet completed shows the first-clear reward
				// instead of the repeat reward.
				if(Global.CurLevel.state == Level.State.UnLock) {
					_levelRewardLbl.text = Global.CurLevel.FirstPassageReward.ToString();
				}
				Global.CurrentMode = GameManager.GameMode.Level;

				SetParticalPosition(index);
				break;
			case Level.State.Challenge:
				// Challenge stays locked until MaxLevel is above 10, as in LevelItem.SetLevelShow.
				if(PlayerPrefs.GetInt("MaxLevel",1) <= 10) {
					commonUIManager.ShowMessageBox(Global.ChapterTitle, Global.ChallengeLockedTip, MessageBox.Style.OnlyOK, RecieveMessageBoxCallBack); 
				}else {
					Global.CurLevel = levelManager.levelGroup[index - 1].level;
					_levelNameLbl.text = "Challenge";
					_levelTitleLbl.text = Global.CurLevel.title;
					_levelTargetLbl.text = "X ?";
					// Shows the first reward plus the repeat reward times an unknown count, e.g.
					// "100+20*?".
					_levelRewardLbl.text = Global.CurLevel.FirstPassageReward.ToString()+ "+" + Global.CurLevel.PassageReward.ToString() + "*?";

					Global.CurrentMode = GameManager.GameMode.Challenge;
					SetParticalPosition(index);
				}
				break;
			case Level.State.Survival:
				if(PlayerPrefs.GetInt("MaxLevel",1) <= 15) {
					commonUIManager.ShowMessageBox(Global.ChapterTitle, Global.SurvivalLockTip, MessageBox.Style.OnlyOK, RecieveMessageBoxCallBack); 
				}else {
					Global.CurLevel = levelManager.levelGroup[index - 1].level;
					
					_levelNameLbl.text = "Survival";
					_levelTitleLbl.text = Global.CurLevel.title;
					_levelContentLbl.text = Global.CurLevel.content;
					_levelTargetLbl.text = "X ?";
					_levelRewardLbl.text = Global.CurLevel.FirstPassageReward.ToString()+ "+" + Global.CurLevel.PassageReward.ToString() + "*?";

					Global.CurrentMode = GameManager.GameMode.Survival;
					SetParticalPosition(index);
				}
				break;
			}
		}

		private void RecieveMessageBoxCallBack(MessageBox.Result result) {
			switch(result) {
			case MessageBox.Result.OK:
				break;
			case MessageBox.Result.Buy:
				break;
			case MessageBox.Result.Replay:
				// The chapter singleton is removed before this scene reloads.
				Singleton.RemoveInstance("ChapterController");
				Application.LoadLevel(Global.selectLevel);
				break;
			case MessageBox.Result.Close:
				break;
			case MessageBox.Result.FreeCoin:
				FreeCoin();
				break;
			}
		}
		
		/// <summary>
		/// 章节向右
		/// </summary>
		/// <param name="go">Go.</param>
		public void OnRightClick(GameObject go){
			// Only the label changes here; CheckWards then hides the arrow at either end.
			if(Global.ChapterCurrentIndex < Global.ChapterCount){
				Global.ChapterCurrentIndex ++;
				chapterController.SetChapterIndexLbl(Global.ChapterCurrentIndex);
			}
			CheckWards();
		}
		
		/// <summary>
		/// 章节向左
		/// </summary>
		/// <param name="go">Go.</param>
		public void OnLeftClick(GameObject go) {
			if(Global.ChapterCurrentIndex > 1){
				Global.ChapterCurrentIndex --;
				chapterController.SetChapterIndexLbl(Global.ChapterCurrentIndex);
			}
			CheckWards();
		}
		
		/// <summary>
		/// 检测按钮显示
		/// </summary>
		public void CheckWards(){
			// At chapter 1 only right shows and at the last only left; when ChapterCount is 1 the
			// first branch applies.
			if(Global.ChapterCurrentIndex == 1) {
				_rightBtn.SetActive(true);
				_leftBtn.SetActive(false);
			}else if(Global.ChapterCurrentIndex == Global.ChapterCount) {
				_leftBtn.SetActive(true);
				_rightBtn.SetActive(false);
			}else {
				_leftBtn.SetActive(true);
				_rightBtn.SetActive(true);
			}
		}
		
		/// <summary>
		/// Raises the get coin click event.
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnGetCoinClick(GameObject go){
			commonUIManager.ShowMessageBox(Global.GetCoinTitle, Global.GetCoinTip, MessageBox.Style.OnlyReplay, RecieveMessageBoxCallBack); 
		}
		
		/// <summary>
		/// Raises the play click event. PLAYbton
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnPlayClick(GameObject go) {
			// Removes both singletons and destroys every CommonUIDetail window after 0.1 s before
			// the loading scene starts.
			Singleton.RemoveInstance("ChapterController");
			Singleton.RemoveInstance("CommonUIManager");
			CommonUIDetail[] _window = FindObjectsOfType<CommonUIDetail>();
			for(int i = 0; i < _window.Length; i++) {
				Destroy(_window[i].gameObject,0.1f);
			}
			Application.LoadLevel(Global.loading);
		}


		/// <summary>
		/// 回枪界面
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnBackClick(GameObject go){
			Singleton.RemoveInstance("ChapterController");
			Application.LoadLevel(Global.gunShop);
		}

		void Update() {
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home)) {
				Singleton.RemoveInstance("ChapterController");
				Application.LoadLevel(Global.startPage);
			}
			// Same looping _uvadd ramp as the gun shop: frames runs 0..flowRate, giving values
			// from 0 to 1.
			if(frames > Global.flowRate) {
				frames = 0;
			}
			render.material.SetFloat("_uvadd",(float)frames/Global.flowRate);
			frames++;
		}

		public void FreeCoin() {
			SDKInit.Instance.ShowFreeViewAd(2);
		}
	
		void GetFreeCoin() {
			// Adds 200 to the saved coins; this screen has no cached coin field, so only the label
			// is refreshed.
			PlayerPrefs.SetInt("Coin",PlayerPrefs.GetInt("Coin",0) + 200);
			_totalCoinLbl.text = PlayerPrefs.GetInt("Coin", 0).ToString();
		}

}
