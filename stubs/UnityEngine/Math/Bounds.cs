// Stand-in for UnityEngine.Bounds (engine API, not the engine): real maths, no rendering.
using System;

namespace UnityEngine
{
	public partial struct Bounds : IEquatable<Bounds>
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		/// The distance along the ray to the box, where the ray meets it.
		public bool IntersectRay(Ray ray, out float distance)
		{
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			Vector3 lo = min, hi = max;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = ray.origin[axis], d = ray.direction[axis];
				if (System.Math.Abs(d) < 1e-8f)
				{
					if (o < lo[axis] || o > hi[axis])
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				float t1 = (lo[axis] - o) / d, t2 = (hi[axis] - o) / d;
				tMin = System.Math.Max(tMin, System.Math.Min(t1, t2));
				tMax = System.Math.Min(tMax, System.Math.Max(t1, t2));
			}
			distance = System.Math.Max(tMin, 0f);
			return tMax >= System.Math.Max(tMin, 0f);
		}

		public bool Equals(Bounds other) { return m_Center.Equals(other.m_Center) && m_Extents.Equals(other.m_Extents); }
		public override bool Equals(object other) { return other is Bounds && Equals((Bounds)other); }
		public override int GetHashCode() { return m_Center.GetHashCode() ^ (m_Extents.GetHashCode() << 2); }

		public override string ToString()
		{
			return "Center: " + m_Center + ", Extents: " + m_Extents;
		}
	}
}
