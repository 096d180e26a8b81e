/*
 * Provides state objects for a Dinosaur that do their work through the dinosaur's public methods
 * instead of Animal's protected callbacks. Each constructor names the state and wires its start,
 * update and over callbacks. Attack and Chase set the run animation and speed, add the game-end
 * and common handlers, and play footsteps at 60% of the run clip. Dead plays the death clip and
 * sound, then times the blood effect.
 */
using UnityEngine;
using States;

namespace States.DinosaurStates
{
    public class DinosaurBaseState : StateWithEventMap
    {
        protected Dinosaur dinosaur;
        protected NavController _interaction;
        private DinosaurBaseState(Dinosaur dinosaur)
        {
            this.dinosaur = dinosaur;
            _interaction = dinosaur.GetComponent<NavController>();
        }
    }

    public class AttackState : StateWithEventMap
    {
        private Dinosaur dinosaur;
        public AttackState(Dinosaur dinosaur)
        {
            this.dinosaur = dinosaur;
            name = "Attack";
            onStart += () => { StartAttack();};
            onOver += () => { OverAttack(); };
            onUpdate += () => { UpdateAttack(); };

        }
        protected void UpdateAttack()
        {
            dinosaur.AttackTimeUpdate();
            dinosaur.FootStep("Run", 0.6f);
        }

        protected void OverAttack()
        {
            dinosaur.StartNewRequest();
            RemoveAllEvents();
        }

        protected void StartAttack()
        {
            dinosaur.PlayRunAnimation();
            dinosaur.SetRunSpeed();
            dinosaur.SetTime();
            // dinosaur.AddEvent attaches to the dinosaur's current FSM state, which need not be
            // this object; OverAttack clears this object's own event map.
            dinosaur.AddEvent(EventType.GameWin, dinosaur.GameWin);
            dinosaur.AddEvent(EventType.GameOver, dinosaur.GameOver);
            dinosaur.AddEvents();
        }
    }

    public class ChaseState : StateWithEventMap
    {
        private Dinosaur dinosaur;
        public ChaseState(Dinosaur dinosaur)
        {
            this.dinosaur = dinosaur;
            name = "Chase";
            onStart += () => { StartChase(); };
            onOver += () => { OverChase(); };
            onUpdate += () => { UpdateChase(); };
        }

        protected void UpdateChase()
        {
            dinosaur.ChaseTimeUpdate();
            dinosaur.FootStep("Run", 0.6f);
        }

        protected void OverChase()
        {
            dinosaur.StartNewRequest();
            RemoveAllEvents();
        }

        protected void StartChase()
        {
            dinosaur.PlayRunAnimation();
            dinosaur.SetRunSpeed();
            // ChaseObject hands the current target to the agent, with a stopping distance of 4 for
            // finalObject and 2 otherwise.
            dinosaur.ChaseObject();
            dinosaur.AddEvent(EventType.GameWin, dinosaur.GameWin);
            dinosaur.AddEvent(EventType.GameOver, dinosaur.GameOver);
            dinosaur.AddEvents();
        }

    }

    public class DeadState : StateWithEventMap
    {
        private Dinosaur dinosaur;
        public DeadState(Dinosaur dinosaur)
        {
            this.dinosaur = dinosaur;
            name = "Dead";
            onStart += () => { StartDead(); };
            onUpdate += () => { UpdateDead(); };
            onOver += () => { OverDead(); };

        }

        void StartDead()
        {
            dinosaur.PlayDeadAnimation();
            dinosaur.PlayDeadAudio();
        }

        /// <summary>
        /// DeadTimeUpdate also zeroes the rigidbody's velocity on every call.
        /// </summary>
        void UpdateDead()
        {
            dinosaur.DeadTimeUpdate();
        }

        void OverDead()
        {
       }

    }

}
