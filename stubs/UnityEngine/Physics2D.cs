// Stand-in for the engine's 2D physics: bodies move by their velocity and forces in each fixed step.
// There is no collision detection: the host reports contacts through Engine.Collide / TriggerEnter / TriggerExit.
namespace UnityEngine
{
	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
	}

	public class Rigidbody2D : Component
	{
		Vector2 m_velocity;
		Vector2 m_force;
		float m_torque;
		bool m_sleeping;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float gravityScale = 1f;
		public bool isKinematic;
		public float angularVelocity;

		public Vector2 velocity { get { return m_velocity; } set { m_velocity = value; m_sleeping = false; } }

		public void AddForce(Vector2 force)
		{
			m_sleeping = false;
			m_force += force;
		}

		public void AddTorque(float torque) { m_sleeping = false; m_torque += torque; }

		public void Sleep() { m_sleeping = true; }
		public void WakeUp() { m_sleeping = false; }

		/// <summary>One fixed step: forces change the velocity, the velocity moves the object.</summary>
		internal void Simulate(float dt)
		{
			if (isKinematic || m_sleeping) { m_force = Vector2.zero; m_torque = 0f; return; }
			m_velocity += (m_force / mass + Physics2D.gravity * gravityScale) * dt;
			m_velocity *= 1f / (1f + drag * dt);
			angularVelocity += m_torque / mass * dt;
			angularVelocity *= 1f / (1f + angularDrag * dt);
			m_force = Vector2.zero;
			m_torque = 0f;
			Transform tr = transform;
			tr.position += (Vector3)(m_velocity * dt);
			if (angularVelocity != 0f) tr.rotation = Quaternion.Euler(0f, 0f, angularVelocity * dt) * tr.rotation;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class PolygonCollider2D : Collider2D { }

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class BoxCollider2D : Collider2D { }

	public class Collision2D
	{
		readonly GameObject m_other;

		public Collision2D(GameObject other) { m_other = other; }

		public GameObject gameObject { get { return m_other; } }
	}
}
