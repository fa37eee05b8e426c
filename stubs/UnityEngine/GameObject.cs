// Stand-in for Unity's UnityEngine (not available here): GameObject, a named holder of components with a Transform,
// a tag, a layer and an active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal string m_tag = "Untagged";
		internal int m_layer;
		internal bool m_activeSelf = true;
		internal bool m_asset;
		private Transform m_transform;

		public GameObject(string name)
		{
			this.name = name;
			m_transform = (Transform)AddComponentRaw(typeof(Transform));
			PlayerLoop.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string can be set as a tag here, while Unity throws when the tag is not defined in
		/// the project's tag list.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }
		public bool CompareTag(string tag) { return m_tag == tag; }
		/// <summary>
		/// Any int is stored as the layer here, while Unity logs an error for a layer outside 0 to
		/// 31.
		/// </summary>
		public int layer { get { return m_layer; } set { m_layer = value; } }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = m_transform.m_parent;
				return m_activeSelf && ((object)parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		// Unity 4's obsolete form: reads activeInHierarchy, writes SetActive.
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		// A prefab template (see PlayerLoop.NewPrefab) or a part of one: never alive in the scene.
		internal bool IsAsset { get { return m_transform.root.gameObject.m_asset; } }

		// Active in the scene: what gets Awake, OnEnable, Update.
		internal bool IsLive { get { return !m_destroyed && activeInHierarchy && !IsAsset; } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy)
				PlayerLoop.ActiveChanged(this, !was);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in m_transform.m_children.ToArray())
				child.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		// ---- Components ----

		internal Component AddComponentRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			PlayerLoop.Register(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in req.m_types)
					if ((object)needed != null && GetComponent(needed) == null)
						AddComponent(needed);
			}
			Component c = AddComponentRaw(componentType);
			if (c is MonoBehaviour)
				PlayerLoop.StartLife((MonoBehaviour)c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T)
					list.Add((T)c);
			return list.ToArray();
		}

		internal void CollectInChildren<T>(List<T> list, Type type, bool includeInactive, bool firstOnly) where T : class
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && type.IsInstanceOfType(c))
				{
					list.Add(c as T);
					if (firstOnly)
						return;
				}
			}
			foreach (Transform child in m_transform.m_children)
			{
				child.gameObject.CollectInChildren(list, type, includeInactive, firstOnly);
				if (firstOnly && list.Count > 0)
					return;
			}
		}

		public Component GetComponentInChildren(Type type)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(list, type, false, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T GetComponentInChildren<T>() where T : Component { return GetComponentInChildren(typeof(T)) as T; }
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> list = new List<T>();
			CollectInChildren(list, typeof(T), includeInactive, false);
			return list.ToArray();
		}

		// Unity 4 shortcut properties.
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		// Calls the method of that name (public or not, with 0 or 1 parameter) on every component; no receiver is fine.
		// As in Unity, an inactive object gets no message.
		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		/// <summary>
		/// Components without the method are skipped silently, and so is an object where none has
		/// it, while Unity's SendMessage by default logs an error when no component on the object
		/// receives the message.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in m_components.ToArray())
				if (!c.m_destroyed)
					PlayerLoop.Call(c, methodName, value, value != null);
		}

		// The first active scene object of that name; "a/b" finds the child b of an object a.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			int first = name.StartsWith("/") ? 1 : 0;
			foreach (GameObject go in PlayerLoop.AllObjects())
			{
				if (go.name != parts[first] || !go.activeInHierarchy || (first == 1 && (object)go.transform.m_parent != null))
					continue;
				if (parts.Length == first + 1)
					return go;
				Transform t = go.transform.Find(string.Join("/", parts, first + 1, parts.Length - first - 1));
				if ((object)t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}
	}
}
