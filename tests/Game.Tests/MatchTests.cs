/*
 * End-to-end tests of one match. Each test builds a level with Lvl, starts it with the base
 * StartMatch, then drives it with Engine.Frame, Engine.Run, key presses and SendMessage taps, and
 * checks HUD labels, PlayerPrefs, Global flags, Data.levelMap and Time.timeScale. Lvl replaces
 * Data.levelMap, so it must run before StartMatch, which reads Global.CurLevel. Win is shared by
 * the win tests: it kills every enemy and waits out the delay before the end panel.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Mode = GameManager.GameMode;

namespace Game.Tests
{
    /// <summary>The match, from its start to the win, with the clock, hurt, revive, pause and scope.</summary>
    public class MatchTests : GameTest
    {
        /// <summary>
        /// Builds the current level with a 2-enemy target, a pass reward of 100 and a first-pass
        /// reward of 300, and makes it and a bare next level the whole level map. For example,
        /// Lvl(2) leaves keys 2 and 3, so win tests can read the next level's state afterwards.
        /// </summary>
        static Level Lvl(int index, Level.State state = Level.State.UnLock, int stars = 0)
        {
            var level = new Level { index = index, title = "T" + index, content = "C" + index, targetEnemy = 2, PassageReward = 100, FirstPassageReward = 300, state = state, starNum = stars };
            // The next level is left with default fields so that any unlock seen on it must come
            // from the match.
            Data.levelMap = new Dictionary<int, Level> { { index, level }, { index + 1, new Level { index = index + 1 } } };
            return level;
        }

        /// <summary>
        /// The clock label reads "mm : ss", so 90 seconds shows as "01 : 30".
        /// </summary>
        static string Time(Match m)
        {
            return m.hud.txt_Time.text;
        }

        /// <summary>
        /// SendMessage calls the button's OnClick handler by name. The extra frame lets work the
        /// handler starts in Update or a coroutine finish before the test asserts.
        /// </summary>
        static void Tap(GameObject button)
        {
            button.SendMessage("OnClick");
            Engine.Frame();
        }

        // ---- match start ----
        [Fact]
        public void ALevelMatchLoadsItsContentClockStartPositionLifeAndOnlyTheRowsItsMissionAsks()
        {
            // Coins are stored before the match so the HUD's gold label must read 42 from
            // PlayerPrefs at start.
            PlayerPrefs.SetInt("Coin", 42);
            // A 90-second mission with 2 kills and no car or score goal, so only the enemy row
            // should show.
            Match m = StartMatch(Lvl(2), Mode.Level, Mission(90, 2, 0, 0), Content("Level2"));
            Assert.NotNull(GameObject.Find("Level2(Clone)"));
            Assert.Equal("01 : 30", Time(m));
            AssertNear(new Vector3(0, 12, 0), m.game.player.transform.position);
            Assert.Equal(1f, m.hud.transform.Find("Life/LifeBar_Top").GetComponent<UISprite>().fillAmount);
            // In Level mode the count reads kills over the target; Challenge and Survival show the
            // bare count (see the next test).
            Assert.Equal("0/2", m.hud.EnemyNumLabel.text);
            Assert.True(m.hud.EnemyTransform.gameObject.activeSelf);
            Assert.False(m.hud.CarTransform.gameObject.activeSelf);
            Assert.False(m.hud.ScoreTransform.gameObject.activeSelf);
            Assert.Equal("42", m.hud.GoldNumLabel.text);
            // The name label is built from "Level " and the index, not from the title "T2".
            Assert.Equal("Level 2", Text("UIRoot/TipPanel/Lbl_Name"));
            Assert.Equal("C2", Text("UIRoot/TipPanel/Lbl_Content"));
            // Both the level's targetEnemy and the mission's kill count are 2 here, so this check
            // does not tell the two apart.
            Assert.Equal("X 2", Text("UIRoot/TipPanel/Target/EnemyIcon/Num"));
            Assert.False(m.hud.HurtEffect.activeSelf);
            // Any error logged while the scene starts fails the test.
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The content is named after the mode so StartMatch attaches this mission to that
        /// content's SWAT_LevelData.
        /// </summary>
        [Theory]
        [InlineData(Mode.Challenge, "02 : 00", true, "As far as possible to kill more dinosaurs!")]
        [InlineData(Mode.Survival, "00 : 01", false, "As far as possible to live!")]
        public void ChallengeAndSurvivalTakeTheirMissionFromTheContentAndShowEveryRow(Mode mode, string clock, bool clockShown, string describe)
        {
            Match m = StartMatch(Lvl(mode == Mode.Challenge ? 21 : 22), mode, Mission(120, 3, 0, 50), Content(mode.ToString()));
            // Challenge shows the mission's 120 seconds as "02 : 00". Survival already reads one
            // second right after start and counts up from there.
            Assert.Equal(clock, Time(m));
            // The clock's parent row is hidden in Survival, though its text still updates.
            Assert.Equal(clockShown, m.hud.txt_Time.transform.parent.gameObject.activeSelf);
            Assert.Equal("0", m.hud.EnemyNumLabel.text);
            Assert.True(m.hud.CarTransform.gameObject.activeSelf);
            // Both modes show the car row at a local y of -140.
            AssertNear(new Vector3(0, -140, 0), m.hud.CarTransform.localPosition);
            Assert.Equal(describe, Text("UIRoot/TipPanel/Lbl_Describe"));
        }

        // ---- clock ----
        [Fact]
        public void TheClockCountsDownAndAtZeroOpensTheRevivePrompt()
        {
            // A 3-second clock, so the prompt can be reached within the test.
            Match m = StartMatch(Lvl(1), Mode.Level, Mission(3, 1));
            // After 2.1 s two ticks have passed, so 3 - 2 = 1 shows as "00 : 01" and the prompt is
            // still closed.
            Engine.Run(2.1f);
            Assert.Equal("00 : 01", Time(m));
            Assert.False(m.revive.gameObject.activeSelf);
            // Another 1.1 s crosses zero. The prompt opens on its timeout part and the game pauses
            // with a time scale of 0.
            Engine.Run(1.1f);
            Assert.True(m.revive.gameObject.activeSelf);
            Assert.True(m.revive._timeout.activeSelf);
            Assert.Equal(0f, UnityEngine.Time.timeScale);
        }

        /// <summary>
        /// After 2.1 s a 90-second Level clock has ticked twice to 88 and Survival has risen to 3.
        /// With the action camera enabled, the Level clock stays at 90.
        /// </summary>
        [Theory]
        [InlineData(Mode.Level, false, 88)]
        [InlineData(Mode.Survival, false, 3)]
        [InlineData(Mode.Level, true, 90)]
        public void TheClockRunsDownInLevelsUpInSurvivalAndNotWhileTheActionCameraShows(Mode mode, bool actionCamera, int time)
        {
            Match m = StartMatch(Lvl(1), mode, Mission(90, 1));
            // Only the Camera component is toggled; that alone is what the clock checks here.
            m.action.enabled = actionCamera;
            Engine.Run(2.1f);
            Assert.Equal(time, m.game._CurTime);
        }

        // ---- hurt and death ----
        [Fact]
        public void HurtLowersTheLifeBarFlashesAndAtZeroOpensTheRevivePromptAsDead()
        {
            Match m = StartMatch(Lvl(1), Mode.Level, Mission(90, 1));
            UISprite bar = m.hud.transform.Find("Life/LifeBar_Top").GetComponent<UISprite>();
            // 30 damage from 100 HP leaves a fill of 0.7, so the bar equals curHP / 100.
            m.game.HurtPlayer(30);
            Assert.Equal(0.7f, bar.fillAmount, 3);
            Assert.True(m.hud.HurtEffect.activeSelf);
            Assert.True(m.game.HitHeroParticle.isPlaying);
            // The hurt flash turns off again within 2.1 s.
            Engine.Run(2.1f);
            Assert.False(m.hud.HurtEffect.activeSelf);
            // 80 damage on 70 HP would give -10, but curHP stops at 0. The prompt then opens on
            // its dead part, not the timeout part.
            m.game.HurtPlayer(80);
            Assert.Equal(0, m.game.curHP);
            Assert.Equal(0f, bar.fillAmount);
            Assert.True(m.revive._dead.activeSelf);
            Assert.False(m.revive._timeout.activeSelf);
            Assert.Equal(0f, UnityEngine.Time.timeScale);
        }

        [Fact]
        public void ADeathWhileTheActionCameraShowsOpensTheRevivePromptOnceTheCameraIsOff()
        {
            Match m = StartMatch(Lvl(1), Mode.Level, Mission(90, 1));
            m.action.enabled = true;
            // The death happens while the action camera shows, so the prompt is held back for as
            // long as it stays enabled.
            m.game.HurtPlayer(100);
            Engine.Frame();
            Assert.False(m.revive.gameObject.activeSelf);
            m.action.enabled = false;
            // One frame after the camera turns off, the pending prompt opens on its dead part.
            Engine.Frame();
            Assert.True(m.revive.gameObject.activeSelf);
            Assert.True(m.revive._dead.activeSelf);
        }

        // ---- revive ----
        [Fact]
        public void PayingForARevivalRestoresLifeAndAtLeast30SecondsAndResumes()
        {
            PlayerPrefs.SetInt("Coin", 1000);
            // A 2-second clock, so the run below ends it through the timeout.
            Match m = StartMatch(Lvl(2), Mode.Level, Mission(2, 1));
            // Taking 40 damage first shows that paying restores full HP, not just the HP lost.
            m.game.HurtPlayer(40);
            Engine.Run(2.2f);
            // A Level revive costs 700, and 1000 - 700 = 300 is checked below in both PlayerPrefs
            // and the HUD.
            Assert.Equal("700", m.revive._costLbl.text);
            Tap(m.revive._btn_GoOn);
            Assert.Equal(300, PlayerPrefs.GetInt("Coin"));
            Assert.Equal("300", m.hud.GoldNumLabel.text);
            Assert.False(m.revive.gameObject.activeSelf);
            Assert.Equal(100, m.game.curHP);
            // The clock is raised to 30 seconds even though the mission gave only 2.
            Assert.Equal("00 : 30", Time(m));
            Assert.Equal(1f, UnityEngine.Time.timeScale);
            Assert.True(m.game.ActionCamera.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// ShowFree opens the prompt directly, without a death or timeout. The price is 700 in
        /// Level mode and 1500 in Challenge and Survival.
        /// </summary>
        [Theory]
        [InlineData(Mode.Level, "700")]
        [InlineData(Mode.Challenge, "1500")]
        [InlineData(Mode.Survival, "1500")]
        public void ReviveCostsByMode(Mode mode, string cost)
        {
            Match m = StartMatch(Lvl(2), mode, Mission(90, 1));
            m.game.ShowFree();
            Assert.Equal(cost, m.revive._costLbl.text);
        }

        [Fact]
        public void WithTooFewCoinsTheMessageBoxOpensAndTheAdRevivesForFree()
        {
            PlayerPrefs.SetInt("Coin", 100);
            Match m = StartMatch(Lvl(2), Mode.Level, Mission(90, 1));
            m.game.ShowFree();
            Tap(m.revive._btn_GoOn);
            // With 100 coins against a 700 price, the pay button opens the message box and the
            // prompt stays open.
            Assert.Equal("You Have No Enough Coins", Box()._contentLbl.text);
            Assert.True(m.revive.gameObject.activeSelf);
            // The ad button revives without touching the coins and resumes the time scale.
            Tap(m.revive._btn_FreeView);
            Assert.False(m.revive.gameObject.activeSelf);
            Assert.Equal(100, PlayerPrefs.GetInt("Coin"));
            Assert.Equal(1f, UnityEngine.Time.timeScale);
            // A second prompt in the same match no longer offers the ad button.
            m.game.ShowFree();
            Assert.False(m.revive._btn_FreeView.activeSelf);
        }

        [Fact]
        public void CancellingTheReviveEndsTheMatchWithTheLosingEndPanel()
        {
            Match m = StartMatch(Lvl(2), Mode.Level, Mission(90, 1));
            m.game.ShowFree();
            // The passlevel ad logged below shows the cancel path goes through the same end
            // sequence as a win.
            Tap(m.revive._btn_Cancle);
            // The lose panel appears within 0.6 s of the cancel, and the HUD is hidden.
            Engine.Run(0.6f);
            Assert.True(m.over.gameObject.activeSelf);
            Assert.True(m.over.losePart.activeSelf);
            Assert.False(m.over.winPart.activeSelf);
            Assert.False(m.hud.gameObject.activeSelf);
            Assert.Contains("RiseSdk: ShowAd(passlevel)", Engine.Logs);
        }

        [Fact]
        public void CancellingAfterAnAdThatGaveNoRewardStillEndsTheMatch()
        {
            Match m = StartMatch(Lvl(2), Mode.Level, Mission(90, 1));
            // Frames run until the first clock tick leaves 90, so the death below lands in the
            // same frame as a tick.
            while (m.game._CurTime == 90)
                Engine.Frame();
            // dies in the frame of a clock tick, then the ad ends without its reward
            m.game.HurtPlayer(100);
            // A reward event that no slot answers stands for an ad that closed without paying out.
            RiseSdkListener.RaiseAdEvent(RiseSdk.AdEventType.Reward, 99, "");
            // After that event the ad button does not revive, and the prompt stays open.
            Tap(m.revive._btn_FreeView);
            Assert.True(m.revive.gameObject.activeSelf);
            // Cancel must still reach the end panel from this state.
            Tap(m.revive._btn_Cancle);
            Engine.Run(0.6f);
            Assert.True(m.over.gameObject.activeSelf);
        }

        // ---- win ----
        static Match Win(Level level, int revives)
        {
            // Two dinosaurs are placed 40 units ahead against a 1-kill mission, so the target is
            // met and the extra kill falls in the delay.
            Match m = StartMatch(level, Mode.Level, Mission(90, 1), Content("L", new Vector3(0, 0, 40), new Vector3(8, 0, 40)));
            // Setting ReviveCount here controls the star count the win awards.
            m.game.ReviveCount = revives;
            // the second kill comes in the delay after the target is met
            foreach (var dinosaur in m.ai.enemies.ToArray())
                dinosaur.GetComponent<DinosaurStatus>().ApplyDamage(500, AS_BulletHiter.BodyRegion.Body, null);
            // 4.1 s covers the delay between meeting the target and showing the end panel.
            Engine.Run(4.1f);
            return m;
        }

        [Fact]
        public void KillingTheTargetWinsTheLevelSavesItUnlocksTheNextAndPaysTheFirstReward()
        {
            Match m = Win(Lvl(1), 0);
            Assert.True(m.over.gameObject.activeSelf);
            Assert.True(m.over.winPart.activeSelf);
            Assert.Equal("20", m.over.scoreLbl.text);
            Assert.Single(Engine.Logs, l => l == "RiseSdk: ShowAd(passlevel)");
            // A first clear from no coins pays the first-pass reward of 300.
            Assert.Equal(300, PlayerPrefs.GetInt("Coin"));
            // "Level" is a bit mask by level index, so clearing level 1 sets 1 << 1 = 2.
            Assert.Equal(1 << 1, PlayerPrefs.GetInt("Level"));
            Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel"));
            Assert.Equal(2, PlayerPrefs.GetInt("CurLevel"));
            Assert.Equal(Level.State.UnLock, Data.levelMap[2].state);
            Assert.Equal(Level.State.Complete, Global.CurLevel.state);
            // The stars are coloured a frame after the panel opens.
            Engine.Frame();
            Assert.All(m.over.starCtrl.stars, s => Assert.Equal(Color.yellow, s.color));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Stars are 3 for no revives, 2 for one and 1 for two. With 3 already saved, a 1-star win
        /// keeps the saved 3.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 3)]
        [InlineData(1, 0, 2)]
        [InlineData(2, 0, 1)]
        [InlineData(2, 3, 3)]
        public void StarsGoByRevivesAndTheSavedCountOnlyRises(int revives, int saved, int stars)
        {
            // The saved count is set in both PlayerPrefs and the level's starNum so the two agree.
            if (saved > 0)
                PlayerPrefs.SetInt("StarNum1", saved);
            Match m = Win(Lvl(1, Level.State.UnLock, saved), revives);
            Assert.Equal(stars, PlayerPrefs.GetInt("StarNum1"));
            Engine.Frame();
            Assert.Equal(stars, m.over.starCtrl.stars.Count(s => s.color == Color.yellow));
        }

        [Fact]
        public void ReplayingAClearedLevelPaysThePassRewardAndKeepsMaxLevel()
        {
            // Bit 1 << 3 = 8 marks level 3 as already cleared, and MaxLevel is set ahead of it at
            // 6.
            PlayerPrefs.SetInt("Level", 1 << 3);
            PlayerPrefs.SetInt("MaxLevel", 6);
            Win(Lvl(3, Level.State.Complete), 0);
            // A replay pays the 100 pass reward instead of 300, MaxLevel stays 6, and CurLevel
            // moves on to 4.
            Assert.Equal(100, PlayerPrefs.GetInt("Coin"));
            Assert.Equal(6, PlayerPrefs.GetInt("MaxLevel"));
            Assert.Equal(4, PlayerPrefs.GetInt("CurLevel"));
        }

        /// <summary>
        /// Clearing level 10 raises MaxLevel to 11 and sets the Challenge flag, and 15 sets the
        /// Survival flag. Level 20 leaves MaxLevel and CurLevel at 20 and level 21 locked.
        /// </summary>
        [Theory]
        [InlineData(10, 11, 11, true, false, Level.State.UnLock)]
        [InlineData(15, 16, 16, false, true, Level.State.UnLock)]
        [InlineData(20, 21, 20, false, false, Level.State.Lock)]
        public void TheFirstClearOfLevel10UnlocksTheChallengeOf15TheSurvivalAndLevel20StaysTheLast(int index, int maxLevel, int curLevel, bool challenge, bool survival, Level.State next)
        {
            // MaxLevel is set equal to the index so the win is made at the highest level reached.
            PlayerPrefs.SetInt("MaxLevel", index);
            Win(Lvl(index), 0);
            Assert.Equal(maxLevel, PlayerPrefs.GetInt("MaxLevel"));
            Assert.Equal(curLevel, PlayerPrefs.GetInt("CurLevel"));
            Assert.Equal(challenge, Global.ChallengeUnlocking);
            Assert.Equal(survival, Global.SurvivalUnlocking);
            Assert.Equal(next, Data.levelMap[index + 1].state);
        }

        // ---- pause menu ----
        [Fact]
        public void EscapePausesContinueResumesAndEscapeWhilePausedGoesToTheStartPage()
        {
            Match m = StartMatch(Lvl(1), Mode.Level, Mission(90, 1));
            // Escape shows the pause panel, hides the pause button, stops time and logs the pause
            // ad.
            Engine.PressKey(KeyCode.Escape);
            Engine.Frame();
            Assert.True(m.ctrl.PausePlane.activeSelf);
            Assert.False(m.ctrl.PauseButton.activeSelf);
            Assert.Equal(0f, UnityEngine.Time.timeScale);
            Assert.Contains("RiseSdk: ShowAd(pause)", Engine.Logs);
            m.ctrl.OnContinueClick();
            Assert.False(m.ctrl.PausePlane.activeSelf);
            Assert.Equal(1f, UnityEngine.Time.timeScale);
            Engine.PressKey(KeyCode.Escape);
            Engine.Frame();
            // A second Escape while paused leaves for the start page and restores a time scale of
            // 1.
            Engine.PressKey(KeyCode.Escape);
            Engine.Frame();
            Assert.Equal(Global.startPage, Engine.CurrentScene);
            Assert.Equal(1f, UnityEngine.Time.timeScale);
        }

        /// <summary>
        /// Each row sends a handler by name. If a message box opens, it is confirmed. The scene
        /// must still be unchanged 0.1 s before the wait ends and switched when it ends, so a
        /// paused Home leaves after 0.15 s and most others after 0.65 s.
        /// </summary>
        [Theory]
        [InlineData("OnHomeClick", true, 0.15f, "SelectLevel")]
        [InlineData("OnHomeClick", false, 0.65f, "SelectLevel")]
        [InlineData("OnRestartClick", false, 0.65f, "Loading")]
        [InlineData("OnNextClick", false, 0.65f, "SelectLevel")]
        [InlineData("GetCoinClick", false, 0.05f, "SelectLevel")]
        public void PauseAndEndPanelButtonsLeaveForTheirScenes(string button, bool paused, float wait, string scene)
        {
            Match m = StartMatch(Lvl(1), Mode.Level, Mission(90, 1));
            if (paused)
                m.ctrl.OnPauseClick();
            m.ctrl.SendMessage(button);
            if (Box() != null)
                Box().OnReplayClick();
            Engine.Run(wait - 0.1f);
            Assert.NotEqual(scene, Engine.CurrentScene);
            Engine.Run(0.1f);
            Assert.Equal(scene, Engine.CurrentScene);
        }

        // ---- scope ----
        [Fact]
        public void ZoomStepsSwapCrosshairAndScopeSlowTheTouchPadAndEaseTheFieldOfView()
        {
            Match m = StartMatch(Lvl(1), Mode.Level, Mission(90, 1));
            OpticalSight sight = m.sight;
            Camera cam = m.game.FPSCamera.GetComponent<Camera>();
            ETCTouchPad pad = Find<ETCTouchPad>("UIRoot/TouchPad");
            sight.SetActive(true);
            // One zoom step hides the crosshair, shows GunZoom, selects Scope2 and sets the touch
            // pad's axis speeds to 3 and 2.
            sight.Zoom();
            Assert.False(GameObject.Find("UIRoot/Crosshair") != null);
            Assert.NotNull(GameObject.Find("UIRoot/GunZoom"));
            Assert.Equal("Scope2", Find<UISprite>("UIRoot/Scope").spriteName);
            Assert.Equal(3f, pad.axisX.speed);
            Assert.Equal(2f, pad.axisY.speed);
            // Each ComputeZoomFOV call moves the field of view part of the way toward its target;
            // two calls reach 49.2.
            sight.ComputeZoomFOV();
            sight.ComputeZoomFOV();
            Assert.Equal(49.2f, cam.fieldOfView, 3);
            // Without infrared, shots start from the camera.
            AssertNear(cam.transform.position, sight.BulletPoint());
            // Three more steps bring IndexZoom back to 1, with the crosshair and Scope1.
            sight.Zoom();
            sight.Zoom();
            sight.Zoom();
            Assert.Equal(1, sight.IndexZoom);
            Assert.NotNull(GameObject.Find("UIRoot/Crosshair"));
            Assert.Equal("Scope1", Find<UISprite>("UIRoot/Scope").spriteName);
            sight.ComputeZoomFOV();
            // One easing step from 49.2 toward the wider view gives 51.36.
            Assert.Equal(51.36f, cam.fieldOfView, 2);
            sight.Zoom();
            // Turning the sight off after a further step leaves IndexZoom at 1, GunZoom hidden and
            // Scope1 selected.
            sight.SetActive(false);
            Assert.Equal(1, sight.IndexZoom);
            Assert.Null(GameObject.Find("UIRoot/GunZoom"));
            Assert.Equal("Scope1", Find<UISprite>("UIRoot/Scope").spriteName);
        }

        [Fact]
        public void InfraredSwapsTheCrosshairForTheLaserWhichZoomHidesAndShotsLeaveFromIt()
        {
            Match m = StartMatch(Lvl(1), Mode.Level, Mission(90, 1));
            OpticalSight sight = m.sight;
            sight.SetActive(true);
            sight.firePoint.position = new Vector3(1, 2, 3);
            // Infrared shows the laser target and point in place of the crosshair, and BulletPoint
            // then returns firePoint's position.
            sight.InfraredTarget();
            Assert.True(sight.target.activeSelf && sight.point.activeSelf);
            Assert.False(GameObject.Find("UIRoot/Crosshair") != null);
            AssertNear(new Vector3(1, 2, 3), sight.BulletPoint());
            // Zooming by a factor of 3 hides the laser and selects Scope3.
            sight.Zoom(3);
            Assert.False(sight.target.activeSelf || sight.point.activeSelf);
            Assert.Equal("Scope3", Find<UISprite>("UIRoot/Scope").spriteName);
            // A factor of 2.7 gives index 2, and 9 also leaves index 2.
            sight.Zoom(2.7f);
            Assert.Equal(2, sight.IndexZoom);
            sight.Zoom(9f);
            Assert.Equal(2, sight.IndexZoom);
        }

        [Fact]
        public void TheZoomSliderMapsOntoOneToTheGunsZoom()
        {
            Match m = StartMatch(Lvl(1), Mode.Level, Mission(90, 1));
            // StartMatch gives the weapon a zoom of 8, and the slider maps linearly from 1 to 8,
            // so 1 + 0.5 × 7 = 4.5. The label shows "4x" and curZoom holds 4.5.
            m.hud.zoomSlider.value = 0.5f;
            Assert.Equal(4.5f, m.hud.SetValue(), 3);
            Assert.Equal("4x", m.hud.zoomLbl.text);
            Assert.Equal(4.5f, m.game.curZoom, 3);
        }
    }
}
