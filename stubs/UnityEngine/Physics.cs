// Stand-in for the engine's physics (engine API, not the engine): rigidbodies integrated at the
// fixed step (gravity, velocity, forces, kinematic), box and sphere collider bounds tested for
// overlap, raising the trigger and collision messages, then a plain response: overlapping solid
// bounds are pushed apart along their shallowest axis, with a little bounce and friction, so bodies
// come to rest on the ground and push one another. A box of the scenery (no rigidbody) that is
// turned, a slope, is met in its own axes: its face gives the push and the contact normal. No
// rotation from contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2,
	}

	public partial class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		bool m_IsKinematic;
		public bool isKinematic
		{
			get { return m_IsKinematic; }
			// Made kinematic, the body stops at once: it reports no velocity from then on.
			set
			{
				m_IsKinematic = value;
				if (value)
				{
					velocity = angularVelocity = Vector3.zero;
				}
			}
		}
		public bool freezeRotation;
		[NonSerialized] Vector3 m_Force;
		[NonSerialized] Vector3 m_Torque;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: m_Force += force / mass; break;
				case ForceMode.Acceleration: m_Force += force; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange)
			{
				angularVelocity += torque / (mode == ForceMode.Impulse ? mass : 1f);
			}
			else
			{
				m_Torque += torque / (mode == ForceMode.Force ? mass : 1f);
			}
		}

		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			AddTorque(transform.TransformDirection(torque), mode);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 dir = position - explosionPosition;
			float distance = dir.magnitude;
			if (explosionRadius > 0f && distance > explosionRadius)
			{
				return;
			}
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			Vector3 push = (distance > 0f ? dir / distance : Vector3.up) + Vector3.up * upwardsModifier;
			AddForce(push.normalized * explosionForce * falloff, mode);
		}

		internal void Integrate(float dt)
		{
			if (isKinematic)
			{
				// Moved by its scripts only.
				m_Force = m_Torque = Vector3.zero;
				velocity = angularVelocity = Vector3.zero;
				return;
			}
			Vector3 acceleration = m_Force + (useGravity ? Physics.gravity : Vector3.zero);
			velocity += acceleration * dt;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity += m_Torque * dt;
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			m_Force = m_Torque = Vector3.zero;
			transform.position += velocity * dt;
			if (!freezeRotation && angularVelocity.sqrMagnitude > 0f)
			{
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Mathf.Rad2Deg * dt, angularVelocity.normalized) * transform.rotation;
			}
		}
	}

	public partial class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null)
					{
						return r;
					}
				}
				return null;
			}
		}

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
			}
		}
	}

	public partial class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
				return new Bounds(transform.TransformPoint(center), Vector3.one * r * 2f);
			}
		}
	}

	public partial struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public partial class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}
	}

	public partial struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public static partial class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static readonly HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Colliders()
		{
			return PlayerLoop.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<Collider>()).Where(c => c.enabled && !c.m_Destroyed);
		}

		internal static void Step()
		{
			foreach (GameObject go in PlayerLoop.LiveObjects().Where(g => g.activeInHierarchy).ToArray())
			{
				foreach (Rigidbody body in go.m_Components.OfType<Rigidbody>().ToArray())
				{
					body.Integrate(Time.fixedDeltaTime);
				}
			}
			Collider[] all = Colliders().ToArray();
			Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
			{
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					// The engine reports contacts only where at least one side has a rigidbody.
					if ((ra == null && rb == null) || ra == rb || Overlap(a, b, out _) < 0f)
					{
						continue;
					}
					now.Add((a, b));
				}
			}
			foreach ((Collider a, Collider b) pair in now)
			{
				Raise(pair.a, pair.b, s_Touching.Contains(pair) ? "Stay" : "Enter");
			}
			foreach ((Collider a, Collider b) pair in s_Touching.Where(p => !now.Contains(p)).ToArray())
			{
				if (pair.a && pair.b)
				{
					Raise(pair.a, pair.b, "Exit");
				}
			}
			s_Touching.Clear();
			s_Touching.UnionWith(now);
			// The scripts have had their say (a collider switched off lets the body through). A few
			// passes, so that a body resting on another resting body settles too.
			for (int pass = 0; pass < 6; pass++)
			{
				foreach ((Collider a, Collider b) pair in now)
				{
					Resolve(pair.a, pair.b);
				}
			}
		}

		const float Bounce = 0.1f;
		const float Friction = 0.5f;

		static void Resolve(Collider a, Collider b)
		{
			if (!a || !b || !a.enabled || !b.enabled || a.isTrigger || b.isTrigger || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
			{
				return;
			}
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			// A static collider or a kinematic body does not give way.
			float wa = ra != null && !ra.isKinematic ? 1f / ra.mass : 0f;
			float wb = rb != null && !rb.isKinematic ? 1f / rb.mass : 0f;
			if (wa + wb == 0f)
			{
				return;
			}
			float overlap = Overlap(a, b, out Vector3 normal);
			if (overlap <= 0f)
			{
				return;
			}
			// The normal points from a to b.
			float depth = overlap / (wa + wb);
			if (wa > 0f)
			{
				ra.transform.position -= normal * depth * wa;
			}
			if (wb > 0f)
			{
				rb.transform.position += normal * depth * wb;
			}
			Vector3 va = ra != null ? ra.velocity : Vector3.zero;
			Vector3 vb = rb != null ? rb.velocity : Vector3.zero;
			float closing = Vector3.Dot(vb - va, normal);
			if (closing >= 0f)
			{
				return;
			}
			float j = -(1f + Bounce) * closing / (wa + wb);
			Vector3 tangent = (vb - va) - Vector3.Dot(vb - va, normal) * normal;
			Vector3 impulse = normal * j;
			if (tangent.sqrMagnitude > 0f)
			{
				float slide = Mathf.Min(tangent.magnitude / (wa + wb), Friction * j);
				impulse += tangent.normalized * -slide;
			}
			if (wa > 0f)
			{
				ra.velocity -= impulse * wa;
			}
			if (wb > 0f)
			{
				rb.velocity += impulse * wb;
			}
		}

		/// The overlap of a and b along their shallowest axis, and that axis from a to b: the world's
		/// axes, or those of a turned box of the scenery, which keeps its own size there (the other
		/// collider is measured by its bounds).
		static float Overlap(Collider a, Collider b, out Vector3 normal)
		{
			BoxCollider turned = Turned(b) ?? Turned(a);
			Quaternion frame = turned != null ? turned.transform.rotation : Quaternion.identity;
			Span(a, turned, out Vector3 minA, out Vector3 maxA);
			Span(b, turned, out Vector3 minB, out Vector3 maxB);
			Vector3 overlap = Vector3.Min(maxA, maxB) - Vector3.Max(minA, minB);
			int axis = 0;
			for (int i = 1; i < 3; i++)
			{
				if (overlap[i] < overlap[axis])
				{
					axis = i;
				}
			}
			Vector3 local = Vector3.zero;
			local[axis] = minB[axis] + maxB[axis] >= minA[axis] + maxA[axis] ? 1f : -1f;
			normal = frame * local;
			return overlap[axis];
		}

		static BoxCollider Turned(Collider c)
		{
			BoxCollider box = c as BoxCollider;
			return box != null && box.attachedRigidbody == null && box.transform.rotation != Quaternion.identity ? box : null;
		}

		/// The collider's extent along the axes of the turned box, if any, else along the world's.
		static void Span(Collider c, BoxCollider turned, out Vector3 min, out Vector3 max)
		{
			Bounds bounds = c.bounds;
			if (turned == null)
			{
				min = bounds.min;
				max = bounds.max;
				return;
			}
			Quaternion frame = turned.transform.rotation;
			Vector3 centre = Quaternion.Inverse(frame) * bounds.center, half = bounds.extents;
			if (c != turned)
			{
				Vector3 along = Vector3.zero;
				for (int i = 0; i < 3; i++)
				{
					Vector3 axis = Vector3.zero;
					axis[i] = 1f;
					axis = frame * axis;
					along[i] = Mathf.Abs(axis.x) * half.x + Mathf.Abs(axis.y) * half.y + Mathf.Abs(axis.z) * half.z;
				}
				half = along;
			}
			min = centre - half;
			max = centre + half;
		}

		static void Raise(Collider a, Collider b, string phase)
		{
			if (a.isTrigger || b.isTrigger)
			{
				Send(a.gameObject, "OnTrigger" + phase, b);
				Send(b.gameObject, "OnTrigger" + phase, a);
				return;
			}
			Vector3 va = a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero;
			Vector3 vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero;
			Vector3 point = Vector3.Lerp(a.bounds.center, b.bounds.center, 0.5f);
			Overlap(a, b, out Vector3 normal);
			Send(a.gameObject, "OnCollision" + phase, Contact(b, a, point, va - vb, -normal));
			Send(b.gameObject, "OnCollision" + phase, Contact(a, b, point, vb - va, normal));
		}

		/// The normal points from the other collider to this one.
		static Collision Contact(Collider other, Collider self, Vector3 point, Vector3 relative, Vector3 normal)
		{
			return new Collision
			{
				collider = other,
				relativeVelocity = relative,
				contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other } },
			};
		}

		static void Send(GameObject go, string message, object arg)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour b in go.m_Components.OfType<MonoBehaviour>().ToArray())
			{
				// The engine sends these to disabled scripts too.
				if (!b.m_Destroyed)
				{
					Messages.Run(b, message, arg);
				}
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if (!c.isTrigger && c.bounds.IntersectRay(ray, out float d) && d <= distance && (!found || d < hitInfo.distance))
				{
					found = true;
					hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
				}
			}
			return found;
		}

		internal static void Reset()
		{
			s_Touching.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
		}
	}
}
