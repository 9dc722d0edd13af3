// Stand-in for Unity's physics: Rigidbody moves by its velocity each fixed step (forces change the
// velocity; drag slows it; no gravity, no collision response), colliders are boxes round their
// objects, and Raycast / OverlapSphere test those boxes. Contacts are reported by the host (Engine.Contact).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force) { velocity += force * (Time.fixedDeltaTime / mass); }

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance > explosionRadius) return;
			Vector3 direction = distance < 1e-3f ? Vector3.up : away / distance;
			AddForce(direction * explosionForce * (1 - distance / explosionRadius));
		}

		internal void Move(float dt)
		{
			if (isKinematic) return;
			velocity = velocity * Math.Max(0, 1 - drag * dt);
			Vector3 step = velocity * dt;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) step.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) step.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) step.z = 0;
			transform.position += step;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger, enabled = true;
		public Vector3 center;
		internal virtual Vector3 Size { get { return Vector3.one; } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
				// The box stays aligned with the world axes and ignores the object's rotation, and
				// center is scaled but not rotated; Unity's bounds enclose the rotated collider.
				return new Bounds(transform.position + Vector3.Scale(s, center), Vector3.Scale(s, Size));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Size { get { return size; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		/// <summary>
		/// The height always runs along y; Unity's CapsuleCollider has a direction that can lay it
		/// along x or z.
		/// </summary>
		internal override Vector3 Size { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
	}

	public class Collision
	{
		public GameObject gameObject { get; private set; }
		public Collider collider { get { return gameObject.collider; } }
		public Transform transform { get { return gameObject.transform; } }
		internal Collision(GameObject other) { gameObject = other; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics
	{
		static IEnumerable<Collider> Colliders(int layerMask)
		{
			// Only the first collider on each object takes part, through gameObject.collider;
			// Unity's queries test every collider.
			return Engine.Live().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
				.Select(g => g.collider).Where(c => c != null && c.enabled);
		}

		/// <summary>The nearest collider box the ray enters within maxDistance; boxes holding the origin are skipped, as in Unity.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				if (b.Contains(origin)) continue;
				// Distances are in multiples of the direction's length, since it is not
				// normalized: with direction (0,0,2), a maxDistance of 10 reaches 20 units. Unity
				// normalizes the direction first.
				float near = 0, far = maxDistance;
				if (!Slab(origin.x, direction.x, b.min.x, b.max.x, ref near, ref far)
					|| !Slab(origin.y, direction.y, b.min.y, b.max.y, ref near, ref far)
					|| !Slab(origin.z, direction.z, b.min.z, b.max.z, ref near, ref far)
					|| near >= best) continue;
				best = near;
				hitInfo = new RaycastHit { collider = c };
			}
			return best < float.MaxValue;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			return Colliders(layerMask).Where(c =>
			{
				Bounds b = c.bounds;
				Vector3 p = new Vector3(Math.Max(b.min.x, Math.Min(position.x, b.max.x)), Math.Max(b.min.y, Math.Min(position.y, b.max.y)), Math.Max(b.min.z, Math.Min(position.z, b.max.z)));
				return Vector3.Distance(p, position) <= radius;
			}).ToArray();
		}
	}
}
