/*
 * Runs a scripted non-player character as a state machine. SetState records the new NPCState and
 * calls a matching Begain method, which picks a clip from clipTable, pauses or resumes the Line
 * path and seeds timers. UpdateNpc is called each tick by subclasses: it runs the handler for the
 * current state and polls for gunshots and player distance. Init must run before updates, because
 * it creates the Line and takes the camera that subclasses check. SetAnimationHash must fill
 * clipTable before any state change plays a clip. Enough damage moves the NPC into Dead, which
 * reports the kill to NpcContainer and passes the group index to its Chain.
 */
using Assets.Scripts.FPS;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GameMode = GameManager.GameMode;

namespace Assets.Scripts.FPS
{
    /// <summary>
    /// Subclasses set type in Start before calling base.Start, and call UpdateNpc from their own
    /// update loop. The overridable Change*State hooks decide what follows Idle, Chat and Observe.
    /// </summary>
    public class BaseNPC : BASE_Status
    {
        /// <summary>
        /// Maps the ten logical names used by the state methods to real clip names; filled by
        /// SetAnimationHash.
        /// </summary>
        public System.Collections.Hashtable clipTable = new System.Collections.Hashtable();
        public NPCState state=NPCState.None;
        public NPCType type=NPCType.None;
        /// <summary>
        /// Raycast mask with every layer set except 2, 4, 17 and 26, so Fire's ray passes through
        /// objects on those layers.
        /// </summary>
        protected const int ignoreWalkThru = ~((1 << 2) | (1 << 4) | (1 << 17) | (1 << 26));
        /// <summary>
        /// Child path that Fire searches with transform.Find to get the muzzle position on every
        /// shot.
        /// </summary>
        protected const string firePoint = "Main/Root_M/BackA_M/BackB_M/Chest_M/Scapula_R/Shoulder_R/Elbow_R/Wrist_R/Gun/FirePoint";
        public Line line;
        public GameObject player;
        protected Transform shootTarget;
        public float walkRadius=5;
        /// <summary>
        /// Player distance that triggers shooting in CheckDis.
        /// </summary>
        protected float FireRadius=5f;
        protected float shootTime=4;
        /// <summary>
        /// Countdown of update ticks between shots; rerolled in BegainShoot and after each shot.
        /// </summary>
        protected int fireRate=6;
        /// <summary>
        /// Seconds Observe waits before ChangeObserveState; Response and ChainResponse overwrite it
        /// with 4, 2 or 1.
        /// </summary>
        protected float ObserveTime=2;
        protected int attackDamage=25;
        public Vector3 SpawnPos;
        public Quaternion SpawnRotate;
        /// <summary>
        /// Counted in update ticks, not seconds, by Idle and Chat; rerolled on entering Idle, Chat
        /// or Walk.
        /// </summary>
        protected int thinkTime = 100;
        public Animation animation;
        public AudioClip[] ShootSounds;
        public AudioClip shoutSound;
        public bool isEnemy;
        public bool isTarget;
        public bool HaveGun;
        public bool delivery;
        protected Vector3 targetPosition;
        /// <summary>
        /// Set once the NPC reacts. While it is false, UpdateNpc keeps polling, and Response and
        /// ChainResponse ignore repeat alerts once it is true.
        /// </summary>
        protected bool hasResponse;
        public bool hasHostage = false;
        protected bool ishited = false;
        protected bool hit_head = false;
        /// <summary>
        /// When true, the next MoveAround walk target turns back instead of being a random point;
        /// BegainWalk clears it.
        /// </summary>
        protected bool hitSomething = false;
        /// <summary>
        /// Shared by two states: Observe accumulates elapsed seconds in it, while Shoot stores the
        /// Time.time at which shooting began.
        /// </summary>
        protected float timer;
        protected Camera camera;
        private float smoothing = 5;
        /// <summary>
        /// Whether this NPC joins in when its group is alerted; checked by ChainResponse.
        /// </summary>
        protected bool chain;
        public int groupIndex;
        private Quaternion quater;
        private RaycastHit hit;

