using System.Collections.Generic;
using Assets.Scripts.FPS;
using States;
using UnityEngine;
using Xunit;
using EventType = States.EventType;

namespace Game.Tests
{
    /// <summary>The state machine, dinosaurs, civilians, NPCs and destructibles.</summary>
    public class AiTests : GameTest
    {
        /// <summary>
        /// A fresh Level on each call, so no test sees another test's changes to it: index 1, one
        /// target enemy, unlocked.
        /// </summary>
        static Level Level1 { get { return new Level { index = 1, targetEnemy = 1, state = global::Level.State.UnLock }; } }

        /// <summary>
        /// Packs an event type and an optional payload (a GameObject in the civilian test) into the
        /// StateEvent that PostEvent and BroadCastToEnemies take.
        /// </summary>
        static StateEvent Evt(EventType type, object obj = null)
        {
            return new StateEvent { msg = type, obj = obj };
        }

        // ---- the state machine ----
        static StateWithEventMap Logged(string name, List<string> log)
        {
            // A named state whose start and over callbacks append to the shared log, so a test can
            // read back the exact order of transitions.
            var s = new StateWithEventMap { name = name };
            s.onStart += () => log.Add("start " + name);
            s.onOver += () => log.Add("over " + name);
            return s;
        }

        [Fact]
        public void PostEventGoesToTheStateItsHandlerNamesAndStaysOnEmptyOrNoHandler()
        {
            var log = new List<string>();
            var fsm = new AIFSM();
            StateWithEventMap idle = Logged("Idle", log), chase = Logged("Chase", log);
            idle.addAction(EventType.EnemyCall, e => "Chase");
            // A handler that returns the empty string names no state, so PlayerShoot must leave
            // the machine in Idle without running any callback.
            idle.addAction(EventType.PlayerShoot, e => "");
            fsm.AddState("Idle", idle);
            fsm.AddState("Chase", chase);
            fsm.TranslateState("Idle");
            fsm.PostEvent(Evt(EventType.PlayerShoot));
            // Idle has no handler for GameWin, so that event is ignored too; the log still holds
            // only the first start.
            fsm.PostEvent(Evt(EventType.GameWin));
            Assert.True(fsm.EqualsCurState("Idle"));
            // EnemyCall's handler names Chase: Idle's over runs before Chase's start, and the
            // state just left becomes _preState.
            fsm.PostEvent(Evt(EventType.EnemyCall));
            Assert.True(fsm.EqualsCurState("Chase"));
            Assert.Same(idle, fsm._preState);
            Assert.Equal(new[] { "start Idle", "over Idle", "start Chase" }, log);
        }

        [Fact]
        public void TranslateStateToTheCurrentStateRestartsItAndRemoveAllEventsSilencesIt()
        {
            var log = new List<string>();
            var fsm = new AIFSM();
            StateWithEventMap idle = Logged("Idle", log);
            // The handler names the state that is already running; the transition is not skipped,
            // so over and start run again.
            idle.addAction(EventType.EnemyCall, e => "Idle");
            fsm.AddState("Idle", idle);
            fsm.TranslateState("Idle");
            fsm.PostEvent(Evt(EventType.EnemyCall));
            Assert.Equal(new[] { "start Idle", "over Idle", "start Idle" }, log);
            Assert.Same(idle, fsm._preState);
            // Once its handlers are removed, Idle ignores EnemyCall, so the log stays at three
            // entries.
            idle.RemoveAllEvents();
            fsm.PostEvent(Evt(EventType.EnemyCall));
            Assert.Equal(3, log.Count);
        }

