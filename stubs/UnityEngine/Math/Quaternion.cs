// Stand-in of the Unity engine (not Unity's code): a rotation as a unit quaternion (x, y, z vector part, w scalar part).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		// Euler angles in degrees, each in 0..360, such that Euler(eulerAngles) gives this rotation back:
		// x is the pitch (-90..90 before wrapping), y the heading and z the roll. When x is at +-90 the
		// heading and roll turn about the same axis, so all of it is put in y and z is 0.
		public Vector3 eulerAngles
		{
			get
			{
				double qx = x, qy = y, qz = z, qw = w;
				double length = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
				if (length == 0.0)
					return Vector3.zero;
				qx /= length;
				qy /= length;
				qz /= length;
				qw /= length;

				// Entries of the rotation matrix R = Ry * Rx * Rz (row, column).
				double r02 = 2.0 * (qx * qz + qw * qy);
				double r22 = 1.0 - 2.0 * (qx * qx + qy * qy);
				double r10 = 2.0 * (qx * qy + qw * qz);
				double r11 = 1.0 - 2.0 * (qx * qx + qz * qz);
				double r12 = 2.0 * (qy * qz - qw * qx);
				double sinX = -r12;
				if (sinX > 1.0)
					sinX = 1.0;
				else if (sinX < -1.0)
					sinX = -1.0;

				double ax = Math.Asin(sinX);
				double ay, az;
				if (Math.Abs(sinX) < 0.9999995)
				{
					ay = Math.Atan2(r02, r22);
					az = Math.Atan2(r10, r11);
				}
				else
				{
					double r00 = 1.0 - 2.0 * (qy * qy + qz * qz);
					double r20 = 2.0 * (qx * qz - qw * qy);
					ay = Math.Atan2(-r20, r00);
					az = 0.0;
				}
				return new Vector3(WrapDegrees(ax), WrapDegrees(ay), WrapDegrees(az));
			}
		}

		static float WrapDegrees(double radians)
		{
			double degrees = (radians * (180.0 / Math.PI)) % 360.0;
			if (degrees < 0.0)
				degrees += 360.0;
			float result = (float)degrees;
			return result >= 360f ? 0f : result;
		}

		// Rotation by z degrees around z, then x degrees around x, then y degrees around y
		// (so the result is AngleAxis(y, up) * AngleAxis(x, right) * AngleAxis(z, forward)).
		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * (Math.PI / 360.0);
			double hy = y * (Math.PI / 360.0);
			double hz = z * (Math.PI / 360.0);
			double cx = Math.Cos(hx), sx = Math.Sin(hx);
			double cy = Math.Cos(hy), sy = Math.Sin(hy);
			double cz = Math.Cos(hz), sz = Math.Sin(hz);
			return new Quaternion(
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		// Rotation by angle degrees around axis, in Unity's left-handed sense: AngleAxis(90, up) turns forward into right.
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double length = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
			if (length < 1E-10)
				return identity;
			double half = angle * (Math.PI / 360.0);
			double s = Math.Sin(half) / length;
			return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
		}

		// The smallest rotation that turns the direction fromDirection into the direction toDirection.
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 from = fromDirection.normalized;
			Vector3 to = toDirection.normalized;
			if (from == Vector3.zero || to == Vector3.zero)
				return identity;
			float cos = Vector3.Dot(from, to);
			if (cos < -0.999999f)
			{
				// Opposite directions: half a turn around any axis at right angles to from.
				Vector3 axis = Vector3.Cross(Math.Abs(from.x) < 0.9f ? Vector3.right : Vector3.up, from).normalized;
				return new Quaternion(axis.x, axis.y, axis.z, 0f);
			}
			// The quaternion (from x to, 1 + from.to) is the half-angle rotation once normalised.
			Vector3 c = Vector3.Cross(from, to);
			return Normalize(c.x, c.y, c.z, 1f + cos);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		// Rotation whose forward (z) axis points along forward and whose up (y) axis is as close to upwards as it can be.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 axisZ = forward.normalized;
			if (axisZ == Vector3.zero)
				return identity;
			Vector3 axisX = Vector3.Cross(upwards, axisZ).normalized;
			if (axisX == Vector3.zero)
				return FromToRotation(Vector3.forward, axisZ);
			Vector3 axisY = Vector3.Cross(axisZ, axisX);
			return FromAxes(axisX, axisY, axisZ);
		}

		// Quaternion of the rotation matrix whose columns are the orthonormal axes ax, ay, az.
		static Quaternion FromAxes(Vector3 ax, Vector3 ay, Vector3 az)
		{
			double m00 = ax.x, m01 = ay.x, m02 = az.x;
			double m10 = ax.y, m11 = ay.y, m12 = az.y;
			double m20 = ax.z, m21 = ay.z, m22 = az.z;
			double trace = m00 + m11 + m22;
			double qx, qy, qz, qw, s;
			if (trace > 0.0)
			{
				s = Math.Sqrt(trace + 1.0) * 2.0;
				qw = 0.25 * s;
				qx = (m21 - m12) / s;
				qy = (m02 - m20) / s;
				qz = (m10 - m01) / s;
			}
			else if (m00 > m11 && m00 > m22)
			{
				s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
				qw = (m21 - m12) / s;
				qx = 0.25 * s;
				qy = (m01 + m10) / s;
				qz = (m02 + m20) / s;
			}
			else if (m11 > m22)
			{
				s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
				qw = (m02 - m20) / s;
				qx = (m01 + m10) / s;
				qy = 0.25 * s;
				qz = (m12 + m21) / s;
			}
			else
			{
				s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
				qw = (m10 - m01) / s;
				qx = (m02 + m20) / s;
				qy = (m12 + m21) / s;
				qz = 0.25 * s;
			}
			return Normalize(qx, qy, qz, qw);
		}

		static Quaternion Normalize(double qx, double qy, double qz, double qw)
		{
			double length = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
			if (length < 1E-20)
				return identity;
			return new Quaternion((float)(qx / length), (float)(qy / length), (float)(qz / length), (float)(qw / length));
		}

		// The opposite rotation.
		public static Quaternion Inverse(Quaternion rotation)
		{
			float n = rotation.x * rotation.x + rotation.y * rotation.y + rotation.z * rotation.z + rotation.w * rotation.w;
			if (n == 0f)
				return rotation;
			return new Quaternion(-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
		}

		// Spherical interpolation the short way round; t is clamped to 0..1.
		public static Quaternion Slerp(Quaternion from, Quaternion to, float t)
		{
			double u = Mathf.Clamp01(t);
			double cos = (double)from.x * to.x + (double)from.y * to.y + (double)from.z * to.z + (double)from.w * to.w;
			double sign = 1.0;
			if (cos < 0.0)
			{
				// q and -q are the same rotation: take the one nearer to from.
				cos = -cos;
				sign = -1.0;
			}
			double a, b;
			if (cos > 0.9999)
			{
				// Nearly the same rotation: a straight blend is as good and avoids dividing by ~0.
				a = 1.0 - u;
				b = u;
			}
			else
			{
				double angle = Math.Acos(cos);
				double sin = Math.Sin(angle);
				a = Math.Sin((1.0 - u) * angle) / sin;
				b = Math.Sin(u * angle) / sin;
			}
			b *= sign;
			return Normalize(
				a * from.x + b * to.x,
				a * from.y + b * to.y,
				a * from.z + b * to.z,
				a * from.w + b * to.w);
		}

		// lhs * rhs rotates by rhs first, then by lhs.
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		// The point turned by the rotation (q * p * conjugate(q), for a unit q).
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			// v' = v + 2w (q x v) + 2 q x (q x v), with q the vector part.
			float tx = 2f * (rotation.y * point.z - rotation.z * point.y);
			float ty = 2f * (rotation.z * point.x - rotation.x * point.z);
			float tz = 2f * (rotation.x * point.y - rotation.y * point.x);
			return new Vector3(
				point.x + rotation.w * tx + (rotation.y * tz - rotation.z * ty),
				point.y + rotation.w * ty + (rotation.z * tx - rotation.x * tz),
				point.z + rotation.w * tz + (rotation.x * ty - rotation.y * tx));
		}
	}
}
