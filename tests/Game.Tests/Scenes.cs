using System.Linq;
using Assets.Scripts.FPS;
using States;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// The few objects each scene's scripts look up, built as a scene would hold them (the host
    /// example's builders are internal to it, so the tests keep their own, smaller ones).
    /// </summary>
    public abstract partial class GameTest
    {
        // ---- menus ----
        protected static void RegisterMenus()
        {
            Engine.RegisterScene(Global.startPage, StartPage);
            Engine.RegisterScene(Global.gunShop, GunShopScene);
            Engine.RegisterScene(Global.selectLevel, SelectLevel);
            Engine.RegisterScene(Global.loading, LoadingScene);
            Engine.RegisterScene(Global.mainScene1, () => Go("Match"));
            Engine.AddResource(CommonUIManager.MessageBoxPath, MessageBoxPrefab());
        }

        /// <summary>Loads the scene and runs the frame that starts its scripts.</summary>
        protected static void Open(string scene)
        {
            Application.LoadLevel(scene);
            Engine.Frame();
            Engine.Frame();
        }

        protected static T Find<T>(string path) where T : Component
        {
            return GameObject.Find(path).GetComponent<T>();
        }

        protected static string Text(string path)
        {
            return Find<UILabel>(path).text;
        }

        /// <summary>The open message box window, or null.</summary>
        protected static CommonUIDetail Box()
        {
            return Object.FindObjectsOfType<CommonUIDetail>().FirstOrDefault();
        }

        static void StartPage()
        {
            Go("SDKInit").AddComponent<SDKInit>();
            GameObject ui = Go("StartUI");
            StartHunt hunt = ui.AddComponent<StartHunt>();
            hunt.weaponPath = "Data/Weapons";
            hunt.levelPath = "Data/Levels";
            hunt._coinsLbl = Add<UILabel>("Coins", ui);
            hunt._title = Add<UISprite>("Title", ui);
            hunt._options = Add<Options>("Options", ui);
            hunt._options.panel = Go("Options/Panel", ui);
            hunt._options.panel.SetActive(false);
            hunt.flow = Go("Flow", ui);
            hunt.flow.AddComponent<Renderer>();
            hunt.gift = Add<Collider>("Gift", ui);
        }

        static void GunShopScene()
        {
            GameObject shop = Go("GunShop");
            Add<UIWidget>("Window", shop);
            foreach (string p in new[] { "TopUI/Btn_Back", "TopUI/Btn_GetCoin", "Sell/Btn_Buy", "Btn_Forward", "Btn_Backward", "Lock", "ButtomUI/Btn_Play" })
                Add<UISprite>("Window/" + p, shop);
            Add<UILabel>("Window/Sell/Btn_Buy/Lbl_SellCoin", shop);
            Add<TweenPosition>("Window/Statue", shop).duration = 0.3f;
            foreach (string p in new[] { "Power", "Rate", "Zoom", "Clip" })
                Add<UISlider>("Window/Statue/" + p, shop);
            Add<UILabel>("Window/Statue/GunName/Lbl_Name", shop);
            GunShop g = shop.AddComponent<GunShop>();
            GameObject play = Go("Window/ButtomUI/Btn_Play", shop);
            play.AddComponent<Collider>();
            g.render = play.AddComponent<Renderer>();
            g.btn_01 = new Texture2D(1, 1) { name = "btn_01" };
            g.btn_02 = new Texture2D(1, 1) { name = "btn_02" };
            g._getCoinBtn = Find<UISprite>("GunShop/Window/TopUI/Btn_GetCoin");
            g._freeView = Go("Window/TopUI/Btn_FreeView", shop);
            g._totalCoinLbl = Add<UILabel>("Window/TopUI/Lbl_Coin", shop);
            g._center = Add<UICenterOnChild>("Window/Icons", shop);
            g.IconPanel = g._center.gameObject;
            g.weapons = new GameObject[6];
            g.WeaponIcons = new GameObject[6];
            GameObject guns = Go("Guns");
            for (int i = 0; i < 6; i++)
            {
                GameObject icon = Go("Window/Icons/" + i, shop);
                icon.transform.localPosition = new Vector3(i * 160, 0, 0);
                Go("Lock", icon);
                Go("Choose", icon).SetActive(false);
                UIEventListener.Get(icon).onClick = g.OnWeaponIconClick;
                g.WeaponIcons[i] = icon;
                g.weapons[i] = Go("Gun" + i, guns);
                g.weapons[i].AddComponent<WeaponItem>();
                Add<Rigidbody>("Model", g.weapons[i]);
            }
        }

        static void SelectLevel()
        {
            GameObject ui = Go("LevelUI");
            GameObject panel = Go("ChapterPanel", ui);
            Add<UILabel>("Chapter/ChapterIndexLbl", ui);
            var moves = new System.Collections.Generic.List<Move> { panel.AddComponent<PanelMove>() };
            LevelManager manager = Add<LevelManager>("LevelManager", ui);
            manager.levelGroup = new LevelItem[22];
            for (int i = 1; i <= 22; i++)
            {
                LevelItem item = Add<LevelItem>("Level" + i, panel);
                item.index = i;
                item._numLbl = Add<UILabel>("Num", item.gameObject);
                item._stars = new[] { Add<UISprite>("Star1", item.gameObject), Add<UISprite>("Star2", item.gameObject), Add<UISprite>("Star3", item.gameObject) };
                item._lock = Add<UISprite>("Lock", item.gameObject);
                item._collider = item.gameObject.AddComponent<Collider>();
                manager.levelGroup[i - 1] = item;
                moves.Add(item);
            }
            LevelSelect select = Add<LevelSelect>("LevelSelect", ui);
            foreach (Move move in moves)
                move.levelSelect = select;
            select.levelManager = manager;
            select._levelNameLbl = Add<UILabel>("Info/Name", ui);
            select._levelTitleLbl = Add<UILabel>("Info/Title", ui);
            select._levelContentLbl = Add<UILabel>("Info/Content", ui);
            select.EnemyIcon = Add<UISprite>("Info/EnemyIcon", ui);
            select._levelTargetLbl = Add<UILabel>("Info/EnemyIcon/Target", ui);
            select._levelRewardLbl = Add<UILabel>("Info/Reward", ui);
            select._totalCoinLbl = Add<UILabel>("Coin", ui);
            select._backBtn = Go("Back", ui);
            select._getCoinBtn = Go("GetCoin", ui);
            select._leftBtn = Go("Left", ui);
            select._rightBtn = Go("Right", ui);
            select._playBtn = Go("Play", ui);
            select.render = select._playBtn.AddComponent<Renderer>();
            select.Partical = Go("Partical", ui);
        }

        static void LoadingScene()
        {
            GameObject ui = Go("LoadingUI");
            Loading loading = ui.AddComponent<Loading>();
            loading.slider = Add<UISlider>("Slider", ui).transform;
            loading.percetage = Go("Percentage", ui).transform;
            loading.Messages = new[] { Add<UILabel>("Tip1", ui).gameObject, Add<UILabel>("Tip2", ui).gameObject, Add<UILabel>("Tip3", ui).gameObject };
        }

        static GameObject MessageBoxPrefab()
        {
            GameObject box = Engine.Prefab("MessageBox");
            CommonUIDetail d = box.AddComponent<CommonUIDetail>();
            box.AddComponent<UIWidget>();
            d._tween = box.AddComponent<TweenAlpha>();
            d._titleLbl = Add<UILabel>("Title", box);
            d._contentLbl = Add<UILabel>("Content", box);
            d.buttonGroups = new[] { Go("OnlyBuy", box), Go("OnlyReplay", box), Go("OnlyOK", box) };
            d.replay = Go("OnlyReplay/Replay", box);
            d.freeview = Go("OnlyReplay/FreeCoin", box);
            return box;
        }

        // ---- the match ----
        protected class Match
        {
            public GameManager game;
            public UIInit hud;
            public ShowFreeRevive revive;
            public OverPanelInit over;
            public ButtonCtrl ctrl;
            public OpticalSight sight;
            public Camera action;
            public AIContainer ai;
        }

        protected static SWAT_LevelData.LevelMission Mission(int time, int kills, int cars = 0, int score = 0)
        {
            return new SWAT_LevelData.LevelMission { LimitTime = time, KillEnemy = kills, ShootCar = cars, GetScore = score, PlayerPos = 1 };
        }

        /// <summary>A level's content: its dinosaurs (idle, going for the tower's foot) at the points given.</summary>
        protected static GameObject Content(string name, params Vector3[] dinosaurs)
        {
            GameObject level = Engine.Prefab(name);
            GameObject tower = Go("TowerFoot", level);
            tower.transform.position = new Vector3(0, 0, 2);
            for (int i = 0; i < dinosaurs.Length; i++)
                Dino(Go("Dinosaur" + (i + 1), level), dinosaurs[i], tower);
            return level;
        }

        protected static Dinosaur Dino(GameObject go, Vector3 at, GameObject final)
        {
            go.transform.position = at;
            go.AddComponent<Animation>();
            go.AddComponent<AudioSource>();
            go.AddComponent<Rigidbody>();
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<NavController>();
            DinosaurStatus status = go.AddComponent<DinosaurStatus>();
            status._walkSpeed = 2;
            status._runSpeed = 8;
            status._damage = 10;
            Dinosaur dino = go.AddComponent<Dinosaur>();
            dino._startState = "Idle";
            dino.finalObject = final;
            Go("Main/Root_M", go);
            Go("ArrowPos", go);
            return dino;
        }

        /// <summary>
        /// The match scene as Loading leaves it: the level chosen, its content under the Resources
        /// path of the mode, 20 level missions (Challenge and Survival carry theirs in the content).
        /// </summary>
        protected static Match StartMatch(Level level, GameManager.GameMode mode, SWAT_LevelData.LevelMission mission, GameObject content = null)
        {
            Global.CurLevel = level;
            Global.CurrentMode = mode;
            Global.CurWeapon = new Weapon { zoom = 8 };
            content = content ?? Engine.Prefab("Content");
            if (mode != GameManager.GameMode.Level)
                content.AddComponent<SWAT_LevelData>().Missions = new[] { mission };
            Engine.AddResource(mode == GameManager.GameMode.Level ? "Levels/Level " + level.index : mode + "/" + mode, content);
            Engine.AddResource(CommonUIManager.MessageBoxPath, MessageBoxPrefab());
            foreach (string scene in new[] { Global.startPage, Global.selectLevel, Global.loading })
                Engine.RegisterScene(scene, () => Go("Menu"));
            var m = new Match();
            Engine.Build(() =>
            {
                Go("SDKInit").AddComponent<SDKInit>();
                GameObject player = Go("Player");
                player.tag = "MainPlayer";
                GameObject fps = Go("FPSCamera", player);
                fps.tag = "FPSCamera";
                fps.AddComponent<Camera>();
                GameObject action = Go("ActionCamera");
                m.action = action.AddComponent<Camera>();
                m.action.enabled = false;
                action.AddComponent<AS_ActionCamera>();
                GameObject world = Go("World");
                m.ai = world.AddComponent<AIContainer>();
                world.AddComponent<AudioSource>();
                m.ai.bloodPrefab = Engine.Prefab("Blood");
                m.ai.safeAreas = new[] { Go("SafeArea", world) };
                m.ai.safeAreas[0].transform.position = new Vector3(-50, 0, 0);

                GameObject ui = Go("UI");
                GameObject hud = Go("Hud", ui);
                UIInit h = m.hud = hud.AddComponent<UIInit>();
                h.txt_Time = Add<UILabel>("Time/Lbl", hud);
                h.txt_Score = Add<UILabel>("Score", hud);
                h.EnemyTransform = Go("Rows/Enemy", hud).transform;
                h.EnemyIcon = Add<UISprite>("Rows/Enemy/Icon", hud);
                h.EnemyNumLabel = Add<UILabel>("Rows/Enemy/Num", hud);
                h.CarTransform = Go("Rows/Car", hud).transform;
                h.CarNumLabel = Add<UILabel>("Rows/Car/Num", hud);
                h.ScoreTransform = Go("Rows/Score", hud).transform;
                h.ScoreNumLabel = Add<UILabel>("Rows/Score/Num", hud);
                h.GoldNumLabel = Add<UILabel>("Gold", hud);
                h.HurtEffect = Go("HurtEffect", hud);
                h._enemycome = Add<UILabel>("EnemyCome", hud).gameObject;
                h._enemycome.SetActive(false);
                h.zoomSlider = Add<UISlider>("Zoom", hud);
                h.zoomLbl = Add<UILabel>("ZoomLbl", hud);
                Add<UISprite>("Life/LifeBar_Top", hud);

                ButtonCtrl ctrl = m.ctrl = Add<ButtonCtrl>("Ctrl", ui);
                ctrl.PauseButton = Go("Pause", hud);
                ctrl.PausePlane = Go("PausePanel", ui);
                GameObject over = ctrl.OverPlane = Go("OverPanel", ui);
                over.SetActive(false);
                OverPanelInit o = m.over = over.AddComponent<OverPanelInit>();
                o.winPart = Go("Win", over);
                o.losePart = Go("Lose", over);
                o.scoreLbl = Add<UILabel>("Score", over);
                o.starCtrl = Add<StarCtrl>("Stars", over);
                o.starCtrl.stars = new[] { Add<UISprite>("S1", o.starCtrl.gameObject), Add<UISprite>("S2", o.starCtrl.gameObject), Add<UISprite>("S3", o.starCtrl.gameObject) };

                GameObject rv = Go("Revive", ui);
                rv.SetActive(false);
                ShowFreeRevive r = m.revive = rv.AddComponent<ShowFreeRevive>();
                r._bg = Add<UISprite>("Bg", rv);
                r._timeout = Go("TimeOut", rv);
                r._dead = Go("Dead", rv);
                r._populacedead = Go("PersonDead", rv);
                r._btn_FreeView = Go("FreeView", rv);
                r._btn_Cancle = Go("Cancel", rv);
                r._btn_GoOn = Go("GoOn", rv);
                r._costLbl = Add<UILabel>("GoOn/Cost", rv);
                r._timeSlider = Add<UISlider>("TimeSlider", rv);

                GameObject tip = Go("Tip", ui);
                TipInit t = tip.AddComponent<TipInit>();
                t.EnemyIcon = Add<UISprite>("EnemyIcon", tip).transform;
                Add<UILabel>("EnemyIcon/Num", tip);
                t._levelNameLbl = Add<UILabel>("Name", tip);
                t._levelContentLbl = Add<UILabel>("Content", tip);
                t._levelDescribe = Add<UILabel>("Describe", tip);
                t._levelDescribe.gameObject.SetActive(false);

                Go("Crosshair", ui).AddComponent<Animator>();
                Add<UITexture>("GunZoom", ui);
                ChangeSprite scope = Add<ChangeSprite>("Scope", ui);
                scope.sprite = scope.gameObject.AddComponent<UISprite>();
                scope.spriteNames = new[] { "Scope1", "Scope2", "Scope3", "Scope4" };
                GameObject pad = Go("TouchPad", ui);
                pad.AddComponent<ETCTouchPad>();
                pad.AddComponent<ZoomSensitivity>().Sensitivitis = new Vector2(6, 4);
                m.sight = Add<OpticalSight>("Gun", fps);
                m.sight.ZoomFOVLists = new float[] { 60, 30, 15, 8 };
                m.sight.target = Go("Laser/Target", m.sight.gameObject);
                m.sight.point = Go("Laser/Point", m.sight.gameObject);
                m.sight.firePoint = Go("Laser/FirePoint", m.sight.gameObject).transform;

                GameObject gm = Go("GameManager");
                SWAT_LevelData data = gm.AddComponent<SWAT_LevelData>();
                data.Missions = Enumerable.Repeat(mission, 20).ToArray();
                GameManager g = m.game = gm.AddComponent<GameManager>();
                g.LevelDatas = data;
                g.StartPos = new[] { Go("StartPos", world).transform };
                g.StartPos[0].position = new Vector3(0, 12, 0);
                g.GamePlane = h;
                g.OverPlane = o;
                g.ctrl = ctrl;
                g.PausePanel = ctrl.PausePlane;
                g.ShowFreeRivive = rv;
                g.ActionCamera = action;
                g.FPSCamera = fps;
                g.Crosshair = GameObject.Find("Crosshair");
                g.HitHeroParticle = Add<ParticleSystem>("HitHero", fps);
            });
            Engine.Frame();
            return m;
        }
    }
}
