/*
 * Drives a civilian as a finite state machine from BaseAI, where each state is a StateWithEventMap
 * with start, update and over callbacks plus a table from event type to a handler that returns a
 * state name or an empty string. The calm states Idle, Chat and Walk check distances every frame
 * and post EnemyCome to the person's own machine. The handlers pick Afraid or Escape by courage,
 * and Afraid moves to Escape once no tracked or nearby enemy is left. Death plays once, broadcasts
 * TargetDead to enemies and spawns blood. Subclasses register a calm state and then call
 * AddStates, as WalkPerson does in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

namespace States
{
    public class Person : BaseAI
    {
        public PersonStatus _status;
        /// <summary>
        /// Enemy GameObjects this person has noticed; EnemyCome and PersonShout add to it,
        /// EnemyTransferTarget removes from it, and Fightback picks its target from it.
        /// </summary>
        protected List<GameObject> _enemies = new List<GameObject>();
        /// <summary>
        /// Set once blood has been spawned, so UpdateDead makes blood only once per person.
        /// </summary>
        private bool hasblood = false;
        /// <summary>
        /// Found under Main/Root_M in Awake and handed to the blood effect.
        /// </summary>
        private Transform root_m;
        /// <summary>
        /// Reused delegate slot: each value is handed to addAction before the next assignment, so
        /// each state keeps the handler it was given.
        /// </summary>
        private StateWithEventMap.StateAction action;

        /// <summary>
        /// Caches PersonStatus from the same GameObject after base setup; every state callback
        /// reads _status, so it must be present.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            _status = GetComponent<PersonStatus>();
            root_m = transform.Find("Main/Root_M");
        }

        /// <summary>
        /// Registers the four states shared by every person; it is not called here, so a subclass
        /// must call it after adding its own start state.
        /// </summary>
        protected virtual void AddStates()
        {
            _fsm.AddState("Escape", EscapeState());
            _fsm.AddState("Afraid", AfraidState());
            _fsm.AddState("Fightback", FightbackState());
            _fsm.AddState("Death", DeathState());
        }

        /// <summary>
        /// Ticks the current state each frame, so a state must already be current before the first
        /// Update.
        /// </summary>
        void Update()
        {
            _fsm._curState.StateUpdate();
        }

        /// <summary>
        /// Only the first EnemyCome plays the shout and records the enemy; hasShout sits on
        /// PersonStatus, so later events go straight to the courage check.
        /// </summary>
        private string EnemyCome(StateEvent evt)
        {
            if (!_status.hasShout)
            {
                if (_audioSource && _status._shoutClip)
                    _audioSource.PlayOneShot(_status._shoutClip);

                // obj is null when the event came from an escaping person in
                // CheckDistanceInPersons; otherwise it must be an Animal.
                if (evt.obj != null)
                    _enemies.Add((evt.obj as Animal).gameObject);

                _status.hasShout = true;
            }

            // Courage 30 or less gives Afraid: 30 leads to Afraid, 31 to Escape.
            if (_status._courage <= 30)
                return "Afraid";
            else
                return "Escape";
        }

        /// <summary>
        /// Forgets the given enemy. While any tracked enemies remain it returns an empty string.
        /// Once none are tracked, it returns Escape if the container has no enemies or none lies
        /// within sensingRange.
        /// </summary>
        private string EnemyTransferTarget(StateEvent evt)
        {
            if (_enemies.Contains(evt.obj as GameObject))
                _enemies.Remove(evt.obj as GameObject);

            if (_enemies.Count == 0)
            {
                if (AIContainer.Instance.enemies == null || AIContainer.Instance.enemies.Count == 0)
                    return "Escape";

                // Example with sensingRange 20: an enemy 15 away gives an empty string, but if
                // every enemy is 25 away the result is Escape.
                foreach (var enemy in AIContainer.Instance.enemies)
                {
                    if (Vector3.Distance(transform.position, enemy.transform.position) < _status.sensingRange)
                        return "";
                }
                return "Escape";
            }
            return "";
        }

        /// <summary>
        /// A dead enemy is handled exactly like one that switched targets.
        /// </summary>
        private string EnemyDie(StateEvent evt)
        {
            return EnemyTransferTarget(evt);
        }

        /// <summary>
        /// Ignored while already Afraid or Escaping, so the shout is not replayed; from a calm
        /// state it always flees, whatever the courage.
        /// </summary>
        private string PlayerShoot(StateEvent evt)
        {
            if (_fsm.EqualsCurState("Afraid") || _fsm.EqualsCurState("Escape"))
                return "";

            if (_audioSource && _status._shoutClip)
                _audioSource.PlayOneShot(_status._shoutClip);

            return "Escape";
        }

        /// <summary>
        /// Unlike EnemyCome, plays no sound and leaves hasShout unset, but it does skip enemies
        /// that are already tracked.
        /// </summary>
        private string PersonShout(StateEvent evt)
        {
            if (evt.obj != null && !_enemies.Contains((evt.obj as Animal).gameObject))
                _enemies.Add((evt.obj as Animal).gameObject);

            if (_status._courage <= 30)
                return "Afraid";
            else
                return "Escape";
        }

        /// <summary>
        /// Idle, Chat and Walk register the same three handlers, so they react alike to an
        /// approaching enemy, a player shot or another person's shout.
        /// </summary>
        protected StateWithEventMap IdleState()
        {
            var state = new StateWithEventMap();
            state.name = "Idle";
            state.onStart += StartIdle;
            state.onOver += OverIdle;
            state.onUpdate += UpdateIdle;

            action = EnemyCome;
            state.addAction(EventType.EnemyCome, action);
            action = PlayerShoot;
            state.addAction(EventType.PlayerShoot, action);
            action = PersonShout;
            state.addAction(EventType.PersonShout, action);
            return state;
        }

        protected virtual void UpdateIdle()
        {
            // Runs every frame in a calm state; any hit posts EnemyCome to this person's own
            // machine.
            CheckDistance(AIContainer.Instance.persons, AIContainer.Instance.enemies);
        }

        protected virtual void OverIdle()
        {
        }

        protected virtual void StartIdle()
        {
            // Integer Random.Range excludes its upper bound, so this gives 150 to 299.
            _thinkTime = Random.Range(150, 300);
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Idle", 0.3f);
        }

        protected StateWithEventMap ChatState()
        {
            var state = new StateWithEventMap();
            state.name = "Chat";
            state.onStart += StartChat;
            state.onOver += OverChat;
            state.onUpdate += UpdateChat;

            action = EnemyCome;
            state.addAction(EventType.EnemyCome, action);
            action = PlayerShoot;
            state.addAction(EventType.PlayerShoot, action);
            action = PersonShout;
            state.addAction(EventType.PersonShout, action);
            return state;
        }

        protected virtual void UpdateChat()
        {
            CheckDistance(AIContainer.Instance.persons, AIContainer.Instance.enemies);
        }

        protected virtual void OverChat()
        {
        }

        protected virtual void StartChat()
        {
            // Gives 100 to 199, since the upper bound is excluded.
            _thinkTime = Random.Range(100, 200);
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Chat", 0.3f);
        }

        protected StateWithEventMap WalkState()
        {
            var state = new StateWithEventMap();
            state.name = "Walk";
            state.onStart += StartWalk;
            state.onOver += OverWalk;
            state.onUpdate += UpdateWalk;

            action = EnemyCome;
            state.addAction(EventType.EnemyCome, action);
            action = PlayerShoot;
            state.addAction(EventType.PlayerShoot, action);
            action = PersonShout;
            state.addAction(EventType.PersonShout, action);
            return state;
        }

        protected virtual void UpdateWalk()
        {
            _interaction.WalkTimeUpdate();
            CheckDistance(AIContainer.Instance.persons, AIContainer.Instance.enemies);
        }

        protected virtual void OverWalk()
        {
            _interaction.StartNewRequest();
        }

        protected virtual void StartWalk()
        {
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Walk", 0.3f);
            // Walk moves at _walkSpeed, while Escape switches to _runSpeed.
            _interaction.SetSpeed(_status._walkSpeed);
        }

        /// <summary>
        /// Escape registers no event actions, and neither do Fightback and Death.
        /// </summary>
        private StateWithEventMap EscapeState()
        {
            var state = new StateWithEventMap();
            state.name = "Escape";
            state.onStart += StartEscape;
            state.onOver += OverEscape;
            state.onUpdate += UpdateEscape;
            return state;
        }

        protected virtual void UpdateEscape()
        {
            // Needs at least one safe area, because the null result on an empty list has no
            // transform.
            _interaction.Escape(GetTheNearestSafeArea(AIContainer.Instance.safeAreas).transform.position);
        }

        private void OverEscape()
        {
            _interaction.StartNewRequest();
        }

        private void StartEscape()
        {
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Run", 0.3f);
            _interaction.SetSpeed(_status._runSpeed);
        }

        /// <summary>
        /// Afraid listens only for an enemy changing target or dying; either one can move the
        /// person on to Escape.
        /// </summary>
        private StateWithEventMap AfraidState()
        {
            var state = new StateWithEventMap();
            state.name = "Afraid";
            state.onStart += StartAfraid;
            state.onOver += OverAfraid;
            state.onUpdate += UpdateAfraid;

            action = EnemyTransferTarget;
            state.addAction(EventType.EnemyTransferTarget, action);
            action = EnemyDie;
            state.addAction(EventType.EnemyDie, action);
            return state;
        }

        protected virtual void UpdateAfraid()
        {
        }

        private void OverAfraid()
        {
        }

        /// <summary>
        /// Random.Range(0, 100) gives 0 to 99, so FellBack plays on 49 rolls in 100 and Grovel on
        /// 51.
        /// </summary>
        private void StartAfraid()
        {
            _animation.wrapMode = WrapMode.Once;
            if (Random.Range(0, 100) > 50)
                _animation.CrossFade("FellBack", 0.3f);
            else
                _animation.CrossFade("Grovel", 0.3f);
        }

        /// <summary>
        /// No handler in this class returns Fightback.
        /// </summary>
        private StateWithEventMap FightbackState()
        {
            var state = new StateWithEventMap();
            state.name = "Fightback";
            state.onStart += StartFightback;
            state.onOver += OverFightback;
            state.onUpdate += UpdateFightback;
            return state;
        }

        /// <summary>
        /// Starting from 10, the counter reaches 0 on the 11th update, which fires; it is then
        /// reset and decremented to 9, so later shots come every 10th update.
        /// </summary>
        protected virtual void UpdateFightback()
        {
            if (_status.frames <= 0)
            {
                float range = _status._fireRange;
                GameObject target = null;
                // The target is the last enemy in list order within _fireRange, not the nearest
                // one.
                foreach (var enemy in _enemies)
                {
                    if (Vector3.Distance(enemy.transform.position, transform.position) < range)
                        target = enemy;
                }

                // With _hitRate 60, rolls 0 to 59 hit, 60 in 100; a miss still resets the counter,
                // and the target must carry DinosaurStatus.
                if (Random.Range(0, 100) < _status._hitRate && target != null)
                    target.GetComponent<DinosaurStatus>().ApplyDamage(_status._damage, AS_BulletHiter.BodyRegion.Body, gameObject);

                _status.frames = 10;
            }
            _status.frames--;
        }

        private void OverFightback()
        {
        }

        private void StartFightback()
        {
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Fightback");
            _status.frames = 10;
        }

        private StateWithEventMap DeathState()
        {
            var state = new StateWithEventMap();
            state.name = "Death";
            state.onStart += StartDead;
            state.onOver += OverDead;
            state.onUpdate += UpdateDead;
            return state;
        }

        /// <summary>
        /// Spawns blood once the Death clip is more than halfway through (for example at
        /// normalizedTime 0.6) or has stopped playing.
        /// </summary>
        protected virtual void UpdateDead()
        {
            if (hasblood)
                return;

            if (Mathf.Repeat(_animation["Death"].normalizedTime, 1f) > 0.5f || !_animation.IsPlaying("Death"))
            {
                AIContainer.Instance.blood(root_m);
                hasblood = true;
            }
        }

        private void OverDead()
        {
        }

        private void StartDead()
        {
            _animation.wrapMode = WrapMode.Once;
            // StopAll stops every other clip, so only Death plays.
            _animation.CrossFade("Death", 0.3f, PlayMode.StopAll);

            if (_audioSource && _status._dieClip)
                _audioSource.PlayOneShot(_status._dieClip);

            var evt = new StateEvent();
            evt.msg = EventType.TargetDead;
            evt.obj = gameObject;
            // Enemies receive this GameObject as the payload of TargetDead.
            AIContainer.Instance.BroadCastToEnemies(evt);
        }

        /// <summary>
        /// Persons are checked before enemies, so one frame can post EnemyCome twice.
        /// </summary>
        private void CheckDistance(List<Person> persons, List<Animal> enemies)
        {
            CheckDistanceInPersons(persons);
            CheckDistanceInEnemies(enemies);
        }

        /// <summary>
        /// The list can include this person, who passes the distance test but is not in Escape
        /// while calm; a nearby escaping person posts EnemyCome with no enemy attached.
        /// </summary>
        private void CheckDistanceInPersons(List<Person> persons)
        {
            if (persons == null || persons.Count == 0)
                return;

            foreach (var person in persons)
            {
                if (Vector3.Distance(transform.position, person.transform.position) < _status.sensingRange && person.EqualsCurState("Escape"))
                {
                    var evt = new StateEvent();
                    evt.msg = EventType.EnemyCome;
                    evt.obj = null;
                    _fsm.PostEvent(evt);
                    return;
                }
            }
        }

        /// <summary>
        /// Posts for the first enemy in list order that is within range, not the nearest one.
        /// </summary>
        private void CheckDistanceInEnemies(List<Animal> enemies)
        {
            if (enemies == null || enemies.Count == 0)
                return;

            foreach (var enemy in enemies)
            {
                if (Vector3.Distance(transform.position, enemy.transform.position) < _status.sensingRange)
                {
                    var evt = new StateEvent();
                    evt.msg = EventType.EnemyCome;
                    evt.obj = enemy;
                    _fsm.PostEvent(evt);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns null for a null or empty array; for areas at 10 and 5 units it returns the one
        /// at 5.
        /// </summary>
        private GameObject GetTheNearestSafeArea(GameObject[] safeAreas)
        {
            if (safeAreas == null || safeAreas.Length == 0)
                return null;

            float minDistance = float.MaxValue;
            GameObject nearest = null;
            foreach (var area in safeAreas)
            {
                if (Vector3.Distance(transform.position, area.transform.position) < minDistance)
                {
                    minDistance = Vector3.Distance(transform.position, area.transform.position);
                    nearest = area;
                }
            }
            return nearest;
        }

        /// <summary>
        /// These wrappers let PersonStatus and other persons switch or query this machine without
        /// touching _fsm.
        /// </summary>
        public void PostEvent(StateEvent evt)
        {
            _fsm.PostEvent(evt);
        }

        public bool EqualsCurState(string statename)
        {
            return _fsm.EqualsCurState(statename);
        }

        public void TranslateState(string statename)
        {
            _fsm.TranslateState(statename);
        }
    }
}
