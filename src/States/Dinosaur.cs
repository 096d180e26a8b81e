/*
 * Registers the Animal states for a dinosaur, runs the current state every frame from Update, and
 * hunts people. While idling, walking or chasing, it searches AIContainer's persons for the
 * nearest living one in front and within sensing range; a new one becomes the target and the
 * dinosaur enters Chase. The frames counter spaces out these searches during Walk and Chase.
 */
using System.Collections.Generic;
using UnityEngine;

namespace States
{
    public class Dinosaur : Animal
    {
        public GameObject _eyes;
        public int queue;
        #region Shake
        /// <summary>
        /// Countdown shared by the walk and chase updates: starting at 5, the first search comes on
        /// the sixth call that reaches it, then one every five calls.
        /// </summary>
        int frames = 5;
        #endregion

        protected override void Awake()
        {
            base.Awake();
        }
        protected override void AddStates()
        {
            #region 添加子状态机
            //添加动物基本行为
            _fsm.AddState("Idle", IdleState());
            _fsm.AddState("Walk", WalkState());
            _fsm.AddState("Chase", ChaseState());
            _fsm.AddState("Attack", AttackState());
            _fsm.AddState("Observe", ObserveState());
            _fsm.AddState("Wait", WaitState());
            _fsm.AddState("Shout", ShoutState());
            _fsm.AddState("Death", DeathState());
            _fsm.AddState("Behited", BehitedState());

            base.AddStates();
            #endregion
        }
        /// <summary>
        /// Calls the current state's StateUpdate once per frame.
        /// </summary>
        void Update()
        {
            _fsm._curState.StateUpdate();
        }

        /// <summary>
        /// Idle searches on every update, without the frames countdown.
        /// </summary>
        protected override void UpdateIdle()
        {
            //检测是否有目标
            base.UpdateIdle();
            CheckForNewChase("Chase");
        }

        protected override void UpdateWalk()
        {
            //检测是否有目标
            base.UpdateWalk();
            if (frames <= 0)
            {
                frames = 5;
                CheckForNewChase("Chase");
            }
            frames--;
        }

        /// <summary>
        /// Does the same as UpdateWalk, for the external state classes.
        /// </summary>
        public void WalkTimeUpdate()
        {
            _interaction.WalkTimeUpdate();
            if (frames <= 0)
            {
                frames = 5;
                CheckForNewChase("Chase");
            }
            frames--;
        }

        /// <summary>
        /// Chasing finalObject never switches target. Otherwise new targets are looked for only
        /// while _behited is false, so a creature that has been hit keeps its target.
        /// </summary>
        protected override void UpdateChase()
        {
            base.UpdateChase();
            if (_target == finalObject)
            {
                return;
            }
            //没有行动过的情况下 或者 丢失目标继续查找
            if (!_status._behited && frames <= 0)
            {
                frames = 5;
                CheckForNewChase("Chase");
            }
            frames--;
        }
        public void ChaseTimeUpdate()
        {
            _interaction.ChaseTimeUpdate();
            if (_target == finalObject)
            {
                return;
            }
            //没有行动过的情况下 或者 丢失目标继续查找
            if (!_status._behited && frames <= 0)
            {
                frames = 5;
                CheckForNewChase("Chase");
            }
            frames--;
        }
        protected override void OverAttack()
        {
            base.OverAttack();
        }
        /// <summary>
        /// Drops people in the Death state and anyone at or beyond sensingRange; null or empty
        /// input gives null.
        /// </summary>
        private List<Person> CheckDistance(List<Person> persons)
        {
            if (persons == null || persons.Count == 0)
            {
                return null;
            }
            List<Person> new_persons = new List<Person>();
            foreach (Person person in persons)
            {
                if (person.EqualsCurState("Death"))//跳过死亡目标
                {
                    continue;
                }
                if ((Vector3.Distance(transform.position, person.transform.position)) < _status.sensingRange)
                {
                    new_persons.Add(person);
                }
            }
            return new_persons;
        }

        /// <summary>
        /// Keeps the closest person nearer than sensingRange whose direction has a positive dot
        /// product with forward, that is, one in front; returns null if nobody qualifies.
        /// </summary>
        private GameObject GetTheNearestPerson(List<Person> persons)
        {
            if (persons == null || persons.Count == 0)
            {
                return null;
            }
            float value = _status.sensingRange;
            GameObject obj = null;
            foreach (Person person in persons)
            {
                if ((Vector3.Distance(transform.position, person.transform.position)) < value)
                {
                    //必须在前方
                    if (Vector3.Dot(transform.forward, (person.transform.position - transform.position).normalized) > 0.0f)
                    {
                        value = Vector3.Distance(transform.position, person.transform.position);
                        obj = person.gameObject;
                    }
                }
            }
            return obj;
        }
        //如果有目标，则切换状态为Chase
        public void CheckForNewChase(string nextState)
        {
            GameObject obj = GetTheNearestPerson(CheckDistance(AIContainer.Instance.persons));
            if (obj == null || _target == obj)
            {
                return;
            }
            _target = obj;
            _interaction.StartNewRequest();
            _fsm.TranslateState(nextState);
        }
    }
}
