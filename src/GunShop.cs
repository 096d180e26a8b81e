/*
 * Drives a weapon shop screen. It reads the saved coin total, the owned-weapon bitmask and the
 * selected gun from PlayerPrefs, puts the selected model in the centre, and shows its stats with
 * either a buy panel or an enabled play button. Arrow and icon clicks change index and go through
 * ReCenterWeapon, which plays the stats tween and calls SetWeaponOnShow; that slides the models
 * and refreshes the panel through ShowWeaponInfo. Buying spends coins, sets the weapon's bit and
 * saves both. Play saves the index and loads Global.selectLevel, and a rewarded ad callback adds
 * 200 coins.
 */
using UnityEngine;

public class GunShop : MonoBehaviour {

	public GameObject _freeView;

	public UICenterOnChild _center;

	private UISprite _backBtn;
	public UISprite _getCoinBtn;
	private UIWidget _window;
	private GameObject _sellGo;
	private UISprite _sellBtn;
	private UILabel _sellCoinLbl;
	private UISprite _playBtn;
	private UISprite _forwardBtn;
	private UISprite _backwardBtn;
	public UILabel _totalCoinLbl;
	private UISlider _powerSlider;
	private UISlider _rateSlider;
	private UISlider _zoomSlider;
	private UISlider _clipSlider;
	private UILabel _weaponNameLbl;
	public UILabel powerLbl;
	public UILabel zoomLbl;
	public UILabel rateLbl;
	private UISprite _lock;

	/// <summary>
	/// Weapon models, one per shop index; Init parks those before the selection at x -1100 and
	/// those after it at x 1100, leaving the selected one at the origin.
	/// </summary>
	public GameObject[] weapons;

	public TweenPosition _tween;

	/// <summary>
	/// oldIndex is the model last moved into the centre, so SetWeaponOnShow knows which model to
	/// slide out and OnWeaponIconClick can pick the slide direction.
	/// </summary>
	private int oldIndex;
	private int index;

	private CommonUIManager _commonUIManager;
	private int coins;
	private int sellCoins;
	/// <summary>
	/// Bitmask of owned weapons, where bit i set means weapon i is bought; for example 5 (binary
	/// 101) owns weapons 0 and 2.
	/// </summary>
	private int weapon;

	private Weapon _curWeapon;

	public Renderer render;
	public Texture btn_01;
	public Texture btn_02;

	/// <summary>
	/// Hooked onto the stats tween in ReCenterWeapon and unhooked in OnFinished, so it fires once
	/// per switch.
	/// </summary>
	private EventDelegate de;

	public GameObject WeaponPanel;//手枪武器item图
	public GameObject IconPanel;
	public GameObject[] WeaponIcons;

