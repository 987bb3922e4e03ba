// Stand-in for iTween: MoveTo, MoveFrom (world positions) and ScaleFrom (hashtable with x, y, z, time) tween the
// object linearly over game time and leave it where the tween ends.
using System.Collections;
using UnityEngine;

/// <summary>
/// Easing is ignored here: EaseType holds only spring and every tween is a straight Lerp, whereas
/// iTween eases by default and offers many ease types.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { spring }

    Vector3 from, to;
    float duration, elapsed;
    bool scale;

    public static void MoveTo(GameObject target, Vector3 position, float time) => Add(target, false, target.transform.position, position, time);
    public static void MoveFrom(GameObject target, Vector3 position, float time) => Add(target, false, position, target.transform.position, time);

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 s = target.transform.localScale;
        Add(target, true, new Vector3(Get(args, "x", s.x), Get(args, "y", s.y), Get(args, "z", s.z)), s, Get(args, "time", 1f));
    }

    static float Get(Hashtable args, string key, float value) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : value;

    static void Add(GameObject target, bool scale, Vector3 from, Vector3 to, float time)
    {
        iTween t = target.AddComponent<iTween>();
        t.scale = scale;
        t.from = from;
        t.to = to;
        t.duration = time;
        t.Apply(0);
    }

    void Apply(float k)
    {
        Vector3 v = Vector3.Lerp(from, to, k);
        if (scale) transform.localScale = v; else transform.position = v;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1);
        Apply(k);
        if (k >= 1) Destroy(this);
    }
}
