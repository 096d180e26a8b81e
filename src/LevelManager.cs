/*
 * Wires every LevelItem in a chapter to one callback, then selects the saved current level so its
 * details show at once.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	public LevelItem[] levelGroup;//生成9个关卡 一章

	private LevelItem.LevelSelectCallBack levelCallback;

	//点击进入关卡 代理函数
	public void InitLevel(LevelItem.LevelSelectCallBack levelCallback) {
		this.levelCallback = levelCallback;
		for(int i = 0; i<levelGroup.Length; i++) {
			levelGroup[i]._collider.enabled = true;
			levelGroup[i].SetLevelShow();
			levelGroup[i].levelSelectCallBack = OnLevelClick;
		}
		// CurLevel is 1-based, so level 3 clicks levelGroup[2]; it must fall within the group.
		levelGroup[PlayerPrefs.GetInt("CurLevel",1) - 1].OnClick();//选择9个 某个关卡 ，显示数据
	}


	private void OnLevelClick(int index, Level level) {
		if(levelCallback == null) return;
		//在此调用进入关卡的 委托函数
		levelCallback(index,level);
	}
}
