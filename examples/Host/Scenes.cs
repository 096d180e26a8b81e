/*
 * Builds every scene and Resources entry the game's scripts need as plain GameObject trees made in
 * code. Register binds each Global scene name to a build method and fills Resources with named
 * empty audio clips, the message box and one prefab per level. It has to run before MainScene is
 * built, because MainScene reads the level prefabs back through Resources.Load. The build methods
 * share a few helpers: Child makes or reuses a path of named objects, and Add, Label, Sprite,
 * Button, Hidden and At add components, text, active state and position to it. Scripts reach each
 * other through public fields set directly here, as an inspector would set them.
 */
using System;
using System.Collections;
using Assets.Scripts.FPS;
using States;
using UnityEngine;

/// <summary>
/// The scenes and Resources of the game in their plainest form: the objects, named children,
/// components and inspector values that the scripts look up, with blank placeholders for art.
/// </summary>
static class Scenes
{
	/// <summary>
	/// Built once, when the type's statics are initialized, and shared as personPrefab by the
	/// PersonSpawn of every level.
	/// </summary>
	static GameObject person = PersonPrefab();

	public static void Register()
	{
		// Each entry pairs a scene name with the method that builds its objects when that scene is
		// loaded.
		Engine.RegisterScene(Global.startPage, StartPage);
		Engine.RegisterScene(Global.gunShop, GunShopScene);
		Engine.RegisterScene(Global.selectLevel, SelectLevel);
		Engine.RegisterScene(Global.loading, LoadingScene);
		Engine.RegisterScene(Global.mainScene1, MainScene);
		// The clips are empty and carry only a name, so AudioManager's Resources.Load("Audio/" +
		// name) finds something under each name.
		foreach(string clip in new[] { "MainBgm", "GameBgm", "Hurt", "Sound_Death", "Dino_Attack", "Stegosaurus", "Warning" })
			Engine.AddResource("Audio/" + clip, new AudioClip { name = clip });
		Engine.AddResource(CommonUIManager.MessageBoxPath, MessageBoxPrefab());
		// Each level holds as many dinosaurs as its target in the level file.
		ArrayList levels = MiniJSON.jsonDecode((Resources.Load("Data/Levels") as TextAsset).text) as ArrayList;
		// levels[i - 1] is the i-th entry of the level file, so the file must hold at least 20
		// entries or the lookup throws. These prefabs are built with time 0, so none gets its own
		// SWAT_LevelData; MainScene supplies their missions instead.
		for(int i = 1; i <= 20; i++)
			Engine.AddResource("Levels/Level " + i, LevelPrefab("Level" + i, Convert.ToInt32(((Hashtable)levels[i - 1])["targetEnemy"]), 0));
		// A time above zero gives the challenge prefab its own mission: 3 dinosaurs within 120
		// seconds.
		Engine.AddResource("Challenge/Challenge", LevelPrefab("Challenge", 3, 120));
		// Survival has no time limit, but its name still earns it its own mission, with LimitTime
		// 0.
		Engine.AddResource("Survival/Survival", LevelPrefab("Survival", 3, 0));
	}

	// The object at path below parent (a path of names; no parent: a new root), made where missing.
	internal static GameObject Child(GameObject parent, string path)
	{
		// Each segment is searched only among the direct children of the object reached so far and
		// is created when absent. For example, "Options/Panel" after "Options" reuses Options and
		// adds Panel. With no parent, the first segment always becomes a new root, even if a root
		// of that name already exists.
		foreach(string name in path.Split('/')) {
			Transform t = parent == null ? null : parent.transform.Find(name);
			if(t == null) {
				t = new GameObject(name).transform;
				t.parent = parent == null ? null : parent.transform;
			}
			parent = t.gameObject;
		}
		return parent;
	}

	internal static T Add<T>(GameObject parent, string path) where T : Component
	{
		// A new component is added on each call, so calling this twice with the same path puts two
		// components on one object.
		return Child(parent, path).AddComponent<T>();
	}

