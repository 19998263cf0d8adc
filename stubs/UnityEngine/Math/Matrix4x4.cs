// Stand-in of the Unity engine (not Unity's code): a 4x4 float matrix (mRC is row R, column C) acting on column vectors.
using System.Globalization;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00;
		public float m01;
		public float m02;
		public float m03;
		public float m10;
		public float m11;
		public float m12;
		public float m13;
		public float m20;
		public float m21;
		public float m22;
		public float m23;
		public float m30;
		public float m31;
		public float m32;
		public float m33;

		// Translation, rotation and scale: a point is scaled first, then rotated, then moved by pos.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			// Rotation matrix of q (normalised), its columns scaled by s.
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			float k = n > 0f ? 2f / n : 0f;
			float xx = q.x * q.x * k, yy = q.y * q.y * k, zz = q.z * q.z * k;
			float xy = q.x * q.y * k, xz = q.x * q.z * k, yz = q.y * q.z * k;
			float wx = q.w * q.x * k, wy = q.w * q.y * k, wz = q.w * q.z * k;

			Matrix4x4 m;
			m.m00 = (1f - (yy + zz)) * s.x;
			m.m10 = (xy + wz) * s.x;
			m.m20 = (xz - wy) * s.x;
			m.m30 = 0f;
			m.m01 = (xy - wz) * s.y;
			m.m11 = (1f - (xx + zz)) * s.y;
			m.m21 = (yz + wx) * s.y;
			m.m31 = 0f;
			m.m02 = (xz + wy) * s.z;
			m.m12 = (yz - wx) * s.z;
			m.m22 = (1f - (xx + yy)) * s.z;
			m.m32 = 0f;
			m.m03 = pos.x;
			m.m13 = pos.y;
			m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		// The inverse matrix (all zeros if the matrix cannot be inverted).
		public Matrix4x4 inverse
		{
			get
			{
				double a00 = m00, a01 = m01, a02 = m02, a03 = m03;
				double a10 = m10, a11 = m11, a12 = m12, a13 = m13;
				double a20 = m20, a21 = m21, a22 = m22, a23 = m23;
				double a30 = m30, a31 = m31, a32 = m32, a33 = m33;

				// 2x2 determinants of the top two rows (s) and of the bottom two rows (c).
				double s0 = a00 * a11 - a10 * a01;
				double s1 = a00 * a12 - a10 * a02;
				double s2 = a00 * a13 - a10 * a03;
				double s3 = a01 * a12 - a11 * a02;
				double s4 = a01 * a13 - a11 * a03;
				double s5 = a02 * a13 - a12 * a03;
				double c0 = a20 * a31 - a30 * a21;
				double c1 = a20 * a32 - a30 * a22;
				double c2 = a20 * a33 - a30 * a23;
				double c3 = a21 * a32 - a31 * a22;
				double c4 = a21 * a33 - a31 * a23;
				double c5 = a22 * a33 - a32 * a23;

				double det = s0 * c5 - s1 * c4 + s2 * c3 + s3 * c2 - s4 * c1 + s5 * c0;
				Matrix4x4 r = new Matrix4x4();
				if (det == 0.0)
					return r;
				double d = 1.0 / det;

				r.m00 = (float)((a11 * c5 - a12 * c4 + a13 * c3) * d);
				r.m01 = (float)((-a01 * c5 + a02 * c4 - a03 * c3) * d);
				r.m02 = (float)((a31 * s5 - a32 * s4 + a33 * s3) * d);
				r.m03 = (float)((-a21 * s5 + a22 * s4 - a23 * s3) * d);

				r.m10 = (float)((-a10 * c5 + a12 * c2 - a13 * c1) * d);
				r.m11 = (float)((a00 * c5 - a02 * c2 + a03 * c1) * d);
				r.m12 = (float)((-a30 * s5 + a32 * s2 - a33 * s1) * d);
				r.m13 = (float)((a20 * s5 - a22 * s2 + a23 * s1) * d);

				r.m20 = (float)((a10 * c4 - a11 * c2 + a13 * c0) * d);
				r.m21 = (float)((-a00 * c4 + a01 * c2 - a03 * c0) * d);
				r.m22 = (float)((a30 * s4 - a31 * s2 + a33 * s0) * d);
				r.m23 = (float)((-a20 * s4 + a21 * s2 - a23 * s0) * d);

				r.m30 = (float)((-a10 * c3 + a11 * c1 - a12 * c0) * d);
				r.m31 = (float)((a00 * c3 - a01 * c1 + a02 * c0) * d);
				r.m32 = (float)((-a30 * s3 + a31 * s1 - a32 * s0) * d);
				r.m33 = (float)((a20 * s3 - a21 * s1 + a22 * s0) * d);
				return r;
			}
		}

		// Transforms a point by the top three rows only (fine for translation, rotation and scale; no projection).
		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(
				m00 * p.x + m01 * p.y + m02 * p.z + m03,
				m10 * p.x + m11 * p.y + m12 * p.z + m13,
				m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}

		// lhs * rhs applies rhs first, then lhs.
		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 r;
			r.m00 = lhs.m00 * rhs.m00 + lhs.m01 * rhs.m10 + lhs.m02 * rhs.m20 + lhs.m03 * rhs.m30;
			r.m01 = lhs.m00 * rhs.m01 + lhs.m01 * rhs.m11 + lhs.m02 * rhs.m21 + lhs.m03 * rhs.m31;
			r.m02 = lhs.m00 * rhs.m02 + lhs.m01 * rhs.m12 + lhs.m02 * rhs.m22 + lhs.m03 * rhs.m32;
			r.m03 = lhs.m00 * rhs.m03 + lhs.m01 * rhs.m13 + lhs.m02 * rhs.m23 + lhs.m03 * rhs.m33;

			r.m10 = lhs.m10 * rhs.m00 + lhs.m11 * rhs.m10 + lhs.m12 * rhs.m20 + lhs.m13 * rhs.m30;
			r.m11 = lhs.m10 * rhs.m01 + lhs.m11 * rhs.m11 + lhs.m12 * rhs.m21 + lhs.m13 * rhs.m31;
			r.m12 = lhs.m10 * rhs.m02 + lhs.m11 * rhs.m12 + lhs.m12 * rhs.m22 + lhs.m13 * rhs.m32;
			r.m13 = lhs.m10 * rhs.m03 + lhs.m11 * rhs.m13 + lhs.m12 * rhs.m23 + lhs.m13 * rhs.m33;

			r.m20 = lhs.m20 * rhs.m00 + lhs.m21 * rhs.m10 + lhs.m22 * rhs.m20 + lhs.m23 * rhs.m30;
			r.m21 = lhs.m20 * rhs.m01 + lhs.m21 * rhs.m11 + lhs.m22 * rhs.m21 + lhs.m23 * rhs.m31;
			r.m22 = lhs.m20 * rhs.m02 + lhs.m21 * rhs.m12 + lhs.m22 * rhs.m22 + lhs.m23 * rhs.m32;
			r.m23 = lhs.m20 * rhs.m03 + lhs.m21 * rhs.m13 + lhs.m22 * rhs.m23 + lhs.m23 * rhs.m33;

			r.m30 = lhs.m30 * rhs.m00 + lhs.m31 * rhs.m10 + lhs.m32 * rhs.m20 + lhs.m33 * rhs.m30;
			r.m31 = lhs.m30 * rhs.m01 + lhs.m31 * rhs.m11 + lhs.m32 * rhs.m21 + lhs.m33 * rhs.m31;
			r.m32 = lhs.m30 * rhs.m02 + lhs.m31 * rhs.m12 + lhs.m32 * rhs.m22 + lhs.m33 * rhs.m32;
			r.m33 = lhs.m30 * rhs.m03 + lhs.m31 * rhs.m13 + lhs.m32 * rhs.m23 + lhs.m33 * rhs.m33;
			return r;
		}

		// Four lines, one per row, the numbers separated by tabs.
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture,
				"{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n{4:F5}\t{5:F5}\t{6:F5}\t{7:F5}\n{8:F5}\t{9:F5}\t{10:F5}\t{11:F5}\n{12:F5}\t{13:F5}\t{14:F5}\t{15:F5}\n",
				m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
		}
	}
}
