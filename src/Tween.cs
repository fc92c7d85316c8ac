using System;
using System.Linq;

using UnityEngine;
using System.Collections;

/// <summary>
/// Set of calls to easily animate objects.
/// Makes use of the iTween library to do the animating.
/// </summary>
public class Tween
{
    #region - Audio -
    /// <summary>
    /// Fade the audio volume to a specified level.
    /// </summary>
    /// <param name="audioSource">audioSource to be tweened.</param>
    /// <param name="volume">New volume for the Source.</param>
    /// <param name="pitch">New pitch for the Source.</param>
    /// <param name="name">A unique name to identify the animation and its callbacks.</param>
    /// <param name="time">How long the animation takes.</param>
    /// <param name="delay">Wait time in seconds before the animation starts to execute..</param>
    /// <param name="loopType">Optional looping effect for the animation.</param>
    /// <param name="easeType">Optional transition effect for switching values.</param>
    public static string AudioTo(GameObject target, AudioSource audioSource, float volume = 1.0f, float pitch = 1.0f, float time = 1.0f, float delay = 0.0f, iTween.LoopType loopType = iTween.LoopType.none, iTween.EaseType easeType = iTween.EaseType.linear, GameObject onStartTarget = null, string onStart = "", GameObject onUpdateTarget = null, string onUpdate = "", GameObject onCompleteTarget = null, string onComplete = "", string name = "")
    {
        if (string.IsNullOrEmpty(name))
            name = target.name + "_AudioTo";

        var options = new Hashtable();
        options["name"] = name;
        options["audiosource"] = audioSource;
        options["volume"] = volume;
        options["pitch"] = pitch;
        options["time"] = time;
        if (delay > 0) options["delay"] = delay;
        options["looptype"] = loopType;
        options["easetype"] = easeType;

        if (onStart != string.Empty)
        {
            options["onstarttarget"] = onStartTarget != null ? onStartTarget : target;
            options["onstart"] = onStart;
        }
        if (onUpdate != string.Empty)
        {
            options["onupdatetarget"] = onUpdateTarget != null ? onUpdateTarget : target;
            options["onupdate"] = onUpdate;
        }
        if (onComplete != string.Empty)
        {
            options["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
            options["oncomplete"] = onComplete;
        }

        iTween.AudioTo(target, options);
        return name;
    }
    #endregion

    #region - Fade -
    public static string FadeTo(GameObject target, float alpha, float time = 1.0f, float delay = 0.0f, iTween.LoopType loopType = iTween.LoopType.none, iTween.EaseType easeType = iTween.EaseType.linear, GameObject onStartTarget = null, string onStart = "", GameObject onUpdateTarget = null, string onUpdate = "", GameObject onCompleteTarget = null, string onComplete = "", string name = "")
    {
        if (string.IsNullOrEmpty(name))
            name = target.name + "FadeTo";

        var options = new Hashtable();
        options["name"] = name;
        options["alpha"] = alpha;
        options["time"] = time;
        if (delay > 0) options["delay"] = delay;
        options["looptype"] = loopType;
        options["easetype"] = easeType;

        if (onStart != string.Empty)
        {
            options["onstarttarget"] = onStartTarget != null ? onStartTarget : target;
            options["onstart"] = onStart;
        }
        if (onUpdate != string.Empty)
        {
            options["onupdatetarget"] = onUpdateTarget != null ? onUpdateTarget : target;
            options["onupdate"] = onUpdate;
        }
        if (onComplete != string.Empty)
        {
            options["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
            options["oncomplete"] = onComplete;
        }

        iTween.FadeTo(target, options);
        return name;
    }
    #endregion

    #region - Look -
    /// <summary>
    /// Change the rotation of the target so the forward vector points at lookTarget.
    /// </summary>
    /// <param name="lookTarget">Vector3 world position for the target to focus on.</param>
    /// <param name="name">A unique name to identify the animation and its callbacks.</param>
    /// <param name="time">How long the animation takes.</param>
    /// <param name="speed">Speed of the animation. Overrides the time parameter when non-zero.</param>
    /// <param name="delay">Wait time in seconds before the animation starts to execute..</param>
    /// <param name="loopType">Optional looping effect for the animation.</param>
    /// <param name="easeType">Optional transition effect for switching values.</param>
    public static string LookTo(GameObject target, Vector3 lookTarget, float time = 1.0f, float speed = 0.0f, float delay = 0.0f, iTween.LoopType loopType = iTween.LoopType.none, iTween.EaseType easeType = iTween.EaseType.linear, GameObject onStartTarget = null, string onStart = "", GameObject onUpdateTarget = null, string onUpdate = "", GameObject onCompleteTarget = null, string onComplete = "", string name = "")
    {
        if (string.IsNullOrEmpty(name))
            name = target.name + "_LookTo";

        var options = new Hashtable();
        options["name"] = name;
        options["looktarget"] = lookTarget;
        if (speed == 0) options["time"] = time;
        else options["speed"] = speed;
        if (delay > 0) options["delay"] = delay;
        options["looptype"] = loopType;
        options["easetype"] = easeType;

        if (onStart != string.Empty)
        {
            options["onstarttarget"] = onStartTarget != null ? onStartTarget : target;
            options["onstart"] = onStart;
        }
        if (onUpdate != string.Empty)
        {
            options["onupdatetarget"] = onUpdateTarget != null ? onUpdateTarget : target;
            options["onupdate"] = onUpdate;
        }
        if (onComplete != string.Empty)
        {
            options["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
            options["oncomplete"] = onComplete;
        }

        iTween.LookTo(target, options);
        return name;
    }
    #endregion

    #region - Move -
    /// <summary>
    /// Move an object from is current position to the target position.
    /// </summary>
    /// <param name="position">Destination position of the object being moved.</param>
    /// <param name="name">A unique name to identify the animation and its callbacks.</param>
    /// <param name="time">How long the animation takes.</param>
    /// <param name="speed">Speed of the animation. Overrides the time parameter when non-zero.</param>
    /// <param name="delay">Wait time in seconds before the animation starts to execute..</param>
    /// <param name="loopType">Optional looping effect for the animation.</param>
    /// <param name="easeType">Optional transition effect for switching values.</param>
    public static string MoveTo(GameObject target, Vector3 position, float time = 1.0f, float speed = 0.0f, float delay = 0.0f, bool isLocal = true, iTween.LoopType loopType = iTween.LoopType.none, iTween.EaseType easeType = iTween.EaseType.linear, GameObject onStartTarget = null, string onStart = "", GameObject onUpdateTarget = null, string onUpdate = "", GameObject onCompleteTarget = null, string onComplete = "", string name = "")
    {
        if (string.IsNullOrEmpty(name))
            name = target.name + "_MoveTo";

        var options = new Hashtable();
        options["name"] = name;
        options["position"] = position;
        options["islocal"] = isLocal;
        if (speed == 0) options["time"] = time;
        else options["speed"] = speed;
        if (delay > 0) options["delay"] = delay;
        options["looptype"] = loopType;
        options["easetype"] = easeType;

        if (onStart != string.Empty)
        {
            options["onstarttarget"] = onStartTarget != null ? onStartTarget : target;
            options["onstart"] = onStart;
        }
        if (onUpdate != string.Empty)
        {
            options["onupdatetarget"] = onUpdateTarget != null ? onUpdateTarget : target;
            options["onupdate"] = onUpdate;
        }
        if (onComplete != string.Empty)
        {
            options["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
            options["oncomplete"] = onComplete;
        }

        iTween.MoveTo(target, options);
        return name;
    }
    public static string MoveTo(GameObject target, Transform position, float time = 1.0f, float speed = 0.0f, float delay = 0.0f, bool isLocal = true, iTween.LoopType loopType = iTween.LoopType.none, iTween.EaseType easeType = iTween.EaseType.linear, GameObject onStartTarget = null, string onStart = "", GameObject onUpdateTarget = null, string onUpdate = "", GameObject onCompleteTarget = null, string onComplete = "", string name = "")
    {
        if (string.IsNullOrEmpty(name))
            name = target.name + "_MoveTo";

        var options = new Hashtable();
        options["name"] = name;
        options["position"] = position;
        options["islocal"] = isLocal;
        if (speed == 0) options["time"] = time;
        else options["speed"] = speed;
        if (delay > 0) options["delay"] = delay;
        options["looptype"] = loopType;
        options["easetype"] = easeType;

        if (onStart != string.Empty)
        {
            options["onstarttarget"] = onStartTarget != null ? onStartTarget : target;
            options["onstart"] = onStart;
        }
        if (onUpdate != string.Empty)
        {
            options["onupdatetarget"] = onUpdateTarget != null ? onUpdateTarget : target;
            options["onupdate"] = onUpdate;
        }
        if (onComplete != string.Empty)
        {
            options["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
            options["oncomplete"] = onComplete;
        }

        iTween.MoveTo(target, options);
        return name;
    }
    #endregion

    #region - Rotate -
    /// <summary>
    /// Rotates an object to the specified euler angles (this vector is the final vector position, not additive).
    /// </summary>
    /// <param name="rotation">Destination rotation of the object being moved.</param>
    /// <param name="name">A unique name to identify the animation and its callbacks.</param>
    /// <param name="time">How long the animation takes.</param>
    /// <param name="speed">Speed of the animation. Overrides the time parameter when non-zero.</param>
    /// <param name="delay">Wait time in seconds before the animation starts to execute..</param>
    /// <param name="loopType">Optional looping effect for the animation.</param>
    /// <param name="easeType">Optional transition effect for switching values.</param>
    public static string RotateTo(GameObject target, Vector3 rotation, float time = 1.0f, float speed = 0.0f, float delay = 0.0f, bool isLocal = true, iTween.LoopType loopType = iTween.LoopType.none, iTween.EaseType easeType = iTween.EaseType.linear, GameObject onStartTarget = null, string onStart = "", GameObject onUpdateTarget = null, string onUpdate = "", GameObject onCompleteTarget = null, string onComplete = "", string name = "")
    {
        if (string.IsNullOrEmpty(name))
            name = target.name + "_RotateTo";

        var options = new Hashtable();
        options["name"] = name;
        options["rotation"] = rotation;
        options["islocal"] = isLocal;
        if (speed == 0) options["time"] = time;
        else options["speed"] = speed;
        if (delay > 0) options["delay"] = delay;
        options["looptype"] = loopType;
        options["easetype"] = easeType;

        if (onStart != string.Empty)
        {
            options["onstarttarget"] = onStartTarget != null ? onStartTarget : target;
            options["onstart"] = onStart;
        }
        if (onUpdate != string.Empty)
        {
            options["onupdatetarget"] = onUpdateTarget != null ? onUpdateTarget : target;
            options["onupdate"] = onUpdate;
        }
        if (onComplete != string.Empty)
        {
            options["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
            options["oncomplete"] = onComplete;
        }

        iTween.RotateTo(target, options);
        return name;
    }
    public static string RotateTo(GameObject target, Transform rotation, float time = 1.0f, float speed = 0.0f, float delay = 0.0f, bool isLocal = true, iTween.LoopType loopType = iTween.LoopType.none, iTween.EaseType easeType = iTween.EaseType.linear, GameObject onStartTarget = null, string onStart = "", GameObject onUpdateTarget = null, string onUpdate = "", GameObject onCompleteTarget = null, string onComplete = "", string name = "")
    {
        if (string.IsNullOrEmpty(name))
            name = target.name + "_RotateTo";

        var options = new Hashtable();
        options["name"] = name;
        options["rotation"] = rotation;
        options["islocal"] = isLocal;
        if (speed == 0) options["time"] = time;
        else options["speed"] = speed;
        if (delay > 0) options["delay"] = delay;
        options["looptype"] = loopType;
        options["easetype"] = easeType;

        if (onStart != string.Empty)
        {
            options["onstarttarget"] = onStartTarget != null ? onStartTarget : target;
            options["onstart"] = onStart;
        }
        if (onUpdate != string.Empty)
        {
            options["onupdatetarget"] = onUpdateTarget != null ? onUpdateTarget : target;
            options["onupdate"] = onUpdate;
        }
        if (onComplete != string.Empty)
        {
            options["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
            options["oncomplete"] = onComplete;
        }

        iTween.RotateTo(target, options);
        return name;
    }

    /// <summary>
    /// Adds rotation to an object.
    /// </summary>
    /// <param name="amount">the amount to increment rotation by.</param>
    /// <param name="name">A unique name to identify the animation and its callbacks.</param>
    /// <param name="time">How long the animation takes.</param>
    /// <param name="speed">Speed of the animation. Overrides the time parameter when non-zero.</param>
    /// <param name="delay">Wait time in seconds before the animation starts to execute..</param>
    /// <param name="loopType">Optional looping effect for the animation.</param>
    /// <param name="easeType">Optional transition effect for switching values.</param>
    public static string RotateAdd(GameObject target, Vector3 amount, float time = 1.0f, float speed = 0.0f, float delay = 0.0f, bool isLocal = true, iTween.LoopType loopType = iTween.LoopType.none, iTween.EaseType easeType = iTween.EaseType.linear, GameObject onStartTarget = null, string onStart = "", GameObject onUpdateTarget = null, string onUpdate = "", GameObject onCompleteTarget = null, string onComplete = "", string name = "")
    {
        if (string.IsNullOrEmpty(name))
            name = target.name + "_RotateAdd";

        var options = new Hashtable();
        options["name"] = name;
        options["amount"] = amount;
        options["space"] = isLocal ? Space.Self : Space.World;
        if (speed == 0) options["time"] = time;
        else options["speed"] = speed;
        if (delay > 0) options["delay"] = delay;
        options["looptype"] = loopType;
        options["easetype"] = easeType;

        if (onStart != string.Empty)
        {
            options["onstarttarget"] = onStartTarget != null ? onStartTarget : target;
            options["onstart"] = onStart;
        }
        if (onUpdate != string.Empty)
        {
            options["onupdatetarget"] = onUpdateTarget != null ? onUpdateTarget : target;
            options["onupdate"] = onUpdate;
        }
        if (onComplete != string.Empty)
        {
            options["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
            options["oncomplete"] = onComplete;
        }

        iTween.RotateAdd(target, options);
        return name;
    }
    #endregion

    #region - Scale -
    /// <summary>
    /// Changes an objects scale value over time.
    /// </summary>
    /// <param name="scale">Vector3 the object will be scale to.</param>
    /// <param name="name">A unique name to identify the animation and its callbacks.</param>
    /// <param name="time">How long the animation takes.</param>
    /// <param name="speed">Speed of the animation. Overrides the time parameter when non-zero.</param>
    /// <param name="delay">Wait time in seconds before the animation starts to execute..</param>
    /// <param name="loopType">Optional looping effect for the animation.</param>
    /// <param name="easeType">Optional transition effect for switching values.</param>
    public static string ScaleTo(GameObject target, Vector3 scale, float time = 1.0f, float speed = 0.0f, float delay = 0.0f, bool isLocal = true, iTween.LoopType loopType = iTween.LoopType.none, iTween.EaseType easeType = iTween.EaseType.linear, GameObject onStartTarget = null, string onStart = "", GameObject onUpdateTarget = null, string onUpdate = "", GameObject onCompleteTarget = null, string onComplete = "", string name = "")
    {
        if (string.IsNullOrEmpty(name))
            name = target.name + "_ScaleTo";

        var options = new Hashtable();
        options["name"] = name;
        options["scale"] = scale;
        options["islocal"] = isLocal;
        if (speed == 0) options["time"] = time;
        else options["speed"] = speed;
        if (delay > 0) options["delay"] = delay;
        options["looptype"] = loopType;
        options["easetype"] = easeType;

        if (onStart != string.Empty)
        {
            options["onstarttarget"] = onStartTarget != null ? onStartTarget : target;
            options["onstart"] = onStart;
        }
        if (onUpdate != string.Empty)
        {
            options["onupdatetarget"] = onUpdateTarget != null ? onUpdateTarget : target;
            options["onupdate"] = onUpdate;
        }
        if (onComplete != string.Empty)
        {
            options["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
            options["oncomplete"] = onComplete;
        }

        iTween.ScaleTo(target, options);
        return name;
    }
    public static string ScaleTo(GameObject target, Transform scale, float time = 1.0f, float speed = 0.0f, float delay = 0.0f, bool isLocal = true, iTween.LoopType loopType = iTween.LoopType.none, iTween.EaseType easeType = iTween.EaseType.linear, GameObject onStartTarget = null, string onStart = "", GameObject onUpdateTarget = null, string onUpdate = "", GameObject onCompleteTarget = null, string onComplete = "", string name = "")
    {
        if (string.IsNullOrEmpty(name))
            name = target.name + "_ScaleTo";

        var options = new Hashtable();
        options["name"] = name;
        options["scale"] = scale;
        options["islocal"] = isLocal;
        if (speed == 0) options["time"] = time;
        else options["speed"] = speed;
        if (delay > 0) options["delay"] = delay;
        options["looptype"] = loopType;
        options["easetype"] = easeType;

        if (onStart != string.Empty)
        {
            options["onstarttarget"] = onStartTarget != null ? onStartTarget : target;
            options["onstart"] = onStart;
        }
        if (onUpdate != string.Empty)
        {
            options["onupdatetarget"] = onUpdateTarget != null ? onUpdateTarget : target;
            options["onupdate"] = onUpdate;
        }
        if (onComplete != string.Empty)
        {
            options["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
            options["oncomplete"] = onComplete;
        }

        iTween.ScaleTo(target, options);
        return name;
    }
    #endregion

    #region - Value -
    /// <summary>
    /// Changes value like an object color, light intensity or other general values.
    /// </summary>
    /// <param name="from">Original value.</param>
    /// <param name="to">End value.</param>
    /// <param name="name">A unique name to identify the animation and its callbacks.</param>
    /// <param name="time">How long the animation takes.</param>
    /// <param name="speed">Speed of the animation. Overrides the time parameter when non-zero.</param>
    /// <param name="delay">Wait time in seconds before the animation starts to execute..</param>
    /// <param name="loopType">Optional looping effect for the animation.</param>
    /// <param name="easeType">Optional transition effect for switching values.</param>
    public static string ValueTo(GameObject target, float from, float to, float time = 1.0f, float speed = 0.0f, float delay = 0.0f, iTween.LoopType loopType = iTween.LoopType.none, iTween.EaseType easeType = iTween.EaseType.linear, GameObject onStartTarget = null, string onStart = "", GameObject onUpdateTarget = null, string onUpdate = "", GameObject onCompleteTarget = null, string onComplete = "", string name = "")
    {
        if (string.IsNullOrEmpty(name))
            name = target.name + "_ValueTo";

        var options = new Hashtable();
        options["name"] = name;
        options["from"] = from;
        options["to"] = to;
        if (speed == 0) options["time"] = time;
        else options["speed"] = speed;
        if (delay > 0) options["delay"] = delay;
        options["looptype"] = loopType;
        options["easetype"] = easeType;

        if (onStart != string.Empty)
        {
            options["onstarttarget"] = onStartTarget != null ? onStartTarget : target;
            options["onstart"] = onStart;
        }
        if (onUpdate != string.Empty)
        {
            options["onupdatetarget"] = onUpdateTarget != null ? onUpdateTarget : target;
            options["onupdate"] = onUpdate;
        }
        if (onComplete != string.Empty)
        {
            options["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
            options["oncomplete"] = onComplete;
        }

        iTween.ValueTo(target, options);
        return name;
    }
    public static string ValueTo(GameObject target, Vector2 from, Vector2 to, float time = 1.0f, float speed = 0.0f, float delay = 0.0f, iTween.LoopType loopType = iTween.LoopType.none, iTween.EaseType easeType = iTween.EaseType.linear, GameObject onStartTarget = null, string onStart = "", GameObject onUpdateTarget = null, string onUpdate = "", GameObject onCompleteTarget = null, string onComplete = "", string name = "")
    {
        if (string.IsNullOrEmpty(name))
            name = target.name + "_ValueTo";

        var options = new Hashtable();
        options["name"] = name;
        options["from"] = from;
        options["to"] = to;
        if (speed == 0) options["time"] = time;
        else options["speed"] = speed;
        if (delay > 0) options["delay"] = delay;
        options["looptype"] = loopType;
        options["easetype"] = easeType;

        if (onStart != string.Empty)
        {
            options["onstarttarget"] = onStartTarget != null ? onStartTarget : target;
            options["onstart"] = onStart;
        }
        if (onUpdate != string.Empty)
        {
            options["onupdatetarget"] = onUpdateTarget != null ? onUpdateTarget : target;
            options["onupdate"] = onUpdate;
        }
        if (onComplete != string.Empty)
        {
            options["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
            options["oncomplete"] = onComplete;
        }

        iTween.ValueTo(target, options);
        return name;
    }
    public static string ValueTo(GameObject target, Vector3 from, Vector3 to, float time = 1.0f, float speed = 0.0f, float delay = 0.0f, iTween.LoopType loopType = iTween.LoopType.none, iTween.EaseType easeType = iTween.EaseType.linear, GameObject onStartTarget = null, string onStart = "", GameObject onUpdateTarget = null, string onUpdate = "", GameObject onCompleteTarget = null, string onComplete = "", string name = "")
    {
        if (string.IsNullOrEmpty(name))
            name = target.name + "_ValueTo";

        var options = new Hashtable();
        options["name"] = name;
        options["from"] = from;
        options["to"] = to;
        if (speed == 0) options["time"] = time;
        else options["speed"] = speed;
        if (delay > 0) options["delay"] = delay;
        options["looptype"] = loopType;
        options["easetype"] = easeType;

        if (onStart != string.Empty)
        {
            options["onstarttarget"] = onStartTarget != null ? onStartTarget : target;
            options["onstart"] = onStart;
        }
        if (onUpdate != string.Empty)
        {
            options["onupdatetarget"] = onUpdateTarget != null ? onUpdateTarget : target;
            options["onupdate"] = onUpdate;
        }
        if (onComplete != string.Empty)
        {
            options["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
            options["oncomplete"] = onComplete;
        }

        iTween.ValueTo(target, options);
        return name;
    }
    #endregion

    #region - Other -
    /// <summary>
    /// Stop all tweens playing on the specified target.
    /// </summary>
    /// <param name="target">Object affected by the animations.</param>
    public static void Stop(GameObject target)
    {
        iTween.Stop(target);
    }

    /// <summary>
    /// Stop the tween with the specified name.
    /// </summary>
    /// <param name="name">Unique name used to identify the animation.</param>
    public static void StopByName(GameObject target, string name)
    {
        iTween.StopByName(target, name);
    }
    #endregion
}
