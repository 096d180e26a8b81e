/*
 * Drives a creature's behaviour as named states (Idle, Wait, Observe, Walk, Chase, Attack,
 * Behited, Shout, Death) that subclasses register through AddStates. Each state is a
 * StateWithEventMap whose start, update and over callbacks call the virtual methods here. Start
 * callbacks set the animation, the nav agent's speed and stopping, and attach event handlers to
 * the current state; Idle, Wait, Observe, Walk and Chase clear those handlers again when they end.
 * Event handlers such as EnemyBeHited or PlayerShoot update the shared _target and answer a state
 * name. A second set of public methods exposes the same steps for state objects built outside this
 * class.
 */
using System.Collections;
using UnityEngine;

namespace States
{
    public class Animal : BaseAI
    {
        /// <summary>
        /// Current quarry; set by the event handlers and by subclasses, and read by Chase, Attack,
        /// Wait and Shout.
        /// </summary>
        protected GameObject _target;
        /// <summary>
        /// Special target for the player case: attacking it turns toward GameManager's player and
        /// calls HurtPlayer instead of hitting a PersonStatus.
        /// </summary>
        public GameObject finalObject;
        /// <summary>
        /// Slot in _status._attack of the attack clip now playing; StartAttack and
        /// PlayAttackAnimation advance it, and the attack updates read the same slot to time the
        /// hit.
        /// </summary>
        private int index = 0;
        [HideInInspector]
        public DinosaurStatus _status;
        /// <summary>
        /// Suffix of the Death clip chosen by SelectDeathAnimation; UpdateDeath and DeadTimeUpdate
        /// read the same suffix to time the blood effect.
        /// </summary>
        private int deathIndex;
        /// <summary>
        /// True once the footstep for the current loop of the clip has played; FootStep clears it
        /// when the clip is back before the step time.
        /// </summary>
        private bool hasStep;
        /// <summary>
        /// Set after the blood effect spawns, so it happens only once per death.
        /// </summary>
        private bool hasblood;
        /// <summary>
        /// Bone found at Main/Root_M; origin of the death-side sphere casts and the place where the
        /// blood effect spawns.
        /// </summary>
        private Transform root_m;
        private Rigidbody rgd;
        /// <summary>
        /// Scratch slot for the delegate being registered; AddEvent and the state builders
        /// overwrite it on each registration, so it holds only the last one.
        /// </summary>
        private StateWithEventMap.StateAction action;

        #region Shake
        /// <summary>
        /// Camera shake settings: the upward lerp lasts 1/frames seconds (0.2 s with 5) and moves
        /// delta (0.1) units, while frametime tracks the elapsed time.
        /// </summary>
        int frames = 5;
        float frametime = 0;
        float delta = 0.1f;
        #endregion

        /// <summary>
        /// AddStates runs after base.Awake because registration needs the _fsm created there;
        /// BaseAI.Start then enters _startState, so every state exists before the first transition.
        /// </summary>
        protected virtual void Awake()
        {
            base.Awake();
            _status = GetComponent<DinosaurStatus>();
            root_m = transform.Find("Main/Root_M");
            rgd = GetComponent<Rigidbody>();
            AddStates();
        }

        /// <summary>
        /// Empty hook; subclasses call _fsm.AddState here for each state they use, built with the
        /// factory methods below.
        /// </summary>
        protected virtual void AddStates()
        {
        }
        #region 事件响应
        /// <summary>
        /// Answers a Shout broadcast: whatever object the caller sent, this creature takes
        /// finalObject as its target and answers Chase.
        /// </summary>
        protected string EnemyCall(StateEvent evt)
        {
            //获得敌人
            _target = finalObject;
            return "Chase";
        }