        public enum NPCState { Idle, Chat,Delivery,Walk, Shoot, Bolt, Escape, Observe, Dead, None }
        public enum NPCType { Idle, Chat, MoveAround, Move, Hostage,None }

        void Awake()
        {
            // Expects an object tagged Player with a child named FPSmain; if either is missing,
            // this throws.
            player = GameObject.FindGameObjectWithTag("Player").transform.Find("FPSmain").gameObject;
            animation = GetComponent<Animation>();
        }

        protected virtual void Start()
        {
            // state starts as None, so this passes the Dead guard and plays the Idle clip, which
            // needs clipTable to be filled already.
            SetState(state,NPCState.Idle);
        }

        /// <summary>
        /// Needs at least ten clip names in the key order below. Hashtable.Add throws on a
        /// duplicate key, so a second call on the same NPC fails.
        /// </summary>
        public void SetAnimationHash(string[] clips)
        {
            
            clipTable.Add("Idle", clips[0]);
            clipTable.Add("Chat", clips[1]);
            clipTable.Add("Walk", clips[2]);
            clipTable.Add("Run", clips[3]);
            clipTable.Add("Observe", clips[4]);
            clipTable.Add("Attack", clips[5]);
            clipTable.Add("Bolt", clips[6]);
            clipTable.Add("DeathForward", clips[7]);
            clipTable.Add("DeathBackward", clips[8]);
            clipTable.Add("Delivery", clips[9]);
        }

        protected void DieAnimation()
        {
            // Player direction in local space with height dropped, so the dot product with local
            // forward gives front (positive) or back (negative).
            Vector3 hitPoint = transform.InverseTransformDirection(player.transform.position - transform.position);
            hitPoint.y = 0; hitPoint.Normalize();

            // With hitPoint flattened and normalized, dot is the cosine of the angle between the
            // NPC's facing and the direction to the player: 1 in front, -1 behind.
            float dot = Vector3.Dot(Vector3.forward, hitPoint);
            animation.wrapMode = WrapMode.Once;
            if (isEnemy)
            {
                if (state == NPCState.Shoot)
                    animation.CrossFade(clipTable["DeathForward"].ToString(), 0.1f);
                else
                    animation.CrossFade(clipTable["DeathBackward"].ToString(), 0.1f);

            }
            else
            {
                // When the player is exactly to the side (dot is 0), neither branch runs and no
                // death clip starts.
                if (dot > 0)
                    animation.CrossFade(clipTable["DeathForward"].ToString(), 0.1f);
                else if (dot < 0)
                    animation.CrossFade(clipTable["DeathBackward"].ToString(), 0.1f);

            }
        }

        public override void ApplyDamage(int damage, AS_BulletHiter.BodyRegion region)
        {
            // Set before the Dead check, so hits on a corpse still mark the NPC as hit, though hp
            // no longer changes.
            ishited = true;
            if (state == NPCState.Dead)
                return;
            hp -= damage;
            // A hostage dies from any hit, whatever the damage.
            if (type == NPCType.Hostage) hp = 0;
            // Example: hp 30 and a 25-point hit leaves 5 and no state change; a second hit brings
            // it to -20 and sends the NPC to Dead.
            if (hp <= 0)
            {
                switch (region)
                {
                    case AS_BulletHiter.BodyRegion.Head:
                        // Only a killing head hit counts as a headshot; BegainDead then adds
                        // Global.HeadshotScore.
                        hit_head = true;
                        GameManager.instance.headShotNum++;
                        break;

                    case AS_BulletHiter.BodyRegion.Body:
                        break;
                    case AS_BulletHiter.BodyRegion.Leg:
                        break;
                    case AS_BulletHiter.BodyRegion.Arm:
                        break;
                    default:
                        break;
                }
                // The Dead transition runs before base.ApplyDamage, so the kill is reported first.
                SetState(state, NPCState.Dead);
            }
            base.ApplyDamage(damage, region);

        }

