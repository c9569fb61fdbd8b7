// Stand-in for the Fade asset's fader component used by FadeTest2: alpha goes to 1 (FadeIn, screen
// covered) or 0 (FadeOut, screen clear) over the given time in Update with Time.deltaTime, then
// the callback runs. A new fade replaces one in progress (its callback is dropped).
using System;
using UnityEngine;

public class Fade : MonoBehaviour
{
    /// <summary>0 = clear, 1 = fully covered.</summary>
    public float alpha;

    float from, to, duration, elapsed;
    bool fading;
    Action done;

    public void FadeIn(float time, Action action = null) => Begin(1f, time, action);
    public void FadeOut(float time, Action action = null) => Begin(0f, time, action);

    void Begin(float target, float time, Action action)
    {
        from = alpha; to = target; duration = time; elapsed = 0f; done = action; fading = true;
        if (duration <= 0f) Finish();
    }

    void Update()
    {
        if (!fading) return;
        elapsed += Time.deltaTime;
        if (elapsed >= duration) { Finish(); return; }
        alpha = Mathf.Lerp(from, to, elapsed / duration);
    }

    void Finish()
    {
        alpha = to; fading = false;
        var cb = done; done = null;
        cb?.Invoke();
    }
}