        /// <summary>
        /// A hit with no GameObject attacker points the creature at finalObject. With an attacker,
        /// the target changes only while _status._behited is false, that is before the first
        /// Behited update; later hits keep the current target. Either way the answer is Behited.
        /// </summary>
        protected string EnemyBeHited(StateEvent evt)
        {
            // The as-cast turns a payload that is not a GameObject into null, so it is treated as
            // a hit with no attacker.
            GameObject hiter = evt.obj as GameObject;
            if(hiter==null)
                _target = finalObject;
            else
            {//如果已被攻击过,就不会获得target，直接返回相应状态
                if (!_status._behited)
                {
                    _target = hiter;
                }
            }
            return "Behited";
        }

        /// <summary>
        /// Reacts only when the vanished object is the current target: it clears _target and
        /// answers the FSM's previous state name; any other object gives an empty string.
        /// </summary>
        public string TargetDisappear(StateEvent evt)
        {
            // A payload that is not a GameObject casts to null and matches only when _target is
            // also null.
            if (_target == (evt.obj as GameObject))//目标消失
            {
                _target = null;
                return _fsm._preState.name;//仍返回前一状态
            }
            return string.Empty;
        }

        /// <summary>
        /// Works like TargetDisappear, but a dead target sends the creature back to _startState.
        /// </summary>
        public string TargetDead(StateEvent evt)
        {
            if (_target == (evt.obj as GameObject))////目标死亡
            {
                _target = null;
                return _startState;
            }
            return string.Empty;
        }

        /// <summary>
        /// evt.obj is expected to be the shooter's GameObject. Within _hearRange the creature
        /// answers Chase with finalObject as target, or an empty string if that is already the
        /// target; farther away it answers Observe.
        /// </summary>
        protected string PlayerShoot(StateEvent evt)
        {
            if (Vector3.Distance(transform.position, (evt.obj as GameObject).transform.position) < _status._hearRange)
            {
                if(_target==finalObject)
                    return string.Empty;
                _target = finalObject;
                return "Chase";
            }
            else
                return "Observe";
        }

        /// <summary>
        /// End-of-game answers: a win sends the creature to Idle, and GameOver returns it to its
        /// start state.
        /// </summary>
        public string GameWin(StateEvent evt)
        {
            return "Idle";
        }

        public string GameOver(StateEvent evt)
        {
            return _startState;
        }
        #endregion
        #region 事件动作

        /// <summary>
        /// Common handlers for a shout, a shot or a hit; the start callbacks of Idle, Wait,
        /// Observe, Walk and Chase and the Dinosaur state classes attach them.
        /// </summary>
        public void AddEvents()
        {
            AddEvent(EventType.EnemyCall, EnemyCall);
            AddEvent(EventType.PlayerShoot, PlayerShoot);
            AddEvent(EventType.EnemyBeHited, EnemyBeHited);
        }

        /// <summary>
        /// The handler goes onto whatever state _fsm._curState holds at the time of the call, not
        /// onto a state passed in, which is why the callers invoke it from start callbacks.
        /// </summary>
        public void AddEvent(EventType type, StateWithEventMap.StateAction stateaction)
        {
            action = stateaction;
            _fsm._curState.addAction(type, action);
        }

        /// <summary>
        /// Clears every handler on the current state, including the ones ChaseState added at build
        /// time, which StartChase adds again.
        /// </summary>
        public void RemoveEvents()
        {
            _fsm._curState.RemoveAllEvents();
        }
        #endregion
        #region 各个状态

        #region 空闲
        /// <summary>
        /// Each factory builds a fresh state whose callbacks call the matching virtual Start,
        /// Update and Over methods, so subclasses change behaviour by overriding those methods
        /// rather than the factory.
        /// </summary>
        protected StateWithEventMap IdleState()
        {
            StateWithEventMap state = new StateWithEventMap();

            state.name = "Idle";
            state.onStart += () => { StartIdle();};
            state.onOver += () => { OverIdle(); };
            state.onUpdate += () => { UpdateIdle(); };

            return state;
        }

        /// <summary>
        /// Counts _thinkTime down once per update and asks for Idle again once the count is below
        /// zero; Dinosaur runs its target search after this.
        /// </summary>
        protected virtual void UpdateIdle()
        {
            if (_thinkTime < 0)
            {
                _fsm.TranslateState("Idle");
            }
            _thinkTime--;
        }

