// Stand-in for the Unity engine: colliders, rigidbodies and a plain physics step (axis-aligned boxes and spheres).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

/// <summary>
/// Boxes are axis-aligned around the transform position and ignore rotation, unlike Unity; each
/// Simulate step moves non-kinematic bodies, then checks every pair of live colliders where at
/// least one has a Rigidbody and compares the result with the previous step's pairs to send enter,
/// stay and exit messages.
/// </summary>
public class Collider : Component {
	public bool isTrigger;
	public bool enabled = true;

	internal Rigidbody attachedRigidbody { get { return rigidbody; } }
	internal bool live { get { return enabled && !mDestroyed && gameObject.activeInHierarchy; } }
}

public class BoxCollider : Collider {
	public Vector3 size = new Vector3(1f, 1f, 1f);

	internal Vector3 half {
		get {
			Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}
	}
}

public class SphereCollider : Collider {
	public float radius = 0.5f;

	internal float worldRadius {
		get {
			Vector3 s = transform.lossyScale;
			return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}
	}
}

public enum ForceMode {
	Force,
	Acceleration,
	Impulse,
	VelocityChange
}

public class Rigidbody : Component {
	public Vector3 velocity;
	public float drag;
	public bool useGravity = true;
	public bool isKinematic;
	internal Vector3 mForce;

	/// <summary>
	/// The mode is ignored and there is no mass in this stub: every force is summed and applied as
	/// an acceleration over the next Simulate step, whereas Unity divides by mass and applies
	/// Impulse and VelocityChange at once.
	/// </summary>
	public void AddForce(Vector3 force, ForceMode mode){
		mForce += force;
	}

	public void Sleep(){
		velocity = Vector3.zero;
		mForce = Vector3.zero;
	}
}

public struct ContactPoint {
	public Vector3 point;
	public Vector3 normal;
}

public class Collision {
	public Collider collider;
	public ContactPoint[] contacts;
	public Vector3 relativeVelocity;

	public GameObject gameObject { get { return collider.gameObject; } }
}

public struct Ray {
	public Vector3 origin;
	public Vector3 direction;

	public Ray(Vector3 origin, Vector3 direction){
		this.origin = origin;
		this.direction = direction.normalized;
	}
}

public struct RaycastHit {
	public Collider collider;
	public Vector3 point;
}

public class Physics {
	/// <summary>
	/// Read-only in this stub, unlike Unity, where Physics.gravity can be set.
	/// </summary>
	public static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	static readonly float touch = 0.01f;
	static Dictionary<Tuple<Collider, Collider>, bool> sPairs = new Dictionary<Tuple<Collider, Collider>, bool>();

	/// <summary>
	/// The nearest collider that the ray enters from outside.
	/// </summary>
	public static bool Raycast(Ray ray, out RaycastHit hitInfo){
		hitInfo = new RaycastHit();
		float best = float.MaxValue;
		foreach(Collider c in Colliders()){
			float t = Enter(c, ray);
			if(t >= 0f && t < best){
				best = t;
				hitInfo.collider = c;
				hitInfo.point = ray.origin + ray.direction * t;
			}
		}
		return hitInfo.collider != null;
	}

	static IEnumerable<Collider> Colliders(){
		return GameObject.sAll.SelectMany(g => g.mComponents).OfType<Collider>().Where(c => c.live).ToArray();
	}

