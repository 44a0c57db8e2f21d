// Stand-in for the game engine (UnityEngine): the scene's objects and the player loop behind them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static bool buildingPrefab;
		internal static int deferWake;
		internal static string pendingLoad;
		internal static AsyncOperation pendingAsync;

		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		internal static void Reset()
		{
			foreach (GameObject g in objects.ToList()) MarkDestroyed(g);
			objects.Clear();
			pendingDestroys.Clear();
			pendingLoad = null;
			pendingAsync = null;
			deferWake = 0;
			buildingPrefab = false;
		}

		// ---- messages -------------------------------------------------------------------------
		static MethodInfo[] Methods(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
				methods[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			MethodInfo[] all = Methods(type, name);
			if (value != null)
			{
				MethodInfo typed = all.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
				if (typed != null) return typed;
			}
			return all.FirstOrDefault(m => m.GetParameters().Length == 0) ?? all.FirstOrDefault();
		}

		/// <summary>Calls a message on a component; a coroutine-shaped message is started as one.</summary>
		internal static bool Call(Component c, string name, object value = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name, value);
			if (m == null) return false;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				object result = m.Invoke(c, args);
				if (result is IEnumerator routine && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		// ---- life cycle -------------------------------------------------------------------------
		internal static void Wake(Component c)
		{
			if (deferWake > 0 || !(c is Behaviour b) || b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void WakeHierarchy(GameObject root)
		{
			foreach (GameObject g in root.Hierarchy(false).ToList())
				foreach (Component c in g.components.ToList()) Wake(c);
		}

		static IEnumerable<GameObject> Affected(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToList())
				if (child.gameObject.activeSelf)
					foreach (GameObject g in Affected(child.gameObject)) yield return g;
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (GameObject g in Affected(go).ToList())
				foreach (Component c in g.components.ToList())
				{
					if (!(c is Behaviour b) || b.destroyed) continue;
					if (active)
					{
						if (!b.awoken) Wake(b);
						else if (b.enabled) Call(b, "OnEnable");
					}
					else
					{
						if (b.awoken && b.enabled) Call(b, "OnDisable");
						if (b is MonoBehaviour mb) mb.StopAllCoroutines();
					}
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is Transform t) obj = t.gameObject;
			if (obj is GameObject go)
			{
				foreach (GameObject g in go.Hierarchy(true).ToList())
					foreach (Component c in g.components.ToList()) DestroyComponent(c, false);
				go.transform.SetParent(null);
				foreach (GameObject g in go.Hierarchy(true).ToList()) MarkDestroyed(g);
			}
			else if (obj is Component comp) DestroyComponent(comp, true);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool remove)
		{
			if (c.destroyed) return;
			if (c is Behaviour b && b.awoken && c.gameObject.activeInHierarchy)
			{
				if (b.enabled) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
			if (remove) { c.destroyed = true; c.gameObject.components.Remove(c); }
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			objects.Remove(g);
		}

		// ---- lookup ---------------------------------------------------------------------------
		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject g in objects.ToList())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.components.ToList())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static IEnumerable<Behaviour> LiveBehaviours()
		{
			foreach (GameObject g in objects.ToList())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToList())
					if (c is Behaviour b && !b.destroyed && b.enabled && b.awoken) yield return b;
			}
		}

		// ---- Instantiate ------------------------------------------------------------------------
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// A non-GameObject object is copied with MemberwiseClone, so its arrays, lists and
				// other reference fields stay shared with the original, while Unity gives the copy
				// its own values through serialization.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			deferWake++;
			GameObject root;
			try
			{
				root = CopyObject(source, map);
				root.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
				if (parent != null) root.transform.SetParent(parent, false);
				else
				{
					root.transform.localPosition = source.transform.position;
					root.transform.localRotation = source.transform.rotation;
				}
				if (position.HasValue) root.transform.position = position.Value;
				if (rotation.HasValue) root.transform.rotation = rotation.Value;
			}
			finally { deferWake--; }
			if (root.inScene && root.activeInHierarchy) WakeHierarchy(root);
			return map[original];
		}

		static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, true) { tag = source.tag, layer = source.layer };
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
			map[st] = ct;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = copy;
				copy.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in st.children)
				CopyObject(child.gameObject, map).transform.SetParent(ct, false);
			return copy;
		}

		static readonly Assembly engine = typeof(Scene).Assembly;

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly;
					if (t.Assembly != engine && !serialized) continue;
					if (t == typeof(Behaviour) && f.Name != "m_Enabled") continue;
					if (t == typeof(MonoBehaviour) && f.Name != "useGUILayout") continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return !ReferenceEquals(o, null) && map.TryGetValue(o, out Object m) ? m : value;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				if (typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Other values are returned unchanged, so a field holding an instance of a
			// serializable class ends up shared by the original and the clone, while Unity gives
			// the clone its own copy.
			return value;
		}

		// ---- the frame --------------------------------------------------------------------------
		internal static void Step(Coroutine co)
		{
			co.resumeAt = -1f; co.endOfFrame = false; co.waitingFor = null;
			co.frame = Time.frameCount;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); EndCoroutine(co); return; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (current is Coroutine other) { if (!other.done) { co.waitingFor = other; return; } continue; }
				// Any other yielded value, such as null or an AsyncOperation, resumes on the next
				// frame here, while Unity keeps a coroutine that yields an AsyncOperation waiting
				// until that operation is done.
				if (current is WaitForSeconds wait) co.resumeAt = Time.time + wait.seconds;
				else if (current is WaitForEndOfFrame) co.endOfFrame = true;
				return;
			}
			EndCoroutine(co);
		}

		internal static void EndCoroutine(Coroutine co)
		{
			co.done = true;
			co.owner.coroutines.Remove(co);
		}

		static bool Due(Coroutine co, bool endOfFrame)
		{
			if (co.done || co.endOfFrame != endOfFrame) return false;
			if (co.waitingFor != null) return co.waitingFor.done;
			if (co.resumeAt >= 0f) return Time.time >= co.resumeAt;
			return endOfFrame || co.frame < Time.frameCount;
		}

		/// <summary>Scripts on active objects, enabled or not: their coroutines and timed calls run.</summary>
		static IEnumerable<MonoBehaviour> ActiveScripts()
		{
			foreach (GameObject g in objects.ToList())
				foreach (Component c in g.components.ToList())
					if (c is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy) yield return mb;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in ActiveScripts())
				foreach (Coroutine co in mb.coroutines.ToList())
					if (Due(co, endOfFrame)) Step(co);
		}

		internal static void Frame()
		{
			foreach (Behaviour b in LiveBehaviours())
				if (!b.started) { b.started = true; if (b is MonoBehaviour) Call(b, "Start"); }
			foreach (Behaviour b in LiveBehaviours())
			{
				if (!b.started) continue;
				b.EngineUpdate();
				// FixedUpdate runs exactly once per frame, just before each script's own Update,
				// while Unity runs FixedUpdate for all scripts on a fixed timestep, zero or more
				// times per frame, before any Update.
				if (b is MonoBehaviour) { Call(b, "FixedUpdate"); if (!b.destroyed && b.enabled) Call(b, "Update"); }
			}
			foreach (MonoBehaviour mb in ActiveScripts())
				foreach (KeyValuePair<string, float> inv in mb.invokes.Where(i => i.Value <= Time.time).ToList())
				{
					mb.invokes.Remove(inv);
					Call(mb, inv.Key);
				}
			RunCoroutines(false);
			foreach (Behaviour b in LiveBehaviours()) if (b.started && b is MonoBehaviour) Call(b, "LateUpdate");
			foreach (Event e in Event.FrameEvents())
			{
				Event.current = e;
				foreach (Behaviour b in LiveBehaviours()) if (b is MonoBehaviour) Call(b, "OnGUI");
			}
			Event.current = new Event();
			// Destroys are done before rendering, so before WaitForEndOfFrame resumes.
			foreach (KeyValuePair<Object, float> d in pendingDestroys.Where(d => d.Value <= Time.time).ToList())
			{
				pendingDestroys.Remove(d);
				DestroyNow(d.Key);
			}
			RunCoroutines(true);
			if (pendingAsync != null && pendingAsync.allowSceneActivation) { pendingLoad = pendingAsync.sceneName; pendingAsync.isDone = true; pendingAsync = null; }
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				Load(name);
			}
		}

		internal static void Load(string name)
		{
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
			pendingDestroys.RemoveAll(d => d.Key.destroyed);
			Application.loadedLevelName = name;
			Application.loadedLevel = Array.IndexOf(Host.buildOrder, name);
			Time.levelLoadTime = Time.time;
			if (!Host.scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it has no builder."); return; }
			Host.Build(build);
		}
	}
}