        protected virtual void OverIdle()
        {
            // Releases the agent stopped in StartIdle and clears the handlers added there.
            _interaction.SetStopped(false);
            RemoveEvents();
        }

        /// <summary>
        /// Random.Range with ints excludes the upper bound, so the wait is 150 to 299 updates; the
        /// agent stays stopped while the idle loop plays.
        /// </summary>
        protected virtual void StartIdle()
        {
            _thinkTime = Random.Range(150, 300);
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Idle",0.3f);
            _interaction.SetStopped(true);
            AddEvents();
        }
        #endregion
        #region 等待
        protected StateWithEventMap WaitState()
        {
            StateWithEventMap state = new StateWithEventMap();

            state.name = "Wait";
            state.onStart += () => { StartWait(); };
            state.onOver += () => { OverWait(); };
            state.onUpdate += () => { UpdateWait(); };

            return state;
        }

        //只会由普通攻击进入,攻击之后停止。如果没有发现检测目标，则会返回到初始状态
        protected virtual void UpdateWait()
        {
            // With no target, the creature goes back to _startState before any distance is read.
            if (_target== null)
            {
                _fsm.TranslateState(_startState);
                return;
            }
            // A target out of attack range is chased; one in range is attacked again once
            // _attackInternal seconds have passed since the attack set _timer.
            if (Vector3.Distance(transform.position, _target.transform.position) > _status._attackRange)
            {
                _fsm.TranslateState("Chase");
            }
            else if (_status._timer+_status._attackInternal < Time.time)
            {
                _fsm.TranslateState("Attack");
            }
        }

        protected virtual void OverWait()
        {
            _interaction.SetStopped(false);
            RemoveEvents();
        }

        /// <summary>
        /// Holds the creature in place with the idle loop and plays _idleClip once, but only when
        /// both an AudioSource and that clip exist.
        /// </summary>
        protected virtual void StartWait()
        {
            _thinkTime = Random.Range(150, 300);
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Idle",0.3f);
            _interaction.SetStopped(true);
            if (_audioSource && _status._idleClip)
            {
                _audioSource.PlayOneShot(_status._idleClip);
            }
            AddEvents();
        }
        #endregion
        #region 警戒
        protected StateWithEventMap ObserveState()
        {
            StateWithEventMap state = new StateWithEventMap();

            state.name = "Observe";
            state.onStart += () => { StartObserve(); };
            state.onOver += () => { OverObserve(); };
            state.onUpdate += () => { UpdateObserve(); };

            return state;
        }

        /// <summary>
        /// After the 60 to 119 updates drawn in StartObserve, the creature returns to the FSM's
        /// _preState.
        /// </summary>
        protected virtual void UpdateObserve()
        {
            if (_thinkTime <= 0)
            {
                _fsm.TranslateState(_fsm._preState.name);
            }
            _thinkTime--;
        }

        protected virtual void OverObserve()
        {
            _interaction.SetStopped(false);
            RemoveEvents();
        }

        protected virtual void StartObserve()
        {
            _animation.wrapMode = WrapMode.Loop;
            _thinkTime = Random.Range(60, 120);
            _animation.CrossFade("Observe",0.3f);
            _interaction.SetStopped(true);
            AddEvents();
        }
        #endregion
        #region 走路
        protected StateWithEventMap WalkState()
        {
            StateWithEventMap state = new StateWithEventMap();

            state.name = "Walk";
            state.onStart += () => { StartWalk(); };
            state.onOver += () => { OverWalk(); };
            state.onUpdate += () => { UpdateWalk(); };

            return state;
        }

        protected virtual void UpdateWalk()
        {
            _interaction.WalkTimeUpdate();
        }

