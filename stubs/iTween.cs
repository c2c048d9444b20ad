// A small stand-in for the third-party iTween tweening library, written from its callers (MoveTo with Hash only). Not iTween's code.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    Vector3 from, to;
    float duration, elapsed;
    bool started, done;

    // Key/value pairs; keys are compared case-insensitively ("onCompleteTarget" = "oncompletetarget").
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    // Moves target linearly to args["position"] over args["time"] seconds (default 1) of game time,
    // then sends args["oncomplete"] with args["oncompleteparams"] to args["oncompletetarget"] (default: target).
    // A new MoveTo on the same object replaces the running one. "easetype" is ignored: every move is linear.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.done) continue;
            running.done = true;
            Destroy(running);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        tween.to = (Vector3)tween.args["position"];
        tween.duration = tween.args.ContainsKey("time") ? Convert.ToSingle(tween.args["time"]) : 1f;
    }

    void Update()
    {
        if (done) return;
        if (!started)
        {
            from = transform.position;
            started = true;
        }
        elapsed += Time.deltaTime;
        float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
        transform.position = Vector3.Lerp(from, to, t);
        if (t < 1f) return;

        done = true;
        Destroy(this);
        string method = args["oncomplete"] as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject completeTarget = args["oncompletetarget"] as GameObject;
        if (completeTarget == null) completeTarget = gameObject;
        completeTarget.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }
}
