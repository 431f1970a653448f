// Replacement for the iTween tweening library, written from the game's calls: MoveTo, ScaleTo and
// ValueTo over the engine's frames, with the callbacks sent by name to the target as SendMessage does.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutSine, easeOutBack }
    public enum LoopType { none, pingPong }

    static List<iTween> running = new List<iTween>();

    GameObject target;
    Hashtable args;
    float delay, duration, elapsed, from, to;
    bool started, unscaled;
    EaseType ease;
    LoopType loop;
    Vector3 start, end;
    Action<float> apply;
    Action<iTween> begin;

    static iTween() { Engine.Tick += Update; }

    public static Hashtable Hash(params object[] pairs)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
        return h;
    }

    static float F(Hashtable h, string key, float otherwise)
    {
        return h.ContainsKey(key) ? Convert.ToSingle(h[key]) : otherwise;
    }

    static void Run(GameObject target, Hashtable args, Action<iTween> begin)
    {
        // Without an easetype key this falls back to easeOutQuad, while the iTween library
        // defaults to easeOutExpo. Its one-second default for time matches.
        var t = new iTween
        {
            target = target, args = (Hashtable)args.Clone(),
            delay = F(args, "delay", 0), duration = F(args, "time", 1),
            ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutQuad,
            loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none,
            unscaled = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"],
            begin = begin,
        };
        running.Add(t);
    }

    /// <summary>Moves the position, or the local one with islocal, to the given x, y and z.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
        Run(target, args, t =>
        {
            Transform tr = t.target.transform;
            t.start = local ? tr.localPosition : tr.position;
            t.end = t.Axes(t.start);
            t.apply = k =>
            {
                Vector3 p = t.start + (t.end - t.start) * k;
                if (local) tr.localPosition = p; else tr.position = p;
            };
        });
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Run(target, args, t =>
        {
            Transform tr = t.target.transform;
            t.start = tr.localScale;
            t.end = t.Axes(t.start);
            t.apply = k => tr.localScale = t.start + (t.end - t.start) * k;
        });
    }

    /// <summary>Sends onupdate each frame with the value between from and to, and oncomplete at the end.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Run(target, args, t =>
        {
            t.from = F(t.args, "from", 0);
            t.to = F(t.args, "to", 1);
            t.apply = k =>
            {
                if (t.args.ContainsKey("onupdate")) t.target.SendMessage((string)t.args["onupdate"], t.from + (t.to - t.from) * k);
            };
        });
    }

    Vector3 Axes(Vector3 v)
    {
        // Only the x, y and z keys are read. The library's position key for MoveTo, scale key for
        // ScaleTo, and speed have no effect in this stub.
        return new Vector3(F(args, "x", v.x), F(args, "y", v.y), F(args, "z", v.z));
    }

    static float Ease(EaseType e, float k)
    {
        switch (e)
        {
            case EaseType.easeInQuad: return k * k;
            case EaseType.easeOutQuad: return k * (2 - k);
            case EaseType.easeInOutSine: return (float)(1 - Math.Cos(Math.PI * k)) / 2;
            case EaseType.easeOutBack: { float s = 1.70158f, m = k - 1; return m * m * ((s + 1) * m + s) + 1; }
            default: return k;
        }
    }

    /// <summary>A tween lives with its target: it waits while the target is inactive and ends with it.</summary>
    static void Update()
    {
        foreach (var t in running.ToArray())
        {
            if (t.target == null) { running.Remove(t); continue; }
            if (!t.target.activeInHierarchy) continue;
            float dt = t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (t.delay > 0) { t.delay -= dt; continue; }
            if (!t.started) { t.started = true; t.begin(t); }
            t.elapsed += dt;
            float k = t.duration <= 0 ? 1 : Mathf.Clamp01(t.elapsed / t.duration);
            t.apply(Ease(t.ease, k));
            if (k < 1) continue;
            if (t.loop == LoopType.pingPong)
            {
                t.elapsed = 0;
                Vector3 s = t.start; t.start = t.end; t.end = s;
                float f = t.from; t.from = t.to; t.to = f;
                continue;
            }
            running.Remove(t);
            // Callbacks always go to the tweened object. iTween's oncompletetarget and
            // onupdatetarget keys are ignored here.
            if (t.args.ContainsKey("oncomplete")) t.target.SendMessage((string)t.args["oncomplete"], t.args["oncompleteparams"]);
        }
    }
}