        /// <summary>
        /// Leaving Walk starts a new request on the nav controller and clears the handlers
        /// StartWalk added.
        /// </summary>
        protected virtual void OverWalk()
        {
            _interaction.StartNewRequest();
            RemoveEvents();
        }

        /// <summary>
        /// Walk speed comes from _status, and UpdateWalk lets the nav controller advance the walk
        /// each update.
        /// </summary>
        protected virtual void StartWalk()
        {
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Walk",0.3f);
            _interaction.SetSpeed(_status._walkSpeed);
            _interaction.SetStopped(false);
            AddEvents();
        }
        #endregion
        #region 追逐
        protected StateWithEventMap ChaseState()
        {
            StateWithEventMap state = new StateWithEventMap();

            state.name = "Chase";
            state.onStart += () => { StartChase(); };
            state.onOver += () => { OverChase(); };
            state.onUpdate += () => { UpdateChase(); };
            // Chase also drops a vanished or dead target and goes idle on a win; these handlers
            // are added when the state is built and again by StartChase, since leaving it clears
            // them.
            action = new StateWithEventMap.StateAction(TargetDisappear);
            state.addAction(EventType.TargetDisappear, action);
            action = new StateWithEventMap.StateAction(TargetDead);
            state.addAction(EventType.TargetDead, action);
            action = new StateWithEventMap.StateAction(GameWin);
            state.addAction(EventType.GameWin, action);

            return state;
        }

        protected virtual void UpdateChase()
        {
            _interaction.ChaseTimeUpdate();
        }

        protected virtual void OverChase()
        {
            _interaction.StartNewRequest();
            RemoveEvents();
        }

        /// <summary>
        /// The nav controller receives _target as it is at entry; it stops 1.5 units from
        /// finalObject and 5 units from any other target.
        /// </summary>
        protected virtual void StartChase()
        {
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Run",0.3f);
            _interaction.SetStopped(false);
            _interaction.SetSpeed(_status._runSpeed);
            _interaction.SetChaseObject(_target);
            if (_target == finalObject)
            {
                _interaction.SetStoppingDistance(1.5f);
            }
            else
            {
                _interaction.SetStoppingDistance(5f);
            }
            AddEvents();
            AddEvent(EventType.TargetDisappear, TargetDisappear);
            AddEvent(EventType.TargetDead, TargetDead);
            AddEvent(EventType.GameWin, GameWin);
        }
        #endregion
        #region 攻击
        /// <summary>
        /// Its TargetDead, GameWin and GameOver handlers are added only here; neither StartAttack
        /// nor OverAttack touches the event map.
        /// </summary>
        protected StateWithEventMap AttackState()
        {
            StateWithEventMap state = new StateWithEventMap();

            state.name = "Attack";
            state.onStart += () => { StartAttack(); };
            state.onOver += () => { OverAttack(); };
            state.onUpdate += () => { UpdateAttack(); };
            action = new StateWithEventMap.StateAction(TargetDead);
            state.addAction(EventType.TargetDead, action);
            action = new StateWithEventMap.StateAction(GameWin);
            state.addAction(EventType.GameWin, action);
            action = new StateWithEventMap.StateAction(GameOver);
            state.addAction(EventType.GameOver, action);
            return state;
        }

