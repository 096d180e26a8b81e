/*
 * A person that starts out walking: Awake registers Walk and then the shared Escape, Afraid,
 * Fightback and Death states.
 */
namespace States
{
    class WalkPerson : Person
    {
        protected override void Awake()
        {
            base.Awake();
            AddStates();
        }

        protected override void StartWalk()
        {
            base.StartWalk();
        }

        protected override void AddStates()
        {
            _fsm.AddState("Walk", WalkState());
            base.AddStates();
        }
    }
}