        /// <summary>
        /// from is expected to be the current state. Once it is Dead, every transition is ignored;
        /// ResetNpc gets past this by writing state directly. A target with no case, such as None,
        /// is stored with no Begain method run.
        /// </summary>
        public void SetState(NPCState from, NPCState to)
        {
            if (from == NPCState.Dead)
                return;
            state = to;
            switch (to)
            {
                case NPCState.Idle:
                    BegainIdle();
                    break;
                case NPCState.Chat:
                    BegainChat();
                    break;
                case NPCState.Delivery:
                    BegainDelivery();
                    break;
                case NPCState.Observe:
                    BegainObserve();
                    break;
                case NPCState.Walk:
                    BegainWalk();
                    break;
                case NPCState.Shoot:
                    BegainShoot();
                    break;
                case NPCState.Bolt:
                    BegainBolt();
                    break;
                case NPCState.Escape:
                    BegainEscape();
                    break;
                case NPCState.Dead:
                    BegainDead();
                    break;
            }

        }

        void BegainIdle()
        {
            // Each Begain method skips the cross-fade when the model lacks that clip, so the
            // previous animation keeps playing.
            if (animation.GetClip(clipTable["Idle"].ToString()) != null)
            {
                animation.wrapMode = WrapMode.Loop;
                animation.CrossFade(clipTable["Idle"].ToString(), 0.3f);
            }
            if (line != null) line.Stop();
            // Clears the pitch and roll left by LookAt in Shoot, keeping only the yaw.
            StandUpRight();
            hasResponse = false;
            // Integer Random.Range excludes the upper bound, giving 100 to 249 ticks before
            // ChangeIdleState.
            thinkTime = UnityEngine.Random.Range(100, 250);
        }

        void StandUpRight()
        {
            Vector3 angle = transform.eulerAngles;
            angle.x = angle.z = 0; transform.eulerAngles = angle;
        }

        void BegainChat()
        {
            if (animation.GetClip(clipTable["Chat"].ToString()) != null)
            {
                animation.wrapMode = WrapMode.Once;
                animation.CrossFade(clipTable["Chat"].ToString(), 0.3f);
            }
            if (line != null) line.Stop();
            StandUpRight();

            thinkTime = UnityEngine.Random.Range(100, 250);
        }

        void BegainDelivery()
        {
            if (animation.GetClip(clipTable["Delivery"].ToString()) != null)
            {
                animation.wrapMode = WrapMode.Once;
                animation.CrossFade(clipTable["Delivery"].ToString(), 0.3f);
            }
            if (line != null) line.Stop();
            StandUpRight();
        }


        void BegainObserve()
        {
            if (animation.GetClip(clipTable["Observe"].ToString()) != null)
            {
                animation.wrapMode = WrapMode.Loop;
                animation.CrossFade(clipTable["Observe"].ToString(), 0.3f);

            }
            if (line != null) line.Stop();
            StandUpRight();
            // Observe counts up from zero by deltaTime.
            timer = 0;
        }

        void BegainWalk()
        {
            if (animation.GetClip(clipTable["Walk"].ToString()) != null)
            {
                animation.wrapMode = WrapMode.Loop;
                animation.CrossFade(clipTable["Walk"].ToString(), 0.3f);
            }
            // Walk and Escape are the only states that resume the path; every other Begain method
            // stops it.
            if (line != null) line.Resume();


            if (type == NPCType.MoveAround)
            {
                if (!hitSomething)
                {
                    // Random point in a square of side 2 × walkRadius centred on the spawn point;
                    // with walkRadius 5, the x and z offsets fall in -5..5.
                    targetPosition = SpawnPos + new Vector3(UnityEngine.Random.Range(-walkRadius, walkRadius), 0, UnityEngine.Random.Range(-walkRadius, walkRadius));
                }
                else
                {
                    // After a collision, the target becomes 3 units from the current position,
                    // opposite to the old target's offset from spawn. Example: spawn (0,0,0), old
                    // target (4,0,0) and NPC at (3,0,0) give a new target of (0,0,0).
                    targetPosition = -(targetPosition - SpawnPos).normalized * 3 + transform.position;
                    hitSomething = false;
                }
                // Keeps the target level with the NPC, so RotateSmooth does not tilt it.
                targetPosition.y  =transform.position.y;
                thinkTime = UnityEngine.Random.Range(200, 400);
            }
        }

