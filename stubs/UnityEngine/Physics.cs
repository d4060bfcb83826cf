// Stands in for Unity's 2D physics API: colliders, Rigidbody2D, joints, Collision2D, layers and
// Physics2D queries. Nothing is simulated: bodies keep the values set on them, AddForce changes the
// velocity, and the host moves bodies and delivers contacts. Raycasts really test the scene's
// enabled box and circle colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezeRotation = 4,
		FreezePosition = 3,
		FreezeAll = 7,
	}

	/// <summary>The layer table. Built-ins as in Unity, then the game's own layers.</summary>
	public struct LayerMask
	{
		// 8 ragdoll, 9 weapon, 10 bullet, 11 fatality, 12 walls, 13 decals: with these numbers Ragdoll.cs's literal pairs
		// (weapon/fatality/walls all ignoring each other) leave ragdoll-weapon colliding, as FatalityManager's restore
		// (ragdoll pairs back to false, fatality-weapon "left ignoring") assumes, and ragdoll still hits the walls.
		static readonly string[] s_names = BuildNames();

		static string[] BuildNames()
		{
			string[] n = new string[32];
			for (int i = 0; i < 32; i++) n[i] = "";
			n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
			n[8] = "ragdoll"; n[9] = "weapon"; n[10] = "bullet"; n[11] = "fatality"; n[12] = "walls"; n[13] = "decals";
			return n;
		}

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		/// <summary>The layer number of a name, or -1 when no layer has that name.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			return Array.IndexOf(s_names, layerName);
		}

		public static string LayerToName(int layer)
		{
			return layer < 0 || layer >= 32 ? "" : s_names[layer];
		}

		/// <summary>A bit mask of the named layers; unknown names are skipped.</summary>
		public static int GetMask(params string[] layerNames)
		{
			if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1) mask |= 1 << layer;
			}
			return mask;
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		public float drag;
		public float angularDrag = 0.05f;
		public float gravityScale = 1f;
		public RigidbodyConstraints2D constraints;
		private float m_mass = 1f;

		public float mass
		{
			get { return m_mass; }
			set { m_mass = Mathf.Max(value, 0.0001f); }
		}

		/// <summary>The body's position is its transform's (x, y); setting it moves the transform.</summary>
		public Vector2 position
		{
			get { return transform.position; }
			set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
		}

		/// <summary>Rotation about Z in degrees, read from and written to the transform.</summary>
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
		}

		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

		/// <summary>Impulse adds force/mass to the velocity at once; Force adds force/mass over one
		/// fixed step. Kinematic bodies and frozen axes are unaffected, as in Unity.</summary>
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (isKinematic) return;
			Vector2 dv = mode == ForceMode2D.Impulse ? force / m_mass : force / m_mass * Time.fixedDeltaTime;
			if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) dv.x = 0f;
			if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) dv.y = 0f;
			velocity += dv;
		}

		public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }

		/// <summary>Changes the angular velocity (degrees per second) by torque over the body's
		/// rotational inertia, taken as its mass (a unit-size body).</summary>
		public void AddTorque(float torque, ForceMode2D mode)
		{
			if (isKinematic || (constraints & RigidbodyConstraints2D.FreezeRotation) != 0) return;
			float dw = torque / m_mass * Mathf.Rad2Deg;
			angularVelocity += mode == ForceMode2D.Impulse ? dw : dw * Time.fixedDeltaTime;
		}

		public void MovePosition(Vector2 position) { this.position = position; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		/// <summary>The world-space box around the collider's shape.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3[] pts = WorldOutline();
				Bounds b = new Bounds(pts[0], Vector3.zero);
				for (int i = 1; i < pts.Length; i++) b.Encapsulate(pts[i]);
				Vector3 c = b.center;
				b.center = new Vector3(c.x, c.y, transform.position.z);
				return b;
			}
		}

		/// <summary>The shape's outline in world space (a convex polygon).</summary>
		internal virtual Vector3[] WorldOutline() { return LocalBoxOutline(new Vector2(1f, 1f)); }

		internal Vector3[] LocalBoxOutline(Vector2 size)
		{
			float hx = size.x * 0.5f, hy = size.y * 0.5f;
			Transform t = transform;
			return new[]
			{
				t.TransformPoint(new Vector3(offset.x - hx, offset.y - hy, 0f)),
				t.TransformPoint(new Vector3(offset.x + hx, offset.y - hy, 0f)),
				t.TransformPoint(new Vector3(offset.x + hx, offset.y + hy, 0f)),
				t.TransformPoint(new Vector3(offset.x - hx, offset.y + hy, 0f)),
			};
		}

		/// <summary>Entry distance, point and normal of a ray (unit direction) into this shape,
		/// or false. A ray starting inside hits at distance 0 with the normal against the ray.</summary>
		internal virtual bool IntersectRay(Vector2 origin, Vector2 dir, out float distance, out Vector2 normal) { distance = 0f; normal = Vector2.zero; return false; }
		internal virtual bool Raycastable { get { return false; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override Vector3[] WorldOutline() { return LocalBoxOutline(size); }
		internal override bool Raycastable { get { return true; } }

		internal override bool IntersectRay(Vector2 origin, Vector2 dir, out float distance, out Vector2 normal)
		{
			distance = 0f;
			normal = Vector2.zero;
			Vector3[] w = WorldOutline();
			Vector2[] p = { w[0], w[1], w[2], w[3] };
			// Orientation of the (possibly mirrored or skewed) quad, to point the edge normals outward.
			float area = 0f;
			for (int i = 0; i < 4; i++) { Vector2 a = p[i], b = p[(i + 1) % 4]; area += a.x * b.y - b.x * a.y; }
			if (Mathf.Abs(area) < 1e-12f) return false;
			float sign = area > 0f ? 1f : -1f;
			// Cyrus-Beck clipping of the ray against the four edges.
			float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
			Vector2 enterNormal = Vector2.zero;
			for (int i = 0; i < 4; i++)
			{
				Vector2 a = p[i], b = p[(i + 1) % 4];
				Vector2 e = b - a;
				Vector2 n = new Vector2(e.y, -e.x) * sign; // outward
				float len = n.magnitude;
				if (len < 1e-12f) continue;
				n /= len;
				float denom = Vector2.Dot(n, dir);
				float num = Vector2.Dot(n, a - origin); // >= 0 when the origin is inside this edge
				if (Mathf.Abs(denom) < 1e-12f)
				{
					if (num < 0f) return false;
					continue;
				}
				float t = num / denom;
				if (denom < 0f) { if (t > tEnter) { tEnter = t; enterNormal = n; } }
				else if (t < tExit) tExit = t;
				if (tEnter > tExit) return false;
			}
			if (tExit < 0f) return false;
			if (tEnter <= 0f) { distance = 0f; normal = -dir; return true; }
			distance = tEnter;
			normal = enterNormal;
			return true;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal Vector2 WorldCenter { get { return transform.TransformPoint(new Vector3(offset.x, offset.y, 0f)); } }
		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			}
		}

		internal override Vector3[] WorldOutline()
		{
			Vector2 c = WorldCenter;
			float r = WorldRadius;
			return new Vector3[] { new Vector3(c.x - r, c.y - r, 0f), new Vector3(c.x + r, c.y + r, 0f) };
		}
		internal override bool Raycastable { get { return true; } }

		internal override bool IntersectRay(Vector2 origin, Vector2 dir, out float distance, out Vector2 normal)
		{
			distance = 0f;
			normal = Vector2.zero;
			Vector2 c = WorldCenter;
			float r = WorldRadius;
			Vector2 m = origin - c;
			float cc = Vector2.Dot(m, m) - r * r;
			if (cc <= 0f) { normal = -dir; return true; }
			float b = Vector2.Dot(m, dir);
			if (b > 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			distance = -b - Mathf.Sqrt(disc);
			if (distance < 0f) distance = 0f;
			normal = (origin + dir * distance - c).normalized;
			return true;
		}
	}

	/// <summary>Stands in as a unit box on its transform (no points are kept); raycasts skip it.</summary>
	public class PolygonCollider2D : Collider2D { }

	public class Collision2D
	{
		public Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 relativeVelocity)
		{
			this.collider = collider;
			this.otherCollider = otherCollider;
			this.relativeVelocity = relativeVelocity;
		}

		/// <summary>The other object's collider.</summary>
		public Collider2D collider { get; set; }
		/// <summary>This object's own collider in the contact.</summary>
		public Collider2D otherCollider { get; set; }
		public Vector2 relativeVelocity { get; set; }
		public Rigidbody2D rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
		public Transform transform { get { Rigidbody2D rb = rigidbody; return rb ? rb.transform : collider ? collider.transform : null; } }
		public GameObject gameObject { get { Rigidbody2D rb = rigidbody; return rb ? rb.gameObject : collider ? collider.gameObject : null; } }
	}

	public struct JointAngleLimits2D
	{
		public float min { get; set; }
		public float max { get; set; }
	}

	public class Joint2D : Behaviour
	{
		private Rigidbody2D m_connectedBody;

		public Rigidbody2D connectedBody
		{
			get { return m_connectedBody; }
			set { m_connectedBody = value; OnConnectedBodyChanged(); }
		}

		internal virtual void OnConnectedBodyChanged() { }
	}

	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor;
		public Vector2 connectedAnchor;
	}

	public class HingeJoint2D : AnchoredJoint2D
	{
		public JointAngleLimits2D limits;
		public bool useLimits;
		private float m_referenceAngle;
		private bool m_referenceSet;

		/// <summary>The bodies' relative rotation when the joint was connected.</summary>
		public float referenceAngle { get { EnsureReference(); return m_referenceAngle; } }

		/// <summary>This body's rotation relative to the connected body (or the world), minus the
		/// reference angle, in degrees (-180..180].</summary>
		public float jointAngle
		{
			get { EnsureReference(); return Wrap(RelativeAngle() - m_referenceAngle); }
		}

		internal override void OnConnectedBodyChanged()
		{
			if (gameObject == null) return;
			m_referenceAngle = RelativeAngle();
			m_referenceSet = true;
		}

		void EnsureReference()
		{
			if (m_referenceSet) return;
			m_referenceAngle = RelativeAngle();
			m_referenceSet = true;
		}

		float RelativeAngle()
		{
			float own = transform.eulerAngles.z;
			Rigidbody2D body = connectedBody;
			float other = body ? body.transform.eulerAngles.z : 0f;
			return Wrap(own - other);
		}

		static float Wrap(float a)
		{
			a %= 360f;
			if (a > 180f) a -= 360f;
			else if (a <= -180f) a += 360f;
			return a;
		}
	}

	public class FixedJoint2D : AnchoredJoint2D { }

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public Rigidbody2D rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
		public Transform transform { get { Rigidbody2D rb = rigidbody; return rb ? rb.transform : collider ? collider.transform : null; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		static readonly bool[,] s_ignore = new bool[32, 32];

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			CheckLayer(layer1, nameof(layer1));
			CheckLayer(layer2, nameof(layer2));
			s_ignore[layer1, layer2] = ignore;
			s_ignore[layer2, layer1] = ignore;
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			CheckLayer(layer1, nameof(layer1));
			CheckLayer(layer2, nameof(layer2));
			return s_ignore[layer1, layer2];
		}

		/// <summary>Forgets every IgnoreLayerCollision (for a fresh start).</summary>
		internal static void ResetLayerCollisions() { Array.Clear(s_ignore, 0, s_ignore.Length); }

		static void CheckLayer(int layer, string name)
		{
			if (layer < 0 || layer > 31)
				throw new ArgumentOutOfRangeException(name, name + " is out of range. Layer numbers must be in the range 0 to 31.");
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
		}
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			return Raycast(origin, direction, distance, DefaultRaycastLayers);
		}
		/// <summary>The nearest hit, or a hit whose collider is null.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask);
			return hits.Count > 0 ? hits[0] : new RaycastHit2D();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			return RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
		}
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
		{
			return RaycastAll(origin, direction, distance, DefaultRaycastLayers);
		}
		/// <summary>Every hit along the ray, nearest first. As with Unity's defaults, trigger colliders
		/// are hit too, and a ray starting inside a collider hits it at distance 0.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return Cast(origin, direction, distance, layerMask).ToArray();
		}

		static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			float len = direction.magnitude;
			if (len < 1e-12f) return hits;
			Vector2 dir = direction / len;
			if (float.IsNaN(distance) || distance < 0f) distance = Mathf.Infinity;
			foreach (GameObject go in GameObject.AllInScene)
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Collider2D c in go.GetComponents<Collider2D>())
				{
					if (!c.enabled || !c.Raycastable) continue;
					if (!c.IntersectRay(origin, dir, out float d, out Vector2 n)) continue;
					if (d > distance) continue;
					hits.Add(new RaycastHit2D
					{
						collider = c,
						point = origin + dir * d,
						normal = n,
						distance = d,
					});
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}
	}
}
