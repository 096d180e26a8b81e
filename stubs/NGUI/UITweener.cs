// Stand-in for NGUI: UITweener with TweenPosition and TweenAlpha. PlayForward/PlayReverse wait
// delay seconds, then move the factor to 1 (to) or 0 (from) over duration seconds in Update, then
// run the onFinished delegates. Uses Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection;
    float mWait;

    public void PlayForward() { Play(1f); }

    public void PlayReverse() { Play(-1f); }

    void Play(float direction)
    {
        mDirection = direction;
        mWait = delay;
    }

    public void SetOnFinished(EventDelegate del)
    {
        onFinished.Clear();
        onFinished.Add(del);
    }

    public void RemoveOnFinished(EventDelegate del)
    {
        onFinished.Remove(del);
    }

    protected void Update()
    {
        if (mDirection == 0f) return;
        float dt = Time.deltaTime;
        if (mWait > 0f)
        {
            mWait -= dt;
            if (mWait > 0f) return;
            dt = -mWait;
        }
        float end = mDirection > 0f ? 1f : 0f;
        // The factor moves linearly and stops once at its end in this stub, while NGUI's UITweener
        // also offers Loop and PingPong styles and an animation curve.
        mFactor = duration > 0f ? Mathf.Clamp01(mFactor + mDirection * dt / duration) : end;
        OnUpdate(mFactor);
        if (mFactor == end)
        {
            mDirection = 0f;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, factor);
    }
}
