// Stand-in for the engine's player: the host (the start, or a test) registers scene builders, loads levels and
// advances frames; it also delivers what the physics engine and the renderer would report (contacts, visibility).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_timedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<string> s_sceneNames = new List<string>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static bool s_building;
		static bool s_inFrame;
		static float s_fixedAccumulator;
		static string s_pendingLevel;
		internal static string s_loadedLevel = string.Empty;

		/// <summary>What the scripts logged as errors or threw inside engine callbacks, as the console shows it.</summary>
		public static readonly List<string> loggedErrors = new List<string>();

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float rate;
		}

		#region Host API

		public static void RegisterScene(string name, Action build)
		{
			if (!s_scenes.ContainsKey(name)) s_sceneNames.Add(name);
			s_scenes[name] = build;
		}

		/// <summary>Marks root and its tree as an asset: never woken, updated or found; Instantiate copies it.</summary>
		public static void MarkPrefab(GameObject root) { root.m_prefab = true; }

		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (float t = 0f; t < seconds - 1e-5f; t += dt) Step(dt);
		}

		/// <summary>One frame of dt seconds of real time.</summary>
		public static void Step(float dt = 1f / 60f)
		{
			s_inFrame = true;
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.unscaledTime += dt;
			float f_scaled = dt * Time.timeScale;
			Input.BeginFrame();
			RunStarts();

			// The whole scaled frame time goes into the fixed-step accumulator with no cap, so one
			// long Step runs as many FixedUpdate passes as fit (with a fixedDeltaTime of 0.02,
			// Step(1f) runs about 50). Unity limits the time a frame can add with
			// Time.maximumDeltaTime.
			s_fixedAccumulator += f_scaled;
			while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				foreach (Rigidbody2D rb in Components<Rigidbody2D>()) rb.Simulate(Time.fixedDeltaTime);
				RunCoroutines(true);
				RunStarts();
			}

			Time.deltaTime = f_scaled;
			Time.smoothDeltaTime = Time.frameCount == 1 ? f_scaled : Mathf.Lerp(Time.smoothDeltaTime, f_scaled, 0.2f);
			Time.time += f_scaled;
			RunStarts();
			CallAll("Update");
			RunInvokes();
			RunCoroutines(false);
			CallAll("LateUpdate");

			foreach (KeyValuePair<Object, float> kv in s_timedDestroys.ToArray())
				if (Time.time >= kv.Value) { s_timedDestroys.Remove(kv); s_destroyQueue.Add(kv.Key); }
			FlushDestroys();
			Input.EndFrame();
			s_inFrame = false;

			if (s_pendingLevel != null)
			{
				string s_level = s_pendingLevel;
				s_pendingLevel = null;
				Load(s_level);
			}
		}

		/// <summary>Ends every object as quitting does (OnDisable, OnDestroy), and forgets the scenes, time, input,
		/// pending work and the answers a test gave the plug-in stand-ins.</summary>
		public static void Reset()
		{
			s_building = false;
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.m_transform.m_parent == null) DestroyNow(go, true);
			Prime31.GoogleIAB.Reset(); Prime31.EtceteraAndroid.Reset(); Prime31.Chartboost.Reset(); Prime31.Vungle.Reset();
			Advertisements.Advertisement.Reset(); global::Everyplay.Reset(); Social.Reset();
			s_objects.Clear(); s_startQueue.Clear(); s_destroyQueue.Clear(); s_timedDestroys.Clear();
			s_invokes.Clear(); s_coroutines.Clear(); s_scenes.Clear(); s_sceneNames.Clear();
			loggedErrors.Clear();
			s_building = s_inFrame = false;
			s_pendingLevel = null;
			s_loadedLevel = string.Empty;
			s_fixedAccumulator = 0f;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Forget();
		}

		/// <summary>A contact as the physics engine reports it: OnCollisionEnter2D on the scripts of both objects.</summary>
		public static void Collide(GameObject a, GameObject b)
		{
			SendAll(a, "OnCollisionEnter2D", new Collision2D(b));
			SendAll(b, "OnCollisionEnter2D", new Collision2D(a));
		}

		public static void TriggerEnter(GameObject a, GameObject b)
		{
			SendAll(a, "OnTriggerEnter2D", ColliderOf(b));
			SendAll(b, "OnTriggerEnter2D", ColliderOf(a));
		}

		public static void TriggerExit(GameObject a, GameObject b)
		{
			SendAll(a, "OnTriggerExit2D", ColliderOf(b));
			SendAll(b, "OnTriggerExit2D", ColliderOf(a));
		}

		/// <summary>What the renderer reports: the object's renderers are (not) on screen.</summary>
		public static void SetVisible(GameObject go, bool visible)
		{
			foreach (Renderer r in go.GetComponents<Renderer>()) r.isVisible = visible;
			// The message is sent on every call, even when the renderers were already in that
			// state. Unity sends OnBecameVisible and OnBecameInvisible only when the visibility
			// changes.
			SendAll(go, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
		}

		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }

		public static void Click() { Input.Press(KeyCode.Mouse0); }

		#endregion

		#region Objects

		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> l = new List<GameObject>(s_objects.Count);
			foreach (GameObject go in s_objects)
				if (!go.m_destroyed && !go.IsAsset) l.Add(go);
			return l;
		}

		static IEnumerable<T> Components<T>() where T : Component
		{
			foreach (GameObject go in LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components.ToArray())
						if (c is T t && !c.m_destroyed) yield return t;
		}

		static Collider2D ColliderOf(GameObject go)
		{
			// An object without a Collider2D is given a BoxCollider2D here, so the trigger message
			// has a collider to pass. Unity reports triggers only between colliders that already
			// exist and adds no component.
			return go.GetComponent<Collider2D>() ?? go.AddComponent<BoxCollider2D>();
		}

		internal static void MakeRect(GameObject go)
		{
			Transform old = go.m_transform;
			if (old is RectTransform) return;
			RectTransform rt = new RectTransform();
			rt.m_gameObject = go;
			rt.CopyFrom(old);
			go.m_components[go.m_components.IndexOf(old)] = rt;
			go.m_transform = rt;
		}

		internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			GameObject go_src = original as GameObject ?? (original as Component)?.gameObject;
			if (go_src == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> l_src = new List<Component>();
			bool b_building = s_building;
			s_building = true;
			GameObject go_root = CloneTree(go_src.transform, null, map, l_src);
			s_building = b_building;
			go_root.name = go_src.name + "(Clone)";
			foreach (Component c in l_src) CopyFields(c, (Component)map[c], map);
			if (position.HasValue) go_root.transform.position = position.Value;
			if (rotation.HasValue) go_root.transform.rotation = rotation.Value;
			if (!s_building) WakeTree(go_root);
			return (T)map[original];
		}

		static GameObject CloneTree(Transform src, Transform parent, Dictionary<Object, Object> map, List<Component> l_src)
		{
			GameObject go = new GameObject(src.m_gameObject.name, src is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = src.m_gameObject.tag;
			go.m_activeSelf = src.m_gameObject.m_activeSelf;
			go.transform.CopyLocal(src);
			if (parent != null) go.transform.SetParent(parent, false);
			map[src.m_gameObject] = go;
			map[src] = go.transform;
			foreach (Component c in src.m_gameObject.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(d);
				map[c] = d;
				l_src.Add(c);
			}
			foreach (Transform child in src.m_children) CloneTree(child, go.transform, map, l_src);
			return go;
		}

		/// <summary>Scripts keep their public fields; built-in components all their state.</summary>
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool b_script = src is MonoBehaviour;
			Type stop = b_script ? typeof(MonoBehaviour) : typeof(Component);
			for (Type t = src.GetType(); t != stop && t != null; t = t.BaseType)
			{
				foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only public fields of a script are copied. Unity's Instantiate also copies
					// private fields marked SerializeField.
					if (b_script && !fi.IsPublic) continue;
					if (fi.IsInitOnly || fi.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
					// A field holding a plain class instance (not an Object, an array or a generic
					// list) comes back from Remap unchanged, so the original and the copy share
					// that instance. Unity gives the copy its own instance when the class is
					// serializable.
					fi.SetValue(dst, Remap(fi.GetValue(src), map));
				}
			}
			if (src is Behaviour b) ((Behaviour)dst).m_enabled = b.m_enabled;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (value is Array arr)
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		#endregion

		#region Lifecycle

		static bool Live(GameObject go) { return !s_building && !go.m_destroyed && !go.IsAsset; }

		/// <summary>Awake and OnEnable for a new script (a particle system plays), as AddComponent does on an active object.</summary>
		internal static void WakeComponent(Component c)
		{
			if (!Live(c.m_gameObject) || !c.m_gameObject.activeInHierarchy) return;
			if (c is MonoBehaviour mb) Wake(mb);
			else if (c is ParticleSystem ps) WakeParticles(ps);
		}

		static void WakeParticles(ParticleSystem ps)
		{
			if (ps.m_wasActive) return;
			ps.m_wasActive = true;
			if (ps.playOnAwake) ps.Play();
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Send(mb, "Awake", null);
			}
			RefreshBehaviour(mb);
		}

		/// <summary>Awake/OnEnable on every active script of one object, in the order they were added.</summary>
		static void WakeObject(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) return;
				if (c is MonoBehaviour mb && !mb.m_destroyed) Wake(mb);
				else if (c is ParticleSystem ps) WakeParticles(ps);
			}
		}

		static void WakeTree(GameObject root)
		{
			foreach (GameObject go in Tree(root)) WakeObject(go);
		}

		static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> l = new List<GameObject> { root };
			for (int i = 0; i < l.Count; i++)
				foreach (Transform child in l[i].m_transform.m_children) l.Add(child.m_gameObject);
			return l;
		}

		/// <summary>After an activation change: wake what became active, disable what became inactive.</summary>
		internal static void RefreshTree(GameObject root)
		{
			if (!Live(root)) return;
			foreach (GameObject go in Tree(root))
			{
				if (go.activeInHierarchy) WakeObject(go);
				else
					foreach (Component c in go.m_components.ToArray())
						if (c is MonoBehaviour mb) { RefreshBehaviour(mb); StopCoroutines(mb); }
						else if (c is AudioSource a) a.Stop();
			}
		}

		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (!Live(mb.m_gameObject) || !mb.m_awoken || mb.m_destroyed) return;
			bool b_on = mb.m_enabled && mb.m_gameObject.activeInHierarchy;
			if (b_on && !mb.m_onEnabled)
			{
				mb.m_onEnabled = true;
				if (!mb.m_started && !s_startQueue.Contains(mb)) s_startQueue.Add(mb);
				Send(mb, "OnEnable", null);
			}
			else if (!b_on && mb.m_onEnabled)
			{
				mb.m_onEnabled = false;
				Send(mb, "OnDisable", null);
			}
		}

		static void RunStarts()
		{
			while (s_startQueue.Count > 0)
			{
				MonoBehaviour[] a_queue = s_startQueue.ToArray();
				s_startQueue.Clear();
				foreach (MonoBehaviour mb in a_queue)
				{
					if (mb.m_started || mb.m_destroyed || !mb.m_onEnabled) continue;
					mb.m_started = true;
					object o_rv = Call(mb, "Start", null);
					if (o_rv is IEnumerator e) StartCoroutine(mb, e);
				}
			}
		}

		static void CallAll(string method)
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour mb && mb.m_onEnabled && mb.m_started && !mb.m_destroyed)
						Call(mb, method, null);
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t > 0f) s_timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			else if (!s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj);
		}

		static void FlushDestroys()
		{
			while (s_destroyQueue.Count > 0)
			{
				Object[] a_queue = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object o in a_queue) DestroyNow(o, true);
			}
		}

		static void DestroyNow(Object obj, bool callbacks)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> l_tree = Tree(go);
				if (callbacks)
					foreach (GameObject g in l_tree)
						foreach (Component c in g.m_components.ToArray())
							if (c is MonoBehaviour mb && !mb.m_destroyed) EndBehaviour(mb);
				foreach (GameObject g in l_tree)
				{
					g.m_destroyed = true;
					foreach (Component c in g.m_components) c.m_destroyed = true;
				}
				go.transform.DetachFromParent();
				s_objects.RemoveAll(g => g.m_destroyed);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform does nothing here and logs nothing, whereas Unity logs an
				// error that a Transform can't be destroyed.
				if (c is Transform) return;
				if (c is MonoBehaviour mb && callbacks) EndBehaviour(mb);
				c.m_destroyed = true;
				c.m_gameObject.m_components.Remove(c);
			}
		}

		static void EndBehaviour(MonoBehaviour mb)
		{
			if (mb.m_onEnabled) { mb.m_onEnabled = false; Send(mb, "OnDisable", null); }
			StopCoroutines(mb);
			s_invokes.RemoveAll(i => i.owner == (object)mb);
			if (mb.m_awoken) Send(mb, "OnDestroy", null);
		}

		#endregion

		#region Scenes

		internal static void LoadLevel(string name)
		{
			if (!s_scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			if (s_inFrame) s_pendingLevel = name;
			else Load(name);
		}

		static void Load(string name)
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_keep) DestroyNow(go, true);
			List<GameObject> l_kept = s_objects.Where(g => !g.m_destroyed).ToList();
			s_loadedLevel = name;
			int i_first = s_objects.Count;
			s_building = true;
			try { s_scenes[name](); }
			finally { s_building = false; }
			foreach (GameObject go in s_objects.Skip(i_first).ToArray())
				if (!go.m_destroyed && !go.IsAsset && go.activeInHierarchy) WakeObject(go);
			int i_level = s_sceneNames.IndexOf(name);
			foreach (GameObject go in l_kept)
				if (!go.m_destroyed && go.activeInHierarchy)
					foreach (Component c in go.m_components.ToArray())
						if (c is MonoBehaviour mb && mb.m_onEnabled) Send(mb, "OnLevelWasLoaded", i_level);
		}

		#endregion

		#region Messages

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (s_methods.TryGetValue(key, out MethodInfo mi)) return mi;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && mi == null; t = t.BaseType)
				mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			s_methods[key] = mi;
			return mi;
		}

		/// <summary>Calls a message method if the script has it; an exception is logged, as the engine does.</summary>
		static object Call(MonoBehaviour mb, string method, object arg)
		{
			MethodInfo mi = FindMethod(mb.GetType(), method);
			if (mi == null) return null;
			try { return mi.Invoke(mb, mi.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return null;
		}

		internal static bool Send(MonoBehaviour mb, string method, object arg)
		{
			if (FindMethod(mb.GetType(), method) == null) return false;
			Call(mb, method, arg);
			return true;
		}

		static void SendAll(GameObject go, string method, object arg)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed) Send(mb, method, arg);
		}

		#endregion

		#region Invoke

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			s_invokes.Add(new InvokeEntry { owner = mb, method = method, due = Time.time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			s_invokes.RemoveAll(i => i.owner == (object)mb && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return s_invokes.Any(i => i.owner == (object)mb && (method == null || i.method == method));
		}

		/// <summary>Runs the invokes that are due on scaled time, earliest first.</summary>
		static void RunInvokes()
		{
			for (int i_guard = 0; i_guard < 10000; i_guard++)
			{
				InvokeEntry next = null;
				foreach (InvokeEntry e in s_invokes)
					if (e.due <= Time.time + 1e-5f && e.owner.m_gameObject.activeInHierarchy && (next == null || e.due < next.due)) next = e;
				if (next == null) return;
				if (next.rate > 0f) next.due += next.rate;
				else s_invokes.Remove(next);
				if (!next.owner.m_destroyed) Call(next.owner, next.method, null);
			}
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (!mb.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = mb };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (co.m_owner == (object)mb) { co.m_done = true; s_coroutines.Remove(co); }
		}

		static void RunCoroutines(bool fixedStep)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (co.m_owner.m_destroyed || !co.m_owner.m_gameObject.activeInHierarchy) { co.m_done = true; s_coroutines.Remove(co); continue; }
				bool b_ready;
				// Any other yielded value, null and WaitForEndOfFrame included, resumes after
				// Update of the next frame, because Advance set m_frame to the following frame.
				// Unity resumes WaitForEndOfFrame at the end of the same frame, after rendering.
				if (co.m_wait is WaitForFixedUpdate) b_ready = fixedStep;
				else if (fixedStep) b_ready = false;
				else if (co.m_wait is WaitForSeconds) b_ready = Time.time >= co.m_until - 1e-5f;
				else if (co.m_wait is Coroutine other) b_ready = other.m_done;
				else b_ready = Time.frameCount >= co.m_frame;
				if (b_ready) Advance(co);
			}
		}

		static void Advance(Coroutine co)
		{
			while (co.m_stack.Count > 0)
			{
				IEnumerator e = co.m_stack.Peek();
				bool b_more;
				try { b_more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); b_more = false; co.m_stack.Clear(); }
				if (co.m_done) return;
				if (!b_more) { if (co.m_stack.Count > 0) co.m_stack.Pop(); continue; }
				object o_wait = e.Current;
				if (o_wait is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				co.m_wait = o_wait;
				co.m_frame = Time.frameCount + 1;
				if (o_wait is WaitForSeconds w) co.m_until = Time.time + w.m_seconds;
				return;
			}
			co.m_done = true;
			s_coroutines.Remove(co);
		}

		#endregion
	}
}
