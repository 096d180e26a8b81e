// Stand-in for iTween: MoveTo with the keys the game passes ("x", "time"; EaseType.linear and
// LoopType.none). It moves the object's world x linearly from where it is at the first frame to "x"
// over "time" seconds (Time.deltaTime), then removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }
    public enum LoopType { none }

    float targetX;
    float time;
    float startX;
    float elapsed = -1f;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.targetX = Convert.ToSingle(args["x"]);
        tween.time = Convert.ToSingle(args["time"]);
    }

    void Update()
    {
        if (elapsed < 0f)
        {
            startX = transform.position.x;
            elapsed = 0f;
        }
        else
        {
            elapsed += Time.deltaTime;
        }
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Vector3 pos = transform.position;
        pos.x = startX + (targetX - startX) * t;
        transform.position = pos;
        if (t >= 1f) Destroy(this);
    }
}
