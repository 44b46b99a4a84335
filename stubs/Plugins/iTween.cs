// Stand-in for the iTween plug-in: MoveTo/MoveBy as a component on the target that moves it (delay, then time seconds, eased) and then sends the onComplete message.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad, easeInCubic }

    [NonSerialized] Hashtable args;
    [NonSerialized] bool moveTo;
    [NonSerialized] float wait, time, elapsed, done;
    [NonSerialized] bool begun;
    [NonSerialized] Vector3 start, target;

    // Keys are read without regard to case, as iTween does.
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return table;
    }

    // "position" (world space) or "x"/"y"/"z".
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, true); }

    // "x"/"y"/"z": amounts along the target's own axes.
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, false); }

    static void Launch(GameObject target, Hashtable args, bool moveTo)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.moveTo = moveTo;
        tween.wait = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
    }

    void Update()
    {
        // Always scaled time; there is no ignoretimescale key as in iTween.
        float dt = Time.deltaTime;
        if (wait > 0f) { wait -= dt; if (wait > 0f) return; dt = -wait; wait = 0f; }
        if (!begun) Begin();
        elapsed += dt;
        float eased = Ease(time > 0f ? Mathf.Clamp01(elapsed / time) : 1f);
        if (moveTo) transform.position = Vector3.Lerp(start, target, eased);
        else transform.Translate(target * (eased - done), Space.Self);
        done = eased;
        if (elapsed < time) return;
        enabled = false;
        // Only the tweened object gets the message; iTween also honours oncompletetarget and
        // oncompleteparams.
        if (args.ContainsKey("oncomplete")) gameObject.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
        Destroy(this);
    }

    void Begin()
    {
        begun = true;
        start = transform.position;
        Vector3 v = moveTo ? (args.ContainsKey("position") ? (Vector3)args["position"] : start) : Vector3.zero;
        if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
        target = v;
    }

    float Ease(float t)
    {
        // Defaults to linear, while iTween's default ease is easeOutExpo.
        EaseType ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        switch (ease)
        {
            case EaseType.easeOutQuad: return -t * (t - 2f);
            case EaseType.easeInCubic: return t * t * t;
            default: return t;
        }
    }
}
