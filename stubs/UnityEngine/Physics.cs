// A plain stand-in for Unity (UnityEngine): rigid bodies of spheres against spheres and
// axis-aligned boxes, with gravity, drag, bounces, contacts, ray and sphere casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CollisionDetectionMode { Discrete, Continuous }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public float drag;
		public bool useGravity = true;
		public CollisionDetectionMode collisionDetectionMode;
		bool sleeping;

		/// <summary>A force over one physics step: velocity change = force / mass x step; it wakes the body.</summary>
		public void AddForce(Vector3 force)
		{
			velocity = velocity + force / mass * Time.fixedDeltaTime;
			sleeping = false;
		}
		public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);

		public void Sleep()
		{
			sleeping = true;
			velocity = Vector3.zero;
		}
		public bool IsSleeping() => sleeping;
		internal void WakeUp() => sleeping = false;

		/// <summary>The stand-in's bodies do not turn, so there is no inertia tensor to reset.</summary>
		public void ResetInertiaTensor() { }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Vector3 impulse;
	}

	public abstract class Collider : Component
	{
		/// <summary>The nearest hit of a sphere of radius r cast along the ray, or of the ray itself
		/// where r is 0; a collider that holds the origin, or that the sphere overlaps there, is not hit.</summary>
		internal abstract bool Cast(Ray ray, float r, out RaycastHit hit);
		/// <summary>The point of this collider nearest to p.</summary>
		internal abstract Vector3 Closest(Vector3 p);
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal float WorldRadius => radius * transform.localScale.x;

		internal override Vector3 Closest(Vector3 p) => transform.position + (p - transform.position).normalized * WorldRadius;

		internal override bool Cast(Ray ray, float r, out RaycastHit hit)
		{
			hit = default;
			float R = WorldRadius + r;
			Vector3 oc = ray.origin - transform.position;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - R * R, disc = b * b - c;
			if (c < 0 || disc < 0 || b > 0) return false;
			hit.distance = -b - Mathf.Sqrt(disc);
			hit.normal = (ray.origin + ray.direction * hit.distance - transform.position).normalized;
			hit.point = transform.position + hit.normal * WorldRadius;
			hit.collider = this;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		Vector3 Half => new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, size.z * transform.localScale.z) / 2;
		Vector3 Min => transform.position - Half;
		Vector3 Max => transform.position + Half;

		internal override Vector3 Closest(Vector3 p) => new Vector3(
			Math.Clamp(p.x, Min.x, Max.x), Math.Clamp(p.y, Min.y, Max.y), Math.Clamp(p.z, Min.z, Max.z));

		internal override bool Cast(Ray ray, float r, out RaycastHit hit)
		{
			hit = default;
			if ((Closest(ray.origin) - ray.origin).magnitude < r + 1e-4f) return false;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { Min.x - r, Min.y - r, Min.z - r }, hi = { Max.x + r, Max.y + r, Max.z + r };
			float tin = float.NegativeInfinity, tout = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (Math.Min(t1, t2) > tin) { tin = Math.Min(t1, t2); axis = i; }
				tout = Math.Min(tout, Math.Max(t1, t2));
			}
			if (tin > tout || tin < 0) return false;
			float[] n = new float[3];
			n[axis] = d[axis] > 0 ? -1 : 1;
			hit.normal = new Vector3(n[0], n[1], n[2]);
			hit.distance = tin;
			hit.point = Closest(ray.origin + ray.direction * tin);
			hit.collider = this;
			return true;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const float Bounce = 0.9f, Touch = 0.01f, MaxMove = 0.2f;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Colliders() => Object.FindObjectsOfType<Collider>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => SphereCast(ray, 0, out hitInfo, maxDistance);

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			bool found = false;
			foreach (var c in Colliders())
				if (c.Cast(ray, radius, out var h) && h.distance <= maxDistance && (!found || h.distance < hitInfo.distance))
				{
					hitInfo = h;
					found = true;
				}
			return found;
		}

		/// <summary>One physics step: awake bodies move with gravity and drag, in sub-steps short
		/// enough that no ball passes through another or through a box; each new contact sends
		/// OnCollisionEnter to the scripts of both sides.</summary>
		public static void Simulate(float step)
		{
			var all = Colliders().ToList();
			var bodies = all.ToDictionary(c => c, c => c.gameObject.GetComponent<Rigidbody>());
			var balls = all.OfType<SphereCollider>().Where(c => bodies[c] != null).ToList();
			Rigidbody Body(Collider c) => bodies.GetValueOrDefault(c);
			bool Awake(Collider c) => Body(c) != null && !Body(c).IsSleeping();
			float fastest = balls.Where(Awake).Select(b => Body(b).velocity.magnitude).DefaultIfEmpty(0).Max();
			int n = Math.Clamp((int)Math.Ceiling(fastest * step / MaxMove), 1, 200);
			float h = step / n;
			for (int s = 0; s < n; s++)
			{
				foreach (var b in balls.Where(Awake))
				{
					var body = Body(b);
					if (body.useGravity) body.velocity = body.velocity + gravity * h;
					body.velocity = body.velocity * Math.Max(0, 1 - body.drag * h);
					b.transform.position = b.transform.position + body.velocity * h;
				}
				var now = new HashSet<(Collider, Collider)>();
				var entered = new List<(Collider, Collider, Vector3)>();
				foreach (var a in balls.Where(Awake).ToList())
					foreach (var other in all)
					{
						if (other == a || (Awake(other) && balls.IndexOf(other as SphereCollider) < balls.IndexOf(a))) continue;
						if (!Contact(a, other, Body(a), Body(other), out var impulse)) continue;
						now.Add((a, other));
						if (!touching.Contains((a, other)) && !touching.Contains((other, a))) entered.Add((a, other, impulse));
					}
				touching = new HashSet<(Collider, Collider)>(touching.Where(p => !Awake(p.Item1) && !Awake(p.Item2)).Concat(now));
				foreach (var (a, b, impulse) in entered)
				{
					a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject, impulse = impulse }, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject, impulse = impulse }, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		/// <summary>Whether ball a touches the other collider; where they overlap they are pushed
		/// apart, and where they close in they bounce (a resting contact from below keeps no velocity).</summary>
		static bool Contact(SphereCollider a, Collider other, Rigidbody ba, Rigidbody bb, out Vector3 impulse)
		{
			impulse = Vector3.zero;
			float r = a.WorldRadius;
			Vector3 d = a.transform.position - other.Closest(a.transform.position);
			float dist = d.magnitude;
			if (dist > r + Touch) return false;
			Vector3 n = dist > 1e-6f ? d / dist : Vector3.up;
			float depth = r - dist, share = bb != null ? 0.5f : 1;
			if (depth > 0)
			{
				a.transform.position = a.transform.position + n * depth * share;
				if (bb != null) other.transform.position = other.transform.position - n * depth * share;
			}
			Vector3 vb = bb != null ? bb.velocity : Vector3.zero;
			float closing = Vector3.Dot(ba.velocity - vb, n);
			if (closing >= 0) return true;
			float e = bb == null && n.y > 0.5f ? 0 : Bounce;
			float j = -(1 + e) * closing / (1 / ba.mass + (bb != null ? 1 / bb.mass : 0));
			impulse = n * j;
			ba.velocity = ba.velocity + impulse / ba.mass;
			if (bb != null)
			{
				bb.velocity = bb.velocity - impulse / bb.mass;
				bb.WakeUp();
			}
			return true;
		}
	}
}