        /// <summary>
        /// Turns toward the target on the horizontal plane, keeping the creature's own y; for
        /// finalObject it faces GameManager's player object instead.
        /// </summary>
        protected virtual void UpdateAttack()
        {
            if(_target==null)
            {
                _fsm.TranslateState(_startState);
                return;
            }
            if (_target != finalObject)
            {
                transform.LookAt(new Vector3(_target.transform.position.x, transform.position.y, _target.transform.position.z));
            }
            else
            {
                transform.LookAt(new Vector3(GameManager.instance.player.transform.position.x, transform.position.y, GameManager.instance.player.transform.position.z));
            }
            // The hit lands once the current loop of the attack clip passes _status._hurtTime, a 0
            // to 1 fraction after Mathf.Repeat, or once the clip has stopped. Example: a _hurtTime
            // of 0.5 hits at the clip's midpoint.
            if (Mathf.Repeat(_animation["Attack"+_status._attack[index]].normalizedTime, 1.0f) > _status._hurtTime || !_animation.IsPlaying("Attack"+_status._attack[index]))
            {
                if (_status._attackClip)
                {
                    AudioManager.Instance.AddAudio(transform.position, _status._attackClip);
                }
                // Hitting finalObject raises Global.isShake and damages the player through
                // GameManager; any other target takes damage only inside _attackRange, as a body
                // hit with this creature as the attacker.
                if (_target == finalObject)
                {
                    Global.isShake = true;
                    GameManager.instance.HurtPlayer(_status._damage);
                }
                else
                {
                    if (Vector3.Distance(transform.position, _target.transform.position) < _status._attackRange)
                    {
                        _target.GetComponent<PersonStatus>().ApplyDamage(_status._damage,AS_BulletHiter.BodyRegion.Body,gameObject);
                    }
                    else
                    {
                        _fsm.TranslateState("Chase");
                    }
                }
                _fsm.TranslateState("Wait");
            }
        }

        /// <summary>
        /// Only releases the agent; the handlers added when the state was built stay on it for the
        /// next attack.
        /// </summary>
        protected virtual void OverAttack()
        {
            _interaction.SetStopped(false);
        }

        protected virtual void StartAttack()
        {
            _animation.wrapMode = WrapMode.Once;
            index++;
            // Keeps index between 1 and Length-1, so slot 0 of _attack is never played. With 4
            // entries and index starting at 0, the slots go 2, 1, 3, 2, 1, 3.
            index = index % (_status._attack.Length-1)+1;//轮流切换
            _animation.Stop();
            _animation.CrossFade("Attack"+_status._attack[index],0.1f,PlayMode.StopAll);
            _interaction.SetStopped(true);
            // _timer marks the start of the attack; UpdateWait measures _attackInternal from it.
            _status._timer = Time.time;
        }
        #endregion
        #region 受击
        protected StateWithEventMap BehitedState()
        {
            StateWithEventMap state = new StateWithEventMap();

            state.name = "Behited";
            state.onStart += () => { StartBehited(); };
            state.onOver += () => { OverBehited(); };
            state.onUpdate += () => { UpdateBehited(); };

            return state;
        }

        /// <summary>
        /// The first hit sets _behited and leads to Shout, which alerts the other enemies; every
        /// later hit goes straight to Chase. _behited also freezes the target in EnemyBeHited and
        /// stops Dinosaur's target search while chasing.
        /// </summary>
        protected virtual void UpdateBehited()
        {
            //如果已经行动则不再行动
            if (_status._behited)
            {
                _fsm.TranslateState("Chase");
            }
            else
            {
                _status._behited = true;
                _fsm.TranslateState("Shout");
            }
        }

        protected virtual void OverBehited()
        {
        }

        protected virtual void StartBehited()
        {
            _animation.wrapMode = WrapMode.Once;
            _animation.CrossFade("Idle",0.1f);
        }
        #endregion
        #region 咆哮
        protected StateWithEventMap ShoutState()
        {
            StateWithEventMap state = new StateWithEventMap();

            state.name = "Shout";
            state.onStart += () => { StartShout(); };
            state.onOver += () => { OverShout(); };
            state.onUpdate += () => { UpdateShout(); };

            return state;
        }

