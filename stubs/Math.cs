// Stand-in for the Unity engine: Vector2, Vector3, Quaternion, Matrix4x4, Mathf, Color and Rect.
using System;
using System.Globalization;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;

	public Vector2(float x, float y){
		this.x = x;
		this.y = y;
	}

	public static implicit operator Vector3(Vector2 v){
		return new Vector3(v.x, v.y, 0f);
	}
}

public struct Vector3 {
	public float x, y, z;

	public Vector3(float x, float y, float z){
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public Vector3(float x, float y) : this(x, y, 0f) {
	}

	public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
	public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
	public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
	public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
	public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
	public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
	public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

	public Vector3 normalized {
		get {
			float m = magnitude;
			return m > 1E-05f ? this / m : zero;
		}
	}

	public static float Dot(Vector3 a, Vector3 b){
		return a.x * b.x + a.y * b.y + a.z * b.z;
	}

	/// <summary>
	/// Internal here, while Unity's Vector3.Cross is public.
	/// </summary>
	internal static Vector3 Cross(Vector3 a, Vector3 b){
		return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public static float Angle(Vector3 from, Vector3 to){
		float d = from.magnitude * to.magnitude;
		if(d < 1E-15f) return 0f;
		return (float)(Math.Acos(Math.Clamp(Dot(from, to) / d, -1f, 1f)) * 180.0 / Math.PI);
	}

	public static Vector3 Scale(Vector3 a, Vector3 b){
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}

	public void Scale(Vector3 scale){
		x *= scale.x;
		y *= scale.y;
		z *= scale.z;
	}

	public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator -(Vector3 a){ return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator *(float d, Vector3 a){ return a * d; }
	public static Vector3 operator /(Vector3 a, float d){ return new Vector3(a.x / d, a.y / d, a.z / d); }

	public static bool operator ==(Vector3 a, Vector3 b){
		Vector3 d = a - b;
		return Dot(d, d) < 9.99999944E-11f;
	}

	public static bool operator !=(Vector3 a, Vector3 b){ return !(a == b); }

	public override bool Equals(object o){ return o is Vector3 && this == (Vector3)o; }

	public override int GetHashCode(){ return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }

	public override string ToString(){
		return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}
}

public struct Quaternion {
	public float x, y, z, w;

	public Quaternion(float x, float y, float z, float w){
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}

	public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

	public static Quaternion AngleAxis(float angle, Vector3 axis){
		Vector3 n = axis.normalized;
		double h = angle * Math.PI / 360.0;
		float s = (float)Math.Sin(h);
		return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
	}

	/// <summary>
	/// Rotates about z, then x, then y, as Unity does.
	/// </summary>
	public static Quaternion Euler(float x, float y, float z){
		return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	}

	public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection){
		Vector3 a = fromDirection.normalized, b = toDirection.normalized;
		float d = Vector3.Dot(a, b);
		if(d < -0.999999f){
			Vector3 axis = Vector3.Cross(Vector3.right, a);
			if(axis.magnitude < 1E-06f) axis = Vector3.Cross(Vector3.up, a);
			return AngleAxis(180f, axis);
		}
		Vector3 c = Vector3.Cross(a, b);
		return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
	}

	public static Quaternion Lerp(Quaternion a, Quaternion b, float t){
		t = Math.Clamp(t, 0f, 1f);
		float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
		return Normalize(new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
			a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t));
	}

	public static Quaternion Inverse(Quaternion q){
		return new Quaternion(-q.x, -q.y, -q.z, q.w);
	}

	static Quaternion Normalize(Quaternion q){
		float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
	}

	public static Quaternion operator *(Quaternion a, Quaternion b){
		return new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public static Vector3 operator *(Quaternion q, Vector3 v){
		Vector3 u = new Vector3(q.x, q.y, q.z);
		Vector3 t = Vector3.Cross(u, v) * 2f;
		return v + t * q.w + Vector3.Cross(u, t);
	}
}

public struct Matrix4x4 {
	/// <summary>
	/// Holds only the top three rows, so unlike Unity's four-by-four matrix it maps points but has
	/// no projection row.
	/// </summary>
	float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23;

	public static Matrix4x4 identity { get { return TRS(Vector3.zero, Quaternion.identity, new Vector3(1f, 1f, 1f)); } }

	public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s){
		Vector3 ax = q * Vector3.right * s.x, ay = q * Vector3.up * s.y, az = q * Vector3.forward * s.z;
		Matrix4x4 m = new Matrix4x4();
		m.m00 = ax.x; m.m01 = ay.x; m.m02 = az.x; m.m03 = pos.x;
		m.m10 = ax.y; m.m11 = ay.y; m.m12 = az.y; m.m13 = pos.y;
		m.m20 = ax.z; m.m21 = ay.z; m.m22 = az.z; m.m23 = pos.z;
		return m;
	}

	public Vector3 MultiplyPoint3x4(Vector3 p){
		return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03,
			m10 * p.x + m11 * p.y + m12 * p.z + m13,
			m20 * p.x + m21 * p.y + m22 * p.z + m23);
	}
}

public struct Mathf {
	public const float Deg2Rad = (float)(Math.PI / 180.0);

	public static float Abs(float f){ return Math.Abs(f); }
	public static float Sin(float f){ return (float)Math.Sin(f); }
	public static float Cos(float f){ return (float)Math.Cos(f); }
	public static float Floor(float f){ return (float)Math.Floor(f); }
}

public struct Color {
	public float r, g, b, a;

	public Color(float r, float g, float b, float a){
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
	public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
	public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
}

public struct Rect {
	public float x, y, width, height;

	public Rect(float x, float y, float width, float height){
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
}
}