	static GameObject At(GameObject go, float x, float y, float z)
	{
		// The position is local, so it is relative to the parent that Child chose.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static UILabel Label(GameObject parent, string path, string text)
	{
		UILabel label = Add<UILabel>(parent, path);
		label.text = text;
		return label;
	}

	// A sprite named after its object.
	static UISprite Sprite(GameObject parent, string path)
	{
		UISprite sprite = Add<UISprite>(parent, path);
		// A component's name is its GameObject's name, so the sprite takes the last path segment:
		// "Window/Btn_Forward" gives "Btn_Forward".
		sprite.spriteName = sprite.name;
		return sprite;
	}

	// A button that NGUI wires in the inspector to a script's public method.
	static GameObject Button(GameObject parent, string path, Action click)
	{
		GameObject go = Sprite(parent, path).gameObject;
		// The handler replaces any earlier onClick on this object and drops the clicked GameObject
		// argument NGUI passes.
		UIEventListener.Get(go).onClick = delegate { click(); };
		return go;
	}

	static GameObject Hidden(GameObject go)
	{
		// Deactivating also hides every descendant, so Host's Find refuses them and Snapshot
		// leaves them out until a script activates them.
		go.SetActive(false);
		return go;
	}

	static void StartPage()
	{
		new GameObject("SDKInit").AddComponent<SDKInit>();
		GameObject sniper = new GameObject("MainMenuSniper");
		sniper.AddComponent<Animation>();
		sniper.AddComponent<AudioSource>();
		sniper.AddComponent<Assets.Scripts.SWAT.MainMenuSniper>();
		GameObject ui = new GameObject("UIRoot");
		StartHunt hunt = ui.AddComponent<StartHunt>();
		hunt.weaponPath = "Data/Weapons";
		hunt.levelPath = "Data/Levels";
		hunt._coinsLbl = Label(ui, "Coins/Lbl_Coin", "");
		hunt._title = Sprite(ui, "Title");
		hunt._options = Add<Options>(ui, "Options");
		// The options panel starts hidden, together with the sound label made below it.
		hunt._options.panel = Hidden(Child(ui, "Options/Panel"));
		Label(ui, "Options/Panel/Lbl_Sound", "Sound");
		hunt.flow = Button(ui, "Btn_Start", hunt.OnStartClick);
		// The start button's object doubles as StartHunt's flow object, so it also gets a
		// Renderer.
		hunt.flow.AddComponent<Renderer>();
		Button(ui, "Btn_Option", hunt.OnOptionClick);
		Button(ui, "Btn_More", hunt.MoreGame);
		Button(ui, "Btn_GetCoin", hunt.GetCoin);
		// The gift field holds the button's Collider, not its GameObject.
		hunt.gift = Button(ui, "Btn_Gift", hunt.OnGiftClick).AddComponent<Collider>();
		Button(ui, "Btn_FreeCoin", hunt.FreeCoin);
	}

	static void GunShopScene()
	{
		GameObject ui = new GameObject("UIRoot");
		GameObject shop = Child(ui, "GunShop");
		// Window is made first, so the sprite paths below it reuse it rather than making a second
		// Window.
		Add<UIWidget>(shop, "Window");
		foreach(string path in new[] { "TopUI/Btn_Back", "Sell/Btn_Buy", "Btn_Forward", "Btn_Backward", "Lock" })
			Sprite(shop, "Window/" + path);
		Label(shop, "Window/Sell/Btn_Buy/Lbl_SellCoin", "");
		// The sliders are made under Statue, so they move with its TweenPosition.
		Add<TweenPosition>(shop, "Window/Statue").duration = 0.3f;
		foreach(string path in new[] { "Power", "Rate", "Zoom", "Clip" })
			Add<UISlider>(shop, "Window/Statue/" + path);
		Label(shop, "Window/Statue/GunName/Lbl_Name", "");
		GunShop gunShop = shop.AddComponent<GunShop>();
		GameObject play = Sprite(shop, "Window/ButtomUI/Btn_Play").gameObject;
		play.AddComponent<Collider>();
		gunShop.render = play.AddComponent<Renderer>();
		gunShop.btn_01 = new Texture2D(1, 1) { name = "btn_01" };
		gunShop.btn_02 = new Texture2D(1, 1) { name = "btn_02" };
		gunShop._getCoinBtn = Sprite(shop, "Window/TopUI/Btn_GetCoin");
		// Made through MessageButton, so a click on it calls GunShop's FreeCoin by name.
		gunShop._freeView = MessageButton(gunShop, "Window/TopUI/Btn_FreeView", "FreeCoin");
		gunShop._totalCoinLbl = Label(shop, "Window/TopUI/Lbl_Coin", "");
		gunShop._center = Add<UICenterOnChild>(shop, "Window/Icons");
		gunShop.IconPanel = gunShop._center.gameObject;
		gunShop.weapons = new GameObject[6];
		gunShop.WeaponIcons = new GameObject[6];
		GameObject guns = new GameObject("Guns");
		for(int i = 0; i < 6; i++) {
			// The icons are laid out 160 apart along x: icon 0 at 0, icon 5 at 800.
			GameObject icon = At(Sprite(shop, "Window/Icons/" + i).gameObject, i * 160, 0, 0);
			// The listener type matches, so the click goes straight to the shop's method with the
			// clicked icon.
			UIEventListener.Get(icon).onClick = gunShop.OnWeaponIconClick;
			Sprite(icon, "Lock");
			Hidden(Sprite(icon, "Choose").gameObject);
			gunShop.WeaponIcons[i] = icon;
			// The guns sit under a separate root, not under UIRoot; gun i pairs with icon i by
			// array index.
			gunShop.weapons[i] = Child(guns, "Gun" + i);
			gunShop.weapons[i].AddComponent<WeaponItem>();
			Add<Rigidbody>(gunShop.weapons[i], "Model");
		}
	}

	static void SelectLevel()
	{
		GameObject ui = new GameObject("UIRoot");
		GameObject panel = Child(ui, "ChapterPanel");
		Label(ui, "Chapter/ChapterIndexLbl", "");
		// Slot 0 holds the panel mover and slots 1 to 22 the level items, so every Move receives
		// the same LevelSelect below.
		Move[] moves = new Move[23];
		moves[0] = panel.AddComponent<PanelMove>();
		LevelManager manager = Add<LevelManager>(ui, "LevelManager");
		manager.levelGroup = new LevelItem[22];
		for(int i = 1; i <= 22; i++) {
			// Items 1 to 20 are named Level1 to Level20, item 21 is Challenge and item 22 is
			// Survival, matching the StarNum1 to StarNum22 keys Host lists.
			LevelItem item = Add<LevelItem>(panel, i <= 20 ? "Level" + i : i == 21 ? "Challenge" : "Survival");
			item.index = i;
			item._numLbl = Label(item.gameObject, "Num", "");
			item._stars = new[] { Sprite(item.gameObject, "Star1"), Sprite(item.gameObject, "Star2"), Sprite(item.gameObject, "Star3") };
			item._lock = Sprite(item.gameObject, "Lock");
			item._collider = item.gameObject.AddComponent<Collider>();
			moves[i] = manager.levelGroup[i - 1] = item;
		}
		// Made after the level items, so their Start has found their levels when its Start runs.
		LevelSelect select = Add<LevelSelect>(ui, "LevelSelect");
		foreach(Move move in moves)
			move.levelSelect = select;
		select.levelManager = manager;
		select._levelNameLbl = Label(ui, "Info/Lbl_Name", "");
		select._levelTitleLbl = Label(ui, "Info/Lbl_Title", "");
		select._levelContentLbl = Label(ui, "Info/Lbl_Content", "");
		select.EnemyIcon = Sprite(ui, "Info/EnemyIcon");
		select._levelTargetLbl = Label(ui, "Info/EnemyIcon/Lbl_Target", "");
		select._levelRewardLbl = Label(ui, "Info/Lbl_Reward", "");
		select._totalCoinLbl = Label(ui, "TopUI/Lbl_Coin", "");
		select._backBtn = Sprite(ui, "TopUI/Btn_Back").gameObject;
		select._getCoinBtn = Sprite(ui, "TopUI/Btn_GetCoin").gameObject;
		select._leftBtn = Sprite(ui, "Btn_Left").gameObject;
		select._rightBtn = Sprite(ui, "Btn_Right").gameObject;
		select._playBtn = Sprite(ui, "Btn_Play").gameObject;
		select.render = select._playBtn.AddComponent<Renderer>();
		select.Partical = Sprite(ui, "Partical").gameObject;
	}

	static void LoadingScene()
	{
		GameObject ui = new GameObject("UIRoot");
		Loading loading = Add<Loading>(ui, "Loading");
		loading.slider = Add<UISlider>(ui, "Loading/Slider").transform;
		// Percentage is a bare object; only its transform is handed over.
		loading.percetage = Child(ui, "Loading/Percentage").transform;
		loading.Messages = new[] {
			Label(ui, "Loading/Messages/Tip1", "Aim for the head: a head shot scores more.").gameObject,
			Label(ui, "Loading/Messages/Tip2", "Keep the people safe: a dead civilian ends the hunt.").gameObject,
			Label(ui, "Loading/Messages/Tip3", "").gameObject,
		};
	}

	internal static void MainScene()
	{
		GameObject player = new GameObject("Player");
		player.tag = "MainPlayer";
		GameObject fps = Child(player, "FPSCamera");
		fps.tag = "FPSCamera";
		fps.AddComponent<Camera>();
		GameObject action = new GameObject("ActionCamera");
		// The action camera starts disabled; GameManager receives its object below.
		action.AddComponent<Camera>().enabled = false;
		action.AddComponent<AS_ActionCamera>();

		GameObject world = new GameObject("World");
		AIContainer container = world.AddComponent<AIContainer>();
		world.AddComponent<AudioSource>();
		container.bloodPrefab = Engine.Prefab("Blood");
		// The two safe areas mirror each other at x -60 and 60, both 20 back on z.
		container.safeAreas = new[] { At(Child(world, "SafeArea1"), -60, 0, -20), At(Child(world, "SafeArea2"), 60, 0, -20) };

		GameObject ui = new GameObject("UIRoot");
		GameObject hud = Child(ui, "GamePanel");
		UIInit init = hud.AddComponent<UIInit>();
		init.txt_Time = Label(hud, "Time/Lbl_Time", "");
		init.txt_Score = Label(hud, "Score/Lbl_Score", "");
		init.EnemyTransform = Child(hud, "Targets/Enemy").transform;
		init.EnemyIcon = Sprite(hud, "Targets/Enemy/Icon");
		init.EnemyNumLabel = Label(hud, "Targets/Enemy/Num", "");
		init.CarTransform = Child(hud, "Targets/Car").transform;
		init.CarNumLabel = Label(hud, "Targets/Car/Num", "");
		init.ScoreTransform = Child(hud, "Targets/Score").transform;
		init.ScoreNumLabel = Label(hud, "Targets/Score/Num", "");
		init.GoldNumLabel = Label(hud, "Gold/Num", "");
		init.HurtEffect = Sprite(hud, "HurtEffect").gameObject;
		init._enemycome = Hidden(Label(hud, "EnemyCome", "").gameObject);
		init.zoomSlider = Add<UISlider>(hud, "Zoom/Slider");
		// NGUI calls UIInit's SetValue by name whenever the zoom slider's value changes.
		init.zoomSlider.onChange.Add(new EventDelegate(init, "SetValue"));
		init.zoomLbl = Label(hud, "Zoom/Lbl_Zoom", "1x");
		Sprite(hud, "Life/LifeBar_Top");

		ButtonCtrl ctrl = Add<ButtonCtrl>(ui, "ButtonCtrl");
		ctrl.PauseButton = Button(hud, "Btn_Pause", ctrl.OnPauseClick);
		ctrl.PausePlane = Child(ui, "PausePanel");
		Label(ctrl.PausePlane, "Lbl_Title", "Paused");
		Button(ctrl.PausePlane, "Btn_Continue", ctrl.OnContinueClick);
		Button(ctrl.PausePlane, "Btn_Home", ctrl.OnHomeClick);
		Button(ctrl.PausePlane, "Btn_Restart", ctrl.OnRestartClick);
		Button(ctrl.PausePlane, "Btn_GetCoin", ctrl.GetCoinClick);

		GameObject over = Hidden(Child(ui, "OverPanel"));
		ctrl.OverPlane = over;
		OverPanelInit overInit = over.AddComponent<OverPanelInit>();
		overInit.winPart = Label(over, "Win", "Mission complete").gameObject;
		overInit.losePart = Label(over, "Lose", "Mission failed").gameObject;
		overInit.scoreLbl = Label(over, "Lbl_Score", "");
		overInit.starCtrl = Add<StarCtrl>(over, "Stars");
		overInit.starCtrl.stars = new[] { Sprite(over, "Stars/Star1"), Sprite(over, "Stars/Star2"), Sprite(over, "Stars/Star3") };
		Button(over, "Btn_Home", ctrl.OnHomeClick);
		Button(over, "Btn_Restart", ctrl.OnRestartClick);
		Button(over, "Btn_Next", ctrl.OnNextClick);
		Button(over, "Btn_GetCoin", ctrl.GetCoinClick);

		GameObject revive = Hidden(Child(ui, "ShowFreeRevive"));
		ShowFreeRevive showRevive = revive.AddComponent<ShowFreeRevive>();
		showRevive._bg = Sprite(revive, "Bg");
		showRevive._timeout = Label(revive, "Lbl_TimeOut", "Time is up!").gameObject;
		showRevive._dead = Label(revive, "Lbl_Dead", "You are dead!").gameObject;
		showRevive._populacedead = Label(revive, "Lbl_PersonDead", "A civilian was killed!").gameObject;
		showRevive._btn_FreeView = Sprite(revive, "Btn_FreeView").gameObject;
		showRevive._btn_Cancle = Sprite(revive, "Btn_Cancel").gameObject;
		showRevive._btn_GoOn = Sprite(revive, "Btn_GoOn").gameObject;
		showRevive._costLbl = Label(revive, "Btn_GoOn/Lbl_Cost", "");
		showRevive._timeSlider = Add<UISlider>(revive, "TimeSlider");
		showRevive.SharePanel = Child(revive, "SharePanel");

		GameObject tip = Child(ui, "TipPanel");
		TipInit tipInit = tip.AddComponent<TipInit>();
		tipInit.EnemyIcon = Sprite(tip, "Target/EnemyIcon").transform;
		Label(tip, "Target/EnemyIcon/Num", "");
		tipInit._levelNameLbl = Label(tip, "Lbl_Name", "");
		tipInit._levelContentLbl = Label(tip, "Lbl_Content", "");
		// Hidden returns the GameObject, so the label is fetched back from it.
		tipInit._levelDescribe = Hidden(Label(tip, "Lbl_Describe", "").gameObject).GetComponent<UILabel>();

		GameObject crosshair = Sprite(ui, "Crosshair").gameObject;
		crosshair.AddComponent<Animator>();
		// Active until the sight, which finds it by name in Awake, is equipped and hides it.
		GameObject gunZoom = Add<UITexture>(ui, "GunZoom").gameObject;
		UISprite scope = Sprite(ui, "Scope");
		ChangeSprite change = scope.gameObject.AddComponent<ChangeSprite>();
		change.sprite = scope;
		// Four sprite names, which is also the number of FOV steps given to the sight below;
		// SetImageSprite indexes these names from 0.
		change.spriteNames = new[] { "Scope1", "Scope2", "Scope3", "Scope4" };
		GameObject pad = Child(ui, "TouchPad");
		pad.AddComponent<ETCTouchPad>();
		pad.AddComponent<ZoomSensitivity>().Sensitivitis = new Vector2(6, 4);
		GameObject gun = Child(fps, "Gun");
		OpticalSight sight = gun.AddComponent<OpticalSight>();
		sight.ZoomFOVLists = new float[] { 60, 30, 15, 8 };
		sight.CrosshairZoomImage = new Texture2D(1, 1) { name = "GunZoom" };
		// The laser parts start hidden.
		sight.target = Hidden(Sprite(gun, "Laser/Target").gameObject);
		sight.point = Hidden(Sprite(gun, "Laser/Point").gameObject);
		sight.firePoint = Hidden(Sprite(gun, "Laser/FirePoint").gameObject).transform;
		// GunKit's Start activates the sight once the scene is running.
		gun.AddComponent<GunKit>().sight = sight;
		Button(hud, "Btn_Zoom", sight.Zoom);
		Button(hud, "Btn_Infrared", sight.InfraredTarget);

		GameObject manager = new GameObject("GameManager");
		SWAT_LevelData data = manager.AddComponent<SWAT_LevelData>();
		data.Missions = new SWAT_LevelData.LevelMission[20];
		for(int i = 0; i < 20; i++)
			data.Missions[i] = Mission(90, Resources.Load("Levels/Level " + (i + 1)) as GameObject);
		GameManager game = manager.AddComponent<GameManager>();
		game.LevelDatas = data;
		// Only one start position exists, 12 up, which is the position a mission's PlayerPos of 1
		// refers to.
		game.StartPos = new[] { At(Child(world, "StartPos1"), 0, 12, 0).transform };
		game.GamePlane = init;
		game.OverPlane = overInit;
		game.ctrl = ctrl;
		game.PausePanel = ctrl.PausePlane;
		game.ShowFreeRivive = revive;
		game.ActionCamera = action;
		game.FPSCamera = fps;
		game.Crosshair = crosshair;
		game.GunZoom = gunZoom;
		game.HitHeroParticle = Add<ParticleSystem>(fps, "HitHeroParticle");
	}

	// A mission the level can meet: kill all its dinosaurs within the time, from the first start position.
	static SWAT_LevelData.LevelMission Mission(int time, GameObject level)
	{
		SWAT_LevelData.LevelMission mission = new SWAT_LevelData.LevelMission();
		mission.LimitTime = time;
		// The kill target is counted from the built prefab rather than read from the level file,
		// so it matches however many dinosaurs LevelPrefab placed.
		mission.KillEnemy = level.GetComponentsInChildren<Dinosaur>().Length;
		mission.PlayerPos = 1;
		return mission;
	}

	// A level: its dinosaurs idle 40 m out, the tower's foot they go for, and a civilian spawner.
	internal static GameObject LevelPrefab(string name, int dinosaurs, int time)
	{
		GameObject level = Engine.Prefab(name);
		GameObject tower = At(Child(level, "TowerFoot"), 0, 0, 2);
		for(int i = 0; i < dinosaurs; i++) {
			// The x offset centers the row on 0 with 8 between neighbours: three dinosaurs stand
			// at -8, 0 and 8, one stands at 0, and zero dinosaurs skip the loop.
			GameObject go = At(Child(level, "Dinosaur" + (i + 1)), i * 8 - 4 * (dinosaurs - 1), 0, 40);
			go.AddComponent<Animation>();
			go.AddComponent<AudioSource>();
			go.AddComponent<Rigidbody>();
			go.AddComponent<Collider>().radius = 1.5f;
			go.AddComponent<NavMeshAgent>();
			go.AddComponent<NavController>();
			DinosaurStatus status = go.AddComponent<DinosaurStatus>();
			status._walkSpeed = 2;
			status._runSpeed = 8;
			status._damage = 10;
			status._attackRange = 8;
			Dinosaur dinosaur = go.AddComponent<Dinosaur>();
			dinosaur._startState = "Idle";
			// Every dinosaur in a level shares the same TowerFoot, placed 2 in front of the
			// origin, as its final object.
			dinosaur.finalObject = tower;
			// Empty children that the scripts look up by these names.
			Child(go, "Main/Root_M");
			Child(go, "ArrowPos");
		}
		PersonSpawn spawn = Add<PersonSpawn>(level, "PersonSpawn");
		spawn.startState = "Idle";
		spawn.personPrefab = person;
		// The point's position is local to PersonSpawn, which itself sits at the level's origin.
		spawn.spawnPoint = At(Child(level, "PersonSpawn/Point"), 10, 0, -15);
		spawn._courage = 50;
		// Only the challenge (time above zero) and the survival level get their own mission data;
		// numbered levels get theirs from MainScene.
		if(time > 0 || name == "Survival") {
			SWAT_LevelData data = level.AddComponent<SWAT_LevelData>();
			data.Missions = new[] { Mission(time, level) };
		}
		return level;
	}

	internal static GameObject PersonPrefab()
	{
		GameObject go = Engine.Prefab("Person");
		go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		go.AddComponent<Collider>();
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<NavController>();
		PersonStatus status = go.AddComponent<PersonStatus>();
		status.hp = 50;
		status._walkSpeed = 1.5f;
		status._runSpeed = 5;
		Child(go, "Main/Root_M");
		return go;
	}

	// The window CommonUIManager instantiates; its buttons reach the clone's CommonUIDetail.
	static GameObject MessageBoxPrefab()
	{
		GameObject box = Engine.Prefab("MessageBox");
		Sprite(box, "Bg");
		CommonUIDetail detail = box.AddComponent<CommonUIDetail>();
		box.AddComponent<UIWidget>();
		detail._tween = box.AddComponent<TweenAlpha>();
		detail._titleLbl = Label(box, "Lbl_Title", "");
		detail._contentLbl = Label(box, "Lbl_Content", "");
		// CommonUIManager shows group i only when i equals (int)style, so the order of this array
		// decides which group each style shows.
		detail.buttonGroups = new[] { Child(box, "OnlyBuy"), Child(box, "OnlyReplay"), Child(box, "OnlyOK") };
		MessageButton(detail, "OnlyBuy/Btn_Buy", "OnBuyClick");
		// The cancel buttons of both groups call the same OnCancleClick.
		MessageButton(detail, "OnlyBuy/Btn_Cancel", "OnCancleClick");
		detail.replay = MessageButton(detail, "OnlyReplay/Btn_Replay", "OnReplayClick");
		detail.freeview = MessageButton(detail, "OnlyReplay/Btn_FreeCoin", "OnFreeCoinClick");
		MessageButton(detail, "OnlyReplay/Btn_Cancel", "OnCancleClick");
		MessageButton(detail, "OnlyOK/Btn_OK", "OnOKClick");
		return box;
	}

	// A button below the target script wired in the inspector to one of its methods, private ones too.
	static GameObject MessageButton(MonoBehaviour target, string path, string method)
	{
		// Add makes the object at path under the target; Sprite then finds that same object and
		// adds a UISprite to it, so the ButtonMessage and the sprite share one GameObject. A click
		// sends OnClick to it, and ButtonMessage passes the method name on to the target's
		// GameObject.
		ButtonMessage button = Add<ButtonMessage>(target.gameObject, path);
		button.target = target;
		button.method = method;
		return Sprite(target.gameObject, path).gameObject;
	}
}
