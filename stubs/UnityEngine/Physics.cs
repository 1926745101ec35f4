// Stand-in for the Unity engine, which these machines lack: a plain physics step. Rigidbodies move
// under gravity, their forces, constant force, torque and drag; colliders are boxes (Collider.size,
// rotation ignored) that touch when they overlap, giving the collision and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static List<Collision> touching = new List<Collision>();
		internal static List<(Collider, Collider)> triggered = new List<(Collider, Collider)>();

		/// <summary>The nearest collider that the ray enters; one that holds the origin is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			float[] o = { origin.x, origin.y, origin.z };
			Vector3 unit = direction / direction.magnitude;
			float[] d = { unit.x, unit.y, unit.z };
			float best = float.MaxValue;
			foreach(Collider c in Colliders())
			{
				Vector3 low = c.min, high = c.max;
				float[] min = { low.x, low.y, low.z }, max = { high.x, high.y, high.z };
				float near = 0, far = float.MaxValue;
				for(int i = 0; i < 3; i++)
				{
					if(d[i] == 0 && (o[i] < min[i] || o[i] > max[i]))
						far = -1;
					else if(d[i] != 0)
					{
						float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
						near = Math.Max(near, Math.Min(t1, t2));
						far = Math.Min(far, Math.Max(t1, t2));
					}
				}
				if(near > 0 && near <= far && near < best)
					best = near;
			}
			hitInfo = new RaycastHit { distance = best };
			return best < float.MaxValue;
		}

		static List<Collider> Colliders()
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
		}

		/// <summary>The Rigidbody on the component's object or its nearest parent, or null.</summary>
		internal static Rigidbody Body(Component c)
		{
			for(Transform t = c.transform; !(t is null); t = t.parent)
				if(t.gameObject.rigidbody)
					return t.gameObject.rigidbody;
			return null;
		}

		static bool Overlap(Collider a, Collider b)
		{
			const float skin = 0.01f; // resting boxes still touch
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x + skin && bmin.x <= amax.x + skin && amin.y <= bmax.y + skin
				&& bmin.y <= amax.y + skin && amin.z <= bmax.z + skin && bmin.z <= amax.z + skin;
		}

		internal static void Step(float dt)
		{
			List<Collider> colliders = Colliders();
			List<Rigidbody> bodies = colliders.Select(Body).ToList();
			foreach(Rigidbody body in Engine.objects.Where(o => o.activeInHierarchy && o.rigidbody).Select(o => o.rigidbody).ToList())
			{
				ConstantForce constant = body.constantForce;
				Vector3 force = body.force + (constant ? constant.force : Vector3.zero);
				Vector3 torque = constant ? constant.relativeTorque : Vector3.zero;
				float keep = Math.Max(0, 1 - body.drag * dt);
				body.force = Vector3.zero;
				body.velocity = (body.velocity + (body.useGravity ? gravity * dt : Vector3.zero) + force / body.mass * dt) * keep;
				body.spin = (body.spin + torque / body.mass * dt) * keep;
				body.transform.position += body.velocity * dt;
				body.transform.Rotate(body.spin.x * dt, body.spin.y * dt, body.spin.z * dt);
				// A body resting on a collider without a Rigidbody does not sink through it.
				for(int i = 0; i < colliders.Count; i++)
				{
					if(bodies[i] != body || colliders[i].isTrigger)
						continue;
					for(int j = 0; j < colliders.Count; j++)
						if(!bodies[j] && !colliders[j].isTrigger && Overlap(colliders[i], colliders[j])
							&& colliders[i].transform.position.y >= colliders[j].max.y)
						{
							body.transform.position += new Vector3(0, Math.Max(0, colliders[j].max.y - colliders[i].min.y), 0);
							if(body.velocity.y < 0)
								body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
						}
				}
			}

			List<Collision> now = new List<Collision>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for(int i = 0; i < colliders.Count; i++)
				for(int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if(bodies[i] == bodies[j] || !Overlap(a, b))
						continue;
					if(a.isTrigger || b.isTrigger)
					{
						entered.Add((a, b));
						if(!triggered.Contains((a, b)))
						{
							Engine.Deliver(Receiver(a, bodies[i]), "OnTriggerEnter", b);
							Engine.Deliver(Receiver(b, bodies[j]), "OnTriggerEnter", a);
						}
					}
					else
					{
						Contact(now, a, bodies[i], b);
						Contact(now, b, bodies[j], a);
					}
				}
			triggered = entered;

			// They part only while both are still there: a collider that is switched off or destroyed
			// gives no exit. Exits go before the enters and stays of the same step.
			foreach(Collision c in touching)
				if(!now.Any(t => t.receiver == c.receiver && t.collider == c.collider)
					&& colliders.Contains(c.collider) && c.contacts.Any(p => colliders.Contains(p.thisCollider)))
					Engine.Deliver(c.receiver, "OnCollisionExit", c);
			foreach(Collision c in now)
			{
				if(!touching.Any(t => t.receiver == c.receiver && t.collider == c.collider))
					Engine.Deliver(c.receiver, "OnCollisionEnter", c);
				Engine.Deliver(c.receiver, "OnCollisionStay", c);
			}
			touching = now;
		}

		/// <summary>Messages go to the object of the collider's Rigidbody, else to its own.</summary>
		static GameObject Receiver(Collider c, Rigidbody body)
		{
			return body ? body.gameObject : c.gameObject;
		}

		/// <summary>One Collision for each receiver and other collider, a contact for each of its own
		/// colliders that touch it.</summary>
		static void Contact(List<Collision> now, Collider own, Rigidbody body, Collider other)
		{
			GameObject receiver = Receiver(own, body);
			Collision collision = now.FirstOrDefault(c => c.receiver == receiver && c.collider == other);
			if(collision == null)
			{
				collision = new Collision { receiver = receiver, collider = other, contacts = new ContactPoint[0] };
				now.Add(collision);
			}
			collision.contacts = collision.contacts.Append(new ContactPoint { thisCollider = own }).ToArray();
		}
	}
}
