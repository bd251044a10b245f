// Stand-in for the DragonBones runtime (a skeletal animation renderer): no animation data, just
// named animations whose loops last one second, loop-complete events and host-raised frame events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public enum AnimationFadeOutMode { SameLayerAndGroup }

    public class EventObject
    {
        public const string FRAME_EVENT = "frameEvent";
        public const string LOOP_COMPLETE = "loopComplete";
        public string name;
    }

    public class Armature
    {
        public bool flipX;
    }

    public class Animation
    {
        public float timeScale = 1;
        public string lastAnimationName;
        public bool isPlaying;
        readonly UnityArmatureComponent owner;
        int playTimes, loopsDone;
        float time;

        internal Animation(UnityArmatureComponent owner)
        {
            this.owner = owner;
        }

        // null replays the last animation; playTimes -1 or 0 loops forever.
        public void Play(string animationName = null, int playTimes = -1)
        {
            if (animationName != null) lastAnimationName = animationName;
            // Unlike DragonBones, where -1 takes the animation's own play count, -1 here loops
            // forever, as 0 does.
            this.playTimes = playTimes;
            loopsDone = 0;
            time = 0;
            isPlaying = true;
        }

        public void FadeIn(string animationName, float fadeInTime = -1, int playTimes = -1, int layer = 0,
            string group = null, AnimationFadeOutMode fadeOutMode = AnimationFadeOutMode.SameLayerAndGroup)
        {
            // Ignores fade time, layer, group and fade-out mode and restarts at once, where
            // DragonBones blends from the current animation.
            Play(animationName, playTimes);
        }

        public void Stop(string animationName = null)
        {
            if (animationName == null || animationName == lastAnimationName) isPlaying = false;
        }

        internal void Step(float dt)
        {
            if (!isPlaying) return;
            time += dt * timeScale;
            while (isPlaying && time >= 1 - 1e-4f) // the epsilon absorbs float drift
            {
                time = Math.Max(time - 1, 0);
                loopsDone++;
                if (playTimes > 0 && loopsDone >= playTimes)
                {
                    isPlaying = false;
                    time = 0;
                }
                owner.Dispatch(EventObject.LOOP_COMPLETE, new EventObject());
            }
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public Armature armature = new Armature();
        readonly Dictionary<string, ListenerDelegate<EventObject>> listeners = new Dictionary<string, ListenerDelegate<EventObject>>();

        public Animation animation { get; }

        public UnityArmatureComponent()
        {
            animation = new Animation(this);
        }

        public void AddEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            listeners.TryGetValue(type, out ListenerDelegate<EventObject> all);
            listeners[type] = all + listener;
        }

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            AddEventListener(type, listener);
        }

        // Host side: raises a frame event, as the armature's data would.
        public void FrameEvent(string name)
        {
            Dispatch(EventObject.FRAME_EVENT, new EventObject { name = name });
        }

        internal void Dispatch(string type, EventObject eventObject)
        {
            if (listeners.TryGetValue(type, out ListenerDelegate<EventObject> all) && all != null) all(type, eventObject);
        }

        void Update()
        {
            animation.Step(Time.deltaTime);
        }
    }
}