        void BegainShoot()
        {
            if (animation.GetClip(clipTable["Attack"].ToString()) != null)
            {
                animation.wrapMode = WrapMode.Once;
                animation.CrossFade(clipTable["Attack"].ToString(), 0.3f);
            }
            if (line != null) line.Stop();
            // Float Range includes both ends, so shooting lasts 3 to 4.5 seconds; the integer
            // range gives 6 to 11 ticks before the first shot.
            shootTime = UnityEngine.Random.Range(3f, 4.5f);
            fireRate = UnityEngine.Random.Range(6, 12);
            timer = Time.time;

            // An NPC holding a hostage aims at the container's hostage instead of the player.
            if (hasHostage)
                shootTarget = NpcContainer.Instance.hostage.transform;
            else shootTarget = player.transform;
        }

        void BegainBolt()
        {
            if (animation.GetClip(clipTable["Bolt"].ToString()) != null)
            {
                animation.wrapMode = WrapMode.Once;
                animation.CrossFade(clipTable["Bolt"].ToString(), 0.3f);
            }
            if (line != null) line.Stop();
        }

        void BegainEscape()
        {
            if (animation.GetClip(clipTable["Run"].ToString()) != null)
            {
                animation.wrapMode = WrapMode.Loop;
                animation.CrossFade(clipTable["Run"].ToString(), 0.3f);

            }
            if (line != null)
            {
                if (type == NPCType.MoveAround)
                {
                    // Re-anchors the path at the NPC's current position and heads for the nearest
                    // node ahead, since a MoveAround NPC has left the path.
                    line.CurPos = transform.position;
                    line.NextNode = line.GetClosedNode();
                }
                line.Resume();
                // Doubles the path speed, and each later entry into Escape doubles it again;
                // ResetPos restores 0.03.
                line.maxDistanceDelta *= 2;
            }
            hasResponse = true;
        }

        void BegainDead()
        {
            StandUpRight();
            DieAnimation();
            // Scores are reported only when a container exists; a headshot adds
            // Global.HeadshotScore to this NPC's score.
            if (NpcContainer.Instance)
            {
                if (isEnemy)
                {
                    if (hit_head) NpcContainer.Instance.KillEnemy(score + Global.HeadshotScore, isTarget);
                    else NpcContainer.Instance.KillEnemy(score, isTarget);
                }
                else NpcContainer.Instance.KillHostage(this);
            }
            if (line != null) line.Stop();
            NpcContainer.Instance.Chain(groupIndex);

            if (isTarget)
            {
                // A target NPC is expected to carry a child named Arrow(Clone), removed 0.3
                // seconds after death.
                Destroy(transform.Find("Arrow(Clone)").gameObject, 0.3f);
            }

            // In Story mode the body is kept; other modes destroy it after DestroyTime seconds.
            if (Global.CurrentMode != GameMode.Story)
                Destroy(gameObject, DestroyTime);
        }


        protected virtual void UpdateNpc()
        {
            // An alerted NPC whose path has finished goes back to Idle and is removed from the
            // container.
            if (line != null && line.finish && hasResponse)
            {
                SetState(state, NPCState.Idle);
                NpcContainer.Instance.RemoveNpc(this);
            }
            switch (state)
            {
                case NPCState.Idle:
                    Idle();
                    break;
                case NPCState.Chat:
                    Chat();
                    break;
                case NPCState.Delivery:
                    Delivery();
                    break;
                case NPCState.Observe:
                    Observe();
                    break;
                case NPCState.Shoot:
                    Shoot();
                    break;
                case NPCState.Walk:
                    Walk();
                    break;
                case NPCState.Bolt:
                    Bolt();
                    break;
                case NPCState.Escape:
                    Escape();
                    break;
                case NPCState.Dead:
                    Dead();
                    break;
            }
            // Polling runs every fifth frame, and only until the NPC has responded.
            if (!hasResponse && Time.frameCount % 5 == 0)
            {
                // Any gunshot makes a civilian that is not a hostage flee along its path.
                if (Global.gunshooted && !isEnemy && type != NPCType.Hostage)
                {
                    SetState(state, NPCState.Escape);
                }

                if (HaveGun)
                {
                    CheckDis();
                }
            }
        }

