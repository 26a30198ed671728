// Stand-in for the GoKit tween library: tweens move their targets' properties over the engine's
// frames with the named easing, and call their completion handlers. The enums GoKit declares in
// src/GoTypes.cs are used as they are.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum GoEaseType
{
	Linear, SineIn, SineOut, SineInOut, BackIn, BackOut, ElasticOut
}

public static class GoEase
{
	public static float Apply(GoEaseType type, float t)
	{
		const float s = 1.70158f;
		switch (type)
		{
			case GoEaseType.SineIn: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case GoEaseType.SineOut: return Mathf.Sin(t * Mathf.PI / 2f);
			case GoEaseType.SineInOut: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			case GoEaseType.BackIn: return t * t * ((s + 1f) * t - s);
			case GoEaseType.BackOut: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
			case GoEaseType.ElasticOut: return t == 0f || t == 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
			default: return t;
		}
	}
}

/// <summary>Runs every added tween each frame.</summary>
public class Go : MonoBehaviour
{
	static Go driver;
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GoTween(target, duration, config);
		addTween(tween);
		return tween;
	}

	public static void addTween(AbstractGoTween tween)
	{
		if (!driver)
		{
			tweens.Clear();
			GameObject go = new GameObject("GoKit");
			DontDestroyOnLoad(go);
			driver = go.AddComponent<Go>();
		}
		if (!tweens.Contains(tween)) tweens.Add(tween);
	}

	public static bool removeTween(AbstractGoTween tween)
	{
		return tween != null && tweens.Remove(tween);
	}

	void Update()
	{
		foreach (AbstractGoTween tween in tweens.ToArray())
		{
			// In this stub, every update type other than TimeScaleIndependentUpdate advances in
			// Update with Time.deltaTime. GoKit instead runs LateUpdate and FixedUpdate tweens in
			// those callbacks, and FixedUpdate ones with the fixed delta.
			float dt = tween.updateType == GoUpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
			if (tween.update(dt) && tween.autoRemoveOnComplete) tweens.Remove(tween);
		}
	}
}

public class GoTweenConfig
{
	internal readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();
	internal float delay;
	internal GoEaseType easeType = GoEaseType.Linear;
	internal Action<AbstractGoTween> onCompleteHandler;
	internal GoUpdateType updateType = GoUpdateType.Update;
	internal bool isPaused;
	internal bool isFrom;

	public GoTweenConfig addTweenProperty(AbstractTweenProperty p) { properties.Add(p); return this; }
	public GoTweenConfig scale(float end) { return scale(new Vector3(end, end, end), false); }
	public GoTweenConfig scale(float end, bool isRelative) { return scale(new Vector3(end, end, end), isRelative); }
	public GoTweenConfig scale(Vector3 end) { return scale(end, false); }
	public GoTweenConfig scale(Vector3 end, bool isRelative) { return addTweenProperty(new ScaleTweenProperty(end, isRelative)); }
	public GoTweenConfig position(Vector3 end) { return position(end, false); }
	public GoTweenConfig position(Vector3 end, bool isRelative) { return addTweenProperty(new PositionTweenProperty(end, isRelative)); }
	public GoTweenConfig localPosition(Vector3 end) { return localPosition(end, false); }
	public GoTweenConfig localPosition(Vector3 end, bool isRelative) { return addTweenProperty(new PositionTweenProperty(end, isRelative, true)); }
	public GoTweenConfig floatProp(string name, float end) { return floatProp(name, end, false); }
	public GoTweenConfig floatProp(string name, float end, bool isRelative) { return addTweenProperty(new FloatTweenProperty(name, end, isRelative)); }
	public GoTweenConfig colorProp(string name, Color end) { return colorProp(name, end, false); }
	public GoTweenConfig colorProp(string name, Color end, bool isRelative) { return addTweenProperty(new ColorTweenProperty(name, end, isRelative)); }
	public GoTweenConfig setEaseType(GoEaseType type) { easeType = type; return this; }
	public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }
	public GoTweenConfig onComplete(Action<AbstractGoTween> handler) { onCompleteHandler += handler; return this; }
	public GoTweenConfig setUpdateType(GoUpdateType type) { updateType = type; return this; }
	public GoTweenConfig startPaused() { isPaused = true; return this; }
	public GoTweenConfig setIsFrom() { isFrom = true; return this; }
}

