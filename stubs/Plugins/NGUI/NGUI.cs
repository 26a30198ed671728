// Stand-in for the NGUI library: its widgets hold the values the scripts set and read; nothing is
// drawn. Buttons, toggles and tweens keep NGUI's state rules (enabled colour, toggle change
// notification, tweens sampled over frames).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public virtual float alpha { get { return color.a; } set { color.a = value; } }

	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public float fillAmount = 1f;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }
}

/// <summary>A button: a click runs its onClick delegates while it is enabled; disabled buttons show
/// the disabled colour and sprite. A prefab starts it disabled with "buttonEnabled": false.</summary>
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.gray;
	public Color disabledColor = Color.gray;
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
	bool buttonEnabled = true;

	public bool isEnabled
	{
		get { return buttonEnabled && enabled; }
		set { buttonEnabled = value; UpdateColor(false); }
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}

	public void UpdateColor(bool instant)
	{
		UIWidget w = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
		if (w != null) w.color = isEnabled ? defaultColor : disabledColor;
		UISprite s = GetComponent<UISprite>();
		if (s != null && !string.IsNullOrEmpty(isEnabled ? normalSprite : disabledSprite)) s.spriteName = isEnabled ? normalSprite : disabledSprite;
	}
}

/// <summary>A callback, or as a prefab sets it, a method called by name on a target object, with at
/// most one parameter given as text and converted to the method's parameter type (an enum by name).</summary>
[Serializable]
public class EventDelegate
{
	public Action callback;
	public GameObject target;
	public string methodName;
	public string parameter;
	EventDelegate() { }
	public EventDelegate(Action callback) { this.callback = callback; }
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d.callback != null) d.callback();
			else if (d.target != null && d.parameter == null) d.target.SendMessage(d.methodName);
			else if (d.target != null) d.Call();
		}
	}

	void Call()
	{
		foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = mb.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || m.GetParameters().Length != 1) continue;
			Type type = m.GetParameters()[0].ParameterType;
			m.Invoke(mb, new object[] { type.IsEnum ? Enum.Parse(type, parameter) : Convert.ChangeType(parameter, type, CultureInfo.InvariantCulture) });
		}
	}
}

/// <summary>A toggle: setting value runs the onChange delegates when it changes; startsActive turns it
/// on at Start. Turning on a toggle of a group (not 0) first turns off the others of its group
/// under the same parent.</summary>
public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public bool startsActive;
	public int group;
	bool state;

	void Start() { if (startsActive) value = true; }

	public bool value
	{
		get { return state; }
		set
		{
			if (state == value) return;
			if (value && group != 0 && transform.parent != null)
				foreach (Transform sibling in transform.parent)
				{
					UIToggle other = sibling.GetComponent<UIToggle>();
					if (other != null && other != this && other.group == group) other.value = false;
				}
			state = value;
			UIToggle previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
}

/// <summary>Runs its onPress delegates when its object is pressed and its onRelease delegates when the
/// press ends.</summary>
public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	void OnPress(bool pressed) { EventDelegate.Execute(pressed ? onPress : onRelease); }
}

/// <summary>Shows the activate objects while its toggle is on and the deactivate objects while it is
/// off, before the toggle's other delegates run.</summary>
public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	void Awake() { GetComponent<UIToggle>().onChange.Insert(0, new EventDelegate(Toggle)); }

	void Toggle()
	{
		foreach (GameObject go in activate) go.SetActive(UIToggle.current.value);
		foreach (GameObject go in deactivate) go.SetActive(!UIToggle.current.value);
	}
}

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
	public bool isSelected;
}

public class UIScrollBar : MonoBehaviour
{
	public float scrollValue;
}

public class UITextList : MonoBehaviour
{
	public readonly List<string> lines = new List<string>();
	public void Add(string text) { lines.Add(text); }
}

/// <summary>Runs the tweens of its group on the target's hierarchy; once they finish, its onFinished
/// delegates run, and in the direction its disableWhenFinished names the target is switched off.</summary>
public class UIPlayTween : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject tweenTarget;
	public int tweenGroup;
	public bool resetOnPlay;
	public AnimationOrTween.DisableCondition disableWhenFinished;
	List<UITweener> playing = new List<UITweener>();
	bool playedForward;

	GameObject target { get { return tweenTarget != null ? tweenTarget : gameObject; } }

	public void Play(bool forward)
	{
		playing.Clear();
		playedForward = forward;
		foreach (UITweener tw in target.GetComponentsInChildren<UITweener>(true))
		{
			if (tw.tweenGroup != tweenGroup) continue;
			if (resetOnPlay) tw.ResetToBeginning();
			tw.Play(forward);
			playing.Add(tw);
		}
	}

	void Update()
	{
		if (playing.Count == 0 || playing.Exists(tw => tw.enabled)) return;
		playing.Clear();
		EventDelegate.Execute(onFinished);
		if ((int)disableWhenFinished == (playedForward ? 1 : -1)) target.SetActive(false);
	}
}

/// <summary>A tween sampled each frame from 0 to 1 over its duration after its delay.</summary>
public class UITweener : MonoBehaviour
{
	public int tweenGroup;
	public float delay;
	public float duration = 1f;
	public float factor;
	bool forward = true;
	float waited;

	public void ResetToBeginning() { factor = forward ? 0f : 1f; waited = 0f; Sample(factor, false); }

	public void Play(bool playForward) { forward = playForward; waited = 0f; enabled = true; }

	void Update()
	{
		waited += RealTime.deltaTime;
		if (waited < delay) return;
		float step = duration > 0f ? RealTime.deltaTime / duration : 1f;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		Sample(factor, factor == 0f || factor == 1f);
		if (factor == (forward ? 1f : 0f)) enabled = false;
	}

	public virtual void Sample(float t, bool isFinished) { factor = t; }
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	public void AddChild(Transform t) { t.parent = transform; repositionNow = true; }
	public bool RemoveChild(Transform t) { if (t.parent != transform) return false; t.parent = null; repositionNow = true; return true; }
	public List<Transform> GetChildList() { List<Transform> list = new List<Transform>(); foreach (Transform t in transform) list.Add(t); return list; }
	public void Reposition() { repositionNow = false; }
}

public class UITable : MonoBehaviour
{
	public bool repositionNow;
	public List<Transform> GetChildList() { List<Transform> list = new List<Transform>(); foreach (Transform t in transform) list.Add(t); return list; }
	public void Reposition() { repositionNow = false; }
}

public class UIScrollView : MonoBehaviour
{
	public bool canMoveHorizontally = true;
	public bool canMoveVertically = true;
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		go.transform.localPosition = pos;
		return sp;
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
	public Material spriteMaterial;
	public float pixelSize = 1f;
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}

/// <summary>The UI camera's event system: its camera is the one NGUI's events come through.</summary>
public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static GameObject hoveredObject;

	void Awake() { currentCamera = GetComponent<Camera>(); }

	public static bool IsHighlighted(GameObject go) { return hoveredObject == go; }
}

public static class NGUIText
{
	/// <summary>Removes [RRGGBB], [-] and the other bracketed markup symbols.</summary>
	public static string StripSymbols(string text)
	{
		if (text == null) return null;
		return System.Text.RegularExpressions.Regex.Replace(text, @"\[(?:[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8}|-|[bius]|/[bius]|sub|/sub|sup|/sup|url=[^\]]*|/url)\]", string.Empty);
	}
}
