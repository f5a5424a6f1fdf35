// Stand-in for the engine's physics, kept plain: colliders have world bounds (axis-aligned boxes); each frame,
// pairs whose bounds overlap, with a trigger and a Rigidbody among them, get OnTriggerEnter/OnTriggerExit
// (except pairs of layers kept apart by IgnoreLayerCollision, as the project's physics settings keep them);
// a non-kinematic Rigidbody moves by its velocity (falling when useGravity) and rests on top of solid
// colliders that have no Rigidbody (OnCollisionEnter); rays and lines test bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Collider : Component {

		internal bool _enabled = true;
		public bool isTrigger;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public Rigidbody attachedRigidbody {
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) { return r; } } return null; }
		}

		// The collider's box in its own space.
		internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.one); }

		public Bounds bounds {
			get {
				Bounds local = LocalBounds();
				Vector3 c = local.center, e = local.extents;
				Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++) {
					Vector3 corner = new Vector3(c.x + ((i & 1) == 0 ? -e.x : e.x), c.y + ((i & 2) == 0 ? -e.y : e.y), c.z + ((i & 4) == 0 ? -e.z : e.z));
					b.Encapsulate(transform.TransformPoint(corner));
				}
				return b;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position) {
			Bounds b = bounds;
			Vector3 min = b.min, max = b.max;
			return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			float d;
			if (!bounds.IntersectRay(ray, out d) || d > distance) { return false; }
			// A ray that starts inside the box hits it at distance 0; Unity reports no hit on a
			// collider the ray starts inside.
			if (d < 0f) { d = 0f; }
			hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
			return true;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBounds() { return new Bounds(center, size); }
	}

	public class SphereCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Bounds LocalBounds() { return new Bounds(center, Vector3.one * radius * 2f); }
	}

	public class CapsuleCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		internal override Bounds LocalBounds() {
			Vector3 size = Vector3.one * radius * 2f;
			size[direction] = Mathf.Max(height, radius * 2f);
			return new Bounds(center, size);
		}
	}

	public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float drag;
		internal Collider restingOn;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force, ForceMode mode) {
			if (isKinematic) { return; }
			switch (mode) {
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		// A push away from the point, weaker with distance and none beyond the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
		}
		/// <summary>
		/// upwardsModifier is ignored here; Unity computes the push as if the explosion sat
		/// upwardsModifier units lower.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode = ForceMode.Force) {
			Vector3 dir = transform.position - explosionPosition;
			float dist = dir.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) { return; }
			float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			Vector3 push = dist > 0f ? dir / dist : Vector3.up;
			AddForce(push * explosionForce * falloff, mode);
		}
	}

	public class Collision {
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics {

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = ~4;
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly bool[,] ignoredLayers = new bool[32, 32];

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;
		}

		static List<Collider> LiveColliders() {
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in World.LiveObjects()) {
				if (!go.selfActive) { continue; }
				foreach (Component c in go.components) {
					Collider col = c as Collider;
					if (col != null && col._enabled && !col.destroyed) { list.Add(col); }
				}
			}
			return list;
		}

		internal static void Simulate() {
			// Bodies take one step per frame with the frame's deltaTime, where Unity steps them at
			// fixedDeltaTime.
			float dt = Time.deltaTime;
			List<Collider> colliders = LiveColliders();
			if (dt > 0f) { MoveBodies(colliders, dt); }
			Triggers(colliders);
		}

		static void MoveBodies(List<Collider> colliders, float dt) {
			foreach (GameObject go in World.LiveObjects()) {
				if (!go.selfActive) { continue; }
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb == null || rb.isKinematic) { continue; }
				if (rb.useGravity) { rb.velocity += gravity * dt; }
				if (rb.drag > 0f) { rb.velocity *= Mathf.Max(0f, 1f - rb.drag * dt); }
				if (rb.velocity.sqrMagnitude == 0f) { continue; }
				go.transform.position += rb.velocity * dt;
				Collider own = go.GetComponent<Collider>();
				if (own == null || own.isTrigger || rb.velocity.y > 0f) { continue; }
				Bounds mine = own.bounds;
				Collider landed = null;
				foreach (Collider other in colliders) {
					// Layers kept apart by IgnoreLayerCollision still land on each other here,
					// unlike Unity.
					if (other.isTrigger || other.gameObject == go || other.attachedRigidbody != null) { continue; }
					Bounds b = other.bounds;
					if (!mine.Intersects(b) || mine.center.y < b.max.y - 0.5f * mine.size.y) { continue; }
					Vector3 p = go.transform.position;
					p.y += b.max.y - mine.min.y;
					go.transform.position = p;
					// relativeVelocity is sent with y already zeroed, so it lacks the downward
					// impact speed that Unity reports.
					Vector3 v = rb.velocity;
					v.y = 0f;
					rb.velocity = v;
					landed = other;
					if (rb.restingOn != other) {
						rb.restingOn = other;
						Send(go, "OnCollisionEnter", new Collision { collider = other, relativeVelocity = v });
						Send(other.gameObject, "OnCollisionEnter", new Collision { collider = own, rigidbody = rb, relativeVelocity = v });
					}
					break;
				}
				// Leaving a collider only clears restingOn; neither OnCollisionExit nor
				// OnCollisionStay is sent, though Unity sends both.
				rb.restingOn = landed;
			}
		}

		/// <summary>
		/// No OnTriggerStay is sent; Unity sends it each physics step while a pair overlaps.
		/// </summary>
		static void Triggers(List<Collider> colliders) {
			int n = colliders.Count;
			Bounds[] bounds = new Bounds[n];
			Rigidbody[] bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++) { bounds[i] = colliders[i].bounds; bodies[i] = colliders[i].attachedRigidbody; }
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < n; i++) {
				for (int j = i + 1; j < n; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (!a.isTrigger && !b.isTrigger) { continue; }
					if (bodies[i] == null && bodies[j] == null) { continue; }
					if (bodies[i] != null && bodies[i] == bodies[j]) { continue; }
					if (ignoredLayers[a.gameObject.layer, b.gameObject.layer]) { continue; }
					if (!bounds[i].Intersects(bounds[j])) { continue; }
					var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					now.Add(key);
				}
			}
			foreach (var pair in new List<(Collider, Collider)>(touching)) {
				if (now.Contains(pair)) { continue; }
				touching.Remove(pair);
				if (pair.Item1 == null || pair.Item2 == null) { continue; }
				SendPair(pair.Item1, "OnTriggerExit", pair.Item2);
				SendPair(pair.Item2, "OnTriggerExit", pair.Item1);
			}
			foreach (var pair in now) {
				if (touching.Contains(pair)) { continue; }
				touching.Add(pair);
				if (!Live(pair.Item1) || !Live(pair.Item2)) { continue; }
				SendPair(pair.Item1, "OnTriggerEnter", pair.Item2);
				if (!Live(pair.Item1) || !Live(pair.Item2)) { continue; }
				SendPair(pair.Item2, "OnTriggerEnter", pair.Item1);
			}
		}

		static bool Live(Collider c) { return c != null && c._enabled && c.gameObject.selfActive; }

		// The engine sends trigger messages to the collider's object and to its Rigidbody's object.
		static void SendPair(Collider to, string message, Collider other) {
			Send(to.gameObject, message, other);
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null && rb.gameObject != to.gameObject) { Send(rb.gameObject, message, other); }
		}

		static void Send(GameObject go, string message, object arg) {
			if (go == null || !go.selfActive) { return; }
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				// Disabled scripts get nothing; Unity sends trigger and collision messages to
				// disabled MonoBehaviours too.
				if (mb != null && mb._enabled && mb.awoken && !mb.destroyed) { Messages.Engine(mb, message, arg); }
			}
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (Collider c in LiveColliders()) {
				// Triggers are never hit; Unity hits them by default (Physics.queriesHitTriggers).
				if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) { continue; }
				RaycastHit h;
				if (c.Raycast(ray, out h, distance) && (!hit || h.distance < hitInfo.distance)) { hitInfo = h; hit = true; }
			}
			return hit;
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) {
			Vector3 d = end - start;
			return Raycast(new Ray(start, d), out hitInfo, d.magnitude, layerMask);
		}

		internal static void Clear() { touching.Clear(); Array.Clear(ignoredLayers); }
		// An object switched off leaves its trigger pairs at once (no OnTriggerExit), so one switched on again in the
		// same frame, still inside a trigger, gets OnTriggerEnter anew.
		internal static void Forget(GameObject go) { touching.RemoveWhere(p => p.Item1.gameObject == go || p.Item2.gameObject == go); }
	}
}
