/*
 * Tests the small scene components, TimeUtil's formatting and the NPC path class Line one at a
 * time. Components are added to an otherwise empty scene with Engine.Build and the Scenes helpers.
 * Those with per-frame behaviour are driven by Engine.Frame or Engine.Run(seconds) before their
 * transforms or fields are checked. Pure helpers and methods that need no frame are called
 * directly, sometimes without a Build.
 */
using System.Collections.Generic;
using Assets.Scripts.SWAT;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The small parts, and the path rule of the NPCs' Line.</summary>
    public class PartsTests : GameTest
    {
        // transforms and props
        [Fact]
        public void SmoothFollowDampsHeightAndYawThenSettlesBehindTheTarget()
        {
            GameObject target = null;
            SmoothFollow cam = null;
            Engine.Build(() =>
            {
                target = Scenes.Child(null, "Target");
                // With the target yawed 90°, its forward is +x. The camera starts at height 0.
                target.transform.eulerAngles = new Vector3(0, 90, 0);
                cam = Scenes.Add<SmoothFollow>(null, "Camera");
                cam.target = target.transform;
            });
            Engine.Frame();
            float y = cam.transform.position.y;
            // After a single frame the height is only part of the way up, which shows it is
            // damped.
            Assert.True(y > 0 && y < 1, "height damped: " + y);
            Engine.Run(10);
            // Ten seconds later the camera rests 10 units behind the target and 5 above it, at
            // (-10, 5, 0), looking at the target.
            AssertNear(new Vector3(-10, 5, 0), cam.transform.position, 0.05f);
            Assert.True(Vector3.Dot(cam.transform.forward, (target.transform.position - cam.transform.position).normalized) > 0.999f);
        }

        [Fact]
        public void KeepYZRotationLeavesOnlyTheLocalX()
        {
            KeepYZRotation keep = null;
            Engine.Build(() =>
            {
                GameObject parent = Scenes.Child(null, "Gun");
                // The parent yaw of 45° checks that the result is in local space.
                parent.transform.eulerAngles = new Vector3(0, 45, 0);
                keep = Scenes.Add<KeepYZRotation>(parent, "Sight");
                keep.transform.localEulerAngles = new Vector3(30, 40, 50);
            });
            Engine.Frame();
            // One frame zeroes the local y and z angles and keeps x, so (30, 40, 50) becomes (30,
            // 0, 0).
            AssertNear(new Vector3(30, 0, 0), keep.transform.localEulerAngles);
        }

        [Fact]
        public void ProjectorSlidesBackForItsDurationThenStops()
        {
            Projector p = null;
            Engine.Build(() => p = Scenes.Add<Projector>(null, "Decal"));
            // Within 3 seconds the projector has moved back to about z = -2 and cleared move.
            // Another second leaves z exactly as it was.
            Engine.Run(3);
            Assert.False(p.move);
            float z = p.transform.position.z;
            Assert.InRange(z, -2.1f, -1.95f);
            Engine.Run(1);
            Assert.Equal(z, p.transform.position.z);
        }

        [Fact]
        public void LadderClimbsFromTheDownPointToTheUpPoint()
        {
            Ladder ladder = null;
            Engine.Build(() =>
            {
                ladder = Scenes.Add<Ladder>(null, "Ladder");
                ladder.downPoint = Scenes.Child(null, "Down");
                ladder.upPoint = Scenes.Child(null, "Up");
                ladder.upPoint.transform.position = new Vector3(0, 3, 4);
            });
            // Dirction is the unit vector from the down point to the up point: (0, 3, 4) / 5 = (0,
            // 0.6, 0.8).
            AssertNear(new Vector3(0, 0.6f, 0.8f), ladder.Dirction);
        }

        [Fact]
        public void AdjustSetsTheFourUvXsFromOffsetAndWidth()
        {
            Adjust adjust = null;
            Engine.Build(() =>
            {
                adjust = Scenes.Add<Adjust>(null, "Bar");
                adjust.sprite = adjust.gameObject.AddComponent<SpriteRenderer>();
                adjust.sprite.sprite = new Sprite();
            });
            Engine.Frame();
            // With its default offset and width, one frame sets the four UV x values to 0.5, 0.6,
            // 0.8 and 0.7, rounded to three places.
            Assert.Equal(new[] { 0.5f, 0.6f, 0.8f, 0.7f }, System.Array.ConvertAll(adjust.uvs, v => (float)System.Math.Round(v.x, 3)));
        }

        [Fact]
        public void TerrainNeighborsLinksTheFourSides()
        {
            Terrain t = null, l = null, r = null, top = null, b = null;
            Engine.Build(() =>
            {
                l = Scenes.Add<Terrain>(null, "L"); r = Scenes.Add<Terrain>(null, "R"); top = Scenes.Add<Terrain>(null, "T"); b = Scenes.Add<Terrain>(null, "B");
                t = Scenes.Add<Terrain>(null, "Middle");
                TerrainNeighbors n = t.gameObject.AddComponent<TerrainNeighbors>();
                n.left = l; n.right = r; n.top = top; n.bottom = b;
            });
            // The links are checked straight after Build, with no frame run.
            Assert.Same(l, t.left);
            Assert.Same(top, t.top);
            Assert.Same(r, t.right);
            Assert.Same(b, t.bottom);
        }

        [Fact]
        public void CopyTransformsRecurseCopiesMatchingChildrenOnly()
        {
            // Builds a source tree Alive/Root/Spine and a target tree Ragdoll/Root/Spine that also
            // has an Extra child with no source match.
            GameObject src = Scenes.Child(null, "Alive/Root/Spine");
            src.transform.root.position = new Vector3(1, 2, 3);
            src.transform.localPosition = new Vector3(0, 1, 0);
            GameObject dst = Scenes.Child(null, "Ragdoll/Root/Spine");
            GameObject extra = Scenes.Child(null, "Ragdoll/Extra");
            extra.transform.position = new Vector3(9, 9, 9);
            BASE_Status status = Scenes.Add<BASE_Status>(null, "Status");

            status.CopyTransformsRecurse(src.transform.root, dst.transform.root.gameObject);

            // The roots are copied to (1, 2, 3), and the matching Spine ends up at the root plus
            // (0, 1, 0) = (1, 3, 3). Extra keeps (9, 9, 9).
            AssertNear(new Vector3(1, 2, 3), dst.transform.root.position);
            AssertNear(new Vector3(1, 3, 3), dst.transform.position);
            AssertNear(new Vector3(9, 9, 9), extra.transform.localPosition);
        }

        // CarSpawner
        [Fact]
        public void CarSpawnerPutsTwoCarsPerIntervalOnTheFirstTwoRoads()
        {
            Spline[] roads = null;
            Engine.Build(() =>
            {
                CarSpawner spawner = Scenes.Add<CarSpawner>(null, "Cars");
                GameObject car = Engine.Prefab("Car");
                car.AddComponent<CarAnimator>();
                spawner.cars = new[] { car };
                roads = new[] { Scenes.Add<Spline>(null, "Road0"), Scenes.Add<Spline>(null, "Road1"), Scenes.Add<Spline>(null, "Road2") };
                spawner.roads = roads;
            });
            // The first frame spawns one car on each of the first two roads, and road 2 gets none.
            // The check assumes FindObjectsOfType lists the cars in spawn order.
            Engine.Frame();
            CarAnimator[] cars = Object.FindObjectsOfType<CarAnimator>();
            Assert.Equal(2, cars.Length);
            Assert.Same(roads[0], cars[0].spline);
            Assert.Same(roads[1], cars[1].spline);
            // No cars appear at 3.9 seconds, but two more appear by 4.1 seconds, so the next wave
            // comes between those times.
            Engine.Run(3.9f);
            Assert.Equal(2, Object.FindObjectsOfType<CarAnimator>().Length);
            Engine.Run(0.2f);
            Assert.Equal(4, Object.FindObjectsOfType<CarAnimator>().Length);
        }

        // MainMenuSniper
        [Fact]
        public void MainMenuSniperShootsEveryShootTimeAndShowsTheMuzzleFlash()
        {
            MainMenuSniper sniper = null;
            Animation anim = null;
            Engine.Build(() =>
            {
                sniper = Scenes.Add<MainMenuSniper>(null, "Sniper");
                anim = sniper.gameObject.AddComponent<Animation>();
                sniper.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "Shot" };
                sniper.ShootTime = 5;
                sniper.ShootParticlePosition = Scenes.Child(sniper.gameObject, "Muzzle").transform;
                sniper.ShootParticle = Engine.Prefab("Flash").transform;
            });
            // With ShootTime 5, neither attack clip plays at 4.9 seconds, but one of them plays by
            // 5.1.
            Engine.Run(4.9f);
            Assert.False(anim.IsPlaying("Attack01") || anim.IsPlaying("Attack02"));
            Engine.Run(0.2f);
            Assert.True(anim.IsPlaying("Attack01") || anim.IsPlaying("Attack02"));

            sniper.ShowShootParticle();
            // ShowShootParticle parents a clone of the flash under the muzzle point and plays the
            // sniper's AudioSource clip.
            Assert.Equal("Flash(Clone)", sniper.ShootParticlePosition.GetChild(0).name);
            Assert.Contains("AudioSource Sniper: Shot", Engine.Logs);
            // Bolt plays Add in place of Idle, and Idle is back within 1.1 seconds.
            sniper.Bolt();
            Assert.True(anim.IsPlaying("Add") && !anim.IsPlaying("Idle"));
            Engine.Run(1.1f);
            Assert.True(anim.IsPlaying("Idle"));
        }

        // TimeUtil
        [Theory]
        [InlineData(65, true, "01 : 05")]
        [InlineData(3725, true, "1 : 02 : 05")]
        [InlineData(3725, false, "62 : 05")]
        public void TimeUtilShowsSecondsAsMinutesOrHours(int seconds, bool showHour, string text)
        {
            Assert.Equal(text, TimeUtil.FormatSecondToString(seconds, showHour));
        }

        [Theory]
        [InlineData(70645, 1, "01 : 10:6")]
        [InlineData(70645, 2, "01 : 10:64")]
        [InlineData(70065, 2, "01 : 10:06")]
        [InlineData(70645, 3, "01 : 10:645")]
        [InlineData(70045, 3, "01 : 10:045")]
        [InlineData(70005, 3, "01 : 10:005")]
        public void TimeUtilShowsMillisecondsWithOneTwoOrThreeDigits(int ms, int digits, string text)
        {
            Assert.Equal(text, TimeUtil.FormatMilliSecondsToString(ms, digits));
        }

        [Fact]
        public void TimeUtilMillisecondFormShowsHoursOnlyWhenAsked()
        {
            // Called without the extra arguments, the millisecond form uses two fraction digits
            // and folds hours into minutes.
            Assert.Equal("1 : 02 : 05:00", TimeUtil.FormatMilliSecondsToString(3725000, 2, true));
            Assert.Equal("62 : 05:00", TimeUtil.FormatMilliSecondsToString(3725000));
        }

        // ResourcesMgr
        [Fact]
        public void ResourcesMgrLoadsOnceAndCaches()
        {
            ResourcesMgr mgr = Scenes.Add<ResourcesMgr>(null, "Mgr");
            var first = new AudioClip { name = "first" };
            Engine.AddResource("Audio/Shot", first);
            Assert.Same(first, mgr.GetResouceLoad("Audio/Shot"));
            // Replacing the resource after the first load has no effect, because the first result
            // is cached and returned again.
            Engine.AddResource("Audio/Shot", new AudioClip { name = "second" });
            Assert.Same(first, mgr.GetResouceLoad("Audio/Shot"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ResourcesMgrLogsAWrongPathOnEveryTry()
        {
            ResourcesMgr mgr = Scenes.Add<ResourcesMgr>(null, "Mgr");
            Assert.Null(mgr.GetResouceLoad("Audio/Nothing"));
            Assert.Null(mgr.GetResouceLoad("Audio/Nothing"));
            // A failed load is not cached. Each try returns null and logs the wrong path again.
            Assert.Equal(2, Engine.Errors.FindAll(e => e.Contains("Audio/Nothingis wrong!")).Count);
        }

        // StatueCtrl and StarCtrl
        [Fact]
        public void StatueCtrlFillsTheFourSlidersOfTheChosenEntry()
        {
            StatueCtrl ctrl = Scenes.Add<StatueCtrl>(null, "Statue");
            ctrl.power = Scenes.Add<UISlider>(null, "Power"); ctrl.fireRate = Scenes.Add<UISlider>(null, "Rate");
            ctrl.recoil = Scenes.Add<UISlider>(null, "Recoil"); ctrl.stabilety = Scenes.Add<UISlider>(null, "Stab");
            ctrl.statues = new[] { new Statue(), new Statue { power = 0.4f, fireRate = 0.5f, recoil = 0.6f, stabilety = 0.7f } };
            // UpdateShow(1) copies entry 1's four values into the sliders, and entry 0 is not
            // used.
            ctrl.UpdateShow(1);
            Assert.Equal(new[] { 0.4f, 0.5f, 0.6f, 0.7f }, new[] { ctrl.power.value, ctrl.fireRate.value, ctrl.recoil.value, ctrl.stabilety.value });
        }

        [Fact]
        public void StarCtrlLightsTheFirstStars()
        {
            StarCtrl ctrl = Scenes.Add<StarCtrl>(null, "Stars");
            ctrl.stars = new[] { Scenes.Add<UISprite>(null, "S1"), Scenes.Add<UISprite>(null, "S2"), Scenes.Add<UISprite>(null, "S3") };
            Color unlit = ctrl.stars[2].color;
            // SetStar(2) turns the first two stars yellow. The third keeps the colour it had
            // before the call.
            ctrl.SetStar(2);
            Assert.Equal(Color.yellow, ctrl.stars[0].color);
            Assert.Equal(Color.yellow, ctrl.stars[1].color);
            Assert.Equal(unlit, ctrl.stars[2].color);
        }

        // AudioManager
        [Fact]
        public void AudioManagerPlaysMusicAtTheSavedVolumeAndOneShotsAtAPoint()
        {
            Engine.AddResource("Audio/MainBgm", new AudioClip { name = "MainBgm" });
            Engine.AddResource("Audio/Hit", new AudioClip { name = "Hit", length = 0.5f });
            // Play loads the clip from Audio/ plus the name and sets the music volume from the
            // saved Sound pref, here 0.3.
            PlayerPrefs.SetFloat("Sound", 0.3f);
            AudioManager.Instance.Play("MainBgm");
            Assert.Equal("MainBgm", AudioManager.Instance.music.clip.name);
            Assert.Equal(0.3f, AudioManager.Instance.music.volume);
            Assert.Contains("AudioSource AudioManager: MainBgm", Engine.Logs);

            // AddAudio makes a "OneShot Hit" object at the point, plays the clip and removes the
            // object once the 0.5 s clip is over (it is gone by 0.6 s).
            AudioManager.Instance.AddAudio(new Vector3(1, 2, 3), "Hit");
            GameObject shot = GameObject.Find("OneShot Hit");
            AssertNear(new Vector3(1, 2, 3), shot.transform.position);
            Assert.Contains("AudioSource OneShot Hit: Hit", Engine.Logs);
            Engine.Run(0.6f);
            Assert.Null(GameObject.Find("OneShot Hit"));
        }

        // the NPCs' path: Line
        [Theory]
        [InlineData(Line.Mode.Once, 2f, true)]
        [InlineData(Line.Mode.PingPang, 0f, true)]
        [InlineData(Line.Mode.Loop, 1f, false)]
        public void LineEndsOnceAtTheLastNodePingPangBackAtTheFirstLoopNever(Line.Mode mode, float x, bool finish)
        {
            var nodes = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                GameObject node = Scenes.Child(null, "Node" + i);
                node.transform.position = new Vector3(i, 0, 0);
                nodes.Add(node);
            }
            var line = new Line(nodes.ToArray()) { mode = mode, maxDistanceDelta = 0.5f };
            Vector3 pos = Vector3.zero;
            for (int i = 0; i < 18; i++)
                pos = line.MoveToNextNode();
            AssertNear(new Vector3(x, 0, 0), pos);
            Assert.Equal(finish, line.finish);
            Assert.True(line.end);
        }

        [Fact]
        public void LineTakesTheClosestNodeTowardItsNearerEnd()
        {
            var nodes = new List<GameObject>();
            foreach (Vector3 at in new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 5), new Vector3(2, 0, 10), new Vector3(3, 0, 15), new Vector3(0, 0, 30) })
            {
                GameObject node = Scenes.Child(null, "Node");
                node.transform.position = at;
                nodes.Add(node);
            }
            // From (10, 0, 5), node 1 is 9 away, node 2 about 9.43, node 0 about 11.18 and node 3
            // about 12.21, so node 1 is returned.
            var line = new Line(nodes.ToArray()) { CurPos = new Vector3(10, 0, 5) };
            Assert.Equal(1, line.GetClosedNode());
        }
    }
}
