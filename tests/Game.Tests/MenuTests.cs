/*
 * Drives the menu scenes end to end through the test engine. Each test opens scenes with Open,
 * seeds PlayerPrefs, clicks UI objects by hierarchy path and advances frames, then checks labels,
 * saved prefs, the current scene and the engine's error list. The GameTest helpers Open, Find,
 * Text, Box and AssertNear do the lookups. Box returns the open message-box detail or null, so a
 * null Box means the box has closed. Prefs that a scene reads are set before that scene is opened.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Start page, gun shop, level select, loading, message box, ads; Data's rules.</summary>
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Sends the same OnClick message the UI would send, then runs one frame so the handler's
        /// follow-up work, such as a scene change or a label refresh, is in place before the caller
        /// asserts.
        /// </summary>
        static void Click(string path)
        {
            // GameObject.Find returns null for a missing path, so a wrong path fails the test here
            // with a null reference rather than passing silently.
            GameObject.Find(path).SendMessage("OnClick");
            Engine.Frame();
        }

        // ---- start page ----
        [Fact]
        public void ANewPlayersStartPageShowsNoCoinsTheGiftAdds200AndStartOpensTheGunShop()
        {
            Open(Global.startPage);
            Assert.Equal("0", Text("UIRoot/Coins/Lbl_Coin"));
            Assert.Equal(Global.titlename, Find<UISprite>("UIRoot/Title").spriteName);
            StartHunt hunt = Find<StartHunt>("UIRoot");
            // The gift takes a new player from 0 to 200 coins, and both the label and the saved
            // Coin pref must show it.
            hunt.OnGiftClick();
            Assert.Equal("200", Text("UIRoot/Coins/Lbl_Coin"));
            Assert.Equal(200, PlayerPrefs.GetInt("Coin"));
            hunt.OnStartClick();
            // The scene switch only shows after a frame, so the scene is checked after
            // Engine.Frame.
            Engine.Frame();
            Assert.Equal(Global.gunShop, Engine.CurrentScene);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void StartPageGetCoinReplaysToTheShopOptionTogglesMoreAndEscapeGoToTheSdk()
        {
            Open(Global.startPage);
            StartHunt hunt = Find<StartHunt>("UIRoot");
            // Each OnOptionClick flips the options panel, so two calls return it to hidden.
            hunt.OnOptionClick();
            Assert.True(hunt._options.panel.activeSelf);
            hunt.OnOptionClick();
            Assert.False(hunt._options.panel.activeSelf);
            hunt.MoreGame();
            Assert.Contains("RiseSdk: ShowMore()", Engine.Logs);
            // Escape on the start page quits rather than going back to another scene.
            Engine.PressKey(KeyCode.Escape);
            Engine.Frame();
            Assert.True(Engine.HasQuit);

            // GetCoin opens a message box whose replay button leads to the gun shop and closes the
            // box.
            hunt.GetCoin();
            Box().OnReplayClick();
            Engine.Frame();
            Assert.Equal(Global.gunShop, Engine.CurrentScene);
            Assert.Null(Box());
        }

        // ---- gun shop ----
        [Fact]
        public void TheGunShopPagesToALockedGunBuysItAndPlaySavesIt()
        {
            Open(Global.startPage);
            // Coins are seeded after the start page is open but before the shop opens, so the shop
            // reads 2500.
            PlayerPrefs.SetInt("Coin", 2500);
            Open(Global.gunShop);
            Assert.Equal("Hunter", Text("UIRoot/GunShop/Window/Statue/GunName/Lbl_Name"));
            Assert.False(GameObject.Find("UIRoot/GunShop/Window/Icons/0").transform.Find("Lock").gameObject.activeSelf);
            // One step forward from the first gun, Hunter, reaches Scout, a locked gun priced
            // 2000. Its power bar is 90 / maxPower, compared to three decimal places.
            Click("UIRoot/GunShop/Window/Btn_Forward");
            Assert.Equal("Scout", Text("UIRoot/GunShop/Window/Statue/GunName/Lbl_Name"));
            Assert.Equal("2000", Text("UIRoot/GunShop/Window/Sell/Btn_Buy/Lbl_SellCoin"));
            Assert.Equal(90f / Global.maxPower, Find<UISlider>("UIRoot/GunShop/Window/Statue/Power").value, 3);
            // Play stays disabled while the shown gun is still locked.
            Assert.False(Find<Collider>("UIRoot/GunShop/Window/ButtomUI/Btn_Play").enabled);

            // The purchase takes 2500 - 2000 = 500 coins and updates the pref and the top label
            // together. It also removes the lock overlay and enables Play.
            Click("UIRoot/GunShop/Window/Sell/Btn_Buy");
            Assert.Equal(500, PlayerPrefs.GetInt("Coin"));
            Assert.Equal("500", Text("UIRoot/GunShop/Window/TopUI/Lbl_Coin"));
            Assert.Equal(3, PlayerPrefs.GetInt("Weapon"));
            Assert.Null(GameObject.Find("UIRoot/GunShop/Window/Lock"));
            Assert.True(Find<Collider>("UIRoot/GunShop/Window/ButtomUI/Btn_Play").enabled);

            Click("UIRoot/GunShop/Window/ButtomUI/Btn_Play");
            // SelectGun saves the shown gun's position in the list, 1 for Scout, and Play moves on
            // to level select.
            Assert.Equal(1, PlayerPrefs.GetInt("SelectGun"));
            Assert.Equal(Global.selectLevel, Engine.CurrentScene);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TooFewCoinsOpenTheMessageBoxAndAFreeCoinAdMakesTheGunAffordable()
        {
            Open(Global.startPage);
            // 1900 is 100 short of Scout's 2000, so the buy click opens the coin tip box instead
            // and leaves the coins unchanged.
            PlayerPrefs.SetInt("Coin", 1900);
            Open(Global.gunShop);
            Click("UIRoot/GunShop/Window/Btn_Forward");
            Click("UIRoot/GunShop/Window/Sell/Btn_Buy");
            Assert.Equal(Global.GetCoinTip, Box()._contentLbl.text);
            Assert.Equal(1900, PlayerPrefs.GetInt("Coin"));
            // The free-coin button adds 200 (1900 → 2100). The second buy then succeeds and leaves
            // 100.
            Box().OnFreeCoinClick();
            Engine.Frame();
            Assert.Equal("2100", Text("UIRoot/GunShop/Window/TopUI/Lbl_Coin"));
            Click("UIRoot/GunShop/Window/Sell/Btn_Buy");
            Assert.Equal(100, PlayerPrefs.GetInt("Coin"));
            Assert.Equal(3, PlayerPrefs.GetInt("Weapon"));
        }

        [Fact]
        public void GunShopIconsPageBothWaysDragSpinsAndBackOrEscapeGoHome()
        {
            Open(Global.startPage);
            Open(Global.gunShop);
            // Clicking an icon jumps straight to that gun and marks its Choose child. Backward
            // from icon 3 reaches Ranger.
            Click("UIRoot/GunShop/Window/Icons/3");
            Assert.Equal("Marksman", Text("UIRoot/GunShop/Window/Statue/GunName/Lbl_Name"));
            Assert.True(GameObject.Find("UIRoot/GunShop/Window/Icons/3").transform.Find("Choose").gameObject.activeSelf);
            Click("UIRoot/GunShop/Window/Btn_Backward");
            Assert.Equal("Ranger", Text("UIRoot/GunShop/Window/Statue/GunName/Lbl_Name"));
            Engine.Run(1);
            // After a second the shown gun, Gun2, has slid to x = 0.
            AssertNear(0, GameObject.Find("Guns/Gun2").transform.position.x);

            GameObject gun = GameObject.Find("Guns/Gun2");
            // A 10-unit horizontal drag sets the model's angular velocity y to -20, which is -2
            // per unit of drag.
            gun.SendMessage("OnDragStart");
            gun.SendMessage("OnDrag", new Vector2(10, 0));
            Assert.Equal(-20f, gun.transform.Find("Model").GetComponent<Rigidbody>().angularVelocity.y);
            gun.SendMessage("OnDragEnd");

            // Both the Back button and Escape return the gun shop to the start page.
            Click("UIRoot/GunShop/Window/TopUI/Btn_Back");
            Assert.Equal(Global.startPage, Engine.CurrentScene);
            Open(Global.gunShop);
            Engine.PressKey(KeyCode.Escape);
            Engine.Frame();
            Assert.Equal(Global.startPage, Engine.CurrentScene);
        }

        // ---- level select ----
        [Fact]
        public void LevelSelectDrawsLevelsByStateAndAClickShowsTheLevelThenPlayLoads()
        {
            Open(Global.startPage);
            Open(Global.selectLevel);
            // For a fresh player level 1 uses the open sprite Level_01 and level 2 the locked
            // sprite Level_02. The info panel starts on level 1.
            Assert.Equal("Level_01", Find<UISprite>("UIRoot/ChapterPanel/Level1/Lock").spriteName);
            Assert.Equal("Level_02", Find<UISprite>("UIRoot/ChapterPanel/Level2/Lock").spriteName);
            Assert.Equal("Level 1", Text("UIRoot/Info/Lbl_Name"));
            Assert.Equal("350", Text("UIRoot/Info/Lbl_Reward"));
            Assert.Equal("X 1", Text("UIRoot/Info/EnemyIcon/Lbl_Target"));
            Assert.Equal("Chapter One", Text("UIRoot/Chapter/ChapterIndexLbl"));
            Assert.Equal(1, Global.CurLevel.index);

            // Clicking a locked level shows the chapter-locked tip. OK closes it, and Play then
            // loads the loading scene in Level mode.
            Click("UIRoot/ChapterPanel/Level2");
            Assert.Equal(Global.ChapterLockedTip, Box()._contentLbl.text);
            Box().OnOKClick();
            Click("UIRoot/Btn_Play");
            Assert.Equal(Global.loading, Engine.CurrentScene);
            Assert.Equal(GameManager.GameMode.Level, Global.CurrentMode);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LevelSelectLightsEverySavedStar()
        {
            // The Level pref has bit 1 set. Level 1 keeps three stars and level 2 keeps one. Lit
            // stars use Star_02 and unlit ones use Star_01.
            PlayerPrefs.SetInt("Level", 1 << 1);
            PlayerPrefs.SetInt("StarNum1", 3);
            PlayerPrefs.SetInt("StarNum2", 1);
            PlayerPrefs.SetInt("MaxLevel", 2);
            Open(Global.startPage);
            Open(Global.selectLevel);
            foreach (string star in new[] { "Star1", "Star2", "Star3" })
                Assert.Equal("Star_02", Find<UISprite>("UIRoot/ChapterPanel/Level1/" + star).spriteName);
            Assert.Equal("Star_02", Find<UISprite>("UIRoot/ChapterPanel/Level2/Star1").spriteName);
            Assert.Equal("Star_01", Find<UISprite>("UIRoot/ChapterPanel/Level2/Star2").spriteName);
        }

        /// <summary>
        /// Challenge (index 21) opens only when MaxLevel is above 10, and Survival (index 22) only
        /// when it is above 15. A closed one shows a message box on click and leaves the info panel
        /// on Level 1.
        /// </summary>
        [Theory]
        [InlineData("Challenge", 21, 10, false)]
        [InlineData("Challenge", 21, 11, true)]
        [InlineData("Survival", 22, 15, false)]
        [InlineData("Survival", 22, 16, true)]
        public void ChallengeAndSurvivalOpenOnlyWhereTheirButtonsAreDrawnOpen(string mode, int index, int maxLevel, bool open)
        {
            PlayerPrefs.SetInt("MaxLevel", maxLevel);
            Open(Global.startPage);
            Open(Global.selectLevel);
            Assert.Equal(index, Find<LevelItem>("UIRoot/ChapterPanel/" + mode).index);
            Assert.Equal(open ? "Level_01" : "Level_02", Find<UISprite>("UIRoot/ChapterPanel/" + mode + "/Lock").spriteName);
            Click("UIRoot/ChapterPanel/" + mode);
            Assert.Equal(open, Box() == null);
            Assert.Equal(open ? mode : "Level 1", Text("UIRoot/Info/Lbl_Name"));
        }

        [Fact]
        public void ChapterButtonsAndDragsMoveThroughTheChaptersWithinTheirRange()
        {
            Open(Global.startPage);
            Open(Global.selectLevel);
            // On the first chapter the left button is not present at all.
            Assert.False(GameObject.Find("UIRoot/Btn_Left") != null);
            Click("UIRoot/Btn_Right");
            Assert.Equal("Chapter Two", Text("UIRoot/Chapter/ChapterIndexLbl"));
            GameObject item = GameObject.Find("UIRoot/ChapterPanel/Level3");
            // A -30 drag on a level item moves one chapter further, like the right button.
            item.SendMessage("OnDragStart");
            item.SendMessage("OnDrag", new Vector2(-30, 0));
            item.SendMessage("OnDragEnd");
            Assert.Equal(3, Global.ChapterCurrentIndex);
            Click("UIRoot/Btn_Right");
            Assert.Equal(4, Global.ChapterCurrentIndex);
            // Chapter 4 is the last one, so its right button is removed.
            Assert.Null(GameObject.Find("UIRoot/Btn_Right"));
            Click("UIRoot/Btn_Left");
            Assert.Equal("Chapter Three", Text("UIRoot/Chapter/ChapterIndexLbl"));
            Engine.Run(2);
            // After the slide settles, the panel sits at -(index - 1) × ChapterOffset. Chapter
            // Three gives -2 × ChapterOffset, within 1 unit.
            AssertNear(-2 * Global.ChapterOffset, GameObject.Find("UIRoot/ChapterPanel").transform.localPosition.x, 1);

            // Back from level select goes to the gun shop, while Escape goes to the start page.
            Click("UIRoot/TopUI/Btn_Back");
            Assert.Equal(Global.gunShop, Engine.CurrentScene);
            Open(Global.selectLevel);
            Engine.PressKey(KeyCode.Escape);
            Engine.Frame();
            Assert.Equal(Global.startPage, Engine.CurrentScene);
        }

        [Fact]
        public void DataReadsLevelStatesAndStarsFromThePrefs()
        {
            // Bits 1 and 3 mark levels 1 and 3 Complete. Levels 2 and 4 are at most MaxLevel 4, so
            // they are UnLock, and level 5 is Lock. Indexes 21 and 22 are always Challenge and
            // Survival.
            PlayerPrefs.SetInt("Level", (1 << 1) | (1 << 3));
            PlayerPrefs.SetInt("MaxLevel", 4);
            PlayerPrefs.SetInt("StarNum3", 2);
            Open(Global.startPage);
            Assert.Equal(new[] { Level.State.Complete, Level.State.UnLock, Level.State.Complete, Level.State.UnLock, Level.State.Lock, Level.State.Challenge, Level.State.Survival },
                new[] { 1, 2, 3, 4, 5, 21, 22 }.Select(i => Data.levelMap[i].state));
            Assert.Equal(2, Data.levelMap[3].starNum);
            // A level with no StarNum pref reads 0 stars.
            Assert.Equal(0, Data.levelMap[1].starNum);
            Assert.Equal(6, Data.weaponList.Count);
        }

        // ---- loading ----
        [Fact]
        public void LoadingShowsOneTipFillsTheBarOver200FramesThenOpensTheMatch()
        {
            Open(Global.startPage);
            // Loading needs CurLevel set before the scene opens.
            Global.CurLevel = Data.levelMap[1];
            Open(Global.loading);
            GameObject[] tips = Find<Loading>("UIRoot/Loading").Messages;
            // Exactly one tip is active, and the tips keep their fixed texts.
            Assert.Single(tips, t => t.activeSelf);
            Assert.Equal(Global.message3, tips[2].GetComponent<UILabel>().text);
            for (int i = 0; i < 100; i++)
                Engine.Frame();
            // The bar gains about 1/200 per frame, so after 100 frames it is near 0.5 and the
            // scene has not changed yet.
            AssertNear(0.5f, Find<UISlider>("UIRoot/Loading/Slider").value, 0.02f);
            Assert.Equal(Global.loading, Engine.CurrentScene);
            for (int i = 0; i < 101; i++)
                Engine.Frame();
            // The match scene is open after 201 frames. One more frame runs so its first update
            // happens before errors are checked.
            Assert.Equal(Global.mainScene1, Engine.CurrentScene);
            Engine.Frame();
            Assert.Empty(Engine.Errors);
        }

        // ---- message box ----
        [Theory]
        [InlineData(MessageBox.Style.OnlyBuy, "OnBuyClick", MessageBox.Result.Buy)]
        [InlineData(MessageBox.Style.OnlyReplay, "OnReplayClick", MessageBox.Result.Replay)]
        [InlineData(MessageBox.Style.OnlyReplay, "OnCancleClick", MessageBox.Result.Close)]
        [InlineData(MessageBox.Style.OnlyOK, "OnOKClick", MessageBox.Result.OK)]
        [InlineData(MessageBox.Style.OnlyReplay, "OnFreeCoinClick", MessageBox.Result.FreeCoin)]
        public void TheMessageBoxShowsOneButtonGroupAndEachButtonClosesItWithItsResult(MessageBox.Style style, string button, MessageBox.Result result)
        {
            // The int value of the style picks the one button group, out of three, that is active.
            Open(Global.startPage);
            var manager = (CommonUIManager)Singleton.getInstance("CommonUIManager");
            var results = new System.Collections.Generic.List<MessageBox.Result>();
            manager.ShowMessageBox("Title", "Text", style, r => results.Add(r));
            Engine.Frame();
            CommonUIDetail box = Box();
            Assert.Equal("Title", box._titleLbl.text);
            Assert.Equal("Text", box._contentLbl.text);
            for (int i = 0; i < 3; i++)
                Assert.Equal(i == (int)style, box.buttonGroups[i].activeSelf);
            // Every button closes the box after a frame and reports its result to the callback
            // exactly once. Cancel reports Close.
            box.gameObject.SendMessage(button);
            Engine.Frame();
            Assert.Equal(new[] { result }, results);
            Assert.Null(Box());
        }

        [Fact]
        public void ReMoveMessageBoxClosesTheOpenWindows()
        {
            Open(Global.startPage);
            Find<StartHunt>("UIRoot").GetCoin();
            Engine.Frame();
            Assert.NotNull(Box());
            // The box opened by GetCoin places the replay button at local x = -80.
            AssertNear(-80, Box().replay.transform.localPosition.x);
            ((CommonUIManager)Singleton.getInstance("CommonUIManager")).ReMoveMessageBox();
            Engine.Frame();
            Assert.Null(Box());
        }

        // ---- ads ----
        [Fact]
        public void ARewardSlotsCallbackRunsOncePerPrepareAndOnlyForItsSlot()
        {
            Open(Global.startPage);
            int two = 0, three = 0;
            // Each PrepareFreeView arms one callback for its slot only. A show runs and uses up
            // that slot's callback, so the second show calls nothing until the slot is prepared
            // again.
            SDKInit.Instance.PrepareFreeView(2, () => two++);
            SDKInit.Instance.PrepareFreeView(3, () => three++);
            SDKInit.Instance.ShowFreeViewAd(2);
            Assert.Equal(1, two);
            Assert.Equal(0, three);
            SDKInit.Instance.ShowFreeViewAd(2);
            Assert.Equal(1, two);
            SDKInit.Instance.PrepareFreeView(2, () => two++);
            SDKInit.Instance.ShowFreeViewAd(2);
            Assert.Equal(2, two);
        }

        [Fact]
        public void FreeViewButtonsFollowHasFreeAndAdsAreAskedForAtTheirPlaces()
        {
            Open(Global.startPage);
            // The start page asks for the banner and the gun shop closes it.
            Assert.Contains("RiseSdk: ShowBanner(default, 4)", Engine.Logs);
            // hasFree is read when the gun shop opens, so it is set before each Open. false hides
            // the free-view button and true shows it.
            SDKInit.Instance.hasFree = false;
            Open(Global.gunShop);
            Assert.False(GameObject.Find("UIRoot/GunShop/Window/TopUI/Btn_FreeView") != null);
            Assert.Contains("RiseSdk: CloseBanner()", Engine.Logs);
            SDKInit.Instance.hasFree = true;
            Open(Global.gunShop);
            Assert.NotNull(GameObject.Find("UIRoot/GunShop/Window/TopUI/Btn_FreeView"));
        }
    }
}
