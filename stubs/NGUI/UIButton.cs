// Stand-in for NGUI's EventDelegate (a callback, or a target component and its method's name, and the running of a
// list of them), UIButton (OnClick runs onClick while enabled), UIButtonScale (scales the button while pressed) and
// UIPlayAnimation (plays a clip on click). A delegate is serialized with its target and method, so Instantiate points
// a copied prefab's delegate at the copy's component.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
		mTarget = call.Target as MonoBehaviour;
		mMethodName = call.Method.Name;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public void Execute()
	{
		if (mCallback == null && mTarget != null)
			mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget,
				mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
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
