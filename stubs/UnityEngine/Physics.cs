// Stand-in for the Unity engine (UnityEngine): a plain physics of rigidbodies and axis-aligned box
// colliders, with Unity's trigger and collision messages. Unity's physics engine is not rebuilt.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Impulse,
		VelocityChange,
		Acceleration
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		/// <summary>
		/// Angular drag is fixed at 0.05 in this stub, where Unity's Rigidbody.angularDrag starts
		/// at that value but can be set.
		/// </summary>
		const float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		[NonSerialized]
		Vector3 force, impulse, torque, angularImpulse;
		[NonSerialized]
		internal Vector3 lastPosition;

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: force += f / mass; break;
				case ForceMode.Acceleration: force += f; break;
				case ForceMode.Impulse: impulse += f / mass; break;
				case ForceMode.VelocityChange: impulse += f; break;
			}
		}

		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			AddForce(transform.TransformDirection(f), mode);
		}

		/// <summary>
		/// This is private in this stub, while Unity's Rigidbody.AddTorque is public.
		/// </summary>
		void AddTorque(Vector3 t, ForceMode mode)
		{
			Vector3 inertia = Inertia();
			Vector3 local = transform.InverseTransformDirection(t);
			bool byMass = mode == ForceMode.Force || mode == ForceMode.Impulse;
			Vector3 change = transform.TransformDirection(byMass ? new Vector3(local.x / inertia.x, local.y / inertia.y, local.z / inertia.z) : local);
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
				torque += change;
			else
				angularImpulse += change;
		}

		public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force)
		{
			AddTorque(transform.TransformDirection(t), mode);
		}

		/// <summary>The box of its first solid collider, as a solid box's moments of inertia.</summary>
		Vector3 Inertia()
		{
			Collider box = Physics.SolidColliderOf(this);
			Vector3 s = box == null ? Vector3.one : Vector3.Scale(box.size, box.transform.lossyScale);
			float k = mass / 12f;
			return new Vector3(Mathf.Max(k * (s.y * s.y + s.z * s.z), 1e-4f), Mathf.Max(k * (s.x * s.x + s.z * s.z), 1e-4f), Mathf.Max(k * (s.x * s.x + s.y * s.y), 1e-4f));
		}

		internal void Integrate(float dt)
		{
			lastPosition = transform.position;
			if (isKinematic)
			{
				force = impulse = torque = angularImpulse = Vector3.zero;
				return;
			}
			if (useGravity)
				velocity += Physics.gravity * dt;
			velocity += force * dt + impulse;
			angularVelocity += torque * dt + angularImpulse;
			angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
			if (angularVelocity.magnitude > 7)
				angularVelocity = angularVelocity.normalized * 7;
			force = impulse = torque = angularImpulse = Vector3.zero;
			transform.position += velocity * dt;
			float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			if (angle > 0)
				transform.rotation = Quaternion.AngleAxis(angle, angularVelocity.normalized) * transform.rotation;
		}
	}

	/// <summary>An axis-aligned box of size (scaled by the transform) centred on its transform.</summary>
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public bool enabled = true;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body)
						return body;
				}
				return null;
			}
		}

		/// <summary>
		/// Contacts in this stub use the world axis-aligned box that encloses the rotated box. A
		/// turned box therefore touches more than in Unity, which tests the oriented box itself.
		/// </summary>
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			Quaternion r = transform.rotation;
			Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
			Vector3 extent = new Vector3(
				Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
				Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
				Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			Vector3 c = transform.position;
			min = c - extent;
			max = c + extent;
		}
	}

	public sealed class BoxCollider : Collider
	{
	}

	/// <summary>
	/// This stub gives only the other collider, while Unity's Collision also carries contact
	/// points, relative velocity and the other rigidbody.
	/// </summary>
	public sealed class Collision
	{
		public Collider collider;

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}

		public Transform transform
		{
			get { return collider.transform; }
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

		internal static void Reset()
		{
			touching.Clear();
		}

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Host.objects)
				if (go.live)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled && !col.destroyed)
							list.Add(col);
			return list;
		}

		/// <summary>The first enabled solid collider in the body's own hierarchy, not one under another body.</summary>
		internal static Collider SolidColliderOf(Rigidbody body)
		{
			return SolidColliderUnder(body.transform, body);
		}

		static Collider SolidColliderUnder(Transform t, Rigidbody body)
		{
			if (!t.gameObject.live || (t.rigidbody && t.rigidbody != body))
				return null;
			foreach (Component c in t.gameObject.components)
				if (c is Collider col && col.enabled && !col.destroyed && !col.isTrigger)
					return col;
			foreach (Transform child in t)
			{
				Collider found = SolidColliderUnder(child, body);
				if (found)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Moves the bodies, rests a body that comes down onto a solid box on its top, then sends
		/// the Enter, Stay and Exit messages of the pairs of boxes that touch.
		/// </summary>
		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject go in Host.objects.ToArray())
				if (go.live && go.rigidbody)
					bodies.Add(go.rigidbody);
			foreach (Rigidbody body in bodies)
				body.Integrate(dt);
			List<Collider> all = Colliders();
			Dictionary<Collider, Rigidbody> bodyOf = new Dictionary<Collider, Rigidbody>();
			foreach (Collider c in all)
				bodyOf[c] = c.attachedRigidbody;
			Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
			foreach (Collider a in all)
			{
				Rigidbody body = bodyOf[a];
				if (body == null)
					continue;
				foreach (Collider b in all)
				{
					Rigidbody other = bodyOf[b];
					if (a == b || other == body || (other != null && now.ContainsKey((b, a))))
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && other == null)
						Rest(body, a, b);
					if (Overlap(a, b))
						now[(a, b)] = trigger;
				}
			}
			foreach (var pair in now)
				Send(pair.Key.Item1, pair.Key.Item2, pair.Value, touching.ContainsKey(pair.Key) ? "Stay" : "Enter");
			foreach (var pair in touching)
				if (!now.ContainsKey(pair.Key) && Alive(pair.Key.Item1) && Alive(pair.Key.Item2))
					Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
			touching = now;
		}

		static bool Alive(Collider c)
		{
			return c && c.enabled && c.gameObject.live;
		}

		static bool Overlap(Collider a, Collider b)
		{
			a.Bounds(out Vector3 amin, out Vector3 amax);
			b.Bounds(out Vector3 bmin, out Vector3 bmax);
			const float touch = 0.001f;
			return amin.x <= bmax.x + touch && bmin.x <= amax.x + touch
				&& amin.y <= bmax.y + touch && bmin.y <= amax.y + touch
				&& amin.z <= bmax.z + touch && bmin.z <= amax.z + touch;
		}

		/// <summary>
		/// This is the stub's only contact response: a body landing from above on a collider with
		/// no rigidbody is lifted onto its top and loses its downward speed. Unity's solver pushes
		/// bodies apart on every side, including moving bodies against each other.
		/// </summary>
		static void Rest(Rigidbody body, Collider own, Collider ground)
		{
			if (body.isKinematic || !Overlap(own, ground))
				return;
			own.Bounds(out Vector3 min, out Vector3 max);
			ground.Bounds(out Vector3 gmin, out Vector3 gmax);
			float lastBottom = min.y - (body.transform.position.y - body.lastPosition.y);
			if (lastBottom < gmax.y - 0.05f || min.y > gmax.y)
				return;
			body.transform.position += new Vector3(0, gmax.y - min.y, 0);
			if (body.velocity.y < 0)
				body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
		}

		static void Send(Collider a, Collider b, bool trigger, string phase)
		{
			if (trigger)
			{
				Deliver(a, "OnTrigger" + phase, b);
				Deliver(b, "OnTrigger" + phase, a);
			}
			else
			{
				Deliver(a, "OnCollision" + phase, new Collision { collider = b });
				Deliver(b, "OnCollision" + phase, new Collision { collider = a });
			}
		}

		static void Deliver(Collider to, string message, object arg)
		{
			if (!to || !to.gameObject.live)
				return;
			to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = to.attachedRigidbody;
			if (body && body.gameObject != to.gameObject && body.gameObject.live)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity)
		{
			return Raycast(origin, direction, out RaycastHit hit, distance);
		}

		/// <summary>The nearest solid box the ray enters within distance; a box it starts inside is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			float best = distance;
			foreach (Collider c in Colliders())
			{
				// Triggers are always skipped here, whereas Unity's raycasts hit triggers by
				// default.
				if (c.isTrigger)
					continue;
				c.Bounds(out Vector3 min, out Vector3 max);
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Mathf.Abs(d[i]) < 1e-8f)
					{
						miss = origin[i] < min[i] || origin[i] > max[i];
						continue;
					}
					float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (miss || near > far || near < 0 || near > best)
					continue;
				best = near;
				hitInfo = new RaycastHit { collider = c, distance = near };
			}
			return hitInfo.collider != null;
		}
	}
}
