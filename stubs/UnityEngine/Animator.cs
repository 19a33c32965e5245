// Stand-in for UnityEngine.Animator: its controller is data in the view (states with a length,
// loop flag, exit state and animation events at given times; which trigger, bool or float enters
// which state; the default state). Events call the named method on the object's scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [Serializable]
    public class AnimationEventData
    {
        public float time;
        public string function;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
    }

    [Serializable]
    public class AnimatorStateData
    {
        public string name;
        public float length = 1;
        public bool loop;
        /// <summary>The state a non-looping state goes to when it ends (it stays when empty).</summary>
        public string next;
        public AnimationEventData[] events = new AnimationEventData[0];
    }

    /// <summary>Enters "to" from "from" (any state when empty) when its trigger is set, its bool
    /// equals value, or its float is above "greater" / below "less".</summary>
    [Serializable]
    public class AnimatorTransitionData
    {
        public string from;
        public string to;
        public string trigger;
        public string @bool;
        public bool value = true;
        public string @float;
        public float greater = float.NegativeInfinity;
        public float less = float.PositiveInfinity;
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public bool loop { get; internal set; }
        public bool IsName(string name) => stateName == name;
        public int shortNameHash => Animator.StringToHash(stateName ?? string.Empty);
    }

    public class Animator : Behaviour
    {
        public string defaultState;
        public AnimatorStateData[] states = new AnimatorStateData[0];
        public AnimatorTransitionData[] transitions = new AnimatorTransitionData[0];
        public float speed = 1;
        public bool applyRootMotion;
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        AnimatorStateData current;
        float stateTime;

        static Animator()
        {
            EngineLoop.componentSteps.Add(dt =>
            {
                foreach (Animator a in EngineLoop.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Animator>().ToList())
                    if (a.enabled && !a.destroyed && a.gameObject.activeInHierarchy) a.Step(dt);
            });
        }

        /// <summary>
        /// Uses string.GetHashCode, which .NET does not promise to keep the same from one process
        /// to the next, whereas Unity's StringToHash gives the same value on every run.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        /// <summary>
        /// Any parameter name is accepted, and an unknown name reads back as false or zero, where
        /// Unity warns that the parameter does not exist.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
        public void Play(string stateName) => Enter(Find(stateName));
        /// <summary>
        /// The layer is ignored because this stub has only one layer.
        /// </summary>
        public void Play(string stateName, int layer) => Play(stateName);
        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); if (current != null) stateTime = normalizedTime * current.length; }
        public void Rebind() { current = null; triggers.Clear(); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            EnsureState();
            // A looping state's normalizedTime stays below 1 here because Step wraps stateTime,
            // whereas Unity's keeps counting finished loops in its integer part.
            return current == null ? default : new AnimatorStateInfo
            {
                stateName = current.name,
                length = current.length,
                loop = current.loop,
                normalizedTime = current.length > 0 ? stateTime / current.length : 1
            };
        }

        AnimatorStateData Find(string name) => states.FirstOrDefault(s => s.name == name);
        void EnsureState() { if (current == null) Enter(Find(defaultState) ?? states.FirstOrDefault()); }
        void Enter(AnimatorStateData state)
        {
            if (state == null) return;
            current = state;
            stateTime = 0;
            FireEvents(-1, 0);
        }

        bool Holds(AnimatorTransitionData t)
        {
            if (!string.IsNullOrEmpty(t.from) && t.from != current.name) return false;
            if (!string.IsNullOrEmpty(t.trigger)) return triggers.Contains(t.trigger);
            if (t.to == current.name) return false;
            if (!string.IsNullOrEmpty(t.@bool)) return GetBool(t.@bool) == t.value;
            if (!string.IsNullOrEmpty(t.@float)) { float f = GetFloat(t.@float); return f > t.greater && f < t.less; }
            return false;
        }

        internal void Step(float dt)
        {
            EnsureState();
            if (current == null) return;
            AnimatorTransitionData taken = transitions.FirstOrDefault(Holds);
            if (taken != null)
            {
                if (!string.IsNullOrEmpty(taken.trigger)) triggers.Remove(taken.trigger);
                // The switch is instant with no blend, and the new state does not advance this
                // step.
                Enter(Find(taken.to));
                return;
            }
            float before = stateTime;
            stateTime += dt * speed;
            if (current.loop && current.length > 0)
            {
                FireEvents(before, stateTime);
                while (stateTime >= current.length)
                {
                    stateTime -= current.length;
                    FireEvents(-1, stateTime);
                }
                return;
            }
            AnimatorStateData at = current;
            FireEvents(before, Math.Min(stateTime, current.length));
            if (current == at && stateTime >= current.length && !string.IsNullOrEmpty(current.next)) Enter(Find(current.next));
        }

        /// <summary>Calls the events in (from, to] on the scripts of this object, as animation events do.</summary>
        void FireEvents(float from, float to)
        {
            AnimatorStateData state = current;
            foreach (AnimationEventData e in state.events)
            {
                if (e.time <= from || e.time > to || current != state || destroyed) continue;
                foreach (MonoBehaviour mb in gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    MethodInfo m = Messages.Find(mb.GetType(), e.function);
                    // A method that is not found is skipped silently, where Unity logs that the
                    // event has no receiver.
                    if (m == null) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    // Only string and float parameters get their own field; any other parameter
                    // type gets the int value, whereas Unity can also pass an AnimationEvent or an
                    // object reference.
                    object arg = ps.Length == 0 ? null
                        : ps[0].ParameterType == typeof(string) ? e.stringParameter
                        : ps[0].ParameterType == typeof(float) ? e.floatParameter
                        : (object)e.intParameter;
                    Messages.Send(mb, e.function, arg);
                }
            }
        }
    }
}
