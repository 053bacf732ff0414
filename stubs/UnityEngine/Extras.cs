// Part of the engine stand-in: members of the older engine API that the mini-games call.
using System;

namespace UnityEngine
{
	public partial struct Quaternion
	{
		/// The rotation that turns one direction into another.
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 from = fromDirection.normalized, to = toDirection.normalized;
			float dot = Vector3.Dot(from, to);
			if (dot < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, from);
				if (axis.sqrMagnitude < 1e-6f)
				{
					axis = Vector3.Cross(Vector3.up, from);
				}
				return AngleAxis(180f, axis.normalized);
			}
			Vector3 c = Vector3.Cross(from, to);
			var q = new Quaternion(c.x, c.y, c.z, 1f + dot);
			q.Normalize();
			return q;
		}

		public void SetFromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			this = FromToRotation(fromDirection, toDirection);
		}
	}

	public partial class Collision
	{
		/// The old engine's sum of the impact forces: the relative velocity times the mass of the other body.
		public Vector3 impactForceSum
		{
			get
			{
				Rigidbody body = collider.attachedRigidbody;
				return relativeVelocity * (body != null ? body.mass : 1f);
			}
		}
	}

	public partial class ParticleSystem
	{
		[NonSerialized] public float time;

		public void Pause(bool withChildren)
		{
			Pause();
		}
	}

	public partial class Animation
	{
		public AnimationState CrossFadeQueued(string name, float fadeLength)
		{
			return PlayQueued(name);
		}
	}
}