	void Awake(){
		// Registers ad slot 1 with GetFreeCoin as its reward callback, which FreeCoin relies on
		// later.
		SDKInit.Instance.HasFreeViewAd(_freeView);
		SDKInit.Instance.PrepareFreeView(1, GetFreeCoin);

		_window = transform.Find("Window").GetComponent<UIWidget>();
		_backBtn = transform.Find("Window/TopUI/Btn_Back").GetComponent<UISprite>();
		_sellBtn = transform.Find("Window/Sell/Btn_Buy").GetComponent<UISprite>();
		_forwardBtn = transform.Find("Window/Btn_Forward").GetComponent<UISprite>();
		_backwardBtn = transform.Find("Window/Btn_Backward").GetComponent<UISprite>();
		_playBtn = transform.Find("Window/ButtomUI/Btn_Play").GetComponent<UISprite>();
		_sellCoinLbl = transform.Find("Window/Sell/Btn_Buy/Lbl_SellCoin").GetComponent<UILabel>();
		_sellGo = transform.Find("Window/Sell").gameObject;
		_lock = transform.Find("Window/Lock").GetComponent<UISprite>();
		_powerSlider = transform.Find("Window/Statue/Power").GetComponent<UISlider>();
		_rateSlider = transform.Find("Window/Statue/Rate").GetComponent<UISlider>();
		_zoomSlider = transform.Find("Window/Statue/Zoom").GetComponent<UISlider>();
		_clipSlider = transform.Find("Window/Statue/Clip").GetComponent<UISlider>();
		_weaponNameLbl = transform.Find("Window/Statue/GunName/Lbl_Name").GetComponent<UILabel>();
		_tween = transform.Find("Window/Statue").GetComponent<TweenPosition>();

		UIEventListener.Get(_forwardBtn.gameObject).onClick = OnForwardClick;
		UIEventListener.Get(_backwardBtn.gameObject).onClick = OnBackwardClick;
		UIEventListener.Get(_backBtn.gameObject).onClick    = OnBackClick;
		UIEventListener.Get(_getCoinBtn.gameObject).onClick = OnGetCoinClick;
		UIEventListener.Get(_sellBtn.gameObject).onClick = OnSellClick;
		UIEventListener.Get(_playBtn.gameObject).onClick = OnPlayClick;

		// NGUI binds this by method name, so renaming OnFinished silently stops the tween
		// callback.
		de = new EventDelegate(this,"OnFinished");

		_commonUIManager = Singleton.getInstance("CommonUIManager") as CommonUIManager;
		// Init runs after the lookups above because SetWeaponOnShow and ShowWeaponInfo use those
		// widgets.
		Init();
		UIPlaySound[] audios = FindObjectsOfType<UIPlaySound>();
		foreach(UIPlaySound audio in audios){
			// Applies the saved "Sound" volume, default 1, to every UIPlaySound found in the
			// scene.
			audio.volume = PlayerPrefs.GetFloat("Sound",1);
		}
		RiseSdk.Instance.CloseBanner ();
	}

	void Start() {
		// Scrolls the icon strip by 160 units per index so the selected icon lines up; index 3
		// gives x = -480.
		IconPanel.transform.localPosition = new Vector3(-(index * 160), 0, 0);
		WeaponIcons[index].transform.Find("Choose").gameObject.SetActive(true);
	}

	/// <summary>
	/// Runs when the stats panel finishes its forward tween: it unhooks itself and plays the tween
	/// back after 0.3 s, so the panel slides away and returns.
	/// </summary>
	public void OnFinished() {
		_tween.RemoveOnFinished(de);
		_tween.delay = 0.3f;
		_tween.PlayReverse();
	}

	public void Init() {
		// Both indices start at the saved selection, so the first SetWeaponOnShow has nothing to
		// slide out.
		oldIndex = index = PlayerPrefs.GetInt("SelectGun",0);
		Global.CurWeapon = Data.weaponList[index];
		for(int i = 0; i < weapons.Length; i++) {
			if(i < index) {
				weapons[i].transform.localPosition = new Vector3(-1100,0,0);
			}else if(i == index) {
				weapons[i].transform.localPosition = Vector3.zero;
			}else {
				weapons[i].transform.localPosition = new Vector3(1100,0,0);
			}
		}

		// SetInfo loads the weapon bitmask that ShowWeaponInfo tests, so it must come before
		// SetWeaponOnShow.
		SetInfo();
		// Direction 0 places the selected model at the origin with no animation.
		SetWeaponOnShow(0);

		foreach(GameObject icon in WeaponIcons) {
			// Icon names must parse as integers and are used as weapon indices; an icon named "2"
			// unlocks when bit 2 of weapon is set.
			if((weapon & (1 << int.Parse(icon.name))) > 0) {
				icon.transform.Find("Lock").gameObject.SetActive(false);
			}else {
				icon.transform.Find("Lock").gameObject.SetActive(true);
			}
		}
	}

	private void OnGetCoinClick(GameObject go){
		_commonUIManager.ShowMessageBox(Global.GetCoinTitle, Global.GetCoinTip, MessageBox.Style.OnlyReplay, RecieveMessageBoxCallBack);
	}

	private void OnPlayClick(GameObject go) {
		// Saves the shown weapon so Init selects it again next time this screen opens.
		PlayerPrefs.SetInt("SelectGun",index);
		Application.LoadLevel(Global.selectLevel);
	}

