// Stand-in for Unity's UnityEngine (not available here): the player loop that Unity runs, driven by the host one
// frame at a time, with the world of objects, the script life cycle (found by name through reflection, as Unity
// does), coroutines, Invoke, pending Destroys and the host's hooks (scenes, prefabs, input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		// ---- Host settings ----

		/// <summary>The folder holding the TextAssets (default: Resources next to the running program).</summary>
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		private static string s_persistentDataPath;

		/// <summary>What Application.persistentDataPath returns (default: "save" in the working folder).</summary>
		public static string PersistentDataPath
		{
			get { return s_persistentDataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "save"); }
			set { s_persistentDataPath = value; }
		}

		/// <summary>Builds the scene of that name (called by Application.LoadLevelAdditiveAsync, between BeginScene and EndScene).</summary>
		public static Action<string> SceneLoader;

		// ---- The world ----

		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> s_colliders = new List<Collider>();
		internal static readonly List<Camera> s_cameras = new List<Camera>();
		private static readonly List<Animation> s_animations = new List<Animation>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<Invocation> s_invokes = new List<Invocation>();
		private static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		private static readonly List<MonoBehaviour> s_deferred = new List<MonoBehaviour>();
		private static readonly List<KeyValuePair<string, AsyncOperation>> s_loads = new List<KeyValuePair<string, AsyncOperation>>();
		private static int s_sceneDepth;
		private static bool s_quit;

		private sealed class Invocation
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Due;
			public float Rate;
			public bool Cancelled;
		}

		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour)
				s_behaviours.Add((MonoBehaviour)c);
			else if (c is Collider)
				s_colliders.Add((Collider)c);
			else if (c is Camera)
				s_cameras.Add((Camera)c);
			else if (c is Animation)
				s_animations.Add((Animation)c);
		}

		/// <summary>The scene's objects (not prefab templates), inactive ones too, in creation order.</summary>
		public static IEnumerable<GameObject> AllObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_objects)
				if (!go.m_destroyed && !go.IsAsset)
					list.Add(go);
			return list;
		}

		// Components of that type on active scene objects, in creation order.
		internal static IEnumerable<Component> LiveComponents(Type type)
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.IsLive)
					continue;
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		// ---- Prefabs ----

		/// <summary>What Resources.Load(path) returns.</summary>
		public static void RegisterPrefab(string path, GameObject template) { Resources.s_prefabs[path] = template; }

		/// <summary>What Resources.Load(path) returns for an asset that is no prefab nor text (e.g. a sound the data files name).</summary>
		public static void RegisterAsset(string path, Object asset) { Resources.s_loaded[path] = asset; }

		/// <summary>A template object outside the scene (an asset): its components get no life cycle, it is never updated or
		/// found; Instantiate gives a live copy. With a parent, it becomes a child (at local zero) of that template.</summary>
		public static GameObject NewPrefab(string name, Transform parent = null)
		{
			GameObject go = new GameObject(name);
			go.m_asset = true;
			go.transform.Attach(parent);
			return go;
		}

		/// <summary>Whether the object is (part of) a prefab template.</summary>
		public static bool IsPrefab(GameObject go) { return go.IsAsset; }

		// ---- Scenes ----

		/// <summary>From here to EndScene, new scene objects' components wait for their Awake/OnEnable, as in a scene being loaded.</summary>
		public static void BeginScene() { s_sceneDepth++; }

		/// <summary>Awake for every waiting component (in creation order) whose object is active, then OnEnable for those enabled.</summary>
		public static void EndScene()
		{
			if (s_sceneDepth == 0 || --s_sceneDepth > 0)
				return;
			MonoBehaviour[] waiting = s_deferred.ToArray();
			s_deferred.Clear();
			foreach (MonoBehaviour mb in waiting)
				mb.m_deferred = false;
			foreach (MonoBehaviour mb in waiting)
				if (!mb.m_destroyed && !mb.m_awoken && mb.gameObject.IsLive)
					Awake(mb);
			foreach (MonoBehaviour mb in waiting)
				if (!mb.m_destroyed && mb.m_awoken)
					Enable(mb);
		}

		internal static AsyncOperation QueueSceneLoad(string name)
		{
			AsyncOperation op = new AsyncOperation();
			s_loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		private static void LoadScenes()
		{
			foreach (KeyValuePair<string, AsyncOperation> load in s_loads.ToArray())
			{
				s_loads.Remove(load);
				if (SceneLoader == null)
					Debug.LogError("Level '" + load.Key + "' couldn't be loaded: no scene loader is set.");
				else
				{
					BeginScene();
					try
					{
						SceneLoader(load.Key);
					}
					catch (Exception e)
					{
						LogException(e);
					}
					EndScene();
				}
				load.Value.m_done = true;
			}
		}

		// ---- Life cycle ----

		// A new component: Awake now (then OnEnable) if its object is active in the scene; later otherwise.
		internal static void StartLife(MonoBehaviour mb)
		{
			if (mb.gameObject.IsAsset)
				return;
			if (s_sceneDepth > 0)
			{
				mb.m_deferred = true;
				s_deferred.Add(mb);
			}
			else if (mb.gameObject.IsLive)
			{
				Awake(mb);
				Enable(mb);
			}
		}

		// A new copy (Instantiate): its components start once all of them exist, object by object from the root.
		internal static void StartLife(GameObject root)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			root.CollectInChildren(list, typeof(MonoBehaviour), true, false);
			foreach (MonoBehaviour mb in list)
				StartLife(mb);
		}

		private static void Awake(MonoBehaviour mb)
		{
			mb.m_awoken = true;
			Call(mb, "Awake", null, false);
		}

		private static void Enable(MonoBehaviour mb)
		{
			if (!mb.m_live && mb.m_enabled && !mb.m_destroyed && mb.gameObject.IsLive)
			{
				mb.m_live = true;
				Call(mb, "OnEnable", null, false);
			}
		}

		private static void Disable(MonoBehaviour mb)
		{
			if (mb.m_live)
			{
				mb.m_live = false;
				Call(mb, "OnDisable", null, false);
			}
		}

		// An object became active or inactive in the hierarchy: Awake/OnEnable or OnDisable down its children.
		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (go.IsAsset)
				return;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			if (active)
				go.CollectInChildren(list, typeof(MonoBehaviour), false, false);
			else
				CollectWasActive(go, list);
			foreach (MonoBehaviour mb in list)
			{
				if (mb.m_destroyed)
					continue;
				if (active)
				{
					if (!mb.m_awoken && !mb.m_deferred && mb.gameObject.IsLive)
						Awake(mb);
					if (mb.m_awoken && !mb.m_deferred)
						Enable(mb);
				}
				else
				{
					StopCoroutines(mb);
					Disable(mb);
				}
			}
		}

		// The behaviours under an object that has just gone inactive which were active before: those whose own flags are set.
		private static void CollectWasActive(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go.m_components)
				if (c is MonoBehaviour)
					list.Add((MonoBehaviour)c);
			foreach (Transform child in go.transform.m_children)
				if (child.gameObject.m_activeSelf)
					CollectWasActive(child.gameObject, list);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if ((object)mb == null || !mb.m_awoken || mb.m_deferred)
				return;
			if (mb.m_enabled)
				Enable(mb);
			else
				Disable(mb);
		}

		// ---- Messages by name ----

		private static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();

		// The method of that name, public or not, declared by the component's class or a base class that isn't the engine's:
		// with a value, one taking one parameter (else none); without, one taking none.
		private static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			(Type, string, bool) key = (type, name, withArg);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found))
				return found;
			for (int count = withArg ? 1 : 0; count >= 0 && (object)found == null; count--)
				for (Type t = type; (object)t != null && t.Namespace != "UnityEngine" && (object)found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == count)
							found = m;
			s_methods[key] = found;
			return found;
		}

		// Calls the named method on the component, if it has one; an exception is printed, not thrown (as Unity logs it).
		internal static object Call(Component target, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(target.GetType(), name, withArg);
			if ((object)m == null)
				return null;
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new[] { arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible && typeof(IConvertible).IsAssignableFrom(pt) ? Convert.ChangeType(arg, pt) : arg };
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (Exception e)
			{
				LogException(e);
				return null;
			}
		}

		// To every script of an object, enabled or not (as Unity sends physics messages).
		internal static void SendToAll(GameObject go, string name, object arg)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed)
					Call(c, name, arg, true);
		}

		/// <summary>Prints an exception as Unity's log does: "Exception: type: message" and where it was thrown.</summary>
		public static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Debug.LogError("Exception: " + e.GetType().Name + ": " + e.Message);
			string trace = e.StackTrace;
			if (!string.IsNullOrEmpty(trace))
				Debug.LogError(trace.Split('\n')[0].TrimEnd('\r'));
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_owner = owner, m_routine = routine };
			s_coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_coroutines)
				if ((object)c.m_owner == owner)
					c.m_done = true;
		}

		private static void Step(Coroutine c)
		{
			c.m_stepFrame = Time.frameCount;
			bool more;
			try
			{
				more = c.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (c.m_done)
				return;
			if (!more)
			{
				c.m_done = true;
				Coroutine waiter = c.m_waiter;
				if (waiter != null && !waiter.m_done && !waiter.m_owner.m_destroyed)
					Step(waiter);
				return;
			}
			object y = c.m_routine.Current;
			if (y is IEnumerator)
				y = c.m_owner.StartCoroutine((IEnumerator)y);
			c.m_wait = y;
			if (y is WaitForSeconds)
				c.m_resumeAt = Time.time + ((WaitForSeconds)y).m_seconds;
			else if (y is Coroutine && !((Coroutine)y).m_done)
				((Coroutine)y).m_waiter = c;
		}

		private static bool Ready(Coroutine c)
		{
			object y = c.m_wait;
			if (y is Coroutine)
				return ((Coroutine)y).m_done && c.m_stepFrame < Time.frameCount;
			if (y is AsyncOperation)
				return ((AsyncOperation)y).isDone;
			return c.m_stepFrame < Time.frameCount && (!(y is WaitForSeconds) || Time.time >= c.m_resumeAt);
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (!c.m_done && c.m_owner.m_destroyed)
					c.m_done = true;
				if (!c.m_done && Ready(c))
					Step(c);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			s_invokes.Add(new Invocation { Owner = owner, Method = method, Due = Time.time + time, Rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (Invocation i in s_invokes)
				if ((object)i.Owner == owner && (method == null || i.Method == method))
					i.Cancelled = true;
		}

		private static void RunInvokes()
		{
			foreach (Invocation i in s_invokes.ToArray())
			{
				if (i.Cancelled || i.Owner.m_destroyed || i.Due > Time.time)
					continue;
				if (i.Rate < 0f)
					i.Cancelled = true;
				else
					i.Due += Math.Max(i.Rate, Time.FrameLength / 2f);
				Call(i.Owner, i.Method, null, false);
			}
			s_invokes.RemoveAll(i => i.Cancelled || i.Owner.m_destroyed);
		}

		// ---- Destroy ----

		internal static void QueueDestroy(Object obj, float due) { s_destroys.Add(new KeyValuePair<Object, float>(obj, due)); }

		private static void RunDestroys()
		{
			for (int round = 0; round < 10 && s_destroys.Count > 0; round++)
			{
				foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
				{
					if (d.Value <= Time.time)
					{
						s_destroys.Remove(d);
						if (!d.Key.m_destroyed)
							DestroyNow(d.Key);
					}
				}
				if (!s_destroys.Exists(d => d.Value <= Time.time))
					break;
			}
		}

		// OnDisable (if enabled and active) then OnDestroy (if awoken) for each script, then gone: == null from now on.
		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (comp is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			if ((object)go != null)
				go.CollectInChildren(scripts, typeof(MonoBehaviour), true, false);
			else if (comp is MonoBehaviour)
				scripts.Add((MonoBehaviour)comp);
			foreach (MonoBehaviour mb in scripts)
				Disable(mb);
			foreach (MonoBehaviour mb in scripts)
				if (mb.m_awoken && !mb.m_destroyed)
					Call(mb, "OnDestroy", null, false);
			if ((object)go != null)
			{
				go.transform.Attach(null);
				Forget(go);
			}
			else if ((object)comp != null)
			{
				comp.gameObject.m_components.Remove(comp);
				Forget(comp);
			}
			obj.m_destroyed = true;
		}

		private static void Forget(GameObject go)
		{
			go.m_destroyed = true;
			s_objects.Remove(go);
			foreach (Component c in go.m_components)
				Forget(c);
			foreach (Transform child in go.transform.m_children)
				Forget(child.gameObject);
		}

		private static void Forget(Component c)
		{
			c.m_destroyed = true;
			if (c is MonoBehaviour)
			{
				MonoBehaviour mb = (MonoBehaviour)c;
				mb.m_live = false;
				s_behaviours.Remove(mb);
				StopCoroutines(mb);
				CancelInvoke(mb, null);
			}
			else if (c is Collider)
				s_colliders.Remove((Collider)c);
			else if (c is Camera)
				s_cameras.Remove((Camera)c);
			else if (c is Animation)
				s_animations.Remove((Animation)c);
		}

		// ---- The frame ----

		/// <summary>One frame: time advances by 1/30 s; scenes asked for load; then Start (pending), Update, coroutines,
		/// Invoke, the animations (and their events), LateUpdate, OnGUI, trigger messages, and the Destroys due.</summary>
		public static void RunFrame()
		{
			Time.Advance();
			Input.BeginFrame();
			LoadScenes();
			MonoBehaviour[] all = s_behaviours.ToArray();
			foreach (MonoBehaviour mb in all)
			{
				if (mb.m_live && !mb.m_started)
				{
					mb.m_started = true;
					IEnumerator routine = Call(mb, "Start", null, false) as IEnumerator;
					if (routine != null && mb.m_live)
						mb.StartCoroutine(routine);
				}
			}
			RunScripts("Update");
			RunCoroutines();
			RunInvokes();
			foreach (Animation animation in s_animations.ToArray())
				if (animation.m_enabled && !animation.m_destroyed && animation.gameObject.IsLive)
					animation.Advance();
			RunScripts("LateUpdate");
			GUI.BeginPass();
			RunScripts("OnGUI");
			GUI.EndPass();
			Physics.CheckTriggers();
			RunDestroys();
		}

		private static void RunScripts(string method)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (mb.m_live && mb.m_started)
					Call(mb, method, null, false);
		}

		/// <summary>Frames for that many seconds of unscaled time (ceil(seconds * 30)); stops early if the game quits.</summary>
		public static void RunSeconds(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds * 30f - 1e-4f);
			for (int i = 0; i < frames && !s_quit; i++)
				RunFrame();
		}

		// ---- Host input ----

		/// <summary>The key is down (GetKeyDown and GetKey) during the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.s_pending.Add(key); }

		/// <summary>The first GUI.Button with that label in the next OnGUI pass returns true.</summary>
		public static void ClickGuiButton(string label) { GUI.s_queuedClick = label; }

		/// <summary>Whether the last OnGUI pass drew no button of the queued click's label.</summary>
		public static bool GuiClickMissed { get { return GUI.s_missed; } }

		/// <summary>The first GUI.TextField in the next OnGUI pass returns this text.</summary>
		public static void TypeGuiText(string text) { GUI.s_queuedText = text; }

		// ---- Pause and quit ----

		public static bool QuitRequested { get { return s_quit; } }

		internal static void Quit()
		{
			if (s_quit)
				return;
			s_quit = true;
			PlayerPrefs.SaveIfUsed();
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (!mb.m_destroyed && mb.m_awoken)
					Call(mb, "OnApplicationQuit", null, false);
		}

		/// <summary>OnApplicationPause(paused) to every script of the scene's active objects (that has had its Awake).</summary>
		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (!mb.m_destroyed && mb.m_awoken && mb.gameObject.IsLive)
					Call(mb, "OnApplicationPause", paused, true);
		}

		/// <summary>A fresh start: every object (scene and prefab) is gone without further messages, as when a player
		/// process ends; time, prefabs, loaded assets, the PlayerPrefs cache, the quit flag and the input start over.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				Forget(go);
			s_objects.Clear();
			s_behaviours.Clear();
			s_colliders.Clear();
			s_cameras.Clear();
			s_animations.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroys.Clear();
			s_deferred.Clear();
			s_loads.Clear();
			s_sceneDepth = 0;
			s_quit = false;
			Physics.ResetTriggers();
			Time.Reset();
			Resources.s_prefabs.Clear();
			Resources.s_loaded.Clear();
			PlayerPrefs.Forget();
			Input.Reset();
			GUI.s_queuedClick = GUI.s_queuedText = GUI.s_click = GUI.s_text = null;
		}
	}
}
