// Stand-in for the iTween library: ValueTo, MoveTo, ScaleTo and RotateAdd run over the engine's
// frames as a component on the target, send the onstart/onupdate/oncomplete messages, then remove
// themselves.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only three ease types exist in this stub; iTween itself offers many more, such as
	/// easeOutExpo, spring and bounce.
	/// </summary>
	public enum EaseType { linear, easeInCubic, easeOutCubic }

	enum Kind { Value, Move, Scale, RotateAdd }

	Kind kind;
	Hashtable args;
	float time = 1f, delay, elapsed;
	bool ignoreTimeScale, started;
	/// <summary>
	/// A tween given no easetype eases out cubically in this stub, while iTween's own default ease
	/// is easeOutExpo.
	/// </summary>
	EaseType ease = EaseType.easeOutCubic;
	Vector3 from, to;
	bool isLocal;

	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd); }

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tw = target.AddComponent<iTween>();
		tw.kind = kind;
		tw.args = args;
		if (args.ContainsKey("time")) tw.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) tw.delay = Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("easetype")) tw.ease = (EaseType)args["easetype"];
		if (args.ContainsKey("ignoretimescale")) tw.ignoreTimeScale = (bool)args["ignoretimescale"];
		if (args.ContainsKey("isLocal")) tw.isLocal = (bool)args["isLocal"];
	}

	static Vector3 AsVector(object o) { return o is Vector3 v ? v : new Vector3(Convert.ToSingle(o), 0, 0); }

	void Begin()
	{
		started = true;
		switch (kind)
		{
			case Kind.Value: from = AsVector(args["from"]); to = AsVector(args["to"]); break;
			case Kind.Move:
				from = isLocal ? transform.localPosition : transform.position;
				to = args.ContainsKey("position") ? AsVector(args["position"]) : from;
				break;
			case Kind.Scale: from = transform.localScale; to = args.ContainsKey("scale") ? AsVector(args["scale"]) : from; break;
			case Kind.RotateAdd: from = transform.localEulerAngles; to = from + AsVector(args["amount"]); break;
		}
		Send("onstart", null);
	}

	void Send(string key, object value)
	{
		if (!args.ContainsKey(key)) return;
		GameObject target = args.ContainsKey(key + "target") ? (GameObject)args[key + "target"] : gameObject;
		if (target) target.SendMessage((string)args[key], value, SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(EaseType e, float t)
	{
		switch (e)
		{
			case EaseType.linear: return t;
			case EaseType.easeInCubic: return t * t * t;
			default: { float u = t - 1f; return u * u * u + 1f; }
		}
	}

	void Update()
	{
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay) return;
		if (!started) Begin();
		float t = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
		Vector3 v = Vector3.LerpUnclamped(from, to, Ease(ease, t));
		switch (kind)
		{
			case Kind.Value: Send("onupdate", args["from"] is Vector3 ? (object)v : v.x); break;
			case Kind.Move: if (isLocal) transform.localPosition = v; else transform.position = v; Send("onupdate", null); break;
			case Kind.Scale: transform.localScale = v; Send("onupdate", null); break;
			case Kind.RotateAdd: transform.localEulerAngles = v; Send("onupdate", null); break;
		}
		if (t >= 1f)
		{
			Send("oncomplete", null);
			Destroy(this);
		}
	}
}
