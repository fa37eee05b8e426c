// Stand-in for Unity's UnityEngine (not available here): the base Object, with Unity's rule that a destroyed
// object compares equal to null, and Instantiate / Destroy / FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int s_nextId = 1;
		private int m_id = s_nextId++;
		private string m_name = "";
		internal bool m_destroyed;
		public virtual string name { get { return m_name; } set { m_name = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && (object)o == null)
				return false;
			return this == o;
		}

		public override int GetHashCode() { return m_id; }
		private static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		// ---- Instantiate ----

		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		private static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			if ((object)go == null && original is Component)
				go = ((Component)original).gameObject;
			if ((object)go == null)
			{
				Object copy = original.CloneAsset();
				copy.m_id = s_nextId++;
				copy.m_destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyObject(go, null, map);
			root.name = go.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			root.transform.position = placed ? position : go.transform.position;
			root.transform.rotation = placed ? rotation : go.transform.rotation;
			PlayerLoop.StartLife(root);
			return map[original];
		}

		internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }

		private static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(src.name);
			c.m_tag = src.m_tag;
			c.m_layer = src.m_layer;
			c.m_activeSelf = src.m_activeSelf;
			map[src] = c;
			map[src.transform] = c.transform;
			c.transform.Attach(parent);
			c.transform.m_localPosition = src.transform.m_localPosition;
			c.transform.m_localRotation = src.transform.m_localRotation;
			c.transform.m_localScale = src.transform.m_localScale;
			foreach (Component comp in src.m_components)
				if (!(comp is Transform))
					map[comp] = c.AddComponentRaw(comp.GetType());
			foreach (Transform child in src.transform.m_children.ToArray())
				CopyObject(child.gameObject, c.transform, map);
			return c;
		}

		private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		// All instance fields of the component's own classes (the game's or a stand-in's), not the engine's bookkeeping.
		private static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] fields;
			if (!s_fields.TryGetValue(type, out fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				s_fields[type] = fields = list.ToArray();
			}
			return fields;
		}

		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			// Every instance field of the script's own classes is copied, private and
			// non-serialized ones too, unlike Unity, whose Instantiate copies only serialized
			// fields and leaves the others at the values the new script's field initializers give
			// them.
			foreach (FieldInfo field in FieldsOf(from.GetType()))
				field.SetValue(to, Remap(field.GetValue(from), map));
			if (from is Behaviour)
				((Behaviour)to).m_enabled = ((Behaviour)from).m_enabled;
			((Component)to).OnCopied(map);
		}

		// References into the copied hierarchy point to the copies; collections are copied (shallow) so the copies don't share them.
		internal static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (value is Array)
			{
				Array array = (Array)((Array)value).Clone();
				if (array.Rank == 1 && typeof(Object).IsAssignableFrom(type.GetElementType()))
				{
					for (int i = 0; i < array.Length; i++)
						array.SetValue(Remap(array.GetValue(i), map), i);
				}
				return array;
			}
			if (type.IsGenericType && type.Namespace == "System.Collections.Generic" && value is ICollection)
			{
				if (value is IList)
				{
					IList list = (IList)Activator.CreateInstance(type);
					foreach (object item in (IList)value)
						list.Add(Remap(item, map));
					return list;
				}
				try
				{
					return Activator.CreateInstance(type, value);
				}
				catch (MissingMethodException)
				{
					return value;
				}
			}
			return value;
		}

		// ---- Destroy ----

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				PlayerLoop.QueueDestroy(obj, -1f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
				PlayerLoop.QueueDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
				PlayerLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// One world: scenes load additively and nothing is unloaded, so every object already survives.
		}

		// ---- Finding ----

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in PlayerLoop.LiveComponents(type))
				return o;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(PlayerLoop.LiveComponents(type)).ToArray(); }
	}
}
