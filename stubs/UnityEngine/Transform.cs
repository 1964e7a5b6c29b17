// Stand-in for the engine's Transform and RectTransform: a parent chain of position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// Multiplies scales axis by axis and ignores rotation; Unity's lossyScale accounts for
			// rotated parents, so the two differ under a rotated, non-uniformly scaled parent.
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale, as the engine does.</summary>
		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }

		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }


		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 v_pos = position;
			Quaternion q_rot = rotation;
			Vector3 v_scale = lossyScale;
			DetachFromParent();
			m_parent = p;
			if (p != null) p.m_children.Add(this);
			if (worldPositionStays)
			{
				position = v_pos;
				rotation = q_rot;
				Vector3 v_ps = p == null ? Vector3.one : p.lossyScale;
				m_localScale = new Vector3(Div(v_scale.x, v_ps.x), Div(v_scale.y, v_ps.y), Div(v_scale.z, v_ps.z));
			}
			Engine.RefreshTree(gameObject);
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		internal void DetachFromParent()
		{
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = null;
		}

		internal void CopyLocal(Transform src)
		{
			m_localPosition = src.m_localPosition;
			m_localRotation = src.m_localRotation;
			m_localScale = src.m_localScale;
		}

		/// <summary>Takes over another transform's place in the tree (an object turning into a UI object).</summary>
		internal void CopyFrom(Transform old)
		{
			CopyLocal(old);
			m_parent = old.m_parent;
			if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(old)] = this;
			m_children.AddRange(old.m_children);
			foreach (Transform child in m_children) child.m_parent = this;
		}

		public void Rotate(Vector3 eulers) { m_localRotation = m_localRotation * Quaternion.Euler(eulers); }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 v_dir = worldPosition - position;
			if (v_dir != Vector3.zero) rotation = Quaternion.LookRotation(v_dir, Vector3.up);
		}
	}

	/// <summary>
	/// Adds nothing in this stub; Unity's RectTransform also has anchors, pivot and size.
	/// </summary>
	public class RectTransform : Transform { }
}
