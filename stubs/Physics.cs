// Stand-in for the engine's physics: a plain step with trigger and collision messages, no gravity or response.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Impulse
	}

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public Vector3 centerOfMass;
		public RigidbodyConstraints constraints;
		public bool isKinematic;
		/// <summary>
		/// Never read: this stub applies no gravity, while Unity accelerates a body that has this
		/// set.
		/// </summary>
		public bool useGravity = true;
		public float maxAngularVelocity = 7;
		internal Vector3 force;
		internal Vector3 torque;

		/// <summary>
		/// Force gathers until the next step; an impulse changes the velocity at once.
		/// </summary>
		public void AddForce (Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;
			if (mode == ForceMode.Impulse)
				velocity += f / mass;
			else
				force += f;
		}

		public void AddRelativeForce (Vector3 f)
		{
			AddForce (transform.rotation * f);
		}

		public void AddForceAtPosition (Vector3 f, Vector3 position)
		{
			// Drops the position, so no torque arises; Unity also turns the body by the force's
			// lever arm about its centre of mass.
			AddForce (f);
		}

		public void AddTorque (Vector3 t)
		{
			if (!isKinematic)
				torque += t;
		}

		/// <summary>
		/// Pushes away from the explosion, weaker with distance and not at all past the radius.
		/// </summary>
		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			// Ignores upwardsModifier; Unity treats the explosion as that far below its given
			// point, which adds lift.
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance > explosionRadius)
				return;
			Vector3 direction = distance > 0 ? away / distance : Vector3.up;
			AddForce (direction * explosionForce * (1 - distance / explosionRadius), mode);
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class Collision
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public class HingeJoint : Component
	{
		public Vector3 anchor;
		public Vector3 axis;
	}

	public class SpringJoint : Component
	{
	}

	public struct Ray
	{
		internal Vector3 origin;
		internal Vector3 direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		internal static void Reset ()
		{
			touching.Clear ();
		}

		/// <summary>
		/// The nearest collider box that the ray meets within the distance.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit ();
			float nearest = distance;
			foreach (Collider c in Host.All<Collider> ()) {
				Vector3 centre = c.transform.position, half = c.transform.lossyScale / 2;
				// near starts at 0, so a box that the ray starts inside counts as a hit at
				// distance 0; Unity does not detect colliders that contain the ray's origin.
				float near = 0, far = float.PositiveInfinity;
				if (slab (ray.origin.x, ray.direction.x, centre.x, half.x, ref near, ref far)
					&& slab (ray.origin.y, ray.direction.y, centre.y, half.y, ref near, ref far)
					&& slab (ray.origin.z, ray.direction.z, centre.z, half.z, ref near, ref far)
					&& near <= nearest) {
					nearest = near;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}

		static bool slab (float origin, float direction, float centre, float half, ref float near, ref float far)
		{
			half = System.Math.Abs (half);
			if (System.Math.Abs (direction) < 1e-7f)
				return System.Math.Abs (origin - centre) <= half;
			float t1 = (centre - half - origin) / direction, t2 = (centre + half - origin) / direction;
			near = System.Math.Max (near, System.Math.Min (t1, t2));
			far = System.Math.Min (far, System.Math.Max (t1, t2));
			return near <= far;
		}

		/// <summary>
		/// The Rigidbody on the object or the nearest one above it.
		/// </summary>
		static Rigidbody attached (Transform t)
		{
			for (; t != null; t = t.parent) {
				Rigidbody r = t.GetComponent<Rigidbody> ();
				if (r != null)
					return r;
			}
			return null;
		}

		internal static void Step (float dt)
		{
			foreach (Rigidbody b in Host.All<Rigidbody> ()) {
				if (!b.isKinematic && attached (b.transform.parent) == null)
					move (b, dt);
				b.force = b.torque = Vector3.zero;
			}
			contacts ();
		}

		/// <summary>
		/// Velocity gathers force; the turn comes from this step's torque alone; frozen axes stay still.
		/// </summary>
		static void move (Rigidbody b, float dt)
		{
			RigidbodyConstraints c = b.constraints;
			Vector3 v = b.velocity + b.force / b.mass * dt;
			b.velocity = v = new Vector3 (
				(c & RigidbodyConstraints.FreezePositionX) != 0 ? 0 : v.x,
				(c & RigidbodyConstraints.FreezePositionY) != 0 ? 0 : v.y,
				(c & RigidbodyConstraints.FreezePositionZ) != 0 ? 0 : v.z);
			Vector3 spin = b.torque / b.mass * dt;
			if (spin.magnitude > b.maxAngularVelocity)
				spin = spin.normalized * b.maxAngularVelocity;
			spin = new Vector3 (
				(c & RigidbodyConstraints.FreezeRotationX) != 0 ? 0 : spin.x,
				(c & RigidbodyConstraints.FreezeRotationY) != 0 ? 0 : spin.y,
				(c & RigidbodyConstraints.FreezeRotationZ) != 0 ? 0 : spin.z);
			b.transform.position += v * dt;
			b.transform.rotation = Quaternion.Euler (spin * dt * Mathf.Rad2Deg) * b.transform.rotation;
		}

		static bool overlap (Collider a, Collider b)
		{
			Vector3 d = a.transform.position - b.transform.position;
			Vector3 size = (a.transform.lossyScale + b.transform.lossyScale) / 2;
			return System.Math.Abs (d.x) < System.Math.Abs (size.x) && System.Math.Abs (d.y) < System.Math.Abs (size.y)
				&& System.Math.Abs (d.z) < System.Math.Abs (size.z);
		}

		static void contacts ()
		{
			List<Collider> colliders = Host.All<Collider> ();
			touching.RemoveWhere (p => !colliders.Contains (p.Item1) || !colliders.Contains (p.Item2));
			List<Rigidbody> bodies = colliders.ConvertAll (c => attached (c.transform));
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders [i], b = colliders [j];
					if (bodies [i] == bodies [j])
						continue;
					// No OnTriggerStay is ever sent, and collision messages go out even between
					// two kinematic bodies; Unity sends OnTriggerStay each physics step while a
					// trigger overlaps and reports no collisions between two kinematic bodies.
					bool trigger = a.isTrigger || b.isTrigger, was = touching.Contains ((a, b)), now = overlap (a, b);
					if (now && !was) {
						touching.Add ((a, b));
						tell (a, bodies [i], b, bodies [j], trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger);
					} else if (now && !trigger) {
						tell (a, bodies [i], b, bodies [j], "OnCollisionStay", false);
					} else if (!now && was) {
						touching.Remove ((a, b));
						tell (a, bodies [i], b, bodies [j], trigger ? "OnTriggerExit" : "OnCollisionExit", trigger);
					}
				}
			}
		}

		/// <summary>
		/// Each side hears of the other on its own object and, where it differs, on its Rigidbody's object.
		/// </summary>
		static void tell (Collider a, Rigidbody aBody, Collider b, Rigidbody bBody, string message, bool trigger)
		{
			foreach (var side in new[] { (a, aBody, b), (b, bBody, a) }) {
				object other = trigger ? (object)side.Item3 : new Collision { collider = side.Item3 };
				Host.Message (side.Item1.gameObject, message, other);
				if (side.Item2 != null && side.Item2.gameObject != side.Item1.gameObject)
					Host.Message (side.Item2.gameObject, message, other);
			}
		}
	}
}
