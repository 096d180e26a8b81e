/*
 * A level button that looks up its Level by index in Data.levelMap, shows its number or mode name,
 * a locked or unlocked sprite and the saved stars, and passes clicks to a callback set by its
 * owner.
 */
using UnityEngine;

public class LevelItem : Move {

	public int index;
	public Level level;

	public UILabel _numLbl;//等级
	public int starNum;//几个星星
	public UISprite[] _stars;//星星
	public UISprite _lock;
	public Collider _collider;//碰撞体区域，可进入关卡 点击事件
	

	public LevelSelectCallBack levelSelectCallBack;//声明一个代理函数

	public string unLock = "Level_01";
	public string Lock = "Level_02";
	public string HaveStar = "Star_02";
	public string notHaveStar = "Star_01";

	void Start(){
		// The item ignores clicks until LevelManager.InitLevel enables the collider.
		_collider.enabled = false;//默认为不显示
		Data.levelMap.TryGetValue(index, out level);//根据访问的索引，在游戏窗口中可以看到这个值
		if(level == null)
		Debug.LogError("Donot have this level.");
	}


	//点击事件
	public void OnClick(){
		if(levelSelectCallBack == null) return;
		levelSelectCallBack(index, level);
	}

	//设置显示关卡的状态(锁住，解锁)
	public void SetLevelShow() {
		switch(level.state) {
		case Level.State.Lock:
			_numLbl.text = index.ToString();
			_lock.spriteName = Lock;
			break;
		case Level.State.UnLock:
			_numLbl.text = index.ToString();
			_lock.spriteName = unLock;
			break;
		case Level.State.Complete:
			_numLbl.text = index.ToString();
			_lock.spriteName = unLock;
			break;
		case Level.State.Challenge:
			_numLbl.text = "Challenge";
			// Challenge opens once the saved MaxLevel exceeds 10 and Survival once it exceeds 15,
			// the same thresholds LevelSelect checks.
			if(PlayerPrefs.GetInt("MaxLevel",1) > 10) {
				_lock.spriteName = unLock;
			}else {
				_lock.spriteName = Lock;
			}
			break;
		case Level.State.Survival:
			_numLbl.text = "Survival";
			if(PlayerPrefs.GetInt("MaxLevel",1) > 15) {
				_lock.spriteName = unLock;
			}else {
				_lock.spriteName = Lock;
			}
			break;
		}
		SetTheStars();
	}
	
	//获取星星数量的内存 _stars数组是壳面中9个等级 取钱9个星星 starNum星星数量
	private void SetTheStars() {
		// Stars are stored under "StarNum" plus the level index; a count of 2 with three sprites
		// lights _stars[0] and [1] and dims [2]. The count must not exceed _stars.Length.
		starNum = PlayerPrefs.GetInt("StarNum"+level.index,0);//取得存储在PlayerPrefs中代表关卡关卡星星个数的内存  值 没有的话取默认值：0
		for(int i = 0; i < starNum; i++) {//给前starnum个星星设置为高亮
			_stars[i].spriteName = HaveStar;
		}
		for (int i = starNum; i < _stars.Length; i++) {//把starnum++后的status关卡总共可获得的星星，设置未false
			_stars[i].spriteName = notHaveStar;
		}
	}
	
	//关卡切换委托事件
	public delegate void LevelSelectCallBack(int index, Level level);
}
