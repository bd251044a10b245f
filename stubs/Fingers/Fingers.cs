// Stand-in for Fingers (asset-store gesture library): a small working replacement that reads the
// mouse as the one finger and recognises tap, double tap, swipe and long press.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Fingers also has states such as Failed, which this stub lacks; a recognizer that does not
    /// succeed stays Possible.
    /// </summary>
    public enum GestureRecognizerState { Possible, Began, Executing, Ended }

    public class FingersScript : MonoBehaviour
    {
        readonly List<GestureRecognizer> gestures = new List<GestureRecognizer>();

        public static FingersScript Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        public bool AddGesture(GestureRecognizer gesture)
        {
            if (gesture == null || gestures.Contains(gesture)) return false;
            gestures.Add(gesture);
            return true;
        }

        void Update()
        {
            Vector3 p = Input.mousePosition;
            bool down = Input.GetMouseButton(0);
            foreach (GestureRecognizer g in gestures.ToArray()) g.Feed(down, p.x, p.y, Time.deltaTime);
        }

        // A press held across a disable is forgotten.
        void OnDisable()
        {
            foreach (GestureRecognizer g in gestures) g.Reset();
        }
    }

    public abstract class GestureRecognizer
    {
        /// <summary>
        /// These limits are fixed here for every recognizer, where Fingers lets each recognizer set
        /// its own thresholds.
        /// </summary>
        private protected const float MaxTapTime = 0.35f, MoveThreshold = 20f, Eps = 1e-4f; // Eps absorbs float drift
        private protected bool down;
        private protected float downX, downY, downTime, upTime, maxMove;

        public GestureRecognizerState State { get; private set; }
        public float FocusX { get; private set; }
        public float FocusY { get; private set; }
        public Action<GestureRecognizer> StateUpdated;

        private protected void SetState(GestureRecognizerState state)
        {
            State = state;
            if (state != GestureRecognizerState.Possible) StateUpdated?.Invoke(this);
        }

        internal virtual void Reset()
        {
            down = false;
            State = GestureRecognizerState.Possible;
        }

        // One frame of pointer input; times are summed from deltaTime.
        internal void Feed(bool isDown, float x, float y, float dt)
        {
            if (down) downTime += dt;
            else upTime += dt;
            if (!isDown && !down) return;
            FocusX = x;
            FocusY = y;
            if (isDown && !down)
            {
                down = true;
                downX = x;
                downY = y;
                downTime = 0;
                maxMove = 0;
                OnDown();
                return;
            }
            float dx = x - downX, dy = y - downY;
            maxMove = Math.Max(maxMove, (float)Math.Sqrt(dx * dx + dy * dy));
            if (isDown)
            {
                OnHeld();
                return;
            }
            down = false;
            upTime = 0;
            OnUp();
        }

        private protected virtual void OnDown()
        {
        }

        private protected virtual void OnHeld()
        {
        }

        private protected abstract void OnUp();
    }

    public class TapGestureRecognizer : GestureRecognizer
    {
        public int NumberOfTapsRequired = 1;
        int taps;

        internal override void Reset()
        {
            base.Reset();
            taps = 0;
        }

        private protected override void OnDown()
        {
            // A further tap must start within MaxTapTime of the last release.
            if (upTime > MaxTapTime + Eps) taps = 0;
        }

        private protected override void OnUp()
        {
            if (downTime > MaxTapTime + Eps || maxMove >= MoveThreshold)
            {
                taps = 0;
                return;
            }
            if (++taps < NumberOfTapsRequired) return;
            SetState(GestureRecognizerState.Ended);
            Reset();
        }
    }

    public class SwipeGestureRecognizer : GestureRecognizer
    {
        public float StartFocusX { get; private set; }
        public float StartFocusY { get; private set; }
        public float VelocityX { get; private set; }
        public float VelocityY { get; private set; }

        private protected override void OnUp()
        {
            float dx = FocusX - downX, dy = FocusY - downY;
            if (Math.Sqrt(dx * dx + dy * dy) < 50) return;
            StartFocusX = downX;
            StartFocusY = downY;
            VelocityX = downTime > 0 ? dx / downTime : 0;
            VelocityY = downTime > 0 ? dy / downTime : 0;
            SetState(GestureRecognizerState.Ended);
            Reset();
        }
    }

    public class LongPressGestureRecognizer : GestureRecognizer
    {
        private protected override void OnHeld()
        {
            if (State != GestureRecognizerState.Possible) SetState(GestureRecognizerState.Executing);
            else if (maxMove < MoveThreshold && downTime >= 0.5f - Eps) SetState(GestureRecognizerState.Began);
        }

        private protected override void OnUp()
        {
            if (State != GestureRecognizerState.Possible) SetState(GestureRecognizerState.Ended);
            Reset();
        }
    }
}
