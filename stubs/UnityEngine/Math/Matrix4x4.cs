// Part of the plain stand-in for the Unity engine's math types (own code, written from the callers).
using System;

namespace UnityEngine
{
	/// <summary>
	/// A 4x4 matrix; mRC is row R, column C. Points are columns, so a * b applies b first.
	/// </summary>
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public static Matrix4x4 identity => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };

		public float this[int row, int column]
		{
			get
			{
				switch (row * 4 + column)
				{
					case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
					case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
					case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
					case 12: return m30; case 13: return m31; case 14: return m32; case 15: return m33;
					default: throw new IndexOutOfRangeException("row and column run 0 to 3");
				}
			}
			set
			{
				switch (row * 4 + column)
				{
					case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
					case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
					case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
					case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("row and column run 0 to 3");
				}
			}
		}

		public Vector4 GetRow(int row) { return new Vector4(this[row, 0], this[row, 1], this[row, 2], this[row, 3]); }

		public void SetRow(int row, Vector4 v)
		{
			this[row, 0] = v.x; this[row, 1] = v.y; this[row, 2] = v.z; this[row, 3] = v.w;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
			return r;
		}

		/// <summary>
		/// Scales, then rotates, then moves: TRS(p, q, s).MultiplyPoint(v) is q * (s * v) + p.
		/// </summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 rx = q * Vector3.right * s.x, ry = q * Vector3.up * s.y, rz = q * Vector3.forward * s.z;
			return new Matrix4x4
			{
				m00 = rx.x, m01 = ry.x, m02 = rz.x, m03 = pos.x,
				m10 = rx.y, m11 = ry.y, m12 = rz.y, m13 = pos.y,
				m20 = rx.z, m21 = ry.z, m22 = rz.z, m23 = pos.z,
				m33 = 1f
			};
		}

		/// <summary>
		/// Projection as the engine's cameras use it: the camera looks down -z, depth goes to [-1, 1]
		/// from near to far. fov is the vertical angle in degrees.
		/// </summary>
		public static Matrix4x4 Perspective(float fov, float aspect, float zNear, float zFar)
		{
			float f = 1f / Mathf.Tan(fov * Mathf.Deg2Rad * 0.5f);
			return new Matrix4x4
			{
				m00 = f / aspect,
				m11 = f,
				m22 = (zFar + zNear) / (zNear - zFar), m23 = 2f * zFar * zNear / (zNear - zFar),
				m32 = -1f
			};
		}

		// Full transform with the divide by w.
		public Vector3 MultiplyPoint(Vector3 p)
		{
			Vector3 r = MultiplyPoint3x4(p);
			float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
			return r / w;
		}

		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(
				m00 * p.x + m01 * p.y + m02 * p.z + m03,
				m10 * p.x + m11 * p.y + m12 * p.z + m13,
				m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}

		/// <summary>
		/// Gauss-Jordan elimination with row pivoting; a singular matrix gives the zero matrix.
		/// </summary>
		public Matrix4x4 inverse
		{
			get
			{
				Matrix4x4 a = this, r = identity;
				for (int c = 0; c < 4; c++)
				{
					int p = c;
					for (int i = c + 1; i < 4; i++)
						if (Math.Abs(a[i, c]) > Math.Abs(a[p, c]))
							p = i;
					if (a[p, c] == 0f)
						return new Matrix4x4();
					Vector4 t = a.GetRow(c); a.SetRow(c, a.GetRow(p)); a.SetRow(p, t);
					t = r.GetRow(c); r.SetRow(c, r.GetRow(p)); r.SetRow(p, t);
					float d = a[c, c];
					a.SetRow(c, a.GetRow(c) / d);
					r.SetRow(c, r.GetRow(c) / d);
					for (int i = 0; i < 4; i++)
					{
						if (i == c)
							continue;
						float k = a[i, c];
						a.SetRow(i, a.GetRow(i) - a.GetRow(c) * k);
						r.SetRow(i, r.GetRow(i) - r.GetRow(c) * k);
					}
				}
				return r;
			}
		}
	}
}