	static float Enter(Collider c, Ray r){
		Vector3 p = c.transform.position;
		BoxCollider box = c as BoxCollider;
		if(box != null){
			Vector3 h = box.half;
			float near = float.MinValue, far = float.MaxValue;
			float[] o = { r.origin.x - p.x, r.origin.y - p.y, r.origin.z - p.z };
			float[] d = { r.direction.x, r.direction.y, r.direction.z };
			float[] e = { h.x, h.y, h.z };
			for(int i = 0; i < 3; i++){
				if(Math.Abs(d[i]) < 1E-09f){
					if(Math.Abs(o[i]) > e[i]) return -1f;
					continue;
				}
				float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0f ? near : -1f;
		}
		float rad = ((SphereCollider)c).worldRadius;
		Vector3 m = r.origin - p;
		float b = Vector3.Dot(m, r.direction), q = Vector3.Dot(m, m) - rad * rad;
		if(q < 0f || b > 0f) return -1f;
		float disc = b * b - q;
		return disc < 0f ? -1f : -b - (float)Math.Sqrt(disc);
	}

	internal static void Reset(){
		sPairs.Clear();
	}

	internal static void Simulate(float dt){
		Collider[] all = Colliders().ToArray();
		foreach(Rigidbody body in GameObject.sAll.Where(g => g.activeInHierarchy).Select(g => g.rigidbody).Where(b => b != null && !b.isKinematic).ToArray()){
			Vector3 a = body.mForce + (body.useGravity ? gravity : Vector3.zero);
			body.velocity = (body.velocity + a * dt) * Math.Max(0f, 1f - body.drag * dt);
			body.mForce = Vector3.zero;
			body.transform.position = body.transform.position + body.velocity * dt;
		}
		Dictionary<Tuple<Collider, Collider>, bool> pairs = new Dictionary<Tuple<Collider, Collider>, bool>();
		for(int i = 0; i < all.Length; i++){
			for(int j = i + 1; j < all.Length; j++){
				Collider a = all[i], b = all[j];
				if(a.attachedRigidbody == null){
					Collider t = a;
					a = b;
					b = t;
				}
				if(a.attachedRigidbody == null || !a.live || !b.live) continue;
				bool trigger = a.isTrigger || b.isTrigger;
				Vector3 n, point;
				float depth = Contact(a, b, out n, out point);
				if(depth <= (trigger ? 0f : -touch)) continue;
				Tuple<Collider, Collider> key = Tuple.Create(a, b);
				bool known = sPairs.ContainsKey(key) && sPairs[key] == trigger;
				pairs[key] = trigger;
				if(trigger){
					string message = known ? "OnTriggerStay" : "OnTriggerEnter";
					Send(a, message, b);
					Send(b, message, a);
					continue;
				}
				Vector3 va = a.attachedRigidbody.velocity;
				Vector3 vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero;
				Push(a.attachedRigidbody, n, depth);
				if(b.attachedRigidbody != null && a.attachedRigidbody.isKinematic) Push(b.attachedRigidbody, -n, depth);
				// No OnCollisionStay is sent for pairs still touching, unlike Unity.
				if(known) continue;
				Send(a, "OnCollisionEnter", Hit(b, point, n, vb - va));
				Send(b, "OnCollisionEnter", Hit(a, point, -n, va - vb));
			}
		}
		foreach(var old in sPairs){
			if(pairs.ContainsKey(old.Key) && pairs[old.Key] == old.Value) continue;
			Collider a = old.Key.Item1, b = old.Key.Item2;
			if(old.Value){
				Send(a, "OnTriggerExit", b);
				Send(b, "OnTriggerExit", a);
			}else {
				Send(a, "OnCollisionExit", Hit(b, Vector3.zero, Vector3.zero, Vector3.zero));
				Send(b, "OnCollisionExit", Hit(a, Vector3.zero, Vector3.zero, Vector3.zero));
			}
		}
		sPairs = pairs;
	}

	static void Push(Rigidbody body, Vector3 n, float depth){
		if(body.isKinematic) return;
		if(depth > 0f) body.transform.position = body.transform.position + n * depth;
		float into = Vector3.Dot(body.velocity, n);
		if(into < 0f) body.velocity = body.velocity - n * into;
	}

	static Collision Hit(Collider other, Vector3 point, Vector3 normal, Vector3 relative){
		Collision c = new Collision();
		c.collider = other;
		c.relativeVelocity = relative;
		c.contacts = new ContactPoint[] { new ContactPoint { point = point, normal = normal } };
		return c;
	}

	static void Send(Collider receiver, string message, object arg){
		if(receiver.mDestroyed) return;
		foreach(Component c in receiver.gameObject.mComponents.ToArray()){
			if(c is MonoBehaviour) Host.Call(c, message, arg, true);
		}
	}

	/// <summary>
	/// Depth of overlap (negative while apart), the normal pointing from b into a and the point on the surface between.
	/// </summary>
	static float Contact(Collider a, Collider b, out Vector3 n, out Vector3 point){
		Vector3 pa = a.transform.position, pb = b.transform.position;
		SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
		if(sa != null && sb != null){
			Vector3 d = pa - pb;
			float dist = d.magnitude;
			n = dist > 1E-06f ? d / dist : Vector3.up;
			point = pb + n * sb.worldRadius;
			return sa.worldRadius + sb.worldRadius - dist;
		}
		if(sa != null || sb != null){
			bool aSphere = sa != null;
			float depth = SphereBox(aSphere ? pa : pb, aSphere ? sa.worldRadius : sb.worldRadius,
				(BoxCollider)(aSphere ? b : a), out n, out point);
			if(!aSphere) n = -n;
			return depth;
		}
		Vector3 ha = ((BoxCollider)a).half, hb = ((BoxCollider)b).half;
		Vector3 o = pa - pb;
		float[] pen = { ha.x + hb.x - Math.Abs(o.x), ha.y + hb.y - Math.Abs(o.y), ha.z + hb.z - Math.Abs(o.z) };
		int axis = pen[0] <= pen[1] && pen[0] <= pen[2] ? 0 : (pen[1] <= pen[2] ? 1 : 2);
		float min = Math.Min(pen[0], Math.Min(pen[1], pen[2]));
		float[] dir = { o.x, o.y, o.z };
		float sign = dir[axis] < 0f ? -1f : 1f;
		n = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
		Vector3 hbn = Vector3.Scale(hb, n);
		point = new Vector3(axis == 0 ? pb.x + hbn.x : pa.x, axis == 1 ? pb.y + hbn.y : pa.y, axis == 2 ? pb.z + hbn.z : pa.z);
		return min;
	}

	static float SphereBox(Vector3 c, float r, BoxCollider box, out Vector3 n, out Vector3 point){
		Vector3 p = box.transform.position, h = box.half;
		Vector3 q = new Vector3(Math.Clamp(c.x, p.x - h.x, p.x + h.x), Math.Clamp(c.y, p.y - h.y, p.y + h.y),
			Math.Clamp(c.z, p.z - h.z, p.z + h.z));
		Vector3 d = c - q;
		float dist = d.magnitude;
		if(dist > 1E-06f){
			n = d / dist;
			point = q;
			return r - dist;
		}
		Vector3 o = c - p;
		float[] pen = { h.x - Math.Abs(o.x), h.y - Math.Abs(o.y), h.z - Math.Abs(o.z) };
		int axis = pen[0] <= pen[1] && pen[0] <= pen[2] ? 0 : (pen[1] <= pen[2] ? 1 : 2);
		float[] dir = { o.x, o.y, o.z };
		float sign = dir[axis] < 0f ? -1f : 1f;
		n = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
		point = c + n * pen[axis];
		return r + pen[axis];
	}
}
}
