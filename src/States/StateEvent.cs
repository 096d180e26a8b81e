/*
 * An event type plus an untyped payload, posted to state machines.
 */
using UnityEngine;

namespace States
{
    public class StateEvent
    {
        public EventType msg = EventType.None;
        public object obj;
    }
}
