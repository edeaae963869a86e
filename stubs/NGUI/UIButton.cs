// Stand-in for NGUI's EventDelegate (a callback and the running of a list of them), UIButton (OnClick runs onClick
// while enabled), UIButtonScale (scales the button while pressed) and UIPlayAnimation (plays a clip on click).
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute()
	{
		if (mCallback != null) mCallback();
	}

	// Runs by index so callbacks may add to or clear the list while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++)
			if (list[i] != null) list[i].Execute();
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	bool mEnabled = true;
	public bool isEnabled { get { return enabled && mEnabled; } set { mEnabled = value; } }

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIButtonScale : MonoBehaviour
{
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);

	Vector3 mScale;
	bool mHeld;

	void OnPress(bool isDown)
	{
		if (!enabled || isDown == mHeld) return;
		if (isDown) mScale = transform.localScale;
		transform.localScale = isDown ? Vector3.Scale(mScale, pressed) : mScale;
		mHeld = isDown;
	}
}

public class UIPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;

	void OnClick()
	{
		if (enabled && target != null) target.Play(clipName);
	}
}
