using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a fresh engine and fresh game statics (xunit makes one instance per test).
    /// </summary>
    public abstract partial class GameTest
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
        }

        /// <summary>The object at a slash path under parent (or a new root), made where missing.</summary>
        protected static GameObject Go(string path, GameObject parent = null)
        {
            foreach (string part in path.Split('/'))
            {
                Transform t = parent != null ? parent.transform.Find(part) : null;
                GameObject go = t != null ? t.gameObject : new GameObject(part);
                if (t == null && parent != null)
                    go.transform.parent = parent.transform;
                parent = go;
            }
            return parent;
        }

        protected static T Add<T>(string path, GameObject parent = null) where T : Component
        {
            return Go(path, parent).AddComponent<T>();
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
