using System;
using System.Linq;
using Assets.Scripts.FPS;
using States;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a fresh engine and fresh game statics (xunit makes one instance per test),
    /// with the host example's scenes and resources registered as the program's start does.
    /// </summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            // an ad event no slot answers makes every SDKInit left subscribed by an earlier test let go
            RiseSdkListener.RaiseAdEvent(RiseSdk.AdEventType.Reward, 99, "");
            Engine.Reset();
            Global.CurrentMode = GameManager.GameMode.Level;
            Global.CurLevel = null;
            Global.CurWeapon = null;
            Global.ChapterCurrentIndex = 1;
            Global.ChallengeUnlocking = Global.SurvivalUnlocking = false;
            Global.isContinue = Global.isShake = Global.gunshooted = false;
            GameManager.instance = null;
            States.AIContainer.Instance = null;
            Assets.Scripts.FPS.NpcContainer.Instance = null;
            Data.levelMap = null;
            Data.weaponList = null;
            Scenes.Register();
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
            return UnityEngine.Object.FindObjectsOfType<CommonUIDetail>().FirstOrDefault();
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

        /// <summary>
        /// A level's content as the host builds it, with its dinosaurs moved to the points given and
        /// its civilian spawner switched off.
        /// </summary>
        protected static GameObject Content(string name, params Vector3[] dinosaurs)
        {
            GameObject level = Scenes.LevelPrefab(name, dinosaurs.Length, 0);
            for (int i = 0; i < dinosaurs.Length; i++)
                level.transform.Find("Dinosaur" + (i + 1)).position = dinosaurs[i];
            level.transform.Find("PersonSpawn").gameObject.SetActive(false);
            return level;
        }

        /// <summary>
        /// The host's match scene as Loading leaves it: the level chosen, its content under the
        /// Resources path of the mode, the mission given in every level's place (Challenge and
        /// Survival carry theirs in the content).
        /// </summary>
        protected static Match StartMatch(Level level, GameManager.GameMode mode, SWAT_LevelData.LevelMission mission, GameObject content = null)
        {
            Global.CurLevel = level;
            Global.CurrentMode = mode;
            Global.CurWeapon = new Weapon { zoom = 8 };
            content = content ?? Content("Content");
            if (mode != GameManager.GameMode.Level)
                (content.GetComponent<SWAT_LevelData>() ?? content.AddComponent<SWAT_LevelData>()).Missions = new[] { mission };
            Engine.AddResource(mode == GameManager.GameMode.Level ? "Levels/Level " + level.index : mode + "/" + mode, content);
            Engine.RegisterScene(Global.mainScene1, () =>
            {
                Scenes.MainScene();
                Find<SWAT_LevelData>("GameManager").Missions = Enumerable.Repeat(mission, 20).ToArray();
            });
            // the ad SDK's object, which the start page made and keeps
            if (SDKInit.Instance == null)
                new GameObject("SDKInit").AddComponent<SDKInit>();
            Open(Global.mainScene1);
            GameManager g = GameManager.instance;
            return new Match
            {
                game = g, hud = g.GamePlane, revive = g.ShowFreeRivive.GetComponent<ShowFreeRevive>(), over = g.OverPlane, ctrl = g.ctrl,
                sight = g.FPSCamera.GetComponentInChildren<OpticalSight>(), action = g.ActionCamera.GetComponent<Camera>(), ai = AIContainer.Instance,
            };
        }

        protected static void AssertNear(float expected, float actual, float tolerance = 0.01f)
        {
            Assert.True(Math.Abs(expected - actual) <= tolerance, "expected " + expected + " got " + actual);
        }

        protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
        {
            Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + " got " + actual.x + "," + actual.y + "," + actual.z);
        }
    }
}
