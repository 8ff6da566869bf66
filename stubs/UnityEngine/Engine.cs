// The engine loop of the stand-in: what Unity's player does between the scripts. It keeps the
// scene's objects, runs the lifecycle messages, frames, coroutines, Invoke, deferred Destroy,
// trigger contacts and scene loads. The host program drives it with Frame/Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the whole player loop itself. Each frame has a fixed length unless the host passes
	/// another one, and steps physics once, with no separate fixed-timestep loop. Objects register
	/// here when they are built, and every lifecycle message is found by name through reflection.
	/// Coroutines, Invoke, deferred Destroy and scene loads each wait in a list of their own until
	/// their step of Frame comes round.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static string pendingLevel;

		/// <summary>The host's scene builder: creates the root objects of the named scene.</summary>
		public static Action<string> SceneLoader;
		/// <summary>Called by Application.Quit.</summary>
		public static Action QuitHandler;

		class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float rate; }

		// registry
		internal static void Register(GameObject go) { objects.Add(go); }
		internal static GameObject[] SceneObjects() { return objects.FindAll(g => !g.destroyed).ToArray(); }

		public static GameObject[] RootObjects()
		{
			return objects.FindAll(g => !g.destroyed && g.transform.parent == null).ToArray();
		}

		// lifecycle
		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !c.gameObject.activeInHierarchy) return;
			Awake(mb);
			if (mb.enabledValue && !mb.destroyed) Enable(mb);
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake", null);
		}

		static void Enable(MonoBehaviour mb)
		{
			if (mb.onEnableCalled) return;
			mb.onEnableCalled = true;
			Call(mb, "OnEnable", null);
			if (!mb.started && !pendingStarts.Contains(mb)) pendingStarts.Add(mb);
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.onEnableCalled) return;
			mb.onEnableCalled = false;
			Call(mb, "OnDisable", null);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (b.enabledValue) { Awake(mb); Enable(mb); }
			else Disable(mb);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectActive(go, tree, nowActive);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					if (nowActive)
					{
						if (!g.activeInHierarchy) break;
						Awake(mb);
						if (mb.enabledValue && !mb.destroyed && g.activeInHierarchy) Enable(mb);
					}
					else
					{
						Disable(mb);
						StopCoroutines(mb, x => true);
					}
				}
			}
		}

		// the objects below go whose activeInHierarchy follows go's: their own activeSelf is true
		static void CollectActive(GameObject go, List<GameObject> list, bool nowActive)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelfValue) CollectActive(child.gameObject, list, nowActive);
		}

		internal static void ParentChanged(GameObject go)
		{
			foreach (Component c in go.GetComponentsInChildren(typeof(MonoBehaviour), true))
				Call(c, "OnTransformParentChanged", null);
		}

		// messages by name
		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			HashSet<string> seen = new HashSet<string>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					string sig = m.GetParameters().Length == 1 ? m.GetParameters()[0].ParameterType.FullName : "";
					if (seen.Add(sig)) list.Add(m);
				}
			}
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls the method of that name on the component (any visibility, base classes
		/// included), with the value when it takes one. Returns its result.</summary>
		internal static object Call(Component c, string name, object value)
		{
			MethodInfo m = Pick(Methods(c.GetType(), name), value);
			if (m == null) return null;
			return Invoke(c, m, value);
		}

		internal static bool CallMessage(Component c, string name, object value)
		{
			MethodInfo m = Pick(Methods(c.GetType(), name), value);
			if (m == null) return false;
			object result = Invoke(c, m, value);
			IEnumerator routine = result as IEnumerator;
			if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine, name);
			return true;
		}

		static MethodInfo Pick(MethodInfo[] methods, object value)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0) { if (none == null) none = m; }
				else if (one == null && (value == null || p[0].ParameterType.IsInstanceOfType(value))) one = m;
			}
			if (value != null) return one ?? none;
			return none ?? one;
		}

		static object Invoke(Component c, MethodInfo m, object value)
		{
			ParameterInfo[] p = m.GetParameters();
			object[] args = p.Length == 0 ? null : new object[] { value ?? (p[0].ParameterType.IsValueType ? Activator.CreateInstance(p[0].ParameterType) : null) };
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				if (ThrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				return null;
			}
		}

		/// <summary>When set (tests), an exception in a script stops the frame instead of being logged only.</summary>
		public static bool ThrowExceptions;

		// coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner && !c.done && match(c)) { c.done = true; coroutines.Remove(c); }
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					c.done = true; coroutines.Remove(c);
					if (ThrowExceptions) throw;
					return;
				}
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.wait = y;
				c.waitFrame = Time.frameCount;
				c.waitStart = Time.time;
				c.waitStartReal = Time.realtimeSinceStartup;
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (c.waitFrame >= Time.frameCount) return false;
			// WaitForFixedUpdate resumes like a plain yield at the next frame's coroutine pass,
			// because no fixed-timestep loop exists here, whereas Unity resumes it after a physics
			// step.
			if (w == null || w is WaitForFixedUpdate) return true;
			if (w is WaitForSeconds) return Time.time - c.waitStart >= ((WaitForSeconds)w).seconds - 1e-5f;
			if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup - c.waitStartReal >= ((WaitForSecondsRealtime)w).waitTime - 1e-5f;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy) continue;
				if (Ready(c, endOfFrame)) Advance(c);
			}
		}

		// invoke
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { target = mb, method = method, time = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(e => e.target == (object)mb && (method == null || e.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return invokes.Exists(e => e.target == (object)mb && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (!invokes.Contains(e)) continue;
				if (e.target == null) { invokes.Remove(e); continue; }
				if (e.time > Time.time + 1e-5f || !e.target.gameObject.activeInHierarchy) continue;
				if (e.rate > 0f) e.time += e.rate; else invokes.Remove(e);
				// Call also reaches a method with one parameter and passes that parameter's
				// default value, whereas Unity's Invoke only calls methods without parameters.
				Call(e.target, e.method, null);
			}
		}

		// destruction
		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) ActiveChanged(go, false);
				List<GameObject> tree = new List<GameObject>();
				foreach (Transform t in go.transform.AllDescendants()) tree.Add(t.gameObject);
				tree.Insert(0, go);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						DestroyComponent(c, false);
				if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
				foreach (GameObject g in tree) { g.destroyed = true; objects.Remove(g); }
				return;
			}
			Component comp = obj as Component;
			// Destroying a Transform component passes no check here: it is marked destroyed but
			// stays in the list. Unity refuses, logs an error and leaves the Transform intact.
			if (comp != null) { DestroyComponent(comp, true); return; }
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool remove)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Disable(mb);
				if (mb.awoken) Call(mb, "OnDestroy", null);
				StopCoroutines(mb, x => true);
				CancelInvoke(mb, null);
				pendingStarts.Remove(mb);
			}
			c.destroyed = true;
			if (remove && !(c is Transform)) c.go.components.Remove(c);
		}

		static void RunDestroys(bool all)
		{
			foreach (KeyValuePair<Object, float> p in pendingDestroys.ToArray())
			{
				if (!all && p.Value > Time.time + 1e-5f) continue;
				pendingDestroys.Remove(p);
				DestroyNow(p.Key);
			}
		}

		// frames
		static void RunStarts()
		{
			while (pendingStarts.Count > 0)
			{
				MonoBehaviour[] batch = pendingStarts.ToArray();
				pendingStarts.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					if (mb.destroyed || mb.started) continue;
					if (!mb.enabledValue || !mb.gameObject.activeInHierarchy) continue;
					mb.started = true;
					object r = Call(mb, "Start", null);
					if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, "Start");
				}
			}
		}

		static void RunMessage(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed || !mb.started || !mb.enabledValue || !go.activeInHierarchy) continue;
					if (Methods(mb.GetType(), name).Length > 0) Call(mb, name, null);
				}
			}
		}

		/// <summary>When set, frames keep pace with the wall clock, as on a device.</summary>
		public static bool RealTime;

		/// <summary>Runs one frame of dt seconds (unscaled).</summary>
		public static void Frame(float dt = FrameTime)
		{
			if (RealTime) System.Threading.Thread.Sleep((int)(dt * 1000));
			Time.Advance(dt);
			RunStarts();
			// Physics runs once per frame, and no FixedUpdate message is ever sent, unlike Unity,
			// which calls FixedUpdate at its fixed timestep, possibly several times in one frame.
			Physics.Step();
			RunMessage("Update");
			RunInvokes();
			RunCoroutines(false);
			RunStarts();
			RunMessage("LateUpdate");
			RunCoroutines(true);
			RunDestroys(false);
			Input.EndFrame();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadSceneNow(level);
			}
		}

		/// <summary>Runs frames for the given seconds of game time.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.CeilToInt(seconds / FrameTime - 1e-4f));
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>The app in the background for the given seconds: no frame, coroutine or Invoke runs.
		/// realtimeSinceStartup moves on (Time.time does not), as on a device; when frames keep pace
		/// with the wall clock, the wait is real.</summary>
		public static void Background(float seconds)
		{
			if (RealTime) System.Threading.Thread.Sleep((int)(seconds * 1000));
			// Unity sends OnApplicationPause and OnApplicationFocus on its own when the app goes
			// to the background. This sends nothing, so any such message has to come through
			// SendToAll.
			Time.Background(seconds);
		}

		/// <summary>Sends a message such as OnApplicationPause to every object of the scene.</summary>
		public static void SendToAll(string message, object value)
		{
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed) CallMessage(c, message, value);
		}

		// scenes
		internal static void RequestLoad(string level) { pendingLevel = level; }

		/// <summary>Loads a scene: every object not kept with DontDestroyOnLoad goes, then the host builds it.</summary>
		public static void LoadSceneNow(string level)
		{
			foreach (GameObject go in RootObjects())
				if (!go.dontDestroyOnLoad) DestroyNow(go);
			Application.loadedLevelName = level;
			Time.LevelLoaded();
			if (SceneLoader != null) SceneLoader(level);
		}

		// instantiation
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null)
			{
				Object copy = (Object)CloneObject(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(srcGo, map);
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component) Serialization.CopyFields(p.Key, p.Value, map);
			clone.name = srcGo.name + "(Clone)";
			if (parent != null)
			{
				clone.transform.parentValue = parent;
				parent.children.Add(clone.transform);
			}
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			foreach (Object o in map.Values) if (o is GameObject) objects.Add((GameObject)o);
			if (clone.activeInHierarchy) ActiveChanged(clone, true);
			return map[original];
		}

		static object CloneObject(object original)
		{
			MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			return mc.Invoke(original, null);
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, true);
			go.isAsset = false;
			go.tag = src.tag; go.layer = src.layer; go.activeSelfValue = src.activeSelfValue;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			map[st] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = go.AddComponentInternal(c.GetType());
				if (c is Behaviour) ((Behaviour)n).enabledValue = ((Behaviour)c).enabledValue;
				map[c] = n;
			}
			foreach (Transform child in st.children)
			{
				if (child.destroyed) continue;
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.parentValue = t;
				t.children.Add(cc.transform);
			}
			return go;
		}

		/// <summary>Makes an object tree that is not part of the scene (a loaded prefab).</summary>
		public static GameObject CreateAsset(string name) { return new GameObject(name, true); }

		/// <summary>Adds a component to a prefab object without running its lifecycle.</summary>
		public static Component AddAssetComponent(GameObject asset, Type type) { return asset.AddComponentInternal(type); }

		public static void SetAssetParent(GameObject child, GameObject parent)
		{
			child.transform.parentValue = parent.transform;
			parent.transform.children.Add(child.transform);
		}
	}
}
