// Plain stand-in for iTween (tweening library): MoveTo only, linear or spring ease.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, spring }

	Vector3 from, to;
	float delay, time, t;
	EaseType ease;
	bool moving;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		// A new tween replaces any running one on the object
		foreach (iTween old in target.GetComponents<iTween>())
		{
			old.enabled = false;
			Destroy(old);
		}
		iTween tw = target.AddComponent<iTween>();
		tw.to = (Vector3)args["position"];
		tw.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tw.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		// Without an easetype this stub moves linearly, unlike iTween, whose default ease is
		// easeOutExpo.
		tw.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f)
				return;
			dt = -delay;
		}
		if (!moving)
		{
			from = transform.position;
			moving = true;
		}
		t += dt;
		float p = time > 0f ? Math.Min(t / time, 1f) : 1f;
		// Spring: overshoots the end, then settles on it
		float e = ease == EaseType.spring ? 1f - (float)(Math.Pow(1 - p, 3) * Math.Cos(3 * Math.PI * p)) : p;
		transform.position = p < 1f ? from + (to - from) * e : to;
		if (p >= 1f)
			Destroy(this);
	}
}
