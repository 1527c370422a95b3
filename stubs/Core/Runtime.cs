// Part of the plain Unity stand-in: the player loop (messages by name, coroutines, Invoke, destroy queue, Instantiate's cloning) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Time
	{
		internal static bool inFixed;
		internal static float scaledDelta;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime => inFixed ? fixedDeltaTime : scaledDelta;
		public static float time { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			timeScale = 1; fixedDeltaTime = 0.02f; scaledDelta = 0; inFixed = false;
			time = fixedTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0;
			frameCount = 0;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	internal static class Runtime
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int buildingAsset, suppress;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear();
			buildingAsset = suppress = 0;
		}

		// ---- messages ----
		internal static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		internal static object Call(MonoBehaviour b, string name, object[] args)
		{
			MethodInfo m = Find(b.GetType(), name);
			int count = m?.GetParameters().Length ?? -1;
			if (count < 0 || count > 0 && (args == null || args.Length != count)) return null;
			try
			{
				return m.Invoke(b, count == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// sends a message; a coroutine-shaped answer (IEnumerator Start) is run as a coroutine
		internal static void Send(MonoBehaviour b, string name, object[] args = null)
		{
			if (Find(b.GetType(), name) == null) return;
			if (Call(b, name, args) is IEnumerator e && b) StartCoroutine(b, e);
		}

		internal static bool Messaged(GameObject go) => !go.isAsset && suppress == 0;

		// brings a behaviour's Awake/OnEnable/OnDisable in line with its object's state
		internal static void Sync(Component c)
		{
			if (!(c is MonoBehaviour b) || b.destroyed || !Messaged(b.go)) return;
			bool active = b.go.activeInHierarchy;
			if (active && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
			bool want = b.go.activeInHierarchy && b.enabledFlag && b.awoken && !b.destroyed;
			if (want && !b.onEnabled) { b.onEnabled = true; Send(b, "OnEnable"); }
			else if (!want && b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
			if (!b.go.activeInHierarchy) StopCoroutines(b, x => true);
		}

		internal static void SyncTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Sync(c);
			foreach (Transform t in go.transform.children.ToArray()) SyncTree(t.go);
		}

		internal static List<MonoBehaviour> Live() =>
			objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.onEnabled).ToList();

		static void Each(string message, bool startedOnly = true)
		{
			foreach (MonoBehaviour b in Live())
				if (b.onEnabled && !b.destroyed && (b.started || !startedOnly)) Send(b, message);
		}

		static void Starts()
		{
			foreach (MonoBehaviour b in Live())
				if (!b.started && b.onEnabled && !b.destroyed) { b.started = true; Send(b, "Start"); }
		}

		// ---- destroy ----
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				var all = go.GetComponentsInChildren<Transform>(true).Select(t => t.go).ToList();
				foreach (GameObject g in all)
					foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
						if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray()) Gone(c);
				foreach (GameObject g in all) { g.destroyed = true; objects.Remove(g); }
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour b && b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
				Gone(c);
				c.go.components.Remove(c);
			}
			else if (!(obj is Component)) obj.destroyed = true;
		}

		static void Gone(Component c)
		{
			if (c is MonoBehaviour b)
			{
				if (b.awoken) Send(b, "OnDestroy");
				StopCoroutines(b, x => true);
				invokes.RemoveAll(i => i.owner == (object)b);
			}
			c.destroyed = true;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; co.stack.Clear(); }
				if (!more)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
					continue;
				}
				object w = e.Current;
				if (w is IEnumerator nested && !(w is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
				co.wait = w;
				co.frame = Time.frameCount;
				if (w is WaitForSeconds s) co.until = Time.time + s.seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is CustomYieldInstruction c) return !c.keepWaiting;
			if (w is AsyncOperation op) return op.isDone;
			if (w is Coroutine other) return other.done;
			if (co.frame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= co.until;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!co.owner || !co.owner.go.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || Time.time < i.at) continue;
				invokes.Remove(i);
				if (i.owner) Call(i.owner, i.method, null);
			}
		}

		static void RunDestroyQueue()
		{
			foreach (var d in destroyQueue.ToArray())
				if (Time.time >= d.at) { destroyQueue.Remove(d); if (d.obj) DestroyNow(d.obj); }
		}

		// ---- the frame ----
		internal static void Frame()
		{
			float step = Engine.Step;
			Time.frameCount++;
			Time.unscaledDeltaTime = step;
			Time.unscaledTime += step;
			Time.realtimeSinceStartup += step;
			Time.scaledDelta = step * Time.timeScale;
			Time.time += Time.scaledDelta;
			Time.timeSinceLevelLoad += Time.scaledDelta;

			SceneManager.RunPending();
			Starts();
			// Unity caps a frame's time with maximumDeltaTime, but this loop catches fixedTime all
			// the way up to time. A large step or timeScale therefore runs FixedUpdate and
			// Physics.Simulate as many times as needed.
			while (Time.fixedDeltaTime > 0 && Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixed = true;
				Each("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			Starts();
			Each("Update");
			RunCoroutines(false);
			Each("LateUpdate");
			RunInvokes();
			// Unity calls OnGUI several times a frame, once per event, including layout and
			// repaint. Here it runs once, with the single event Input gives for the frame.
			Event.current = Input.GuiEvent();
			Each("OnGUI");
			RunCoroutines(true);
			RunDestroyQueue();
			Input.EndFrame();
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 pos, Quaternion rot)? at)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component oc ? oc.go : original as GameObject;
			if (src == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>(), 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			suppress++;
			GameObject clone;
			try
			{
				clone = CloneTree(src, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
			}
			finally { suppress--; }
			clone.name = src.name + "(Clone)";
			Transform t = clone.transform;
			if (parent != null) t.SetParent(parent, worldPositionStays);
			if (at != null) { t.position = at.Value.pos; t.rotation = at.Value.rot; }
			if (suppress == 0) SyncTree(clone);
			return original is Component ? (Object)map[original] : clone;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
			if (src.transform is RectTransform) go.transform.ToRect();
			Transform st = src.transform, t = go.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (st is RectTransform sr) CopyFields(sr, t, map, 0);
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children)
			{
				GameObject cc = CloneTree(child.go, map);
				cc.transform.parentT = t;
				t.children.Add(cc.transform);
			}
			return go;
		}

		// copies what Unity serializes: public and [SerializeField] fields; references into the cloned hierarchy point at the clones
		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			for (Type type = from.GetType(); type != null && type != typeof(Component) && type != typeof(Object) && type != typeof(Transform); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (Copy(f.GetValue(from), map, depth, out object v)) f.SetValue(to, v);
				}
		}

		static bool Copy(object value, Dictionary<object, object> map, int depth, out object result)
		{
			result = value;
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return true;
			if (value is Object o) { if (map.TryGetValue(o, out object m)) result = m; return true; }
			// Delegate fields are copied, and any target inside the cloned hierarchy is pointed at
			// its copy. Unity's serialization-based Instantiate does not carry plain C# delegates
			// over.
			if (value is Delegate d) { result = Remap(d, map); return true; }
			if (depth > 7) return false;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) if (Copy(a.GetValue(i), map, depth + 1, out object e)) copy.SetValue(e, i);
				result = copy;
				return true;
			}
			Type t = value.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) { Copy(item, map, depth + 1, out object e); list.Add(e); }
				result = list;
				return true;
			}
			if (t.IsValueType) return true;
			if (!t.IsSerializable) return false;
			result = Activator.CreateInstance(t, true);
			CopyFields(value, result, map, depth + 1);
			return true;
		}

		static Delegate Remap(Delegate d, Dictionary<object, object> map)
		{
			Delegate result = null;
			foreach (Delegate part in d.GetInvocationList())
				result = Delegate.Combine(result, part.Target != null && map.TryGetValue(part.Target, out object t)
					? Delegate.CreateDelegate(part.GetType(), t, part.Method) : part);
			return result;
		}
	}
}
