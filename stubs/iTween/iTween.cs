// Stand-in for the iTween library: MoveTo, ScaleTo and ValueTo add an iTween component to the target that moves the
// value each frame over "time" (after "delay") along "easetype", sends "onupdate" with the value (ValueTo) and
// "oncomplete" at the end as messages to their targets (default: the target itself); Stop removes them.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutSine }

	enum Kind { Move, Scale, Value }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed;
	bool begun, isLocal;
	EaseType easeType;
	Vector3 start, end;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
		{
			t.enabled = false;
			Destroy(t);
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		// A new move or scale takes over from an older one on the same object.
		if (kind != Kind.Value)
			foreach (iTween old in target.GetComponents<iTween>())
				if (old.kind == kind && old.enabled) { old.enabled = false; Destroy(old); }
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		t.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		t.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun) Begin();
		float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		Vector3 v = start + (end - start) * Ease(t);
		if (kind == Kind.Move && isLocal) transform.localPosition = v;
		else if (kind == Kind.Move) transform.position = v;
		else if (kind == Kind.Scale) transform.localScale = v;
		else Send("onupdate", v.x);
		if (t < 1f) return;
		enabled = false;
		Destroy(this);
		Send("oncomplete", null);
	}

	// Start values are read when the tween starts, after its delay; absent axes keep their value.
	void Begin()
	{
		begun = true;
		if (kind == Kind.Value)
		{
			start = new Vector3(Convert.ToSingle(args["from"]), 0, 0);
			end = new Vector3(Convert.ToSingle(args["to"]), 0, 0);
			return;
		}
		start = kind == Kind.Scale ? transform.localScale : isLocal ? transform.localPosition : transform.position;
		end = new Vector3(Axis("x", start.x), Axis("y", start.y), Axis("z", start.z));
	}

	float Axis(string key, float current) { return args.Contains(key) ? Convert.ToSingle(args[key]) : current; }

	float Ease(float t)
	{
		switch (easeType)
		{
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			default: return t;
		}
	}

	void Send(string key, object value)
	{
		if (!args.Contains(key)) return;
		GameObject target = args.Contains(key + "target") ? (GameObject)args[key + "target"] : gameObject;
		target.SendMessage((string)args[key], value, SendMessageOptions.DontRequireReceiver);
	}
}
