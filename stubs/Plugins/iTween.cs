// Stand-in for the iTween tweening plug-in: MoveTo, RotateBy (turns) and ScaleTo change the
// object linearly over "time" seconds of scaled time, frame by frame. Each running tween is an
// iTween component on the object that removes itself when done; time 0 applies at once.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind
    {
        Move,
        Rotate,
        Scale
    }

    Kind kind;
    Vector3 from;
    Vector3 to;
    float duration;
    float elapsed;
    float applied;
    bool finished;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 start = target.transform.position;
        // Only x, y and z are read; iTween's position key is ignored here.
        Vector3 end = new Vector3(Read(args, "x", start.x), Read(args, "y", start.y), Read(args, "z", start.z));
        Launch(target, Kind.Move, start, end, args);
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        Vector3 degrees = new Vector3(Read(args, "x", 0f), Read(args, "y", 0f), Read(args, "z", 0f)) * 360f;
        Launch(target, Kind.Rotate, new Vector3(0f, 0f, 0f), degrees, args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Vector3 start = target.transform.localScale;
        Vector3 end = new Vector3(Read(args, "x", start.x), Read(args, "y", start.y), Read(args, "z", start.z));
        Launch(target, Kind.Scale, start, end, args);
    }

    static float Read(Hashtable args, string key, float fallback)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    static void Launch(GameObject target, Kind kind, Vector3 from, Vector3 to, Hashtable args)
    {
        // Only the time key is read: delay, easetype, oncomplete and other iTween keys are
        // ignored, and every tween is linear, where iTween eases by default.
        float time = Read(args, "time", 1f);
        Debug.Log("[iTween] " + kind + " " + target.name + (kind == Kind.Rotate ? " by (" : " to (") + to.x + ", " + to.y + ", " + to.z + ") over " + time + " s");
        if (time <= 0f)
        {
            Step(target.transform, kind, from, to, 0f, 1f);
            return;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.from = from;
        tween.to = to;
        tween.duration = time;
    }

    // Brings the tween from fraction done to fraction t (0..1).
    static void Step(Transform tr, Kind kind, Vector3 from, Vector3 to, float done, float t)
    {
        if (kind == Kind.Move)
        {
            tr.position = Vector3.Lerp(from, to, t);
        }
        else if (kind == Kind.Scale)
        {
            tr.localScale = Vector3.Lerp(from, to, t);
        }
        else
        {
            tr.Rotate(to * (t - done));
        }
    }

    void Update()
    {
        if (finished)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float t = elapsed >= duration ? 1f : elapsed / duration;
        Step(transform, kind, from, to, applied, t);
        applied = t;
        if (t >= 1f)
        {
            finished = true;
            Debug.Log("[iTween] " + kind + " " + gameObject.name + " done");
            Destroy(this);
        }
    }
}
