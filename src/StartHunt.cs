/*
 * Drives the main menu. Awake hands the scene's weapon and level paths to the shared Data object,
 * clears any leftover message box, and shows the stored coins, the title and whether the gift
 * collider is active. Start registers GetFreeCoin as the callback for rewarded ad 4. Both the gift
 * and the message box's free-coin choice show that ad, and each paid view adds 200 coins.
 */
using UnityEngine;

public class StartHunt : MonoBehaviour 
{
	// Draw main menu panel
	private Data data;
	public Options _options;
	public string weaponPath,levelPath;
	
	public UILabel _coinsLbl;
	public UISprite _title;
	private CommonUIManager _commonUIManager;
	public GameObject flow;
	private int frames;
	private Renderer render;
	public Collider gift;

	void Awake () 
	{
		data = Singleton.getInstance("Data") as Data;
		data.weaponPath = weaponPath;
		data.levelPath = levelPath;
		render = flow.GetComponent<Renderer>();
		_commonUIManager = Singleton.getInstance("CommonUIManager") as CommonUIManager;
		if(_commonUIManager!=null)
		{
			_commonUIManager.ReMoveMessageBox();
		}
		_coinsLbl.text = PlayerPrefs.GetInt ("Coin", 0).ToString();
		_title.spriteName = Global.titlename;
		// Gift defaults to 1, so the gift stays clickable until that key is stored as another
		// value.
		if (PlayerPrefs.GetInt ("Gift", 1) == 1)
			gift.enabled = true;
		else
			gift.enabled = false;
	}
	
	void Start()
	{
		RiseSdk.Instance.ShowBanner("default",4);
		AudioManager.Instance.Play("MainBgm");
		SDKInit.Instance.PrepareFreeView(4, GetFreeCoin);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Home)) {
			RiseSdk.Instance.OnExit();
		}
		// The counter cycles from 0 to flowRate inclusive; with flowRate 60, _uvadd steps 0, 1/60
		// … 1, then restarts at 0.
		if (frames > Global.flowRate)
			frames = 0;
		render.material.SetFloat ("_uvadd", (float)frames/Global.flowRate);
		frames ++;
	}

	public void OnStartClick()
	{
		Application.LoadLevel(Global.gunShop);
	}
	
	public void OnOptionClick()
	{
		_options.ShowOrHide();
	}

	public void MoreGame()
	{
		RiseSdk.Instance.ShowMore();
	}
	
	public void GetCoin()
	{
		_commonUIManager.ShowMessageBox(Global.GetCoinTitle,Global.GetCoinTip,MessageBox.Style.OnlyReplay,RecieveMessageBoxCallback);
	}

	public void OnGiftClick() 
	{
		SDKInit.Instance.ShowFreeViewAd (4);
	}

	void GetFreeCoin()
	{
		// The label re-reads the stored value so it matches what was saved.
		PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt ("Coin",0) + 200);
		_coinsLbl.text = PlayerPrefs.GetInt ("Coin", 0).ToString();
	}

	private void RecieveMessageBoxCallback(MessageBox.Result result)
	{
		switch(result)
		{
		case MessageBox.Result.Close:
			break;
		case MessageBox.Result.Replay:
			Application.LoadLevel(Global.gunShop);
			break;
		case MessageBox.Result.FreeCoin:
			FreeCoin();
			break;
		default:
			break;
		}
	}
	
	public void FreeCoin()
	{
		SDKInit.Instance.ShowFreeViewAd (4);
	}

}
