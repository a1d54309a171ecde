// Stands in for the Unity engine: Animator, playing clips whose events the host declared.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] private string clip;
        [NonSerialized] private float time;
        [NonSerialized] private int fired;
        [NonSerialized] private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Play(string stateName) { Play(stateName, -1, 0f); }

        /// <summary>
        /// Here, layer and normalizedTime are ignored and the clip always restarts from zero. Unity
        /// starts the state at normalizedTime.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            clip = stateName;
            time = 0f;
            fired = 0;
        }

        public void SetBool(string name, bool value) { bools[name] = value; }

        internal void Tick(float dt)
        {
            if (clip == null || !isActiveAndEnabled || !Host.clipEvents.TryGetValue(clip, out List<Host.Call> events)) return;
            string playing = clip;
            time += dt;
            while (clip == playing && fired < events.Count && events[fired].at <= time) gameObject.SendMessage(events[fired++].method);
        }
    }
}