	private void OnSellClick(GameObject go) {
		// sellCoins is set by SetSellInfo for a locked weapon; with 500 coins and a 300 price, 200
		// remain and are saved under "Coin". A shortfall opens the get-coin box instead.
		if(coins >= sellCoins) {
			coins -= sellCoins;
			_totalCoinLbl.text = coins.ToString();
			PlayerPrefs.SetInt("Coin", coins);

			// Marks ownership by adding the weapon's bit; the shift count is masked to 0–31, the
			// bit width of an int.
			weapon += (1 << (index & 31));
			PlayerPrefs.SetInt("Weapon",weapon);
			Global.weaponIndex = index;
			Global.CurWeapon = Data.weaponList[index];

			_lock.gameObject.SetActive(false);
			_sellGo.SetActive(false);

			// Enables play and swaps the button texture, the same state ShowWeaponInfo gives an
			// owned weapon.
			_playBtn.GetComponent<Collider>().enabled = true;
			render.material.mainTexture = btn_02;

			WeaponIcons[index].transform.Find("Lock").gameObject.SetActive(false);
		}else {
			_commonUIManager.ShowMessageBox(Global.GetCoinTitle, Global.GetCoinTip, MessageBox.Style.OnlyReplay, RecieveMessageBoxCallBack);
		}
	}

	/// <summary>
	/// Recieves the message box call back. 消息框点击返回事件
	/// </summary>
	/// <param name="result">Result.</param> 消息框类型 
	private void RecieveMessageBoxCallBack(MessageBox.Result result) {
		// Only Replay, which loads Global.selectLevel, and FreeCoin, which starts the ad, act; the
		// other results do nothing here.
		switch(result) {
		case MessageBox.Result.OK:
			break;
		case MessageBox.Result.Buy:
			break;
		case MessageBox.Result.Replay:
			Application.LoadLevel(Global.selectLevel);
			break;
		case MessageBox.Result.Close:
			break;
		case MessageBox.Result.FreeCoin:
			FreeCoin();
			break;
		}
	}

	void FreeCoin() {
		// The reward arrives later through GetFreeCoin, registered for slot 1 in Awake.
		SDKInit.Instance.ShowFreeViewAd(1);
	}

	void GetFreeCoin() {
		// Re-reads the stored total so coins and the label match it, e.g. 150 becomes 350.
		PlayerPrefs.SetInt("Coin",PlayerPrefs.GetInt("Coin",0) + 200);
		coins = PlayerPrefs.GetInt("Coin", 0);
		_totalCoinLbl.text = PlayerPrefs.GetInt("Coin", 0).ToString();
	}

	private void OnBackClick(GameObject go){
		Application.LoadLevel(Global.startPage);
	}


	private void SetInfo() {
		coins = PlayerPrefs.GetInt("Coin", 0);
		// Default 1 means only weapon 0 is owned when nothing is saved.
		weapon = PlayerPrefs.GetInt("Weapon", 1);

		_totalCoinLbl.text = coins.ToString();
	}


	private void SetWeaponOnShow(int dirction) {
		// Acts only when _center is set and index lies inside Data.weaponList; otherwise the
		// display and _curWeapon are left unchanged.
		if(_center && index >= 0 && index < Data.weaponList.Count) {
			_center.CenterOn(WeaponIcons[index].transform);
			WeaponIcons[index].transform.Find("Choose").gameObject.SetActive(true);
			// The old model moves toward x = dirction * 5 while the new one starts at -dirction *
			// 1100; forward passes -1, so the new one enters from x 1100.
			if(dirction != 0) {
				iTween.MoveTo(weapons[oldIndex],iTween.Hash("x",dirction * 5f,"time",0.6f,"EaseType",iTween.EaseType.linear,"LoopType",iTween.LoopType.none));
				weapons[index].transform.localPosition = new Vector3(-dirction * 1100,0,0);
				iTween.MoveTo(weapons[index],iTween.Hash("x",0,"time",0.6f,"EaseType",iTween.EaseType.linear,"LoopType",iTween.LoopType.none));
				// Clears any rotation left on the entering model's inner weapon.
				weapons[index].GetComponent<WeaponItem>().weapon.transform.localRotation = Quaternion.identity;

				// Updated only on an animated switch; it names the model now in the centre for the
				// next slide.
				oldIndex = index;
			}else {
				weapons[index].transform.localPosition = Vector3.zero;
			}

			// Must be set before ShowWeaponInfo, since SetStatueInfo and SetSellInfo read it.
			_curWeapon = Data.weaponList[index];

			ShowWeaponInfo(index);
			CheckWards();
		}
	}

