/*
 * Scales the window target uniformly between from and to by tweening its localScale. The immediate
 * variants set the scale directly and still fire the start and complete events.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

    public class UIWindowScaleEffect : UIWindowEffect
    {
        [SerializeField]
        private float from = 0.001f;
        [SerializeField]
        private float to = 1f;

        public override void Play()
        {
            var parms = new TweenParms();

            // PlugVector3 tweens all three axes of localScale to the same value.
            parms.Prop("localScale", new PlugVector3(Vector3.one * to));

            BuildTween(window.Target.transform, parms, false);
        }

        public override void PlayImmediate()
        {
            CallOnStart(false);

            window.Target.transform.localScale = Vector3.one*to;

            CallOnComplete(false);
        }

        public override void PlayReverse()
        {
            var parms = new TweenParms();

            parms.Prop("localScale", new PlugVector3(Vector3.one * from));

            BuildTween(window.Target.transform, parms, true);
        }

        public override void PlayReverseImmediate()
        {
            CallOnStart(true);

            // Sets the scale directly and still raises the start and complete events with reverse
            // true.
            window.Target.transform.localScale = Vector3.one * from;

            CallOnComplete(true);
        }
    }
