namespace States
{
    public class IdlePerson : Person
    {
        protected override void Awake()
        {
            base.Awake();
            AddStates();
        }

        protected override void AddStates()
        {
            // The Idle start state first, then the shared reaction states.
            _fsm.AddState("Idle", IdleState());
            base.AddStates();
        }
    }
}
