// Stand-in for Unity's UnityEngine (not available here): Transform, the hierarchy and its local/world position,
// rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		// ---- Hierarchy ----

		// Moves this transform under another one (or to the root), keeping its local values.
		internal void Attach(Transform parent)
		{
			if ((object)m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = parent;
			if ((object)parent != null)
				parent.m_children.Add(this);
		}

		// As in Unity, a new parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if ((object)value == (object)m_parent)
					return;
				for (Transform t = value; (object)t != null; t = t.m_parent)
					if ((object)t == this)
						throw new InvalidOperationException("A transform can't be its own ancestor.");
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				bool was = gameObject.activeInHierarchy;
				Attach(value);
				position = pos;
				rotation = rot;
				Vector3 ps = (object)value != null ? value.lossyScale : Vector3.one;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				if (was != gameObject.activeInHierarchy)
					PlayerLoop.ActiveChanged(gameObject, !was);
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_parent != null)
					t = t.m_parent;
				return t;
			}
		}

		public int childCount { get { return m_children.Count; } }
		/// <summary>
		/// An out-of-range index throws ArgumentOutOfRangeException from the list here, whereas
		/// Unity throws UnityException ("Transform child out of bounds").
		/// </summary>
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		// A direct child of that name (inactive ones too); "a/b" walks down the path.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in t.m_children)
				{
					if (!child.m_destroyed && child.name == part)
					{
						found = child;
						break;
					}
				}
				if ((object)found == null)
					return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		// ---- Local values ----

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		// ---- World values ----

		public Vector3 position
		{
			get { return (object)m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Unlike Unity, this multiplies the parent's lossy scale and the local scale component by
		/// component and ignores rotation. Unity works it out from the world matrix. For a child
		/// turned 90° about y under a parent scaled (2,1,1), Unity gives about (1,1,2), but this
		/// stub gives (2,1,1). The parent setter's rescaling uses this value too.
		/// </summary>
		public Vector3 lossyScale { get { return (object)m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		private static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
			return (object)m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = (object)m_parent == null ? point : m_parent.InverseTransformPoint(point);
			p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(Div(p.x, m_localScale.x), Div(p.y, m_localScale.y), Div(p.z, m_localScale.z));
		}

		// ---- Moving ----

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
				m_localRotation = m_localRotation * q;
			else
				rotation = q * rotation;
		}

		// Unity 4's obsolete form: turns the transform in place about a world axis; the angle is in radians.
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-12f)
				rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}
}
