// Stand-in for the engine's 2D physics: bodies move by their velocity and forces in each fixed step.
// There is no collision detection: the host reports contacts through Engine.Collide / TriggerEnter / TriggerExit.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		// The engine's defaults: 2D gravity (m/s², down), mass and angular drag.
		const float GRAVITY = -9.81f;
		const float MASS = 1f;
		const float ANGULAR_DRAG = 0.05f;
		Vector2 m_velocity;
		Vector2 m_force;
		float m_torque;
		bool m_sleeping;
		float m_angularVelocity;
		public float drag;
		public float gravityScale = 1f;
		public bool isKinematic;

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
			m_velocity += (m_force / MASS + new Vector2(0f, GRAVITY * gravityScale)) * dt;
			m_velocity *= 1f / (1f + drag * dt);
			m_angularVelocity += m_torque / MASS * dt;
			m_angularVelocity *= 1f / (1f + ANGULAR_DRAG * dt);
			m_force = Vector2.zero;
			m_torque = 0f;
			Transform tr = transform;
			tr.position += (Vector3)(m_velocity * dt);
			if (m_angularVelocity != 0f) tr.rotation = Quaternion.Euler(0f, 0f, m_angularVelocity * dt) * tr.rotation;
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
