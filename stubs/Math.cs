// Stand-in for the Unity engine (UnityEngine): the maths types the game's scripts use (vectors, quaternions,
// colours, rects, rays, Mathf, Random). Plain working code for running the scripts on .NET; not Unity's own.
using System;
using System.Globalization;

namespace UnityEngine {
	/// <summary>
	/// Vector, quaternion, colour and rect types plus Mathf and Random helpers, computed in
	/// single-precision floats with System.Math; the vector == operators allow a small tolerance,
	/// so values that differ only by float rounding count as equal.
	/// </summary>
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override bool Equals(object o) { return o is Vector2 && this == (Vector2)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
		public static Quaternion Inverse(Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}
		public static Quaternion AngleAxis(float angulo, Vector3 eje) {
			Vector3 e = eje.normalized;
			float m = angulo * Mathf.Deg2Rad / 2, s = (float)Math.Sin(m);
			return new Quaternion(e.x * s, e.y * s, e.z * s, (float)Math.Cos(m));
		}
		// Unity's order: z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

		public Vector3 eulerAngles {
			get {
				float m12 = 2 * (y * z - w * x);
				float ex, ey, ez;
				if (Math.Abs(m12) > 0.99999f) {
					ex = (float)Math.Asin(-Mathf.Clamp(m12, -1, 1));
					ey = (float)Math.Atan2(-(2 * (x * z - w * y)), 1 - 2 * (y * y + z * z));
					ez = 0;
				} else {
					ex = (float)Math.Asin(-m12);
					ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360), Mathf.Repeat(ey * Mathf.Rad2Deg, 360), Mathf.Repeat(ez * Mathf.Rad2Deg, 360));
			}
			set { this = Euler(value); }
		}

		public static Quaternion LookRotation(Vector3 adelante, Vector3 arriba) {
			Vector3 f = adelante.normalized;
			// A zero forward vector gives identity here with no message, whereas Unity also
			// returns identity but logs that the look rotation viewing vector is zero.
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(arriba, f).normalized;
			if (r == Vector3.zero) r = Vector3.Cross(Vector3.right, f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			// Rotation matrix with columns r, u, f, to a quaternion.
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float traza = m00 + m11 + m22;
			Quaternion q;
			if (traza > 0) {
				float s = (float)Math.Sqrt(traza + 1) * 2;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, s / 4);
			} else if (m00 > m11 && m00 > m22) {
				float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2;
				q = new Quaternion(s / 4, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			} else if (m11 > m22) {
				float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2;
				q = new Quaternion((m01 + m10) / s, s / 4, (m12 + m21) / s, (m02 - m20) / s);
			} else {
				float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, s / 4, (m10 - m01) / s);
			}
			return q;
		}
		public static Quaternion LookRotation(Vector3 adelante) { return LookRotation(adelante, Vector3.up); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Infinity = float.PositiveInfinity;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		/// <summary>
		/// Unity clamps this result to between 0 and the length; this stub returns it unclamped.
		/// </summary>
		public static float Repeat(float t, float largo) { return t - Floor(t / largo) * largo; }
		public static float DeltaAngle(float a, float b) { float d = Repeat(b - a, 360); return d > 180 ? d - 360 : d; }
	}

	public static class Random {
		static System.Random generador = new System.Random();
		/// <summary>Setting the seed makes the sequence repeatable.</summary>
		public static int seed { set { generador = new System.Random(value); } }
		/// <summary>
		/// NextDouble never returns 1, so this value lies in [0, 1) and Range(float) never reaches
		/// max, while Unity documents both as inclusive of the maximum.
		/// </summary>
		public static float value { get { return (float)generador.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return max <= min ? min : generador.Next(min, max); }
	}
}