        /// <summary>
        /// Plays the roar once with the agent stopped; OverShout releases it.
        /// </summary>
        protected virtual void StartShout()
        {
            _animation.wrapMode = WrapMode.Once;
            _animation.CrossFade("Roar",0.3f);
            if (_status._shoutClip)
            {
                AIContainer.Instance.PlayAudioClip(_status._shoutClip);
            }
            // Broadcasts EnemyCall carrying _target; an Animal that handles it through EnemyCall
            // ignores evt.obj and chases finalObject.
            StateEvent evt = new StateEvent();
            evt.msg = EventType.EnemyCall;
            evt.obj = _target;
            AIContainer.Instance.BroadCastToEnemies(evt);
            _interaction.SetStopped(true);
        }
        protected virtual void UpdateShout()
        {
            // Leaves once the roar reaches 90% of its loop or has stopped: to Chase if there is a
            // target, otherwise to the start state.
            if (Mathf.Repeat(_animation["Roar"].normalizedTime, 1.0f) > 0.9f || !_animation.IsPlaying("Roar"))
            {
                if (_target != null)
                {
                    _fsm.TranslateState("Chase");
                }
                else
                {
                    _fsm.TranslateState(_startState);
                }
            }
        }
        protected virtual void OverShout()
        {
            _interaction.SetStopped(false);
        }
        #endregion
        #region 死亡
        protected StateWithEventMap DeathState()
        {
            StateWithEventMap state = new StateWithEventMap();

            state.name = "Death";
            state.onStart += () => { StartDeath(); };
            state.onOver += () => { OverDeath(); };
            state.onUpdate += () => { UpdateDeath(); };

            return state;
        }

        /// <summary>
        /// Stops the agent, plays the chosen death clip and sound, and removes this creature from
        /// AIContainer. Invoke calls ChangeMaterialFalse by name 2 seconds later, so renaming that
        /// method breaks the material change.
        /// </summary>
        protected virtual void StartDeath()
        {
            _animation.wrapMode = WrapMode.Once;
            SelectDeathAnimation();
            // PlayMode.StopAll ends every other clip, so the death animation is not blended with a
            // running attack.
            _animation.CrossFade("Death" + deathIndex,0.3f,PlayMode.StopAll);
            _interaction.SetStopped(true);
            if (_status._deathClip)
            {
                AIContainer.Instance.PlayAudioClip(_status._deathClip);
            }
            // transform.Find returns null when there is no ArrowPos child, so the model needs one
            // for this line to work.
            transform.Find("ArrowPos").gameObject.SetActive(false);
            AIContainer.Instance.RemoveEnemy(this);
            Invoke("ChangeMaterialFalse", 2.0f);
        }

        private void ChangeMaterialFalse()
        {
            _status.ChangeMaterial(false);
        }
        /// <summary>
        /// Spawns the blood effect at root_m once the death clip is 60% through its loop or has
        /// finished; hasblood stops it from repeating.
        /// </summary>
        protected virtual void UpdateDeath()
        {
            if (hasblood)
            {
                return;
            }
            if (Mathf.Repeat(_animation["Death" + deathIndex].normalizedTime, 1.0f) > 0.6f||!_animation.IsPlaying("Death"+deathIndex))
            {
                AIContainer.Instance.blood(root_m);
                hasblood = true;
            }
        }
        protected virtual void OverDeath()
        {
            _interaction.SetStopped(false);
        }
        #endregion

        #endregion
        public StateWithEventMap GetCurState()
        {
            return _fsm._curState;
        }

        #region 动作响应
        /// <summary>
        /// Waits 0.1 s, then lerps the FPS camera's local position from
        /// GameManager.localCameraPositionTemp up by delta over 1/frames seconds; frametime is
        /// reset at the end so the next shake starts from zero.
        /// </summary>
        IEnumerator Shake()
        {
            yield return new WaitForSeconds(0.1f);
            while (frametime < 1.0f / frames)
            {
                frametime += Time.deltaTime;
                GameManager.instance.FPSCamera.transform.localPosition = Vector3.Lerp(GameManager.instance.localCameraPositionTemp, (GameManager.instance.localCameraPositionTemp + delta * Vector3.up), frametime / (1.0f / frames));
                yield return null;
            }
            frametime = 0.0f;
        }