        protected virtual void Escape()
        {
            if (line != null)
            {
                // Takes one step along the Line and faces the node it is heading for.
                transform.position = line.MoveToNextNode();
                transform.rotation = Quaternion.LookRotation(line.NodeList[line.NextNode] - transform.position);
            }
        }

        protected virtual void Bolt()
        {
            // Goes back to Shoot once the bolt clip is 96% played, so an armed NPC cycles Shoot,
            // Bolt, Shoot with fresh timings each round.
            if (animation.IsPlaying(clipTable["Bolt"].ToString()) && animation[clipTable["Bolt"].ToString()].normalizedTime > 0.96f)
            {
                SetState(state, NPCState.Shoot);
            }
        }


        protected virtual void Walk()
        { 

        }

        protected virtual void Delivery()
        {
           
        }
        protected virtual void Chat()
        { 
            // Counts down one per update; once the count passes below zero, the subclass hook
            // picks the next state on every call.
            if (thinkTime < 0) ChangeChatState();
            else thinkTime--; 
        }

        protected virtual void ChangeChatState()
        { 
        
        }

        protected virtual void Idle()
        {
            if (thinkTime < 0) ChangeIdleState();
            else thinkTime--;
        }

        protected virtual void ChangeIdleState()
        { 
        
        }

        protected virtual void Observe()
        {
            // With 0.02-second fixed steps, an ObserveTime of 4 lasts about 200 calls.
            if (timer > ObserveTime) ChangeObserveState();
            else timer += Time.deltaTime;
        }

        protected virtual void ChangeObserveState()
        {
            // Armed NPCs open fire after observing; unarmed ones flee.
            if (HaveGun)
                SetState(state, NPCState.Shoot);
            else
                SetState(state, NPCState.Escape);
        }

        protected virtual void Shoot()
        {
            transform.LookAt(shootTarget.position);
            // Ends the burst shootTime seconds after BegainShoot stored timer, moving on to Bolt.
            if (Time.time >= timer + shootTime)
            {
                SetState(state, NPCState.Bolt);
            }
            else if (fireRate < 0)
            {
                fireRate = UnityEngine.Random.Range(6, 12);
                animation.wrapMode = WrapMode.Once;
                animation.CrossFade(clipTable["Attack"].ToString(), 0.1f);
                AddAudio(transform.position);
                // With no hostage, the shot is a raycast at the player; an NPC holding a hostage
                // instead drops back to Idle.
                if (!hasHostage && NpcContainer.Instance)
                {
                    if (Fire())
                        NpcContainer.Instance.HurtPlayer(attackDamage);
                }
                else if (NpcContainer.Instance)
                    SetState(state, NPCState.Idle);
                // When the hero is dead, the NPC stands down, and hasResponse is cleared so
                // polling in UpdateNpc resumes.
                if (NpcContainer.Instance.CheckHeroDead())
                {
                    SetState(state, NPCState.Idle);
                    hasResponse = false;
                }
            }
            else
            {
                fireRate--;
            }
        }

        protected virtual void Dead()
        { 
        
        }

        public virtual void Chain()
        {
            ChainResponse();
        }

        protected void ChainResponse()
        {
            // Only NPCs with the chain flag that have not reacted yet and are not hostages join
            // in: unarmed ones escape, armed ones shoot at once.
            if (!chain || hasResponse || type == NPCType.Hostage) return;
            if (!HaveGun)
            {
                hasResponse = true;
                ObserveTime = 1;
                SetState(state, NPCState.Escape);
            }
            else
            {
                hasResponse = true;
                ObserveTime = 1;
                SetState(state, NPCState.Shoot);
            }
        }
        private void KillHostage()
        { 
            SetState(state,NPCState.Shoot);
        }
        public void CheckDis()
        {
            // Example: with FireRadius 5, a player 4.9 units away triggers Shoot, but one exactly
            // 5 away does not.
            if (Vector3.Distance(transform.position, player.transform.position) < FireRadius)
            {
                hasResponse = true;
                SetState(state, NPCState.Shoot);
            }
        }

