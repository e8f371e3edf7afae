// Stand-in for Unity's physics: colliders as world boxes, a plain rigidbody step with collision-enter messages, character controller moves, overlap queries and layers.
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;

		public abstract Bounds bounds { get; }

		public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		public override Bounds bounds => Renderer.Box(transform, center, size);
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
				return new Bounds(transform.position + transform.rotation * Vector3.Scale(center, s), Vector3.one * 2f * r);
			}
		}
	}

	public class CharacterController : Collider
	{
		public float height = 2f, radius = 0.5f;
		public Vector3 center;
		public bool detectCollisions = true;
		[System.NonSerialized] public bool isGrounded;
		[System.NonSerialized] public Vector3 velocity;

		public override Bounds bounds => Renderer.Box(transform, center, new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius));

		public CollisionFlags Move(Vector3 motion)
		{
			Transform t = transform;
			Vector3 start = t.position;
			t.position = start + motion;
			CollisionFlags flags = CollisionFlags.None;
			isGrounded = false;
			foreach (Collider c in Engine.Live<Collider>())
			{
				if (c.isTrigger || Physics.Within(c.transform, t)) continue;
				Bounds b = bounds, o = c.bounds;
				if (!b.Intersects(o)) continue;
				bool down = motion.y < 0f && b.min.y - motion.y >= o.max.y - 0.001f;
				if (down)
				{
					t.position += Vector3.up * (o.max.y - b.min.y);
					isGrounded = true;
					flags |= CollisionFlags.Below;
				}
				else flags |= motion.y > 0f && b.max.y - motion.y <= o.min.y + 0.001f ? CollisionFlags.Above : CollisionFlags.Sides;
				Vector3 p = Physics.Near(o, b.center);
				SendMessage("OnControllerColliderHit", new ControllerColliderHit { controller = this, collider = c, point = p, normal = down ? Vector3.up : (b.center - p).normalized, moveDirection = motion.normalized, moveLength = motion.magnitude }, SendMessageOptions.DontRequireReceiver);
			}
			if (Time.deltaTime > 0f) velocity = (t.position - start) / Time.deltaTime;
			return flags;
		}
	}

	public class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
		public Vector3 point, normal, moveDirection;
		public float moveLength;

		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;

		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		[System.NonSerialized] public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag;
		public bool useGravity = true, isKinematic;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) velocity += Delta(force, mode); }

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += Delta(torque, mode); }

		Vector3 Delta(Vector3 f, ForceMode mode) =>
			mode == ForceMode.Force ? f / mass * Time.fixedDeltaTime :
			mode == ForceMode.Acceleration ? f * Time.fixedDeltaTime :
			mode == ForceMode.Impulse ? f / mass : f;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();

		static Physics() { Engine.resetting += () => { s_Contacts.Clear(); gravity = new Vector3(0f, -9.81f, 0f); }; }

		internal static Vector3 Near(Bounds b, Vector3 p) => Vector3.Max(b.min, Vector3.Min(b.max, p));

		internal static bool Within(Transform t, Transform root)
		{
			for (; t; t = t.parent)
				if (t == root) return true;
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
			Engine.Live<Collider>().FindAll(c => (layerMask & 1 << c.gameObject.layer) != 0 && (Near(c.bounds, position) - position).sqrMagnitude <= radius * radius).ToArray();

		public static void Simulate(float step)
		{
			List<Collider> all = Engine.Live<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody r in Engine.Live<Rigidbody>())
			{
				if (r.isKinematic) continue;
				if (r.useGravity) r.velocity += gravity * step;
				r.velocity *= Mathf.Clamp01(1f - r.drag * step);
				Transform t = r.transform;
				t.position += r.velocity * step;
				float a = r.angularVelocity.magnitude;
				if (a > 0f) t.rotation = Quaternion.AngleAxis(a * step * Mathf.Rad2Deg, r.angularVelocity / a) * t.rotation;
				foreach (Collider c in all)
				{
					if (c.gameObject != r.gameObject || c.isTrigger) continue;
					foreach (Collider o in all)
					{
						if (o.gameObject == r.gameObject || o.isTrigger || o is CharacterController k && !k.detectCollisions || !c.bounds.Intersects(o.bounds)) continue;
						if (!(now.Add((c, o)) & now.Add((o, c))) || s_Contacts.Contains((c, o))) continue;
						Rigidbody ob = o.attachedRigidbody;
						Vector3 v = r.velocity - (ob ? ob.velocity : Vector3.zero);
						c.SendMessage("OnCollisionEnter", new Collision { collider = o, relativeVelocity = v }, SendMessageOptions.DontRequireReceiver);
						o.SendMessage("OnCollisionEnter", new Collision { collider = c, relativeVelocity = v }, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			s_Contacts = now;
		}
	}

	public struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;

		public static implicit operator LayerMask(int value) => new LayerMask { value = value };

		public static int NameToLayer(string layerName) => layerName == "" ? -1 : System.Array.IndexOf(s_Names, layerName);
	}
}