        //脚步声&摇晃
        public void FootStep(string animationclip, float time)
        {
            // Creatures that are not visible skip both the sound and the shake.
            if (!_status.isvisible)
            {
                return;
            }
            // hasStep is cleared while the clip is before time and set after the step fires, so
            // the sound and shake happen once per loop. Example with time 0.6: a frame at 0.3
            // clears it, 0.65 plays and sets it, and 0.8 does nothing until the clip wraps.
            if (Mathf.Repeat(_animation[animationclip].normalizedTime, 1.0f) < time)
            {
                hasStep = false;
            }
            if (hasStep)
            {
                return;
            }
            if (Mathf.Repeat(_animation[animationclip].normalizedTime, 1.0f) > time)
            {
                if (_audioSource && _status._stepClip)
                {
                    _audioSource.PlayOneShot(_status._stepClip);
                }
                StartCoroutine(Shake());
                hasStep = true;
            }
        }

        //死亡动画
        void SelectDeathAnimation()
        {
            RaycastHit hit;
            System.Collections.Generic.List<byte> items = new System.Collections.Generic.List<byte>();
            // Each of three sphere casts (radius 1, up to 3 units from root_m, ignoring the
            // Projector layer) tests one side, and a side with no hit adds its clip number to
            // items: -right adds 1, right adds 2 and forward adds 3.
            bool back =Physics.SphereCast(root_m.position, 1.0f, -transform.right, out hit, 3.0f, (~(1 << LayerMask.NameToLayer("Projector"))));
            if (!back)
            {
                items.Add(1);
            }
            bool left =Physics.SphereCast(root_m.position, 1.0f, transform.right, out hit, 3.0f, (~(1 << LayerMask.NameToLayer("Projector"))));
            if (!left)
            {
                items.Add(2);
            }
            bool front = Physics.SphereCast(root_m.position, 1.0f, transform.forward, out hit, 3.0f, (~(1 << LayerMask.NameToLayer("Projector"))));
            if (!front)
            {
                items.Add(3);
            }
            // When every side is blocked, death clip 1 is used.
            if (items.Count == 0)
            {
                deathIndex = 1;
                return;
            }
            int index = Random.Range(0, items.Count);
            deathIndex = items[index];
            deathIndex = 2;
        }

        public void PlayIdleAnimation()
        {
            _animation.CrossFade("Idle",0.3f);
        }

        public void PlayWalkAnimation()
        {
            _animation.CrossFade("Walk",0.3f);
        }

        public void PlayObserveAnimation()
        {
            _animation.CrossFade("Observe",0.3f);
        }

        /// <summary>
        /// Uses the same slot rotation as StartAttack, so both paths advance the shared index.
        /// </summary>
        public void PlayAttackAnimation()
        {
            index++;
            index= index% (_status._attack.Length - 1) + 1;
            _animation.Stop();
            _animation.CrossFade("Attack" + _status._attack[index],0.3f, PlayMode.StopAll);
        }
        public void PlayRunAnimation()
        {
            _animation.CrossFade("Run",0.3f);
        }

        public void PlayShoutAnimation()
        {
            _animation.CrossFade("Roar",0.3f);
        }

        public void PlayDeadAnimation()
        {
            // Picks the clip suffix the same way as StartDeath, but does not stop the agent or
            // leave AIContainer.
            SelectDeathAnimation();
            _animation.CrossFade("Death" + deathIndex,0.3f,PlayMode.StopAll);
        }

        //死亡动画播放的时候 ，停止刚体运动
        public void FreezeRigidbody()
        {
            rgd.velocity = Vector3.zero;
            rgd.angularVelocity = Vector3.zero;
        }

        public void PlayShoutAudio()
        {
            AIContainer.Instance.PlayAudioClip(_status._shoutClip);
        }
        
        public void PlayDeadAudio()
        {
            AIContainer.Instance.PlayAudioClip("Stegosaurus");
        }
        /// <summary>
        /// Sends the same broadcast as StartShout, for callers outside the state callbacks.
        /// </summary>
        public void ShoutOfEnemyCall()
        {
            StateEvent evt = new StateEvent();
            evt.msg = EventType.EnemyCall;
            evt.obj = _target;
            AIContainer.Instance.BroadCastToEnemies(evt);
        }
        //添加寻路接口
        public void SetStopped(bool stopped)
        {
            _interaction.SetStopped(stopped);
        }