	/// <summary>
	/// 检测按钮显示
	/// </summary>
	private void CheckWards(){
		// Hides the arrow that would leave the range: backward at index 0, forward at the last
		// weapon.
		if(index == 0) {
			_forwardBtn.gameObject.SetActive(true);
			_backwardBtn.gameObject.SetActive(false);
		}else if(index == weapons.Length - 1) {
			_backwardBtn.gameObject.SetActive(true);
			_forwardBtn.gameObject.SetActive(false);
		}else {
			_backwardBtn.gameObject.SetActive(true);
			_forwardBtn.gameObject.SetActive(true);
		}
	}

	private void ShowWeaponInfo(int index){
		// The parameter hides the index field but callers pass the same value. The owned branch
		// publishes the weapon to Global, while the locked branch shows the price and disables
		// play.
		if((weapon & (1 << index)) > 0) {
			_lock.gameObject.SetActive(false);
			_sellGo.gameObject.SetActive(false);

			_playBtn.GetComponent<Collider>().enabled = true;
			render.material.mainTexture = btn_02;

			WeaponIcons[index].transform.Find("Lock").gameObject.SetActive(false);
			Global.weaponIndex = index;
			Global.CurWeapon = Data.weaponList[index];
			SetStatueInfo();
		}else {
			_sellGo.gameObject.SetActive(true);
			_lock.gameObject.SetActive(true);
			_playBtn.GetComponent<Collider>().enabled = false;
			render.material.mainTexture = btn_01;

			WeaponIcons[index].transform.Find("Lock").gameObject.SetActive(true);
			SetStatueInfo();
			SetSellInfo();
		}
	}

	private void SetStatueInfo() {
		// Each slider shows a stat as a fraction of its Global maximum, e.g. power 30 with
		// maxPower 100 gives 0.3; the float casts prevent integer division.
		_powerSlider.value = (float)_curWeapon.power / Global.maxPower;
		_rateSlider.value = _curWeapon.rate / Global.maxRate;
		_zoomSlider.value = (float)_curWeapon.zoom / Global.maxZoom;
		_clipSlider.value = (float)_curWeapon.clip / Global.maxClip;
		_weaponNameLbl.text = _curWeapon.name;
	}

	private void SetSellInfo() {
		sellCoins = _curWeapon.sellPrice;
		_sellCoinLbl.text = sellCoins.ToString();
	}

	public void OnForwardClick(GameObject go){
		WeaponIcons[index].transform.Find("Choose").gameObject.SetActive(false);
		// Forward passes -1, so the old model exits left and the new one enters from the right.
		index++;
		ReCenterWeapon(-1);
	}

	public void OnBackwardClick(GameObject go){
		WeaponIcons[index].transform.Find("Choose").gameObject.SetActive(false);
		index--;
		ReCenterWeapon(1);
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home)) {
			Application.LoadLevel(Global.startPage);
		}
		// frames loops from 0 to flowRate, ramping the material's _uvadd from 0 to 1; with
		// flowRate 60, frame 30 gives 0.5.
		if(frames > Global.flowRate) {
			frames = 0;
		}
		render.material.SetFloat("_uvadd",(float)frames/Global.flowRate);
		frames++;
	}

	int frames;

	//物品详情
	public void OnWeaponIconClick(GameObject go) {
		// Clicking the current icon does nothing. The direction is taken from oldIndex, the
		// centred model, so a higher index slides in from the right.
		if(int.Parse(go.name) == index) return;
		WeaponIcons[index].transform.Find("Choose").gameObject.SetActive(false);
		index = int.Parse(go.name);
		if(index > oldIndex) {
			ReCenterWeapon(-1);
		}else {
			ReCenterWeapon(1);
		}
	}

	private void ReCenterWeapon(int dirction) {
		// Plays the stats tween forward with no delay, and the hooked OnFinished reverses it while
		// SetWeaponOnShow updates the panel.
		_tween.delay = 0;
		_tween.SetOnFinished(de);
		_tween.PlayForward();
		SetWeaponOnShow(dirction);
	}
}
