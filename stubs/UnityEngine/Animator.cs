// Stand-in for Unity's Animator: the states that the scene code gives it, each with a name, a length,
// events (a time, a method name, an optional string: called on the behaviours of its GameObject when the
// time is passed, as Unity's animation events are) and the trigger that leaves it for the state it leads to.
// It starts in its first state and moves on each frame after the coroutines.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        public class State
        {
            public string name;
            public float length;
            public string trigger;
            public string next;
            /// In order of time.
            public readonly List<Event> events = new List<Event>();

            /// Adds an event called when the state's time passes time.
            public State AddEvent(float time, string functionName, string stringParameter = null)
            {
                int index = events.FindLastIndex(e => e.time <= time) + 1;
                events.Insert(index, new Event { time = time, functionName = functionName, stringParameter = stringParameter });
                return this;
            }
        }

        public class Event
        {
            public float time;
            public string functionName;
            public string stringParameter;
        }

        [SerializeField]
        private List<State> states = new List<State>();

        private State current;
        private float time;
        private int nextEvent;

        /// Gives the Animator a state; the first one given is where it starts.
        public State AddState(string name, float length, string trigger = null, string next = null)
        {
            var state = new State { name = name, length = length, trigger = trigger, next = next };
            states.Add(state);
            return state;
        }

        public void Play(string stateName)
        {
            current = states.First(s => s.name == stateName);
            time = 0f;
            nextEvent = 0;
        }

        public void SetTrigger(string name)
        {
            if (current != null && current.trigger == name)
            {
                Play(current.next);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var state = Current;
            return new AnimatorStateInfo { normalizedTime = state == null || state.length <= 0f ? 1f : time / state.length };
        }

        /// The state it is in: the first one until it is told otherwise.
        private State Current
        {
            get
            {
                if (current == null && states.Count > 0)
                {
                    Play(states[0].name);
                }
                return current;
            }
        }

        internal void Tick(float deltaTime)
        {
            var state = Current;
            if (state == null)
            {
                return;
            }
            time += deltaTime;
            var events = state.events;
            while (current == state && nextEvent < events.Count && events[nextEvent].time <= time + 1e-4f)
            {
                var animationEvent = events[nextEvent++];
                foreach (var behaviour in GetComponents<MonoBehaviour>())
                {
                    Player.SendEvent(behaviour, animationEvent.functionName, animationEvent.stringParameter);
                }
            }
        }
    }
}