        /// <summary>
        /// These forward to the FSM for code that holds the creature but not its _fsm.
        /// </summary>
        public void TranslateState(string state)
        {
            _fsm.TranslateState(state);
        }

        public void PostEvent(StateEvent evt)
        {
            _fsm.PostEvent(evt);
        }

        public bool EqualsCurState(string statename)
        {
            return _fsm.EqualsCurState(statename);
        }

        public void SetWalkSpeed()
        {
            _interaction.SetSpeed(_status._walkSpeed);
        }

        public void SetRunSpeed()
        {
            _interaction.SetSpeed(_status._runSpeed);
        }

        public void StartNewRequest()
        {
            _interaction.StartNewRequest();
        }

        /// <summary>
        /// Sets up the chase for external states, with stopping distances of 4 for finalObject and
        /// 2 for other targets.
        /// </summary>
        public void ChaseObject()
        {
            _interaction.SetChaseObject(_target);
            if (_target == finalObject)
            {
                _interaction.SetStoppingDistance(4f);
            }
            else
            {
                _interaction.SetStoppingDistance(2f);
            }
        }

        /// <summary>
        /// Marks the start of an attack in _status._timer, as StartAttack does.
        /// </summary>
        public void SetTime()
        {
            _status._timer = Time.time;
        }

        /// <summary>
        /// Does the same as UpdateAttack, except that the attack sound is always requested by the
        /// name Dino_Attack.
        /// </summary>
        public void AttackTimeUpdate()
        {
            if (_target == null)
            {
                _fsm.TranslateState(_startState);
                return;
            }
            if (_target != finalObject)
            {
                transform.LookAt(new Vector3(_target.transform.position.x, transform.position.y, _target.transform.position.z));
            }
            else
            {
                transform.LookAt(new Vector3(GameManager.instance.player.transform.position.x, transform.position.y, GameManager.instance.player.transform.position.z));
            }
            if (Mathf.Repeat(_animation["Attack" + _status._attack[index]].normalizedTime, 1.0f) > _status._hurtTime ||!_animation.IsPlaying("Attack"+_status._attack[index]))
            {
                AudioManager.Instance.AddAudio(transform.position, "Dino_Attack");
                if (_target == finalObject)
                {
                    Global.isShake = true;
                    GameManager.instance.HurtPlayer(_status._damage);
                }
                else
                {
                    if (Vector3.Distance(transform.position, _target.transform.position) < _status._attackRange)
                    {
                        _target.GetComponent<PersonStatus>().ApplyDamage(_status._damage, AS_BulletHiter.BodyRegion.Body, gameObject);
                    }
                    else
                    {
                        _fsm.TranslateState("Chase");
                    }
                }
                _fsm.TranslateState("Wait");
            }
        }

        /// <summary>
        /// Unlike UpdateShout, it compares the raw normalizedTime against 0.9, without Mathf.Repeat
        /// or an IsPlaying check.
        /// </summary>
        public void ShoutTimeUpdate()
        {
            if (_animation["Roar"].normalizedTime > 0.9f)
            {
                if (_target != null)
                {
                    _fsm.TranslateState("Chase");
                }
                else
                {
                    _fsm.TranslateState(_startState);
                }
            }
        }

        public void DeadTimeUpdate()
        {
            //不再对刚体施加力
            rgd.velocity = Vector3.zero;
            rgd.angularVelocity = Vector3.zero;
            // The blood follows the same once-only rule as UpdateDeath.
            if (hasblood)
            {
                return;
            }
            if (Mathf.Repeat(_animation["Death" + deathIndex].normalizedTime, 1.0f) > 0.6f||!_animation.IsPlaying("Death"+deathIndex))
            {
                AIContainer.Instance.blood(root_m);
                hasblood = true;
            }
        }
        #endregion
    }
}
