/*
 * Runs the revive prompt: each time it is enabled it picks a reason panel, raises the revive count
 * and prices a paid revive. A revive comes from a coin payment or from rewarded ad 3, whose
 * callback GetFreeCoin is registered in Awake; both set Global.isContinue and call FreeRevive.
 * Cancel hides the prompt and ends the game only when neither path has set isContinue.
 */
using UnityEngine;

public class ShowFreeRevive : MonoBehaviour 
{
	public UISprite _bg;
	public GameObject _timeout,_dead,_populacedead;
	public GameObject _btn_FreeView;
	public GameObject _btn_Cancle;
	public GameObject _btn_GoOn;
	public GameObject SharePanel;
	public UISlider _timeSlider;
	public UILabel _costLbl;
	private CommonUIManager commonUIManager;
	private int cost;
	private bool IsFreeRevived;
	
	void Awake()
	{
		IsFreeRevived = false;
		SDKInit.Instance.HasFreeViewAd (_btn_FreeView);
		SDKInit.Instance.PrepareFreeView (3, GetFreeCoin);
		Vector3 v = _bg.transform.localPosition;
		// Without the free-view option the background is 260 wide and centred; with it, 150 wide
		// and shifted 55 left.
		if (!SDKInit.Instance.hasFree) {
			_bg.width = 260;
			v.x = 0;		
		} else {
			_bg.width = 150;
			v.x = -55;
		}
		_bg.transform.localPosition = v;
		UIEventListener.Get(_btn_FreeView).onClick = Show;
		UIEventListener.Get(_btn_GoOn).onClick = Cost;
		UIEventListener.Get(_btn_Cancle).onClick = Cancel;
		commonUIManager = Singleton.getInstance("CommonUIManager") as CommonUIManager;
	}
	
	void OnEnable()
	{
		_timeout.SetActive(false);
		_dead.SetActive(false);
		_populacedead.SetActive(false);
		// The count rises before the price is worked out below, so if it started at 0 the first
		// prompt already carries one 500 surcharge.
		GameManager.instance.ReviveCount++;
		if (GameManager.instance.curHP <= 0) {
			_dead.SetActive(true);
		}
		else if (GameManager.instance.person != null) {
			_populacedead.SetActive(true);
		}
		else {
			_timeout.SetActive(true);
		}
		// Once an ad revive has paid out, later prompts from this object hide the free button.
		if (IsFreeRevived)
			_btn_FreeView.SetActive (false);
		_costLbl.text = GetCostbyMode().ToString();
		_timeSlider.value = 1;
	}
	
	void Cost(GameObject go)
	{
		// Pays the cost field set by GetCostbyMode in OnEnable; a mode missing from the switch
		// keeps the previous value.
		if(GameManager.instance.CostCoin(cost))
		{
			Global.isContinue = true;
			GameManager.instance.FreeRevive();			
		}
		else{
			commonUIManager.ShowMessageBox("Tip","You Have No Enough Coins",MessageBox.Style.OnlyOK,messageBoxCallback);
		}
	}

	void messageBoxCallback( MessageBox.Result result )
	{	
		switch( result )
		{
		case MessageBox.Result.OK:
			break;
		}
	}

	public void Show(GameObject go)
	{
		SDKInit.Instance.ShowFreeViewAd (3);
	}

	void GetFreeCoin()
	{
		Global.isContinue = true;
		IsFreeRevived = true;
		GameManager.instance.FreeRevive ();	
	}

	public void Cancel(GameObject go)
	{
		gameObject.SetActive(false);
		if (!Global.isContinue) {
			GameManager.instance.GameOver();
			Time.timeScale = 1;
		}
	}

	public int GetCostbyMode()
	{
		switch(Global.CurrentMode)
		{
		case GameManager.GameMode.Level: 
			// Example: level index 2 with ReviveCount 1 gives 200 + 500 = 700 coins.
			cost = Global.CurLevel.index * 100 + GameManager.instance.ReviveCount *500;; 
			break;
		case GameManager.GameMode.Challenge:
			cost = 1000 + GameManager.instance.ReviveCount *500;
			break;
		case GameManager.GameMode.Survival: 
			cost = 1000 + GameManager.instance.ReviveCount *500;; 
			break;
		}
		return cost;
	}
}
