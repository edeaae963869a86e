// Stand-in for NGUI's tweens: UITweener moves tweenFactor over `duration` each frame (Once, Loop, PingPong), applies it
// through the subclass and, in Once style, disables itself at the end and runs onFinished; TweenAlpha, TweenColor,
// TweenScale and TweenPosition apply from→to to the widget/panel or the transform.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	public void Play(bool forward = true)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
		Sample(mFactor);
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	void Update()
	{
		// Steps by Time.deltaTime; NGUI's tweener, with ignoreTimeScale on by default, steps by
		// real time instead.
		float f = duration > 0f ? mFactor + mDirection * Time.deltaTime / duration : (mDirection > 0f ? 1f : 0f);
		if (style == Style.Loop)
		{
			if (f > 1f || f < 0f) f -= Mathf.FloorToInt(f);
		}
		else if (style == Style.PingPong)
		{
			if (f > 1f) { f = 2f - f; mDirection = -mDirection; }
			else if (f < 0f) { f = -f; mDirection = -mDirection; }
		}
		else if (mDirection > 0f ? f >= 1f : f <= 0f)
		{
			mFactor = Mathf.Clamp01(f);
			Sample(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		mFactor = Mathf.Clamp01(f);
		Sample(mFactor);
	}

	/// <summary>
	/// Gets the plain linear factor; NGUI first shapes it by the tween's method and animation
	/// curve.
	/// </summary>
	protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float factor)
	{
		float a = Mathf.Lerp(from, to, factor);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = new Color(w.color.r, w.color.g, w.color.b, a);
		else
		{
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = a;
		}
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}
