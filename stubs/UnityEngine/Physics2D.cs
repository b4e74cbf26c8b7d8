// Stand-in for Unity: plain 2D physics. Bodies fall with gravity and move by their velocity; boxes and circles
// raise OnTriggerEnter2D when they start to overlap and either is a trigger; a solid body landing on a solid
// static collider rests on it, carried by a SurfaceEffector2D there; layers can ignore each other.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each Simulate call integrates the bodies on active objects, settles solid bodies moving down
	/// onto static ground, then tests the collider pairs where either one is a trigger. A pair is
	/// notified only when it was absent from the previous step's set. Unity also sends stay and
	/// exit messages, which this stub never does.
	/// </summary>
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public class Physics2D
	{
		internal static Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<long> ignored = new HashSet<long>();
		static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

		static long Key(int a, int b) { return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a; }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) ignored.Add(Key(layer1, layer2)); else ignored.Remove(Key(layer1, layer2));
		}

		internal static void Clear() { ignored.Clear(); touching.Clear(); }

		internal static void Simulate(float dt)
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Rigidbody2D body = c as Rigidbody2D;
					if (body != null) body.Integrate(dt);
					Collider2D col = c as Collider2D;
					if (col != null && col.enabled) { col.body = col.attachedRigidbody; colliders.Add(col); }
				}
			}
			foreach (Collider2D col in colliders)
			{
				Rigidbody2D body = col.body;
				if (body != null && !col.isTrigger && !body.isKinematic && body.velocity.y <= 0) Land(body, col, colliders);
			}
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					// Two solid colliders neither push apart nor report anything here, apart from
					// landing; Unity resolves them and sends OnCollisionEnter2D.
					if (!a.isTrigger && !b.isTrigger) continue;
					if (!Interacts(a, b) || !a.Overlaps(b)) continue;
					Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (touching.Contains(pair)) continue;
					Notify(a, b);
					Notify(b, a);
				}
			}
			touching = now;
		}

		static bool Interacts(Collider2D a, Collider2D b)
		{
			if (a.gameObject == b.gameObject) return false;
			if (a.body == null && b.body == null) return false;
			if (a.body != null && a.body == b.body) return false;
			return !ignored.Contains(Key(a.gameObject.layer, b.gameObject.layer));
		}

		static void Notify(Collider2D self, Collider2D other)
		{
			if (self.destroyed || other.destroyed || !self.gameObject.activeInHierarchy) return;
			Engine.SendMessage(self.gameObject, "OnTriggerEnter2D", other);
			Rigidbody2D body = self.body;
			if (body != null && body.gameObject != self.gameObject) Engine.SendMessage(body.gameObject, "OnTriggerEnter2D", other);
		}

		// a falling body that reaches the top of a solid static collider stops there
		static void Land(Rigidbody2D body, Collider2D col, List<Collider2D> colliders)
		{
			foreach (Collider2D ground in colliders)
			{
				if (ground.isTrigger || ground.body != null || !Interacts(col, ground) || !col.Overlaps(ground)) continue;
				float top = ground.Max().y, bottom = col.Min().y, depth = top - bottom;
				if (depth < 0 || col.Center().y < top) continue;
				body.transform.position = body.transform.position + new Vector3(0, depth, 0);
				Vector2 v = body.velocity;
				v.y = 0;
				SurfaceEffector2D effector = ground.GetComponent<SurfaceEffector2D>();
				if (effector != null && effector.enabled) v.x = effector.speed;
				body.velocity = v;
			}
		}
	}

	public class Rigidbody2D : Component
	{
		bool kinematic;
		internal float angularVelocity;

		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;
		public Vector2 velocity { get; set; }
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }

		// switching to kinematic stops the body, as a pooled body is reset by switching it there and back
		public bool isKinematic
		{
			get { return kinematic; }
			set { kinematic = value; if (value) { velocity = Vector2.zero; angularVelocity = 0; } }
		}

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (kinematic) return;
			float scale = mode == ForceMode2D.Impulse ? 1f / mass : Time.fixedDeltaTime / mass;
			velocity = velocity + force * scale;
		}

		public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }

		// angular velocity in degrees a second, for a unit disc of the body's mass
		public void AddTorque(float torque, ForceMode2D mode)
		{
			if (kinematic) return;
			// Unity derives inertia from the shapes of the attached colliders; here it is fixed by
			// mass alone.
			float inertia = mass * 0.5f;
			angularVelocity += torque / inertia * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) * 57.29578f;
		}

		internal void Integrate(float dt)
		{
			if (!kinematic) velocity = velocity + Physics2D.gravity * (gravityScale * dt);
			Vector2 v = velocity;
			if (v.x == 0 && v.y == 0 && angularVelocity == 0) return;
			transform.position = transform.position + new Vector3(v.x * dt, v.y * dt, 0);
			if (angularVelocity != 0) transform.rotation = transform.rotation * Quaternion.Euler(0, 0, angularVelocity * dt);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		// the body it moves with, found once at the start of each physics step
		[NonSerialized] internal Rigidbody2D body;

		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
					if (body != null) return body;
				}
				return null;
			}
		}

		internal Vector2 Center()
		{
			return transform.TransformPoint(new Vector3(offset.x, offset.y, 0));
		}

		internal virtual Vector2 Extents() { return Vector2.zero; }
		internal Vector2 Min() { return Center() - Extents(); }
		internal Vector2 Max() { return Center() + Extents(); }

		internal virtual bool Contains(Vector2 p)
		{
			Vector2 min = Min(), max = Max();
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
		}

		internal bool Overlaps(Collider2D other)
		{
			CircleCollider2D circle = this as CircleCollider2D, otherCircle = other as CircleCollider2D;
			if (circle != null && otherCircle != null) return (circle.Center() - otherCircle.Center()).magnitude <= circle.Radius() + otherCircle.Radius();
			if (circle != null || otherCircle != null)
			{
				CircleCollider2D c = circle ?? otherCircle;
				Collider2D box = circle != null ? other : this;
				Vector2 center = c.Center(), min = box.Min(), max = box.Max();
				Vector2 closest = new Vector2(Math.Max(min.x, Math.Min(center.x, max.x)), Math.Max(min.y, Math.Min(center.y, max.y)));
				return (center - closest).magnitude <= c.Radius();
			}
			Vector2 aMin = Min(), aMax = Max(), bMin = other.Min(), bMax = other.Max();
			// Boxes are compared as axis-aligned, ignoring the transform's rotation, which Unity's
			// box colliders follow.
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y;
		}

		public bool OverlapPoint(Vector2 point) { return enabled && gameObject.activeInHierarchy && Contains(point); }

		public bool IsTouching(Collider2D collider)
		{
			// Tests the shapes as they are now; Unity answers from the contacts of the last
			// physics step.
			return collider != null && enabled && collider.enabled && gameObject.activeInHierarchy && collider.gameObject.activeInHierarchy && Overlaps(collider);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);

		internal override Vector2 Extents()
		{
			Vector3 s = transform.lossyScale;
			return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal float Radius() { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }

		internal override Vector2 Extents() { float r = Radius(); return new Vector2(r, r); }

		internal override bool Contains(Vector2 p) { return (p - Center()).magnitude <= Radius(); }
	}

	public class Effector2D : Behaviour { }

	public class SurfaceEffector2D : Effector2D
	{
		public float speed { get; set; }
	}
}
