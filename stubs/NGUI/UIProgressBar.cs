// Stand-in for NGUI's UIProgressBar and UIScrollBar: a value from 0 to 1 and onDragFinished when the player lets go
// of the thumb. DragTo is the host's drag.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	public OnDragFinished onDragFinished;

	float mValue;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }

	// Host API: the player drags the thumb to `to` and releases it.
	public void DragTo(float to)
	{
		value = to;
		if (onDragFinished != null) onDragFinished();
	}
}

public class UIScrollBar : UIProgressBar
{
}
