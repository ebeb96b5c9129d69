// Stand-in for the iTween plugin: move, scale and colour tweens run per frame (scaled time) by an iTween component
// added to the target; "oncomplete" is sent to the target by name when a non-looping tween ends.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, Scale, Color }

    Kind kind;
    Vector3[] path;                 // positions (Move, along the points) or two scales (Scale)
    Color fromColor, toColor;
    float time = 1f, elapsed;
    /// <summary>
    /// The default ease here is "linear", unlike iTween, whose default ease type is easeOutExpo, so
    /// a tween with no "easetype" key moves at an even pace here and eases out there.
    /// </summary>
    string easeType = "linear", loopType = "none", onComplete;
    bool reverse, done;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Keys: "path" (Vector3[]) or "position" (Vector3), "time", "easetype", "looptype", "oncomplete".</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3[] points = args.Contains("path") ? (Vector3[])args["path"]
            : new[] { target.transform.position, (Vector3)args["position"] };
        Launch(target, Kind.Move, args).path = points;
    }

    /// <summary>Keys: "scale" (Vector3), "time", "easetype", "looptype", "oncomplete".</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, Kind.Scale, args);
        tween.path = new[] { target.transform.localScale, (Vector3)args["scale"] };
    }

    public static void MoveFrom(GameObject target, Vector3 position, float time)
    {
        iTween tween = Launch(target, Kind.Move, Hash("time", time));
        tween.path = new[] { position, target.transform.position };
        tween.Apply(0f);
    }

    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        iTween tween = Launch(target, Kind.Scale, Hash("time", time));
        tween.path = new[] { scale, target.transform.localScale };
        tween.Apply(0f);
    }

    /// <summary>Fades the colour of the target's sprites and texts (and of plain renderers' materials), children included.</summary>
    public static void ColorTo(GameObject target, Color color, float time)
    {
        iTween tween = Launch(target, Kind.Color, Hash("time", time));
        tween.fromColor = CurrentColor(target);
        tween.toColor = color;
    }

    // A new tween of a kind ends a running one of the same kind on the target at its end value first.
    static iTween Launch(GameObject target, Kind kind, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.kind == kind && !old.done) old.Finish();
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        if (args.Contains("time")) tween.time = System.Convert.ToSingle(args["time"]);
        if (args.Contains("easetype")) tween.easeType = (string)args["easetype"];
        if (args.Contains("looptype")) tween.loopType = (string)args["looptype"];
        if (args.Contains("oncomplete")) tween.onComplete = (string)args["oncomplete"];
        return tween;
    }

    void Update()
    {
        if (done) return;
        elapsed += Time.deltaTime;
        if (elapsed < time)
        {
            Apply(reverse ? 1f - elapsed / time : elapsed / time);
            return;
        }
        if (loopType == "loop" || loopType == "pingpong")
        {
            Apply(reverse ? 0f : 1f);
            elapsed -= time;
            if (loopType == "pingpong") reverse = !reverse;
            return;
        }
        Finish();
        if (!string.IsNullOrEmpty(onComplete)) gameObject.SendMessage(onComplete);
    }

    void Finish()
    {
        Apply(1f);
        done = true;
        Destroy(this);
    }

    void Apply(float t)
    {
        float e = Ease(easeType, t);
        if (kind == Kind.Move) transform.position = PointOnPath(e);
        else if (kind == Kind.Scale) transform.localScale = path[0] + (path[1] - path[0]) * e;
        else SetColor(gameObject, Color.Lerp(fromColor, toColor, e));
    }

    // Piecewise linear along the points, by length.
    Vector3 PointOnPath(float t)
    {
        // iTween runs a "path" as a curve through its points, while this stub uses straight
        // segments, so points between the given ones differ from iTween's.
        float total = 0f;
        for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
        float along = t * total;
        for (int i = 1; i < path.Length; i++)
        {
            float length = Vector3.Distance(path[i - 1], path[i]);
            if (along <= length || i == path.Length - 1)
                return path[i - 1] + (path[i] - path[i - 1]) * (length > 0f ? along / length : 1f);
            along -= length;
        }
        return path[0];
    }

    static float Ease(string type, float t)
    {
        switch (type)
        {
            case "easeInOutCubic":
                return t < 0.5f ? 4f * t * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) * (2f - 2f * t) / 2f;
            case "easeOutElastic":
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return (float)System.Math.Pow(2, -10 * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
            // Any other ease name, such as easeOutExpo or easeInQuad, runs linearly in this stub,
            // while iTween shapes each of them with its own curve.
            default:
                return t;
        }
    }

    static Color CurrentColor(GameObject target)
    {
        SpriteRoot sprite = target.GetComponentInChildren<SpriteRoot>();
        if (sprite != null) return sprite.color;
        SpriteText text = target.GetComponentInChildren<SpriteText>();
        if (text != null) return text.color;
        Renderer r = target.GetComponentInChildren<Renderer>();
        return r != null && r.material != null ? r.material.color : Color.white;
    }

    static void SetColor(GameObject target, Color c)
    {
        foreach (SpriteRoot s in target.GetComponentsInChildren<SpriteRoot>()) s.SetColor(c);
        foreach (SpriteText s in target.GetComponentsInChildren<SpriteText>()) s.SetColor(c);
        foreach (Renderer r in target.GetComponentsInChildren<Renderer>())
            if (r.GetComponent<SpriteRoot>() == null && r.GetComponent<SpriteText>() == null && r.material != null)
                r.material.color = c;
    }
}