        // ---- dinosaurs ----
        [Fact]
        public void AHitDinosaurRoarsCallsTheOthersChasesAttacksAndDiesAsAKill()
        {
            // The content gives two dinosaurs; enemies[0] is shot here and enemies[1] is expected
            // to answer its call.
            Match m = StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 2), Content("L", new Vector3(0, 0, 20), new Vector3(30, 0, 60)));
            Animal hit = m.ai.enemies[0], other = m.ai.enemies[1];
            Assert.True(hit.EqualsCurState("Idle"));
            DinosaurStatus status = hit.GetComponent<DinosaurStatus>();
            // Fifty damage hurts without killing, and the hit dinosaur is already in Behited when
            // ApplyDamage returns.
            status.ApplyDamage(50, AS_BulletHiter.BodyRegion.Body, null);
            Assert.True(hit.EqualsCurState("Behited"));
            // Two frames carry it on to Shout with the Roar clip playing, and by then its call has
            // put the other dinosaur in Chase.
            Engine.Frame();
            Engine.Frame();
            Assert.True(hit.EqualsCurState("Shout"));
            Assert.True(hit.GetComponent<Animation>().IsPlaying("Roar"));
            Assert.True(other.EqualsCurState("Chase"));
            // Four seconds are enough for an attack to land: the player's HP and the HUD life
            // bar's fill both drop below full.
            Engine.Run(4);
            Assert.True(m.game.curHP < 100);
            Assert.True(m.hud.transform.Find("Life/LifeBar_Top").GetComponent<UISprite>().fillAmount < 1);

