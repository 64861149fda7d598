// Stand-in for the Unity engine's player loop (UnityEngine): scenes registered by the host, prefab templates,
// lifecycle messages, coroutines, deferred destroy, 2D trigger physics, all over simulated time (0.02 s a frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each Step advances time by exactly 0.02 s and calls FixedUpdate exactly once. Unity's
		/// frame time varies, and its FixedUpdate can run zero or several times in one frame.
		/// </summary>
		public const float FrameTime = 0.02f;
		public static Action<string> Output = Console.WriteLine;
		public static bool QuitRequested;
		internal static double time;
		internal static int frame;

		static readonly List<GameObject> objects = new List<GameObject>();
		static List<GameObject> pending = new List<GameObject>();
		static int building;
		static bool templateMode;
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static int loadedLevel = -1, pendingLevel = -1;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<double, Object>> timedDestroys = new List<KeyValuePair<double, Object>>();
		static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly List<KeyValuePair<int, Action>> posted = new List<KeyValuePair<int, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static HashSet<Tuple<Component, Component>> contacts2D = new HashSet<Tuple<Component, Component>>();
		static HashSet<Tuple<Component, Component>> contacts3D = new HashSet<Tuple<Component, Component>>();

		public static void Log(string text) { Output(string.Format("[{0,7:F2}] {1}", time, text)); }

		// ---- host side ----
		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static void AddPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }
		public static IEnumerable<string> PrefabPaths { get { return prefabBuilders.Keys; } }
		public static string LoadedLevelName { get { return loadedLevel < 0 ? "" : scenes[loadedLevel].Key; } }
		/// <summary>Runs the action at the start of the frame after the next, as an answer from outside would come.</summary>
		public static void Post(Action action) { posted.Add(new KeyValuePair<int, Action>(frame + 1, action)); }

		public static void LoadScene(string name)
		{
			LoadLevel(name);
			LoadPending();
		}

		/// <summary>Every live object, in creation order.</summary>
		public static List<GameObject> Live() { return objects.Where(o => !o.destroyed).ToList(); }

		/// <summary>Destroys every object, as the player does when the application ends.</summary>
		public static void DestroyAll()
		{
			foreach (GameObject go in Live()) if (go.transform.parent == null) DestroyNow(go);
		}

		// ---- objects ----
		internal static void Register(GameObject go)
		{
			if (templateMode) { go.template = true; return; }
			objects.Add(go);
			if (building > 0) pending.Add(go); else go.built = true;
		}

		static void BeginBuild() { building++; }

		static void EndBuild()
		{
			if (--building > 0) return;
			List<GameObject> list = pending;
			pending = new List<GameObject>();
			foreach (GameObject go in list) go.built = true;
			foreach (GameObject go in list)
				if (go.activeInHierarchy) foreach (Component c in go.components.ToList()) Wake(c);
		}

		internal static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.isEnabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.children.ToList())
				foreach (GameObject g in Tree(t.gameObject)) yield return g;
		}

		internal static void Activate(GameObject root)
		{
			foreach (GameObject go in Tree(root).Where(g => g.built && g.activeInHierarchy).ToList())
				foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
				{
					if (!b.awoken) Wake(b);
					else if (b.isEnabled) Call(b, "OnEnable");
				}
		}

		internal static void Deactivate(GameObject root)
		{
			foreach (GameObject go in Tree(root).Where(g => g.activeInHierarchy).ToList())
			{
				foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
					if (b.awoken && b.isEnabled) Call(b, "OnDisable");
				foreach (Coroutine co in coroutines) if (co.owner.gameObject == go) co.done = true;
			}
		}

		internal static GameObject Clone(GameObject src, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			BeginBuild();
			GameObject root = CopyTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (position.HasValue)
			{
				root.transform.localPosition = position.Value;
				root.transform.localRotation = rotation.Value;
			}
			EndBuild();
			return root;
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(s.name);
			g.tag = s.tag;
			g.active = s.active;
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.SetParent(parent);
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			foreach (Component c in s.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.go = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform t in s.transform.children) CopyTree(t.gameObject, g.transform, map);
			return g;
		}

		// Like Unity's serialisation: public fields of scripts; every field of the engine's own components.
		static void CopyFields(Component s, Component d, Dictionary<object, object> map)
		{
			// Non-public fields marked SerializeField are not copied to the clone here, while
			// Unity copies them.
			for (Type t = s.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (!f.IsPublic && !engine)) continue;
					if (t == typeof(Behaviour) && f.Name != "isEnabled") continue;
					f.SetValue(d, Remap(f.GetValue(s), map));
				}
			}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			object m;
			if (v == null) return null;
			if (map.TryGetValue(v, out m)) return m;
			if (v is Material) return new Material((Material)v);
			if (v is GameObject[]) return ((GameObject[])v).Select(x => (GameObject)Remap(x, map)).ToArray();
			if (v is List<GameObject>) return ((List<GameObject>)v).Select(x => (GameObject)Remap(x, map)).ToList();
			if (v is List<EventDelegate>) return ((List<EventDelegate>)v).Select(x => new EventDelegate((MonoBehaviour)Remap(x.target, map), x.methodName)).ToList();
			// Values of any other reference type, such as a List<int> or a serializable class, are
			// shared between the template and the clone here, while Unity gives the clone its own
			// copy.
			return v;
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t > 0) timedDestroys.Add(new KeyValuePair<double, Object>(time + t, obj));
			else destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			Component comp = obj as Component;
			if (comp != null && !(comp is Transform))
			{
				Behaviour b = comp as Behaviour;
				if (b != null && b.awoken && b.isEnabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
				if (b != null && b.awoken) Call(b, "OnDestroy");
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			GameObject root = comp != null ? comp.gameObject : (GameObject)obj;
			List<GameObject> tree = Tree(root).ToList();
			foreach (GameObject go in tree)
				if (go.activeInHierarchy)
					foreach (Behaviour b in go.components.OfType<Behaviour>()) if (b.awoken && b.isEnabled) Call(b, "OnDisable");
			foreach (GameObject go in tree)
				foreach (Behaviour b in go.components.OfType<Behaviour>()) if (b.awoken) Call(b, "OnDestroy");
			foreach (GameObject go in tree)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			root.transform.SetParent(null);
			objects.RemoveAll(o => o.destroyed);
		}

		// ---- scenes and resources ----
		internal static void LoadLevel(string name)
		{
			int i = scenes.FindIndex(s => s.Key == name);
			// An unknown scene name throws here. Unity logs an error and does not load anything.
			if (i < 0) throw new ArgumentException("Level '" + name + "' is not in the build settings");
			LoadLevel(i);
		}

		internal static void LoadLevel(int index) { pendingLevel = index; }

		static void LoadPending()
		{
			if (pendingLevel < 0) return;
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in Live()) if (go.transform.parent == null && !go.keep) DestroyNow(go);
			loads.Clear();
			loadedLevel = level;
			Log("Loaded scene " + scenes[level].Key);
			BeginBuild();
			scenes[level].Value();
			EndBuild();
		}

		internal static Object LoadPrefab(string path)
		{
			GameObject go;
			if (prefabs.TryGetValue(path, out go)) return go;
			Func<GameObject> build;
			if (!prefabBuilders.TryGetValue(path, out build)) return null;
			bool outer = templateMode;
			templateMode = true;
			try { go = build(); }
			finally { templateMode = outer; }
			prefabs[path] = go;
			return go;
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
			return methods[key] = m;
		}

		internal static bool Call(Component target, string name, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length > args.Length)
			{
				Log("Failed to call function " + name + " of class " + target.GetType().Name + ": it requires " + ps.Length + " parameter(s)");
				return true;
			}
			object[] real = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				object a = args[i];
				real[i] = a != null && !ps[i].ParameterType.IsInstanceOfType(a) && a is IConvertible
					? Convert.ChangeType(a, ps[i].ParameterType) : a;
			}
			try { m.Invoke(target, real); }
			catch (TargetInvocationException e) { LogException(e.InnerException, target.GetType().Name + "." + name); }
			return true;
		}

		internal static void LogException(Exception e, string where)
		{
			string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Log(e.GetType().Name + ": " + e.Message + " (in " + where + ") " + at);
		}

		internal static void SendMessage(GameObject go, string name, bool hasArg, object arg)
		{
			if (go == null) return;
			bool found = false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				found |= hasArg ? Call(b, name, arg) : Call(b, name);
			if (!found) Log("SendMessage " + name + " has no receiver!");
		}

		static void Broadcast(GameObject go, string name, object arg)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) if (b.awoken) Call(b, name, arg);
		}

		/// <summary>Sends a message to every script of every live object, as the player does for OnApplicationPause.</summary>
		public static void BroadcastAll(string name, object arg)
		{
			foreach (GameObject go in Live()) Broadcast(go, name, arg);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, name = name };
			if (Advance(co)) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines) if (co.owner == owner && co.name == name) co.done = true;
		}

		static bool Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return false; }
			}
			catch (Exception e)
			{
				LogException(e, co.owner.GetType().Name + " coroutine");
				co.done = true;
				return false;
			}
			co.wait = co.routine.Current;
			co.frame = frame;
			WaitForSeconds w = co.wait as WaitForSeconds;
			if (w != null) co.resumeAt = time + w.seconds;
			return true;
		}

		static bool Ready(Coroutine co)
		{
			object w = co.wait;
			if (w is WaitForSeconds) return time >= co.resumeAt - 1e-6;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) { ((WWW)w).Wait(); return true; }
			if (w is Coroutine) return ((Coroutine)w).done;
			return frame > co.frame;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done) continue;
				if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (Ready(co)) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- the frame ----
		static List<Behaviour> Running()
		{
			var list = new List<Behaviour>();
			foreach (GameObject go in objects.ToList())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToList())
					{
						Behaviour b = c as Behaviour;
						if (b != null && b.awoken && b.isEnabled && !b.destroyed) list.Add(b);
					}
			return list;
		}

		static void Phase(string name)
		{
			foreach (Behaviour b in Running()) if (b.started && !b.destroyed && b.isEnabled && b.gameObject.activeInHierarchy) Call(b, name);
		}

		/// <summary>Plays one frame of simulated time.</summary>
		public static void Step()
		{
			foreach (var a in posted.Where(p => p.Key <= frame).ToList()) { posted.Remove(a); a.Value(); }
			foreach (Behaviour b in Running())
				if (!b.started && !b.destroyed && b.isEnabled && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
			Phase("FixedUpdate");
			Physics();
			Phase("Update");
			foreach (AsyncOperation op in loads.ToList()) op.Tick();
			RunCoroutines();
			Phase("LateUpdate");
			GUI.labels.Clear();
			Phase("OnGUI");
			foreach (var d in timedDestroys.Where(d => d.Key <= time + 1e-6).ToList()) { timedDestroys.Remove(d); DestroyNow(d.Value); }
			foreach (Object o in destroyQueue.ToList()) { destroyQueue.Remove(o); DestroyNow(o); }
			LoadPending();
			Input.EndFrame();
			frame++;
			time = frame * (double)FrameTime;
		}

		// ---- physics ----
		static void Physics()
		{
			List<Component> all = objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components).ToList();
			foreach (Rigidbody2D rb in all.OfType<Rigidbody2D>())
				if (!rb.isKinematic) rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * FrameTime);

			List<Collider2D> c2 = all.OfType<Collider2D>().Where(c => c.enabled).ToList();
			var now2 = new HashSet<Tuple<Component, Component>>();
			foreach (Collider2D a in c2.Where(c => c.attachedRigidbody != null))
				foreach (Collider2D b in c2)
					if (a != b && a.attachedRigidbody != b.attachedRigidbody && a.bounds.Intersects(b.bounds)) now2.Add(Pair(a, b));
			contacts2D = Contacts(contacts2D, now2, "OnTriggerEnter2D", "OnTriggerExit2D");

			List<Collider> c3 = all.OfType<Collider>().Where(c => c.enabled).ToList();
			var now3 = new HashSet<Tuple<Component, Component>>();
			for (int i = 0; i < c3.Count; i++)
				for (int j = i + 1; j < c3.Count; j++)
					if ((c3[i].isTrigger || c3[j].isTrigger) && c3[i].gameObject != c3[j].gameObject && c3[i].bounds.Intersects(c3[j].bounds))
						now3.Add(Pair(c3[i], c3[j]));
			contacts3D = Contacts(contacts3D, now3, "OnTriggerEnter", "OnTriggerExit");
		}

		static Tuple<Component, Component> Pair(Component a, Component b)
		{
			return a.id < b.id ? Tuple.Create(a, b) : Tuple.Create(b, a);
		}

		static HashSet<Tuple<Component, Component>> Contacts(HashSet<Tuple<Component, Component>> before,
			HashSet<Tuple<Component, Component>> now, string enter, string exit)
		{
			foreach (var p in now.Where(p => !before.Contains(p)).ToList())
			{
				Broadcast(p.Item1.gameObject, enter, p.Item2);
				Broadcast(p.Item2.gameObject, enter, p.Item1);
			}
			foreach (var p in before.Where(p => !now.Contains(p)).ToList())
			{
				if (p.Item1 == null || p.Item2 == null) continue;
				Broadcast(p.Item1.gameObject, exit, p.Item2);
				Broadcast(p.Item2.gameObject, exit, p.Item1);
			}
			return now;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal object wait;
		internal double resumeAt;
		internal int frame;
		internal bool done;
	}
}
