/*
 * Replaces HOTween, the tween engine: HOTween.To tweens public fields or properties of any object
 * by name (float, int, Vector3 and the Vector3 plug-ins) with TweenParms, driven every frame by a
 * hidden object; Tweener, Kill, and the enums the scripts name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseInCubic, EaseOutCubic, EaseInOutCubic,
        EaseInQuart, EaseOutQuart, EaseInOutQuart, EaseInQuint, EaseOutQuint, EaseInOutQuint,
        EaseInSine, EaseOutSine, EaseInOutSine, EaseInExpo, EaseOutExpo, EaseInOutExpo,
        EaseInCirc, EaseOutCirc, EaseInOutCirc, EaseInBack, EaseOutBack, EaseInOutBack,
        EaseInElastic, EaseOutElastic, EaseInOutElastic, EaseInBounce, EaseOutBounce, EaseInOutBounce
    }

    public enum UpdateType { Update, TimeScaleIndependentUpdate }
    public enum LoopType { Yoyo = 1 }
    public enum TweenType { To }

    public static class HOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();
        private static Driver driver;

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            if (driver == null)
            {
                driver = new GameObject("HOTween").AddComponent<Driver>();
            }
            var tweener = new Tweener(target, duration, parms);
            tweens.Add(tweener);
            return tweener;
        }

        public static void Kill(int id) { foreach (Tweener t in tweens.Where(t => t.intId == id).ToList()) t.Kill(); }

        public static void Kill(object target) { foreach (Tweener t in tweens.Where(t => t.target == target).ToList()) t.Kill(); }

        // Every curve eases in by In(family); out and in-out are drawn from it.
        internal static float Ease(EaseType ease, float t)
        {
            if (ease == EaseType.Linear) return t;
            int family = ((int)ease - 1) / 3, kind = ((int)ease - 1) % 3;
            if (kind == 0) return In(family, t);
            if (kind == 1) return 1 - In(family, 1 - t);
            return t < 0.5f ? In(family, t * 2) / 2 : 1 - In(family, 2 - t * 2) / 2;
        }

        private static float In(int family, float t)
        {
            switch (family)
            {
                case 0: case 1: case 2: case 3: return Mathf.Pow(t, family + 2);
                case 4: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case 5: return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
                case 6: return 1 - Mathf.Sqrt(1 - t * t);
                case 7: return t * t * (2.70158f * t - 1.70158f);
                case 8: return t <= 0 || t >= 1 ? t : -Mathf.Pow(2, 10 * (t - 1)) * Mathf.Sin((t - 1.075f) * 2 * Mathf.PI / 0.3f);
                default: return 1 - OutBounce(1 - t);
            }
        }

        // Falls and bounces three times, each bounce lower, to rest at 1.
        private static float OutBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) return 7.5625f * (t - 1.5f / 2.75f) * (t - 1.5f / 2.75f) + 0.75f;
            if (t < 2.5f / 2.75f) return 7.5625f * (t - 2.25f / 2.75f) * (t - 2.25f / 2.75f) + 0.9375f;
            return 7.5625f * (t - 2.625f / 2.75f) * (t - 2.625f / 2.75f) + 0.984375f;
        }

        private class Driver : MonoBehaviour
        {
            private float lastRealtime;

            private void Awake() { lastRealtime = Time.realtimeSinceStartup; }

            private void Update()
            {
                float real = Time.realtimeSinceStartup - lastRealtime;
                lastRealtime = Time.realtimeSinceStartup;
                foreach (Tweener t in tweens.ToList())
                {
                    t.Step(t.parms.updateType == UpdateType.TimeScaleIndependentUpdate ? real : Time.deltaTime);
                }
            }

            private void OnDestroy() { foreach (Tweener t in tweens.ToList()) t.Kill(); }
        }
    }

    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal float delay;
        internal EaseType ease = EaseType.EaseOutQuad;
        internal UpdateType updateType;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool autoKill = true;
        internal TweenDelegate.TweenCallback onStart, onPlay, onUpdate, onComplete;

        public TweenParms Prop(string propName, object endVal)
        {
            props.Add(new KeyValuePair<string, object>(propName, endVal));
            return this;
        }

        public TweenParms Delay(float delay) { this.delay = delay; return this; }
        public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
        public TweenParms UpdateType(UpdateType updateType) { this.updateType = updateType; return this; }
        public TweenParms Loops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public TweenParms AutoKill(bool active) { autoKill = active; return this; }
        public TweenParms OnStart(TweenDelegate.TweenCallback function) { onStart = function; return this; }
        public TweenParms OnPlay(TweenDelegate.TweenCallback function) { onPlay = function; return this; }
        // Nothing in the scripts pauses a tween, so the callback is never called.
        public TweenParms OnPause(TweenDelegate.TweenCallback function) { return this; }
        public TweenParms OnUpdate(TweenDelegate.TweenCallback function) { onUpdate = function; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; return this; }
    }

    public class Tweener
    {
        private static int lastId;

        internal readonly object target;
        internal TweenParms parms;
        private float duration, elapsed;
        private bool playing, started;
        private Prop[] props;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            intId = ++lastId;
            ResetAndChangeParms(TweenType.To, duration, parms);
        }

        public int intId { get; private set; }
        public bool isComplete { get; private set; }
        public bool destroyed { get; private set; }

        public void ResetAndChangeParms(TweenType tweenType, float newDuration, TweenParms newParms)
        {
            duration = newDuration;
            parms = newParms;
            elapsed = 0;
            playing = started = isComplete = false;
        }

        internal void Kill()
        {
            destroyed = true;
            HOTween.tweens.Remove(this);
        }

        private void Call(TweenDelegate.TweenCallback callback) { if (callback != null && !destroyed) callback(); }

        internal void Step(float deltaTime)
        {
            var unityObject = target as UnityEngine.Object;
            if (!ReferenceEquals(unityObject, null) && !unityObject) Kill();
            if (destroyed || isComplete) return;
            if (!playing)
            {
                playing = true;
                Call(parms.onPlay);
            }
            elapsed += deltaTime;
            if (elapsed < parms.delay) return;
            if (!started)
            {
                started = true;
                props = parms.props.Select(x => new Prop(target, x.Key, x.Value)).ToArray();
                Call(parms.onStart);
            }

            float t = elapsed - parms.delay;
            bool done = parms.loops >= 0 && t >= duration * parms.loops;
            int loop = done ? Mathf.Max(parms.loops - 1, 0) : duration > 0 ? (int)(t / duration) : 0;
            float p = done || duration <= 0 ? 1 : t / duration - loop;
            if (parms.loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            float e = HOTween.Ease(parms.ease, p);
            foreach (Prop prop in props) prop.Set(e);
            Call(parms.onUpdate);
            if (!done) return;

            isComplete = true;
            Call(parms.onComplete);
            if (parms.autoKill && isComplete) Kill();
        }

        // One tweened member: its value at the start and the value it goes to.
        private class Prop
        {
            private readonly object target;
            private readonly FieldInfo field;
            private readonly PropertyInfo property;
            private readonly object start, end;
            private readonly ABSTweenPlugin plug;

            public Prop(object target, string name, object endValue)
            {
                this.target = target;
                field = target.GetType().GetField(name);
                if (field == null) property = target.GetType().GetProperty(name);
                start = Get();
                plug = endValue as ABSTweenPlugin;
                if (plug == null) end = Convert.ChangeType(endValue, start.GetType());
            }

            private object Get() { return field != null ? field.GetValue(target) : property.GetValue(target, null); }

            public void Set(float e)
            {
                object value;
                if (plug != null) value = plug.Blend((Vector3)Get(), (Vector3)start, e);
                else if (start is Vector3) value = (Vector3)start + ((Vector3)end - (Vector3)start) * e;
                else
                {
                    float a = Convert.ToSingle(start), f = a + (Convert.ToSingle(end) - a) * e;
                    value = start is int ? (object)Mathf.RoundToInt(f) : f;
                }
                if (field != null) field.SetValue(target, value);
                else property.SetValue(target, value, null);
            }
        }
    }
}

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}

namespace Holoville.HOTween.Plugins.Core
{
    public abstract class ABSTweenPlugin
    {
        // The member's value at eased position e, given its current value and its value at the start.
        internal abstract Vector3 Blend(Vector3 current, Vector3 start, float e);
    }

    public class PlugVector3 : ABSTweenPlugin
    {
        private readonly Vector3 to;

        public PlugVector3(Vector3 endVal) { to = endVal; }

        internal override Vector3 Blend(Vector3 current, Vector3 start, float e) { return start + (to - start) * e; }
    }
}

namespace Holoville.HOTween.Plugins
{
    public class PlugVector3X : Holoville.HOTween.Plugins.Core.ABSTweenPlugin
    {
        private readonly float to;

        public PlugVector3X(float endVal) { to = endVal; }

        internal override Vector3 Blend(Vector3 current, Vector3 start, float e)
        {
            current.x = start.x + (to - start.x) * e;
            return current;
        }
    }

    public class PlugVector3Y : Holoville.HOTween.Plugins.Core.ABSTweenPlugin
    {
        private readonly float to;

        public PlugVector3Y(float endVal) { to = endVal; }

        internal override Vector3 Blend(Vector3 current, Vector3 start, float e)
        {
            current.y = start.y + (to - start.y) * e;
            return current;
        }
    }
}