public class GoTweenCollectionConfig
{
	internal GoUpdateType updateType = GoUpdateType.Update;
	public GoTweenCollectionConfig setUpdateType(GoUpdateType type) { updateType = type; return this; }
}

public abstract class AbstractGoTween
{
	public GoTweenState state = GoTweenState.Paused;
	public bool autoRemoveOnComplete = true;
	public GoUpdateType updateType = GoUpdateType.Update;
	public float duration;
	public float totalElapsedTime { get; protected set; }
	protected Action<AbstractGoTween> onCompleteHandler;

	/// <summary>Advances the tween; true once it has completed.</summary>
	public bool update(float dt)
	{
		if (state != GoTweenState.Running) return state == GoTweenState.Complete;
		totalElapsedTime = Mathf.Clamp(totalElapsedTime + dt, 0f, duration);
		apply(totalElapsedTime);
		if (totalElapsedTime >= duration)
		{
			state = GoTweenState.Complete;
			if (onCompleteHandler != null) onCompleteHandler(this);
			return true;
		}
		return false;
	}

	/// <summary>Sets the tween to its state at the given time.</summary>
	protected abstract void apply(float time);

	public void play() { state = GoTweenState.Running; Go.addTween(this); }
	public void rewind() { rewind(false); }
	/// <summary>
	/// In this stub, skipDelay is ignored. GoKit uses it to choose whether the rewound tween waits
	/// out its delay again.
	/// </summary>
	public void rewind(bool skipDelay) { totalElapsedTime = 0f; apply(0f); if (state == GoTweenState.Complete) state = GoTweenState.Paused; }
	public void goTo(float time) { totalElapsedTime = Mathf.Clamp(time, 0f, duration); apply(totalElapsedTime); }
	public void goToAndPlay(float time) { goTo(time); play(); }
}

public class GoTween : AbstractGoTween
{
	public readonly object target;
	readonly GoTweenConfig config;
	bool prepared;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.config = config;
		this.duration = config.delay + duration;
		updateType = config.updateType;
		onCompleteHandler = config.onCompleteHandler;
		state = config.isPaused ? GoTweenState.Paused : GoTweenState.Running;
		foreach (AbstractTweenProperty p in config.properties) p.init(target);
	}

	protected override void apply(float time)
	{
		if (!prepared)
		{
			prepared = true;
			foreach (AbstractTweenProperty p in config.properties) p.prepare(config.isFrom);
		}
		float span = duration - config.delay;
		float t = span <= 0f ? 1f : Mathf.Clamp01((time - config.delay) / span);
		if (time < config.delay && !config.isFrom) return;
		float eased = GoEase.Apply(config.easeType, t);
		foreach (AbstractTweenProperty p in config.properties) p.tick(eased);
	}
}

/// <summary>Tweens placed on one timeline, each starting at its insert time.</summary>
public class GoTweenFlow : AbstractGoTween
{
	readonly List<KeyValuePair<float, AbstractGoTween>> items = new List<KeyValuePair<float, AbstractGoTween>>();

	public GoTweenFlow() : this(new GoTweenCollectionConfig()) { }

	public GoTweenFlow(GoTweenCollectionConfig config)
	{
		updateType = config.updateType;
	}

	public GoTweenFlow insert(float startTime, AbstractGoTween tween)
	{
		tween.state = GoTweenState.Paused;
		Go.removeTween(tween);
		items.Add(new KeyValuePair<float, AbstractGoTween>(startTime, tween));
		duration = Mathf.Max(duration, startTime + tween.duration);
		return this;
	}

	protected override void apply(float time)
	{
		foreach (KeyValuePair<float, AbstractGoTween> item in items)
			if (time >= item.Key) item.Value.goTo(time - item.Key);
	}
}

public abstract class AbstractTweenProperty
{
	protected object target;
	protected readonly bool isRelative;

	protected AbstractTweenProperty(bool isRelative) { this.isRelative = isRelative; }

	internal virtual void init(object target) { this.target = target; }

	/// <summary>Reads the start value; a "from" tween swaps start and end.</summary>
	internal abstract void prepare(bool isFrom);

	internal abstract void tick(float t);

	protected static MemberInfo Member(object target, string name)
	{
		Type type = target.GetType();
		return (MemberInfo)type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			?? type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}

	protected static object Get(object target, MemberInfo m)
	{
		return m is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m).GetValue(target);
	}

	protected static void Set(object target, MemberInfo m, object value)
	{
		if (m is PropertyInfo p) p.SetValue(target, value); else ((FieldInfo)m).SetValue(target, value);
	}
}

