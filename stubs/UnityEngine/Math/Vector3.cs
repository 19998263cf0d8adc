// Stand-in of the Unity engine (not Unity's code): a 3D vector of floats, left-handed (x right, y up, z forward).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		// Below this length a vector is treated as zero when normalising.
		const float NormalizeEpsilon = 1E-05f;
		// == treats two vectors as equal when the square of their distance is below this.
		const float EqualSqrEpsilon = 9.99999944E-11f;

		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1f, 1f, 1f); }
		}

		public static Vector3 right
		{
			get { return new Vector3(1f, 0f, 0f); }
		}

		public static Vector3 up
		{
			get { return new Vector3(0f, 1f, 0f); }
		}

		public static Vector3 forward
		{
			get { return new Vector3(0f, 0f, 1f); }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public float sqrMagnitude
		{
			get { return x * x + y * y + z * z; }
		}

		public Vector3 normalized
		{
			get { return Normalize(this); }
		}

		public void Normalize()
		{
			this = Normalize(this);
		}

		// The unit vector along value, or zero if value is (nearly) zero.
		public static Vector3 Normalize(Vector3 value)
		{
			float length = value.magnitude;
			if (length > NormalizeEpsilon)
				return value / length;
			return zero;
		}

		public static float Magnitude(Vector3 a)
		{
			return a.magnitude;
		}

		public static float Dot(Vector3 lhs, Vector3 rhs)
		{
			return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z;
		}

		public static Vector3 Cross(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(
				lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.x * rhs.y - lhs.y * rhs.x);
		}

		// Component-wise product.
		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		// The part of vector along onNormal.
		public static Vector3 Project(Vector3 vector, Vector3 onNormal)
		{
			// A zero onNormal gives NaN components here, where Unity returns zero.
			return onNormal * (Dot(vector, onNormal) / Dot(onNormal, onNormal));
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		// t is clamped to 0..1.
		public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(
				from.x + (to.x - from.x) * t,
				from.y + (to.y - from.y) * t,
				from.z + (to.z - from.z) * t);
		}

		// Angle between the two directions in degrees, 0..180 (0 if either is zero).
		public static float Angle(Vector3 from, Vector3 to)
		{
			if ((double)from.sqrMagnitude * to.sqrMagnitude < 1E-30)
				return 0f;
			// atan2(|a x b|, a.b) stays accurate for angles near 0 and 180, where acos of the dot product does not.
			double cx = (double)from.y * to.z - (double)from.z * to.y;
			double cy = (double)from.z * to.x - (double)from.x * to.z;
			double cz = (double)from.x * to.y - (double)from.y * to.x;
			double dot = (double)from.x * to.x + (double)from.y * to.y + (double)from.z * to.z;
			return (float)(Math.Atan2(Math.Sqrt(cx * cx + cy * cy + cz * cz), dot) * (180.0 / Math.PI));
		}

		// Turns the direction of current towards target by at most maxRadiansDelta radians, and moves
		// its length towards target's length by at most maxMagnitudeDelta; if either is (nearly) zero
		// or they point the same way the vector just moves towards target by maxMagnitudeDelta.
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			float currentLength = current.magnitude;
			float targetLength = target.magnitude;
			if (currentLength > NormalizeEpsilon && targetLength > NormalizeEpsilon)
			{
				Vector3 from = current / currentLength;
				Vector3 to = target / targetLength;
				float cos = Dot(from, to);
				if (cos < 1f - NormalizeEpsilon)
				{
					Vector3 axis;
					float angle;
					if (cos > -1f + NormalizeEpsilon)
					{
						axis = Cross(from, to).normalized;
						angle = (float)Math.Acos(cos);
					}
					else
					{
						// Opposite directions: any axis at right angles to from will do.
						axis = Cross(from, Math.Abs(from.x) < 0.9f ? right : up).normalized;
						angle = (float)Math.PI;
					}
					Vector3 turned = RotateAroundAxis(from, axis, Math.Min(maxRadiansDelta, angle));
					return turned * MoveLength(currentLength, targetLength, maxMagnitudeDelta);
				}
			}
			return MoveTowards(current, target, maxMagnitudeDelta);
		}

		// Rodrigues' formula: v turned by angle radians around the unit vector axis (turning from towards
		// Cross(axis, from) for a positive angle, which takes from towards to when axis = Cross(from, to)).
		static Vector3 RotateAroundAxis(Vector3 v, Vector3 axis, float angle)
		{
			float cos = (float)Math.Cos(angle);
			float sin = (float)Math.Sin(angle);
			return v * cos + Cross(axis, v) * sin + axis * (Dot(axis, v) * (1f - cos));
		}

		static float MoveLength(float current, float target, float maxDelta)
		{
			float delta = target - current;
			if (delta > 0f)
				return current + Math.Min(delta, maxDelta);
			return current - Math.Min(-delta, maxDelta);
		}

		static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 delta = target - current;
			float distance = delta.magnitude;
			if (distance <= maxDistanceDelta || distance == 0f)
				return target;
			return current + delta / distance * maxDistanceDelta;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator -(Vector3 a)
		{
			return new Vector3(-a.x, -a.y, -a.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator *(float d, Vector3 a)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator /(Vector3 a, float d)
		{
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}

		public static bool operator ==(Vector3 lhs, Vector3 rhs)
		{
			return (lhs - rhs).sqrMagnitude < EqualSqrEpsilon;
		}

		public static bool operator !=(Vector3 lhs, Vector3 rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			if (!(other is Vector3))
				return false;
			Vector3 v = (Vector3)other;
			return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
}
