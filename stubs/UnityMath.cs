// Stand-in for the Unity 4 engine's value types and math (Vector3, Quaternion, Color, Mathf): the
// members that src/ and the other stand-ins call, with real vector and rotation math. Rotations
// follow the engine's convention: Euler angles in degrees, turned about z, then x, then y.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		/// <summary>
		/// Only an exact zero length gives zero here, unlike Unity, which also returns zero for
		/// lengths up to 1e-5.
		/// </summary>
		public Vector3 normalized { get { float m = magnitude; return m > 0 ? this / m : zero; } }

		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a){ return a * d; }
		public static Vector3 operator /(Vector3 a, float d){ return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static float Dot(Vector3 a, Vector3 b){ return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b){ return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t){ t = Mathf.Clamp(t, 0, 1); return a + (b - a) * t; }
		/// <summary>The angle in degrees between two directions.</summary>
		public static float Angle(Vector3 from, Vector3 to){
			float m = from.magnitude * to.magnitude;
			return m == 0 ? 0 : (float)Math.Acos(Mathf.Clamp(Dot(from, to) / m, -1, 1)) * Mathf.Rad2Deg;
		}
		public override string ToString(){ return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w){ this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b){
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v){
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		public static Quaternion Inverse(Quaternion q){ return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		public static Quaternion Euler(Vector3 euler){ return Euler(euler.x, euler.y, euler.z); }
		public static Quaternion Euler(float x, float y, float z){
			return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		}
		static Quaternion Axis(float x, float y, float z, float degrees){
			float half = degrees * Mathf.Deg2Rad / 2, s = (float)Math.Sin(half);
			return new Quaternion(x * s, y * s, z * s, (float)Math.Cos(half));
		}

		public Vector3 eulerAngles {
			get {
				float ex = (float)Math.Asin(Mathf.Clamp(-2 * (y * z - w * x), -1, 1));
				float ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
		}
		static float Wrap(float radians){
			float degrees = radians * Mathf.Rad2Deg % 360;
			return degrees < 0 ? degrees + 360 : degrees + 0;
		}

		/// <summary>Turns +z toward forward with y kept up; a zero vector gives no turn.</summary>
		public static Quaternion LookRotation(Vector3 forward){
			if(forward.magnitude == 0){
				return identity;
			}
			Vector3 f = forward.normalized;
			return Euler(-(float)Math.Asin(f.y) * Mathf.Rad2Deg, (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
		}

		static float Dot(Quaternion a, Quaternion b){ return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t){
			t = Mathf.Clamp(t, 0, 1);
			float cos = Dot(a, b);
			if(cos < 0){
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				cos = -cos;
			}
			float wa = 1 - t, wb = t;
			if(cos < 0.9999f){
				float angle = (float)Math.Acos(cos), sin = (float)Math.Sin(angle);
				wa = (float)Math.Sin(wa * angle) / sin;
				wb = (float)Math.Sin(wb * angle) / sin;
			}
			Quaternion q = new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
			float m = (float)Math.Sqrt(Dot(q, q));
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		/// <summary>The angle in degrees of the turn from a to b.</summary>
		public static float Angle(Quaternion a, Quaternion b){
			return 2 * (float)Math.Acos(Math.Min(Math.Abs(Dot(a, b)), 1)) * Mathf.Rad2Deg;
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a){ this.r = r; this.g = g; this.b = b; this.a = a; }
		/// <summary>
		/// Prints the plain float values, so white gives RGBA(1, 1, 1, 1). Unity prints three
		/// decimals for each channel.
		/// </summary>
		public override string ToString(){ return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public static class Mathf {
		public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
		public static float Abs(float f){ return Math.Abs(f); }
		public static float Clamp(float value, float min, float max){ return value < min ? min : value > max ? max : value; }
		public static float Lerp(float a, float b, float t){ return a + (b - a) * Clamp(t, 0, 1); }
		/// <summary>Goes up from 0 to length and back down as t grows.</summary>
		public static float PingPong(float t, float length){
			float m = t % (2 * length);
			return length - Math.Abs(m - length);
		}
	}
}