public class FloatTweenProperty : AbstractTweenProperty, IGenericProperty
{
	readonly string name;
	float start, end, change;
	MemberInfo member;

	public FloatTweenProperty(string propertyName, float endValue) : this(propertyName, endValue, false) { }

	public FloatTweenProperty(string propertyName, float endValue, bool isRelative) : base(isRelative)
	{
		name = propertyName;
		end = endValue;
	}

	public string propertyName { get { return name; } }

	internal override void init(object target) { base.init(target); member = Member(target, name); }

	internal override void prepare(bool isFrom)
	{
		start = Convert.ToSingle(Get(target, member));
		float to = isRelative ? start + end : end;
		if (isFrom) { float s = start; start = to; to = s; }
		change = to - start;
	}

	internal override void tick(float t) { Set(target, member, start + change * t); }
}

public class ColorTweenProperty : AbstractTweenProperty, IGenericProperty
{
	readonly string name;
	Color start, end, to;
	MemberInfo member;

	public ColorTweenProperty(string propertyName, Color endValue) : this(propertyName, endValue, false) { }

	public ColorTweenProperty(string propertyName, Color endValue, bool isRelative) : base(isRelative)
	{
		name = propertyName;
		end = endValue;
	}

	public string propertyName { get { return name; } }

	internal override void init(object target) { base.init(target); member = Member(target, name); }

	internal override void prepare(bool isFrom)
	{
		start = (Color)Get(target, member);
		to = isRelative ? start + end : end;
		if (isFrom) { Color s = start; start = to; to = s; }
	}

	internal override void tick(float t) { Set(target, member, Color.Lerp(start, to, t)); }
}

/// <summary>Tweens a material's colour; the target is the Material or a Renderer holding it.</summary>
public class MaterialColorTweenProperty : AbstractTweenProperty
{
	Color start, end, to;

	public MaterialColorTweenProperty(Color endValue) : this(endValue, "_Color", false) { }

	/// <summary>
	/// In this stub, colorName is ignored and the tween always sets Material.color. GoKit sets the
	/// named colour property of the material.
	/// </summary>
	public MaterialColorTweenProperty(Color endValue, string colorName, bool isRelative) : base(isRelative) { end = endValue; }

	Material Material { get { return target as Material ?? (target as Renderer)?.material ?? (target as Component)?.GetComponent<Renderer>()?.material; } }

	internal override void prepare(bool isFrom)
	{
		start = Material.color;
		to = isRelative ? start + end : end;
		if (isFrom) { Color s = start; start = to; to = s; }
	}

	internal override void tick(float t) { Material.color = Color.Lerp(start, to, t); }
}

public class PositionTweenProperty : AbstractTweenProperty
{
	readonly bool useLocal;
	Vector3 start, end, to;

	public PositionTweenProperty(Vector3 endValue) : this(endValue, false, false) { }
	public PositionTweenProperty(Vector3 endValue, bool isRelative) : this(endValue, isRelative, false) { }

	public PositionTweenProperty(Vector3 endValue, bool isRelative, bool useLocalPosition) : base(isRelative)
	{
		end = endValue;
		useLocal = useLocalPosition;
	}

	Transform Target { get { return target as Transform ?? ((Component)target).transform; } }

	internal override void prepare(bool isFrom)
	{
		start = useLocal ? Target.localPosition : Target.position;
		to = isRelative ? start + end : end;
		if (isFrom) { Vector3 s = start; start = to; to = s; }
	}

	internal override void tick(float t)
	{
		Vector3 v = Vector3.LerpUnclamped(start, to, t);
		if (useLocal) Target.localPosition = v; else Target.position = v;
	}
}

public class ScaleTweenProperty : AbstractTweenProperty
{
	Vector3 start, end, to;

	public ScaleTweenProperty(Vector3 endValue) : this(endValue, false) { }

	public ScaleTweenProperty(Vector3 endValue, bool isRelative) : base(isRelative) { end = endValue; }

	Transform Target { get { return target as Transform ?? ((Component)target).transform; } }

	internal override void prepare(bool isFrom)
	{
		start = Target.localScale;
		to = isRelative ? start + end : end;
		if (isFrom) { Vector3 s = start; start = to; to = s; }
	}

	internal override void tick(float t) { Target.localScale = Vector3.LerpUnclamped(start, to, t); }
}
