using System.Collections.Generic;

namespace States
{
    /// <summary>
    /// Named states; no state is current until the first TranslateState.
    /// </summary>
    public class AIFSM
    {
        public StateWithEventMap _curState;
        public StateWithEventMap _preState;
        private Dictionary<string, StateWithEventMap> states = new Dictionary<string, StateWithEventMap>();

        public void AddState(string name, StateWithEventMap state)
        {
            states[name] = state;
        }

        /// <summary>
        /// Ends the current state, then starts the named one, also when it is the same state.
        /// </summary>
        public void TranslateState(string name)
        {
            if (_curState != null)
                _curState.OverState();
            _preState = _curState;
            _curState = states[name];
            _curState.StartState();
        }

        public void PostEvent(StateEvent evt)
        {
            string next = _curState.PostEvent(evt);
            if (!string.IsNullOrEmpty(next))
                TranslateState(next);
        }

        public bool EqualsCurState(string name)
        {
            return _curState != null && _curState.name == name;
        }
    }
}
