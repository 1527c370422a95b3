// Part of the plain Unity stand-in: UnityEngine's physics (Rigidbody integration, collider bounds, trigger messages, raycasts; joints stored only).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		internal Vector3 torque;

		public Vector3 position { get => transform.position; set => transform.position = value; }
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (dt / mass); break;
				case ForceMode.Acceleration: velocity += force * dt; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		// torque is stored, with no effect on the simulation
		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => torque += new Vector3(x, y, z);
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) => torque += t;

		internal void Integrate(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			// Rotation is never integrated, so the FreezeRotationX flag is never read in this
			// stub, unlike Unity, where it locks that axis of the simulated rotation.
			transform.position += velocity * dt;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
		public abstract Bounds bounds { get; }

		// world bounds of a local box: the box turned and scaled by the transform
		protected Bounds World(Vector3 center, Vector3 size)
		{
			Vector3 e = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			Quaternion q = transform.rotation;
			Vector3 r = q * Vector3.right, u = q * Vector3.up, f = q * Vector3.forward;
			var ext = new Vector3(
				Mathf.Abs(r.x * e.x) + Mathf.Abs(u.x * e.y) + Mathf.Abs(f.x * e.z),
				Mathf.Abs(r.y * e.x) + Mathf.Abs(u.y * e.y) + Mathf.Abs(f.y * e.z),
				Mathf.Abs(r.z * e.x) + Mathf.Abs(u.z * e.y) + Mathf.Abs(f.z * e.z));
			return new Bounds(transform.TransformPoint(center), ext * 2);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds => World(center, size);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * (2 * r));
			}
		}
	}

	public struct JointLimits { public float min, max; }

	// joints are stored, with no effect on the simulation
	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor, connectedAnchor;
		public bool autoConfigureConnectedAnchor = true;
	}
	public class SpringJoint : Joint { public float spring = 10, damper = 0.2f, minDistance, maxDistance; }
	public class HingeJoint : Joint { public JointLimits limits; }

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { gravity = new Vector3(0, -9.81f, 0); touching.Clear(); }

		static List<Collider> Colliders() =>
			Runtime.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Runtime.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Rigidbody>()).ToList())
				rb.Integrate(dt);
			List<Collider> cols = Colliders();
			Bounds[] b = cols.Select(c => c.bounds).ToArray();
			Rigidbody[] body = cols.Select(c => c.attachedRigidbody).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			var entered = new List<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
					if ((cols[i].isTrigger || cols[j].isTrigger) && cols[i].go != cols[j].go && (body[i] == null || body[i] != body[j]) && b[i].Intersects(b[j]))
					{
						now.Add((cols[i], cols[j]));
						if (!touching.Contains((cols[i], cols[j]))) entered.Add((cols[i], cols[j]));
					}
			touching = now;
			foreach (var (x, y) in entered)
			{
				Enter(x, y);
				Enter(y, x);
			}
		}

		// OnTriggerEnter goes to the collider's object and to the object of its Rigidbody, disabled scripts included, as in Unity
		static void Enter(Collider self, Collider other)
		{
			if (!self || !other || !self.go.activeInHierarchy) return;
			var targets = new List<GameObject> { self.go };
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.go != self.go) targets.Add(rb.go);
			foreach (GameObject go in targets)
				foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray())
					if (m.awoken && !m.destroyed) Runtime.Send(m, "OnTriggerEnter", new object[] { other });
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			float best = maxDistance;
			foreach (Collider c in Colliders())
				if ((layerMask & (1 << c.go.layer)) != 0 && Hit(c.bounds, ray, out float d) && d <= best)
				{
					best = d;
					hitInfo = new RaycastHit { collider = c };
				}
			return hitInfo.collider != null;
		}

		// slab test of a ray against a box
		static bool Hit(Bounds b, Ray r, out float dist)
		{
			float near = 0, far = float.MaxValue;
			dist = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = r.origin[i], d = r.direction[i], min = b.min[i], max = b.max[i];
				if (Mathf.Abs(d) < 1e-8f) { if (o < min || o > max) return false; continue; }
				float t1 = (min - o) / d, t2 = (max - o) / d;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
				if (near > far) return false;
			}
			// An origin inside the box gives a hit at distance 0, whereas Unity's Raycast does not
			// detect a collider that contains the origin; the test also uses world bounds, so
			// spheres and turned boxes are hit on their enclosing box.
			dist = near;
			return true;
		}
	}
}