            // 500 damage kills it at once: it leaves the enemies list, counts as one kill worth 10
            // points and hides its ArrowPos marker; the blood clone appears only after another
            // second of frames.
            status.ApplyDamage(500, AS_BulletHiter.BodyRegion.Body, null);
            Assert.True(hit.EqualsCurState("Death"));
            Assert.DoesNotContain(hit, m.ai.enemies);
            Assert.Equal(1, m.game.KillEnemyNum);
            Assert.Equal(10, m.game._CurScore);
            Assert.False(hit.transform.Find("ArrowPos").gameObject.activeSelf);
            Engine.Run(1);
            Assert.NotNull(GameObject.Find("Blood(Clone)"));
            // No component logged an error during the whole sequence.
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AnAttackingDinosaurCalmsOnGameWinAndOnGameOver(bool win)
        {
            // After the broadcast call, one frame is enough for enemies[0] to reach Attack, so it
            // starts within striking distance.
            Match m = StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 1), Content("L", new Vector3(0, 0, 3.4f), new Vector3(40, 0, 60)));
            Animal attacker = m.ai.enemies[0];
            m.ai.BroadCastToEnemies(Evt(EventType.EnemyCall));
            Engine.Frame();
            Assert.True(attacker.EqualsCurState("Attack"));
            // The win comes from killing the other dinosaur and the loss from 100 damage; either
            // way the attacker is expected back in Idle in the same call, with no frame run.
            if (win)
                m.ai.enemies[1].GetComponent<DinosaurStatus>().ApplyDamage(500, AS_BulletHiter.BodyRegion.Body, null);
            else
                m.game.HurtPlayer(100);
            Assert.True(attacker.EqualsCurState("Idle"));
        }

        [Fact]
        public void ADinosaurWhoseTargetMovedOffChasesWithoutHittingFromAfarAndTheNewChaseCalmsOnGameWin()
        {
            Match m = StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 1), Content("L", new Vector3(0, 0, 3.4f), new Vector3(40, 0, 60)));
            Animal attacker = m.ai.enemies[0];
            // A short attack interval makes the attacker try to strike often during the second
            // that follows.
            attacker._status._attackInternal = 0.2f;
            m.ai.BroadCastToEnemies(Evt(EventType.EnemyCall));
            Engine.Frame();
            Assert.True(attacker.EqualsCurState("Attack"));
            // Moving the attack target 30 units behind takes it out of reach, and after one second
            // the dinosaur is chasing again.
            attacker.finalObject.transform.position = new Vector3(0, 0, -30);
            Engine.Run(1);
            Assert.True(attacker.EqualsCurState("Chase"));
            // The exact value of 90 bounds the damage taken in that second: a strike that still
            // landed from 30 units away would lower it further.
            Assert.Equal(90, m.game.curHP);
            // Killing the other dinosaur wins, and the new Chase state calms to Idle just as
            // Attack did.
            m.ai.enemies[1].GetComponent<DinosaurStatus>().ApplyDamage(500, AS_BulletHiter.BodyRegion.Body, null);
            Assert.True(attacker.EqualsCurState("Idle"));
        }

        /// <summary>
        /// Instantiates the person prefab at a position and adds the given Person subclass,
        /// starting in Idle with the given courage. It links the status back to its person and adds
        /// the person to AIContainer.Instance.persons. All of these fields are set before any frame
        /// runs.
        /// </summary>
        static T Civilian<T>(Vector3 at, int courage) where T : Person
        {
            GameObject go = Object.Instantiate(Scenes.PersonPrefab(), at, Quaternion.identity);
            T person = go.AddComponent<T>();
            person._startState = "Idle";
            person._status._courage = courage;
            person._status.person = person;
            AIContainer.Instance.persons.Add(person);
            return person;
        }

        [Fact]
        public void ADinosaurChasesAPersonInFrontAndKillsThem()
        {
            Match m = StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 1), Content("L", new Vector3(0, 0, 40)));
            Animal dino = m.ai.enemies[0];
            // The dinosaur at z 40 turns to face -z, toward the civilian at z 20, and its attack
            // range is set to 6 units.
            dino.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
            dino._status._attackRange = 6;
            IdlePerson person = Civilian<IdlePerson>(new Vector3(0, 0, 20), 30);
            // Ten HP lets the civilian die from the dinosaur's attacks within the three seconds
            // that follow.
            person._status.hp = 10;
            Engine.Run(1);
            Assert.True(dino.EqualsCurState("Chase"));
            Engine.Run(3);
            // The player is untouched at 100 HP, yet the civilian's death shows the revive panel
            // with its _populacedead child and sets Time.timeScale to 0.
            Assert.True(person.EqualsCurState("Death"));
            Assert.Equal(100, m.game.curHP);
            Assert.True(m.revive.gameObject.activeSelf);
            Assert.True(m.revive._populacedead.activeSelf);
            Assert.Equal(0f, Time.timeScale);
        }

        // ---- civilians ----
        [Fact]
        public void ASpawnedCivilianRunsFromANearDinosaurToTheNearestSafeArea()
        {
            GameObject content = Content("L", new Vector3(20, 0, 0));
            // The spawner is enabled and its spawn point moved to x 5 before the match starts, so
            // the civilian already exists when StartMatch returns; the content's only position is
            // x 20.
            PersonSpawn spawn = content.transform.Find("PersonSpawn").GetComponent<PersonSpawn>();
            spawn.gameObject.SetActive(true);
            spawn.spawnPoint.transform.position = new Vector3(5, 0, 0);
            Match m = StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 1), content);
            // Moving the first safe area to x -50 sets the escape direction, from x 5 toward -50.
            m.ai.safeAreas[0].transform.position = new Vector3(-50, 0, 0);
            Person person = AIContainer.Instance.persons[0];
            Assert.IsType<IdlePerson>(person);
            Engine.Frame();
            Assert.True(person.EqualsCurState("Escape"));
            Engine.Run(2);
            // Two seconds of running cover about 10 units, from x 5 to x -5, to within half a
            // unit.
            AssertNear(new Vector3(-5, 0, 0), person.transform.position, 0.5f);
            // If the assertion fails, its message lists every logged error.
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        /// <summary>
        /// With the same dinosaur 10 units away, courage 30 cowers and 31 flees, so the split falls
        /// between those two values; a tenth of a second is enough to react.
        /// </summary>
        [Theory]
        [InlineData(30, "Afraid")]
        [InlineData(31, "Escape")]
        public void AnEnemyNearMakesTheTimidCowerAndTheRestFlee(int courage, string state)
        {
            StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 1), Content("L", new Vector3(10, 0, 0)));
            IdlePerson person = Civilian<IdlePerson>(Vector3.zero, courage);
            Engine.Run(0.1f);
            Assert.True(person.EqualsCurState(state));
        }

        [Fact]
        public void ACoweringCivilianFleesOnceTheLastEnemyDies()
        {
            Match m = StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 5), Content("L", new Vector3(10, 0, 0)));
            IdlePerson person = Civilian<IdlePerson>(Vector3.zero, 10);
            Engine.Run(0.1f);
            Assert.True(person.EqualsCurState("Afraid"));
            // Killing the only dinosaur sends the cowering civilian fleeing within the damage call
            // itself.
            m.ai.enemies[0].GetComponent<DinosaurStatus>().ApplyDamage(500, AS_BulletHiter.BodyRegion.Body, null);
            Assert.True(person.EqualsCurState("Escape"));
        }

        [Fact]
        public void AFleeingNeighbourOrAShotMakesACivilianRun()
        {
            // There is no content and so no dinosaur: only the shot and the neighbour can cause
            // flight.
            StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 1));
            IdlePerson first = Civilian<IdlePerson>(Vector3.zero, 50), near = Civilian<IdlePerson>(new Vector3(10, 0, 0), 50), far = Civilian<IdlePerson>(new Vector3(60, 0, 0), 50);
            // One frame lets the three civilians start before the shot event reaches the first.
            Engine.Frame();
            first.PostEvent(Evt(EventType.PlayerShoot));
            Assert.True(first.EqualsCurState("Escape"));
            // On the next frame the neighbour 10 units away flees too, while the one 60 units away
            // stays Idle, so the fear spreads more than 10 and less than 60 units.
            Engine.Frame();
            Assert.True(near.EqualsCurState("Escape"));
            Assert.True(far.EqualsCurState("Idle"));
        }

        [Fact]
        public void AKilledCivilianDiesBleedsAndTellsTheDinosaurs()
        {
            Match m = StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 1), Content("L", new Vector3(0, 0, 40)));
            Animal dino = m.ai.enemies[0];
            ChatPerson person = Civilian<ChatPerson>(new Vector3(0, 0, 20), 50);
            Engine.Frame();
            // The hit event carries the civilian as its payload; 1.5 seconds later the dinosaur is
            // chasing.
            dino.PostEvent(Evt(EventType.EnemyBeHited, person.gameObject));
            Engine.Run(1.5f);
            Assert.True(dino.EqualsCurState("Chase"));
            // Fifty damage kills the civilian, and in the same call the dinosaur drops the chase
            // and goes back to Idle.
            person._status.ApplyDamage(50, AS_BulletHiter.BodyRegion.Body, null);
            Assert.True(person.EqualsCurState("Death"));
            Assert.True(dino.EqualsCurState("Idle"));
            // After Cancel, one more second still brings the blood clone, and the _populacedead
            // panel is still expected to be shown.
            m.revive.Cancel(null);
            Engine.Run(1);
            Assert.NotNull(GameObject.Find("Blood(Clone)"));
            Assert.True(m.revive._populacedead.activeSelf);
        }
    
        // ---- NPCs ----
        static BaseNPC.NPCState S(BaseNPC npc) { return npc.state; }

        /// <summary>The hero the NPCs look for (tag Player, child FPSmain) and their container.</summary>
        static void Hero()
        {
            GameObject hero = Scenes.Child(null, "Hero");
            hero.tag = "Player";
            Scenes.Child(hero, "FPSmain");
            // A collider radius of 3 makes the hero a sphere that the physics queries can find.
            hero.AddComponent<Collider>().radius = 3;
            // The NPC container is created here, which is why each test calls Hero before creating
            // any NPC.
            Scenes.Add<NpcContainer>(null, "Npcs");
        }

        static T Npc<T>(Vector3 at, bool enemy, bool gun, int group = 0, Line.Mode mode = Line.Mode.Once) where T : BaseNPC
        {
            GameObject go = Scenes.Child(null, "Npc");
            go.transform.position = at;
            go.AddComponent<Animation>();
            // The child at this fire point path is made before the NPC component is added.
            Scenes.Child(go, BaseNPCFirePoint);
            T npc = go.AddComponent<T>();
            // The clip names the NPC can play, including DeathF, which the fall test checks.
            npc.SetAnimationHash(new[] { "Idle", "Chat", "Walk", "Run", "Observe", "Attack", "Bolt", "DeathF", "DeathB", "Delivery" });
            var nodes = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                nodes[i] = Scenes.Child(null, "Node");
                // Three line nodes one unit apart along +z from the start: an NPC at z 10 gets
                // nodes at 10, 11 and 12, which is why the fleeing NPC ends near z 12.
                nodes[i].transform.position = at + new Vector3(0, 0, i);
            }
            // Init takes the nodes, the line mode, whether the NPC is an enemy, whether it is
            // armed and its group; the other two arguments are fixed.
            npc.Init(nodes, mode, enemy, gun, true, group, null);
            return npc;
        }

        const string BaseNPCFirePoint = "Main/Root_M/BackA_M/BackB_M/Chest_M/Scapula_R/Shoulder_R/Elbow_R/Wrist_R/Gun/FirePoint";

        [Fact]
        public void AnUnarmedNpcFleesAlongItsLineOnAGunshotAndStopsAtItsEnd()
        {
            StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 5));
            Hero();
            // An unarmed, non-enemy NPC on a one-pass line stays at its start for a second while
            // nothing happens.
            IdleNPC npc = Npc<IdleNPC>(new Vector3(0, 0, 10), false, false);
            Engine.Frame();
            Assert.Equal(BaseNPC.NPCState.Idle, S(npc));
            Engine.Run(1);
            AssertNear(new Vector3(0, 0, 10), npc.transform.position);
            // Setting the shared gunshot flag alarms it within 0.2 seconds; no event is posted.
            Global.gunshooted = true;
            Engine.Run(0.2f);
            Assert.Equal(BaseNPC.NPCState.Escape, S(npc));
            // Two seconds of escape take it to the last node at z 12, and its line then reports
            // finish.
            Engine.Run(2);
            AssertNear(new Vector3(0, 0, 12), npc.transform.position, 0.1f);
            Assert.True(npc.line.finish);
        }

        [Fact]
        public void AMovingNpcWalksItsLineAfterItsIdleTime()
        {
            StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 5));
            Hero();
            // On a looping line the test keeps the largest z seen over 300 frames, not the final
            // position.
            MoveNPC npc = Npc<MoveNPC>(new Vector3(0, 0, 10), false, false, 0, Line.Mode.Loop);
            float farthest = 0;
            for (int i = 0; i < 300; i++)
            {
                Engine.Frame();
                farthest = System.Math.Max(farthest, npc.transform.position.z);
            }
            Assert.Equal(BaseNPC.NPCState.Walk, S(npc));
            // Passing 11.9 means it got close to the last node at z 12.
            Assert.True(farthest > 11.9f);
        }

        [Theory]
        [InlineData(AS_BulletHiter.BodyRegion.Head, 15, 1)]
        [InlineData(AS_BulletHiter.BodyRegion.Body, 10, 0)]
        public void AKilledEnemyNpcScoresAndAHeadshotScoresMore(AS_BulletHiter.BodyRegion region, int score, int headshots)
        {
            Match m = StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 5));
            Hero();
            IdleNPC npc = Npc<IdleNPC>(new Vector3(0, 0, 10), true, false);
            Engine.Frame();
            // 300 damage kills it within the call. A head hit scores 15 and counts a headshot, a
            // body hit scores 10, and either way it counts as one kill.
            npc.ApplyDamage(300, region);
            Assert.Equal(BaseNPC.NPCState.Dead, S(npc));
            Assert.Equal(score, m.game._CurScore);
            Assert.Equal(headshots, m.game.headShotNum);
            Assert.Equal(1, m.game.KillEnemyNum);
            // A little over three seconds after the death the object named Npc is gone; the node
            // and hero objects have other names.
            Engine.Run(3.1f);
            Assert.Null(GameObject.Find("Npc"));
        }

        [Fact]
        public void AKilledNpcFacingThePlayerFallsForward()
        {
            StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 5));
            Hero();
            IdleNPC npc = Npc<IdleNPC>(new Vector3(0, 0, 10), false, false);
            // Turned to face -z, toward the origin, the NPC plays DeathF when a body hit kills it.
            npc.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
            Engine.Frame();
            npc.ApplyDamage(300, AS_BulletHiter.BodyRegion.Body);
            Assert.True(npc.GetComponent<Animation>().IsPlaying("DeathF"));
        }

        [Fact]
        public void AnArmedNpcInRangeShootsThePlayerAndReloads()
        {
            Match m = StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 5));
            // A large HP lets shots land through 500 frames without the player running out.
            m.game.curHP = 1000;
            Hero();
            IdleNPC npc = Npc<IdleNPC>(new Vector3(0, 0, 10), true, true);
            Engine.Frame();
            // Response alarms the NPC directly, without the gunshot flag.
            npc.Response();
            var seen = new List<BaseNPC.NPCState>();
            for (int i = 0; i < 500; i++)
            {
                Engine.Frame();
                // Only changes are recorded, so seen holds the sequence of distinct states; the
                // first four must be Observe, Shoot, Bolt, Shoot.
                if (seen.Count == 0 || seen[seen.Count - 1] != S(npc))
                    seen.Add(S(npc));
            }
            Assert.True(m.game.curHP < 1000);
            Assert.Equal(new[] { BaseNPC.NPCState.Observe, BaseNPC.NPCState.Shoot, BaseNPC.NPCState.Bolt, BaseNPC.NPCState.Shoot }, seen.GetRange(0, 4));
        }

        [Fact]
        public void AnArmedEnemyNpcInsideItsFireRadiusShootsThePlayerUnalarmed()
        {
            Match m = StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 5));
            m.game.curHP = 1000;
            Hero();
            // At z 4, an armed enemy opens fire by itself within two seconds, with no Response and
            // no gunshot flag.
            Npc<IdleNPC>(new Vector3(0, 0, 4), true, true);
            Engine.Run(2);
            Assert.True(m.game.curHP < 1000);
        }

        [Fact]
        public void AnAlarmedNpcObservesAndItsGroupFleesOrShoots()
        {
            Match m = StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 5));
            m.game.curHP = 1000;
            Hero();
            // Three NPCs share group 1 and one is in group 2; only the first is alarmed.
            IdleNPC alarmed = Npc<IdleNPC>(new Vector3(0, 0, 20), false, false, 1);
            IdleNPC unarmed = Npc<IdleNPC>(new Vector3(5, 0, 20), false, false, 1);
            IdleNPC armed = Npc<IdleNPC>(new Vector3(10, 0, 20), true, true, 1);
            IdleNPC other = Npc<IdleNPC>(new Vector3(15, 0, 20), false, false, 2);
            Engine.Frame();
            // In the same call the alarmed NPC observes, its unarmed group mate flees, its armed
            // group mate shoots and the NPC in the other group stays Idle.
            alarmed.Response();
            Assert.Equal(BaseNPC.NPCState.Observe, S(alarmed));
            Assert.Equal(BaseNPC.NPCState.Escape, S(unarmed));
            Assert.Equal(BaseNPC.NPCState.Shoot, S(armed));
            Assert.Equal(BaseNPC.NPCState.Idle, S(other));
            // After 4.2 seconds of observing, the alarmed unarmed NPC flees as well.
            Engine.Run(4.2f);
            Assert.Equal(BaseNPC.NPCState.Escape, S(alarmed));
        }

        // ---- destructibles ----
        [Fact]
        public void ADestroyedBarrelScoresExplodesPushesAndDamagesWhatIsNear()
        {
            Match m = StartMatch(Level1, GameManager.GameMode.Level, Mission(90, 5));
            Hero();
            // An enemy NPC at z 2, given a collider so that the explosion can find it.
            IdleNPC npc = Npc<IdleNPC>(new Vector3(0, 0, 2), true, false);
            npc.gameObject.AddComponent<Collider>();
            Engine.Frame();
            var barrel = Scenes.Add<DestructibleObject>(null, "Barrel");
            barrel.hp = 50;
            barrel.score = 20;
            barrel.CanExplosion = true;
            barrel.ExplosionRange = 5;
            // Bodies with colliders at x 3 and x 20, which the blast is expected to treat as
            // inside and outside its range of 5.
            Rigidbody near = Scenes.Add<Rigidbody>(null, "Near"), far = Scenes.Add<Rigidbody>(null, "Far");
            near.transform.position = new Vector3(3, 0, 0);
            far.transform.position = new Vector3(20, 0, 0);
            near.gameObject.AddComponent<Collider>();
            far.gameObject.AddComponent<Collider>();

            // The first 60 damage destroys the 50 HP barrel. The second hit adds nothing: the
            // score is 20 for the barrel plus 10 for the NPC's body kill, 30 in all.
            barrel.ApplyDamage(60, AS_BulletHiter.BodyRegion.Body, null);
            barrel.ApplyDamage(60, AS_BulletHiter.BodyRegion.Body, null);
            // With the stub's linear falloff, a body 3 units from the centre of a 5-unit blast
            // gets 1 - 3/5 = 0.4 of the force; here the near body moves along +x and the far one
            // not at all.
            Assert.True(near.velocity.x > 0);
            Assert.Equal(Vector3.zero, far.velocity);
            // The blast kills the enemy NPC next to the barrel.
            Assert.Equal(BaseNPC.NPCState.Dead, S(npc));
            Assert.Equal(30, m.game._CurScore);
            // About three seconds later the destroyed barrel is gone from the scene.
            Engine.Run(3.1f);
            Assert.Null(GameObject.Find("Barrel"));
        }

        [Fact]
        public void AHitKicksATireUpwardOncePerContact()
        {
            // No match is started, so the tire reacts on its own. The stub Rigidbody has mass 1
            // and adds force / mass to velocity, so the velocity equals the force applied.
            Rigidbody body = Scenes.Add<Rigidbody>(null, "Tire");
            TireStatus tire = body.gameObject.AddComponent<TireStatus>();
            tire.gameObject.AddComponent<Collider>();
            GameObject bullet = Scenes.Child(null, "Bullet");
            // Euler(90, 0, 0) turns the bullet's forward from +z to -y, straight down.
            bullet.transform.eulerAngles = new Vector3(90, 0, 0);
            bullet.AddComponent<Collider>();
            // The bullet entering the trigger kicks the tire about 100 up and 100 along x.
            tire.SendMessage("OnTriggerEnter", bullet.GetComponent<Collider>());
            AssertNear(100, body.velocity.y, 0.5f);
            AssertNear(100, body.velocity.x, 0.5f);
            // The velocity is reset so that the next check measures OnHit alone.
            body.velocity = Vector3.zero;
            // Two contact points in one call still give a single kick of about (100, 100, 0), not
            // one per point.
            tire.OnHit(new[] { new ContactPoint { normal = new Vector3(0, -1, 0) }, new ContactPoint { normal = new Vector3(1, 0, 0) } });
            AssertNear(new Vector3(100, 100, 0), body.velocity, 0.5f);
        }
    }
}
