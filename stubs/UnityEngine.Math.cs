// Stand-in for the Unity engine's math and colour types (UnityEngine): Vector3, Quaternion,
// Mathf, Color and Color32, with the operations the scripts call. Rotations follow the engine's
// Euler order (z, then x, then y), through System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 numerics => new N.Vector3(x, y, z);
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => numerics.Length();
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.numerics + b.numerics);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.numerics - b.numerics);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.numerics * f);
		public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.numerics / f);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion Euler(Vector3 angles) => Euler(angles.x, angles.y, angles.z);
		public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.numerics), angle * Mathf.Deg2Rad));
		public static Quaternion Inverse(Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));
		/// <summary>
		/// A zero vector divides by zero here and gives NaN angles. Unity instead logs a message
		/// and returns the identity.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward) => Euler(-MathF.Asin(forward.y / forward.magnitude) * Mathf.Rad2Deg, Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator *(Quaternion a, Vector3 v) => new Vector3(N.Vector3.Transform(v.numerics, a.q));

		// Angles from 0 to 360, as the engine gives them.
		public Vector3 eulerAngles {
			get {
				float x = MathF.Asin(Mathf.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
				float y = MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y));
				float z = MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z));
				return new Vector3(Mathf.Repeat(x * Mathf.Rad2Deg, 360), Mathf.Repeat(y * Mathf.Rad2Deg, 360), Mathf.Repeat(z * Mathf.Rad2Deg, 360));
			}
		}
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
		public static float Clamp(float v, float min, float max) => Math.Clamp(v, min, max);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static float Clamp01(float v) => Math.Clamp(v, 0, 1);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;
		public static float PingPong(float t, float length) => length - Math.Abs(Repeat(t, length * 2) - length);
		/// <summary>
		/// At a difference of exactly 180 degrees this turns by -180, whereas Unity's LerpAngle
		/// turns by +180. Elsewhere the two agree.
		/// </summary>
		public static float LerpAngle(float a, float b, float t) => a + (Repeat(b - a + 180, 360) - 180) * Clamp01(t);
		public static float LinearToGammaSpace(float v) => v <= 0.0031308f ? v * 12.92f : 1.055f * MathF.Pow(v, 1 / 2.4f) - 0.055f;
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color yellow => new Color(1, 0.92f, 0.016f);
		public static Color operator *(Color c, float f) => new Color(c.r * f, c.g * f, c.b * f, c.a * f);
		public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		static byte Byte(float v) => (byte)MathF.Round(Mathf.Clamp01(v) * 255);
		public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
		static byte Lerp(byte a, byte b, float t) => (byte)(a + (b - a) * t);
		public static Color32 Lerp(Color32 a, Color32 b, float t) {
			t = Mathf.Clamp01(t);
			return new Color32(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
		}
	}
}
