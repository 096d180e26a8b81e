using System.Collections.Generic;

namespace States
{
    /// <summary>
    /// State built from delegates: onStart, onUpdate and onOver run on entry, each frame and on
    /// exit; each event type has at most one handler, which returns the next state's name.
    /// </summary>
    public class StateWithEventMap : BaseState
    {
        public delegate string StateAction(StateEvent evt);
        public event System.Action onStart;
        public event System.Action onUpdate;
        public event System.Action onOver;
        private Dictionary<EventType, StateAction> actions = new Dictionary<EventType, StateAction>();

        public void addAction(EventType type, StateAction action)
        {
            actions[type] = action;
        }

        public void RemoveAllEvents()
        {
            actions.Clear();
        }

        public override void StartState()
        {
            if (onStart != null)
                onStart();
        }

        public override void StateUpdate()
        {
            if (onUpdate != null)
                onUpdate();
        }

        public override void OverState()
        {
            if (onOver != null)
                onOver();
        }

        public override string PostEvent(StateEvent evt)
        {
            StateAction action;
            if (actions.TryGetValue(evt.msg, out action))
                return action(evt);
            return string.Empty;
        }
    }
}
