// Stand-in for Unity's physics as the game uses it: box colliders, raycasts nearest first,
// OnTriggerEnter when two enabled colliders of active objects start to overlap (honouring the
// layer matrix the scene sets), and rigidbodies that forces set moving.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { LayerMask mask; mask.value = value; return mask; }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	/// <summary>
	/// World-aligned box.
	/// </summary>
	public struct Bounds
	{
		public Vector3 min;
		public Vector3 max;

		public Vector3 center { get { return (min + max) / 2f; } }

		public bool Intersects(Bounds other)
		{
			return min.x <= other.max.x && max.x >= other.min.x
				&& min.y <= other.max.y && max.y >= other.min.y
				&& min.z <= other.max.z && max.z >= other.min.z;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		/// <summary>
		/// Defaults to true here, while Unity's colliders start out solid (false); nothing in this
		/// stub reads the field.
		/// </summary>
		public bool isTrigger = true;

		/// <summary>
		/// Centre, axes and half sizes of the box in the world.
		/// </summary>
		internal abstract void WorldBox(out Vector3 center, out Vector3[] axes, out Vector3 half);

		public Bounds bounds
		{
			get
			{
				Vector3 center, half;
				Vector3[] axes;
				WorldBox(out center, out axes, out half);
				Vector3 extent = new Vector3(
					Math.Abs(axes[0].x) * half.x + Math.Abs(axes[1].x) * half.y + Math.Abs(axes[2].x) * half.z,
					Math.Abs(axes[0].y) * half.x + Math.Abs(axes[1].y) * half.y + Math.Abs(axes[2].y) * half.z,
					Math.Abs(axes[0].z) * half.x + Math.Abs(axes[1].z) * half.y + Math.Abs(axes[2].z) * half.z);
				Bounds b;
				b.min = center - extent;
				b.max = center + extent;
				return b;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			return new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
		}

		/// <summary>
		/// Distance along the ray to the box, or a negative number when it misses.
		/// </summary>
		internal float Cast(Ray ray)
		{
			Vector3 center, half;
			Vector3[] axes;
			WorldBox(out center, out axes, out half);
			Vector3 toCenter = center - ray.origin;
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			float[] halves = { half.x, half.y, half.z };
			for (int i = 0; i < 3; i++)
			{
				float e = Vector3.Dot(axes[i], toCenter);
				float f = Vector3.Dot(axes[i], ray.direction);
				if (Math.Abs(f) > 1e-9f)
				{
					float t1 = (e + halves[i]) / f;
					float t2 = (e - halves[i]) / f;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					if (near > far)
					{
						return -1f;
					}
				}
				else if (Math.Abs(e) > halves[i])
				{
					return -1f;
				}
			}
			return near >= 0f ? near : -1f;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void WorldBox(out Vector3 worldCenter, out Vector3[] axes, out Vector3 half)
		{
			Quaternion r = transform.rotation;
			Vector3 scale = transform.lossyScale;
			worldCenter = transform.TransformPoint(center);
			axes = new Vector3[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
			half = new Vector3(Math.Abs(scale.x * size.x) / 2f, Math.Abs(scale.y * size.y) / 2f, Math.Abs(scale.z * size.z) / 2f);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public float mass = 1f;
		public bool isKinematic;

		/// <summary>
		/// A force over one physics step of 0.02 s, as Unity's ForceMode.Force.
		/// </summary>
		public void AddForce(Vector3 force)
		{
			// Velocity changes even when isKinematic is set, unlike Unity, where forces have no
			// effect on a kinematic body.
			velocity = velocity + force * (0.02f / mass);
		}
	}

	public static class Physics
	{
		static readonly bool[,] ignored = new bool[32, 32];
		static HashSet<long> touching = new HashSet<long>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignore;
			ignored[layer2, layer1] = ignore;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Collider c in ActiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				float t = c.Cast(ray);
				if (t >= 0f && t <= distance && t < best)
				{
					best = t;
					hitInfo.collider = c;
					hitInfo.distance = t;
					hitInfo.point = ray.origin + ray.direction * t;
				}
			}
			return hitInfo.collider != null;
		}

		static List<Collider> ActiveColliders()
		{
			List<Collider> found = Engine.FindAll<Collider>();
			found.RemoveAll(c => !c.enabled);
			return found;
		}

		/// <summary>
		/// Moves the bodies, then sends OnTriggerEnter to both sides of each pair that started to
		/// overlap this step.
		/// </summary>
		internal static void Step()
		{
			foreach (Rigidbody body in Engine.FindAll<Rigidbody>())
			{
				if (!body.isKinematic)
				{
					// No gravity is added, unlike Unity, where a rigidbody falls under gravity
					// unless useGravity is turned off.
					body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
				}
			}

			List<Collider> colliders = ActiveColliders();
			Bounds[] boxes = colliders.ConvertAll(c => c.bounds).ToArray();
			HashSet<long> now = new HashSet<long>();
			List<Collider[]> entered = new List<Collider[]>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					// Any two overlapping colliders count, with no need for a trigger or a
					// rigidbody, unlike Unity, which needs both.
					if (ignored[a.gameObject.layer, b.gameObject.layer] || a.gameObject == b.gameObject || !boxes[i].Intersects(boxes[j]))
					{
						continue;
					}
					long key = a.instanceId < b.instanceId ? ((long)a.instanceId << 32) | (uint)b.instanceId : ((long)b.instanceId << 32) | (uint)a.instanceId;
					now.Add(key);
					if (!touching.Contains(key))
					{
						entered.Add(new Collider[] { a, b });
					}
				}
			}
			touching = now;
			foreach (Collider[] pair in entered)
			{
				// Only OnTriggerEnter is sent; Unity also sends OnTriggerStay and OnTriggerExit.
				pair[0].gameObject.SendMessage("OnTriggerEnter", pair[1], SendMessageOptions.DontRequireReceiver);
				pair[1].gameObject.SendMessage("OnTriggerEnter", pair[0], SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
