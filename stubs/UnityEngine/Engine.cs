// Stand-in for the Unity player loop: the scene's objects, their callbacks each frame, coroutines,
// Invoke timers, deferred Destroy, level loads and Instantiate's copy of a prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<KeyValuePair<string, bool>> pendingLevels = new List<KeyValuePair<string, bool>>();
		static AsyncOperation pendingLoad;

		/// <summary>Told of each level once it has loaded, as Unity's level-loaded callback is: the player fills the level.</summary>
		public static Action<string> LevelLoaded;

		/// <summary>Objects made while this is set are assets (prefabs): outside the scene, never awoken.</summary>
		public static bool BuildingAsset;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float at; public float repeat; }

		internal static void Register(GameObject go) { if (!BuildingAsset) scene.Add(go); }

		internal static List<GameObject> AllObjects() { return new List<GameObject>(scene); }

		internal static IEnumerable<GameObject> Hierarchy(GameObject go)
		{
			yield return go;
			foreach (Transform child in new List<Transform>(go.transform.children))
				foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
		}

		/// <summary>Destroys the scene, as quitting does, and resets the clocks for a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in new List<GameObject>(scene))
				if (go.transform.parent == null) DestroyNow(go);
			scene.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
			pendingLevels.Clear(); pendingLoad = null;
			Application.loadedLevelName = string.Empty;
			Time.Reset();
			Input.Reset();
		}

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }

		public static void RunFrame()
		{
			Time.Advance();
			Input.BeginFrame();
			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour b in live)
			{
				if (b.started || !IsLive(b)) continue;
				b.started = true;
				object r = Call(b, "Start");
				if (r is IEnumerator e) StartCoroutine(b, e);
			}
			// Only Start, Update and LateUpdate (with coroutines and Invoke between them) run each
			// frame in this stub; Unity also calls FixedUpdate, OnGUI and the physics and
			// rendering callbacks.
			foreach (MonoBehaviour b in live) if (b.started && IsLive(b)) Call(b, "Update");
			foreach (Coroutine co in new List<Coroutine>(coroutines))
			{
				if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (Ready(co) && !Advance(co)) coroutines.Remove(co);
			}
			foreach (InvokeEntry inv in new List<InvokeEntry>(invokes))
			{
				if (!inv.owner) { invokes.Remove(inv); continue; }
				if (Time.time < inv.at) continue;
				if (inv.repeat >= 0f) inv.at += Math.Max(inv.repeat, Time.deltaTime); else invokes.Remove(inv);
				Call(inv.owner, inv.method);
			}
			foreach (MonoBehaviour b in live) if (b.started && IsLive(b)) Call(b, "LateUpdate");
			EndOfFrame();
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in scene)
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is MonoBehaviour m) list.Add(m);
			return list;
		}

		static bool IsLive(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in new List<KeyValuePair<Object, float>>(pendingDestroy))
			{
				if (d.Value > Time.time) continue;
				pendingDestroy.Remove(d);
				DestroyNow(d.Key);
			}
			foreach (KeyValuePair<string, bool> level in new List<KeyValuePair<string, bool>>(pendingLevels))
			{
				pendingLevels.Remove(level);
				if (!level.Value)
				{
					foreach (GameObject go in new List<GameObject>(scene))
						if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
					Application.loadedLevelName = level.Key;
				}
				if (LevelLoaded != null) LevelLoaded(level.Key);
			}
			if (pendingLoad != null) { pendingLoad.isDone = true; pendingLoad.progress = 1f; pendingLoad = null; }
		}

		internal static AsyncOperation LoadLevel(string level, bool additive)
		{
			Debug.Log("Loading level " + level + (additive ? " (additive)" : ""));
			pendingLevels.Add(new KeyValuePair<string, bool>(level, additive));
			if (pendingLoad == null) pendingLoad = new AsyncOperation();
			return pendingLoad;
		}

		// ---- callbacks ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod) { m = mi; if (mi.GetParameters().Length == 0) break; }
			methods[key] = m;
			return m;
		}

		internal static object Call(Object target, string name, object arg = null)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return null;
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static bool Deliver(GameObject go, string method, object value)
		{
			bool received = false;
			foreach (Component c in new List<Component>(go.components))
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), method);
				if (m == null) continue;
				received = true;
				object r = Call(c, method, value);
				if (r is IEnumerator e) StartCoroutine((MonoBehaviour)c, e);
			}
			return received;
		}

		internal static void Awaken(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null || m.awoken || BuildingAsset || !m.gameObject.activeInHierarchy) return;
			m.awoken = true;
			Call(m, "Awake");
			if (!m.destroyed && m.enabled) Call(m, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (GameObject g in Hierarchy(go))
			{
				if (g != go && !g.activeSelf) continue;
				foreach (Component c in new List<Component>(g.components))
				{
					MonoBehaviour m = c as MonoBehaviour;
					if (m == null || !m.enabled || BuildingAsset) continue;
					if (!m.awoken) { if (nowActive) Awaken(m); continue; }
					Call(m, nowActive ? "OnEnable" : "OnDisable");
				}
			}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				bool wasActive = go.activeInHierarchy;
				foreach (Transform child in new List<Transform>(go.transform.children)) DestroyNow(child.gameObject);
				foreach (Component c in new List<Component>(go.components)) DestroyComponent(c, wasActive);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				scene.Remove(go);
			}
			else if (obj is Component comp)
			{
				DestroyComponent(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool wasActive)
		{
			if (c.destroyed) return;
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null && m.awoken)
			{
				if (wasActive && m.enabled) Call(m, "OnDisable");
				Call(m, "OnDestroy");
			}
			c.destroyed = true;
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			if (Advance(co)) coroutines.Add(co);
			return co;
		}

		static bool Ready(Coroutine co)
		{
			object w = co.waitingOn;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is Coroutine c) return c.done;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		/// <summary>Runs the coroutine to its next yield; false once it has ended.</summary>
		static bool Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.routines.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; break; }
				if (!more)
				{
					co.routines.Pop();
					if (co.routines.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.routines.Push(nested); continue; }
				co.waitingOn = y;
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				return true;
			}
			return false;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		// ---- Instantiate ----

		internal static Object Copy(Object original)
		{
			if (original is GameObject go) return CopyGameObject(go);
			if (original is Component c) return CopyGameObject(c.gameObject).GetComponent(c.GetType());
			// Any other object is returned as it is rather than copied, unlike Unity, whose
			// Instantiate clones assets such as materials and ScriptableObjects too.
			return original;
		}

		static GameObject CopyGameObject(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Clone(original, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			copy.name = original.name + "(Clone)";
			foreach (GameObject g in Hierarchy(copy))
				if (g.activeInHierarchy)
					foreach (Component c in new List<Component>(g.components)) Awaken(c);
			return copy;
		}

		static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			bool asset = BuildingAsset;
			BuildingAsset = false;
			GameObject dst = new GameObject(src.name);
			BuildingAsset = asset;
			dst.tag = src.tag; dst.layer = src.layer;
			if (!src.activeSelf) dst.SetActive(false);
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			if (parent != null) dst.transform.SetParent(parent, false);
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = dst.AddComponentNoAwake(c.GetType());
			foreach (Transform child in src.transform.children) Clone(child.gameObject, dst.transform, map);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			// Every instance field is copied, private and non-serialized ones too, unlike Unity,
			// which copies only serialized fields and leaves the rest at their initial values.
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, Remap(f.GetValue(src), map));
			if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
		}

		static bool IsEntry(Type t) { return t.IsClass && t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t); }

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) { Object n; return map.TryGetValue(o, out n) ? n : value; }
			if (value is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			// Each copy gets its own lists.
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			if (value != null && IsEntry(value.GetType()))
			{
				// A [Serializable] entry is copied with the object, its references pointing into the copy.
				object copy = Activator.CreateInstance(value.GetType(), true);
				foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, Remap(f.GetValue(value), map));
				return copy;
			}
			return value;
		}
	}
}
