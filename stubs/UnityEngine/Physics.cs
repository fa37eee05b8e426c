// Stand-in for Unity's UnityEngine (not available here): colliders as world-space boxes, ray casts against them and
// trigger messages for overlapping boxes. No physics engine: nothing moves or collides by itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool m_enabled = true;
		public bool isTrigger;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		// A collider with no shape of its own is a point at the transform's position.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal bool IsLive { get { return m_enabled && !m_destroyed && gameObject.IsLive; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The world box around the local box (center, size) after the transform's position, rotation and scale.
		public override Bounds bounds { get { return Bounds.Around(transform, center, size); } }
	}

	public class Collision
	{
		internal Collider m_collider;
		public Collider collider { get { return m_collider; } }
	}

	public struct RaycastHit
	{
		internal Vector3 m_point;
		internal float m_distance;
		internal Collider m_collider;
		public Vector3 point { get { return m_point; } }
		public float distance { get { return m_distance; } }
		public Collider collider { get { return m_collider; } }
		public Transform transform { get { return (object)m_collider != null ? m_collider.transform : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		// Every active, enabled collider the ray enters within the distance (not those it starts inside), nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layermask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in PlayerLoop.s_colliders.ToArray())
			{
				float t;
				if (c.IsLive && (layermask & (1 << c.gameObject.layer)) != 0 && Enter(ray, c.bounds, out t) && t <= distance)
					hits.Add(new RaycastHit { m_point = ray.GetPoint(t), m_distance = t, m_collider = c });
			}
			hits.Sort((a, b) => a.m_distance.CompareTo(b.m_distance));
			return hits.ToArray();
		}

		// Slab test: the distance at which the ray enters the box.
		private static bool Enter(Ray ray, Bounds box, out float t)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 o = ray.origin, d = ray.direction, lo = box.min, hi = box.max;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
				float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float li = i == 0 ? lo.x : i == 1 ? lo.y : lo.z;
				float hi2 = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (Math.Abs(di) < 1e-9f)
				{
					if (oi < li || oi > hi2)
					{
						t = 0f;
						return false;
					}
					continue;
				}
				float t1 = (li - oi) / di, t2 = (hi2 - oi) / di;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			t = near;
			return near <= far && near >= 0f;
		}

		private static HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void ResetTriggers() { s_touching.Clear(); }

		// Once a frame: OnTriggerEnter on the first frame two boxes (one a trigger) overlap, OnTriggerStay while they do,
		// OnTriggerExit when they part; to both objects, each told of the other's collider.
		internal static void CheckTriggers()
		{
			List<Collider> live = new List<Collider>();
			foreach (Collider c in PlayerLoop.s_colliders)
				if (c.IsLive)
					live.Add(c);
			Bounds[] boxes = new Bounds[live.Count];
			for (int i = 0; i < live.Count; i++)
				boxes[i] = live[i].bounds;
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					if ((a.isTrigger || b.isTrigger) && (object)a.gameObject != b.gameObject && boxes[i].Intersects(boxes[j]))
						now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			}
			foreach (KeyValuePair<Collider, Collider> pair in now)
				Send(pair, s_touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> pair in s_touching)
				if (!now.Contains(pair) && pair.Key.IsLive && pair.Value.IsLive)
					Send(pair, "OnTriggerExit");
			s_touching = now;
		}

		private static void Send(KeyValuePair<Collider, Collider> pair, string message)
		{
			for (int side = 0; side < 2; side++)
				if (pair.Key.IsLive && pair.Value.IsLive)
					PlayerLoop.SendToAll(side == 0 ? pair.Key.gameObject : pair.Value.gameObject, message, side == 0 ? pair.Value : pair.Key);
		}
	}
}
