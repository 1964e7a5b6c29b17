/*
 * Draws one plain line between two endpoint transforms when the object starts, and in the editor
 * marks both endpoints with spheres joined by a line.
 */
using UnityEngine;
using Vectrosity;

public class Radial_line : MonoBehaviour {
	//parameters
	public Transform[]						tr_endPoints;
	public Material 						m_mat;
	public float 							f_width 						= 5f;			//width of the rendered line

	//object
	private VectorLine 					vl_line;
	
	//COMPUTATION
	void Start() {
		// Only elements 0 and 1 of tr_endPoints are used, and their positions are read once, so
		// the line does not follow later movement.
		vl_line							= new VectorLine("Line_" + GetInstanceID(), new Vector3[]{ tr_endPoints[0].position, tr_endPoints[1].position }, m_mat, f_width);
		vl_line.Draw3D();
	}
	
	void OnDrawGizmos () {
		Gizmos.color	= m_mat.color;
		
		Gizmos.DrawSphere(tr_endPoints[0].position, 0.5f);
		Gizmos.DrawSphere(tr_endPoints[1].position, 0.5f);
		Gizmos.DrawLine(tr_endPoints[0].position, tr_endPoints[1].position);
	}
}