        public void AddAudio( Vector3 point)
        {
            // Each shot spawns a throwaway object carrying AS_SoundOnHit with the shoot clips,
            // destroyed after 2 seconds.
            GameObject audioObject = new GameObject("SoundHit");
            AS_SoundOnHit soundhit = audioObject.AddComponent<AS_SoundOnHit>();
            audioObject.transform.position = point;
            soundhit.Sounds = ShootSounds;
            Destroy(audioObject, 2f);
        }

        private bool Fire()
        {
            // Aims at the player's position plus a random offset within a 2-unit sphere, so some
            // shots miss. A shot hits only if the first collider within 500 units under the mask
            // is tagged Player.
            if (Physics.Raycast(new Ray(transform.Find(firePoint).position,
                player.transform.position + UnityEngine.Random.insideUnitSphere * 2 - transform.Find(firePoint).position), out hit, 500, ignoreWalkThru))
            {
                if (string.Equals(hit.transform.tag, "Player"))
                    return true;
            }
            return false;
        }

        #region GetSet
        public virtual void Init(GameObject[] nodes, Line.Mode mode, bool isEnemy, bool haveGun, bool chain, int group,AudioClip shoutSound)
        {
            // Builds a fresh Line on each call, starting from the NPC's current position; the
            // camera taken below is checked by subclass FixedUpdate.
            line = new Line(nodes);
            line.CurPos = transform.position;
            this.isEnemy = isEnemy;
            this.HaveGun = haveGun;
            line.mode = mode;
            this.shoutSound = shoutSound;
            this.chain = chain;
            this.groupIndex = group;
            camera = GameManager.instance.ActionCamera.GetComponent<Camera>();
        }

        public bool CheckDeath()
        {
            return state == NPCState.Dead;
        }

        /// <summary>
        /// Without a hostage the NPC observes for 4 seconds; with a hostage and a gun, for 2. An
        /// unarmed NPC with a hostage stays unchanged, but the group is still alerted below.
        /// </summary>
        public void Response()
        {
            if (hasResponse) return;
            if (!hasHostage)
            {
                hasResponse = true;
                ObserveTime = 4;
                SetState(state, NPCState.Observe);
            }
            else if (HaveGun && hasHostage)
            {

                hasResponse = true;
                ObserveTime = 2;
                SetState(state, NPCState.Observe);
            }
            NpcContainer.Instance.Chain(groupIndex);
        }
        #endregion

        public void RotateSmooth()
        {
            // The lerp factor smoothing × deltaTime, e.g. 5 × 0.02 = 0.1, closes a tenth of the
            // remaining angle per call.
            quater = Quaternion.LookRotation(targetPosition - transform.position);

            transform.rotation = Quaternion.Lerp(transform.rotation, quater, smoothing * Time.deltaTime);
        }

        public void ResetNpc()
        {
            //dont't mix transition and cross fade, if blend weight < 1, the animation will add.
            animation.CrossFade(clipTable["Idle"].ToString(), 0.01f, PlayMode.StopAll);
            // Writing state first lets SetState pass its Dead guard, so a dead NPC comes back to
            // Idle.
            state = NPCState.Idle;
            SetState(state, NPCState.Idle);
            transform.position = SpawnPos;
            transform.rotation = SpawnRotate;
            ishited = false; hit_head = false;
            // Targets keep their current hp; other NPCs are restored to 200.
            if (!isTarget) hp = 200;
            // ResetPos leaves the path stopped, aimed at node 1; CurPos is re-synced to the spawn
            // point.
            line.ResetPos(); line.CurPos = transform.position;
            ParticleSystem[] children = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem child in children)
                Destroy(child.gameObject);
            // Removes every Projector-tagged object in the scene, not only those of this NPC.
            GameObject[] projects = GameObject.FindGameObjectsWithTag("Projector");
            foreach (GameObject project in projects)
                Destroy(project);
        }
    }
}
