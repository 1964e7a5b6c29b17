/*
 * Draws an editor gizmo sphere of the chosen colour and size at this object's position.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour 
{
	public float size;
	public Color color;
	void OnDrawGizmos()
	{
		Gizmos.color = color;
		Gizmos.DrawSphere(transform.position, size);
	}
}
