// Stand-in for the SpriteSlicer2D slicing library: a small working split of the sprite objects that
// a segment crosses from side to side. Each cut object becomes two pieces, copies of it whose box
// covers its own side of the cut; FadeAndDestroy fades a piece out and removes it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Implemented by a component whose object may be sliced; CanSlice is asked at each cut.</summary>
public interface ISliceableSprite
{
    bool CanSlice { get; }
}

public class SpriteSlicer2DSliceInfo
{
    public List<GameObject> ChildObjects = new List<GameObject>();
}

public static class SpriteSlicer2D
{
    /// <summary>Slices every sliceable sprite object that the segment start-end crosses from side
    /// to side, adding one entry a cut object to sliceInfo; the cut originals are destroyed when asked.</summary>
    public static void SliceAllSprites(Vector3 start, Vector3 end, bool destroySlicedObjects, ref List<SpriteSlicer2DSliceInfo> sliceInfo)
    {
        if (sliceInfo == null) sliceInfo = new List<SpriteSlicer2DSliceInfo>();
        var targets = Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled && c.GetComponent<SpriteRenderer>() != null
            && c.GetComponents<MonoBehaviour>().OfType<ISliceableSprite>().Any(s => s.CanSlice)).ToList();
        foreach (var box in targets)
        {
            var t = box.transform;
            Vector2 a = (Vector2)t.InverseTransformPoint(start) - box.offset, b = (Vector2)t.InverseTransformPoint(end) - box.offset;
            var half = box.size * 0.5f;
            if (Inside(a, half) || Inside(b, half) || !Clip(a, b, half, out float t0, out float t1)) continue;
            var enter = a + (b - a) * t0; var exit = a + (b - a) * t1;
            // The cut runs across the box's long side: split there at the cut's middle.
            bool alongX = box.size.x >= box.size.y;
            float at = alongX ? (enter.x + exit.x) / 2 : (enter.y + exit.y) / 2;
            var info = new SpriteSlicer2DSliceInfo();
            float lo = alongX ? -half.x : -half.y, hi = -lo;
            foreach (var (from, to) in new[] { (lo, at), (at, hi) })
            {
                if (to - from < 1e-3f) continue;
                var piece = Object.Instantiate(box.gameObject, t.parent);
                piece.name = box.gameObject.name + "_piece";
                piece.transform.localPosition = t.localPosition; piece.transform.localRotation = t.localRotation; piece.transform.localScale = t.localScale;
                var pb = piece.GetComponent<BoxCollider2D>();
                float mid = (from + to) / 2;
                pb.offset = box.offset + (alongX ? new Vector2(mid, 0) : new Vector2(0, mid));
                pb.size = alongX ? new Vector2(to - from, box.size.y) : new Vector2(box.size.x, to - from);
                foreach (var j in piece.GetComponents<AnchoredJoint2D>())
                {
                    float ja = alongX ? j.anchor.x - box.offset.x : j.anchor.y - box.offset.y;
                    if (ja < from || ja > to) Object.DestroyImmediate(j);
                }
                info.ChildObjects.Add(piece);
            }
            sliceInfo.Add(info);
            if (destroySlicedObjects) Object.Destroy(box.gameObject);
        }
    }

    static bool Inside(Vector2 p, Vector2 half) => System.Math.Abs(p.x) < half.x && System.Math.Abs(p.y) < half.y;

    // Liang-Barsky clip of segment a-b against the box: the entry and exit parameters.
    static bool Clip(Vector2 a, Vector2 b, Vector2 half, out float t0, out float t1)
    {
        t0 = 0; t1 = 1;
        var d = b - a;
        float[] p = { -d.x, d.x, -d.y, d.y }, q = { a.x + half.x, half.x - a.x, a.y + half.y, half.y - a.y };
        for (int i = 0; i < 4; i++)
        {
            if (p[i] == 0) { if (q[i] < 0) return false; continue; }
            float r = q[i] / p[i];
            if (p[i] < 0) t0 = System.Math.Max(t0, r); else t1 = System.Math.Min(t1, r);
        }
        return t0 <= t1;
    }
}

/// <summary>Fades the object's sprite out over a second and then destroys the object.</summary>
public class FadeAndDestroy : MonoBehaviour
{
    public float fadeTime = 1f;
    float elapsed;

    void Update()
    {
        elapsed += Time.deltaTime;
        var sr = GetComponent<SpriteRenderer>();
        if (sr != null) { var c = sr.color; c.a = Mathf.Clamp01(1 - elapsed / fadeTime); sr.color = c; }
        if (elapsed >= fadeTime) Destroy(gameObject);
    }
}
