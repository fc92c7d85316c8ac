/*
 * Replaces iTween, the tween library: each call adds one iTween component to the target object,
 * which, after its delay, animates a value, an audio source, the alpha of the renderers under it, or
 * the rotation, position or scale toward the Hashtable's targets, and sends the named onstart /
 * onupdate / oncomplete callbacks with SendMessage. Stop and StopByName remove the components.
 */
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop, pingPong }

    // The same curves, in the same order, as the HOTween replacement's, which draws them.
    public enum EaseType
    {
        /// <summary>
        /// iTween's spring and punch curves have no value here.
        /// </summary>
        linear,
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic, easeInBounce, easeOutBounce, easeInOutBounce
    }

    private enum Kind { Value, Audio, Fade, Look, Move, Rotate, RotateAdd, Scale }

    private Kind kind;
    private Hashtable args;
    private float time, delay, clock;
    private bool begun, reverse, local;
    private EaseType ease;
    private LoopType loopType;
    private Vector3 from, to, last;
    private AudioSource source;
    private Renderer[] renderers;

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
    public static void AudioTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Audio); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade); }
    public static void LookTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Look); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween t in target.GetComponents<iTween>()) if ((string)t.args["name"] == name) t.Dispose();
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = args;
        t.delay = t.Number("delay", 0);
    }

    private void Dispose()
    {
        enabled = false;
        Destroy(this);
    }

    private float Number(string key, float fallback) { return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback; }

    private Vector3 Read(string key, Func<Transform, Vector3> ofTransform)
    {
        object o = args[key];
        if (o is Transform) return ofTransform((Transform)o);
        if (o is Vector3) return (Vector3)o;
        if (o is Vector2) return (Vector2)o;
        return new Vector3(Convert.ToSingle(o), 0, 0);
    }

    private void Update()
    {
        clock += Time.deltaTime;
        if (clock < delay) return;
        if (!begun)
        {
            begun = true;
            Begin();
            Send("onstart", null);
        }
        float p = time > 0 ? Mathf.Clamp01((clock - delay) / time) : 1;
        Vector3 v = from + (to - from) * Holoville.HOTween.HOTween.Ease((Holoville.HOTween.EaseType)ease, reverse ? 1 - p : p);
        Apply(v);
        object first = args["from"];
        Send("onupdate", kind != Kind.Value ? null : first is Vector3 ? v : first is Vector2 ? (object)(Vector2)v : v.x);
        if (p < 1) return;
        Send("oncomplete", null);
        if (loopType == LoopType.none)
        {
            Dispose();
            return;
        }
        clock = delay;
        reverse ^= loopType == LoopType.pingPong;
        if (loopType == LoopType.loop) last = from;
    }

    // Reads where the tween starts and ends, once its delay has passed.
    private void Begin()
    {
        Transform tr = transform;
        local = args.Contains("islocal") && (bool)args["islocal"];
        // Only EaseType and LoopType values are read here, while iTween also accepts their names
        // as strings, which throw an InvalidCastException in this cast.
        ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
        loopType = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        switch (kind)
        {
            case Kind.Value:
                from = Read("from", null);
                to = Read("to", null);
                break;
            case Kind.Audio:
                source = args["audiosource"] as AudioSource ?? GetComponent<AudioSource>();
                from = new Vector3(source.volume, source.pitch, 0);
                to = new Vector3(Number("volume", source.volume), Number("pitch", source.pitch), 0);
                break;
            case Kind.Fade:
                // Every renderer under the target, as iTween's includechildren (true unless given).
                renderers = GetComponentsInChildren<Renderer>(false);
                from.x = renderers.Length > 0 ? renderers[0].material.color.a : 1;
                to.x = Number("alpha", 0);
                break;
            case Kind.Look:
                from = tr.eulerAngles;
                to = Quaternion.LookRotation(Read("looktarget", t => t.position) - tr.position).eulerAngles;
                break;
            case Kind.Move:
                from = local ? tr.localPosition : tr.position;
                to = Read("position", t => t.position);
                break;
            case Kind.Rotate:
                from = local ? tr.localEulerAngles : tr.eulerAngles;
                to = Read("rotation", t => t.eulerAngles);
                break;
            case Kind.RotateAdd:
                to = Read("amount", null);
                break;
            case Kind.Scale:
                from = tr.localScale;
                to = Read("scale", t => t.localScale);
                break;
        }
        if (kind == Kind.Look || kind == Kind.Rotate)
        {
            to = from + new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z));
        }
        time = args.Contains("speed") ? (to - from).magnitude / Number("speed", 1) : Number("time", 1);
    }

    private void Apply(Vector3 v)
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.Audio:
                source.volume = v.x;
                source.pitch = v.y;
                break;
            case Kind.Fade:
                foreach (Renderer r in renderers)
                {
                    Color c = r.material.color;
                    c.a = v.x;
                    r.material.color = c;
                }
                break;
            case Kind.Look:
            case Kind.Rotate:
                if (local) tr.localEulerAngles = v;
                else tr.eulerAngles = v;
                break;
            case Kind.Move:
                if (local) tr.localPosition = v;
                else tr.position = v;
                break;
            case Kind.RotateAdd:
                tr.Rotate(v - last, args.Contains("space") ? (Space)args["space"] : Space.Self);
                last = v;
                break;
            case Kind.Scale:
                tr.localScale = v;
                break;
        }
    }

    /// <summary>
    /// Only the method name and its target object are read, and iTween's onstartparams,
    /// onupdateparams and oncompleteparams keys are ignored, so onstart and oncomplete always
    /// receive null and onupdate gets only what Update hands it.
    /// </summary>
    private void Send(string key, object value)
    {
        if (!args.Contains(key)) return;
        GameObject receiver = args[key + "target"] as GameObject ?? gameObject;
        receiver.SendMessage((string)args[key], value, SendMessageOptions.DontRequireReceiver);
    }
}
