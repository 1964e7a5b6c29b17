/*
 * Draws one textured line between two endpoint transforms when the object starts, and in the
 * editor marks both endpoints with spheres joined by a line.
 */
using UnityEngine;
using Vectrosity;

public class Dashed_line : MonoBehaviour {
	//parameters
	public Transform[]						tr_endPoints;
	public Material 						m_mat;
	public float 							f_width 						= 5f;			//width of the rendered line
	public float 							f_textureScale					= 2f;			//amount of texture repetition on the line

	//objects
	private VectorLine 					vl_line;

	//COMPUTATION
	void Start() {
		// Uses only elements 0 and 1 of tr_endPoints, so the array needs at least two entries; the
		// positions are read once, so moving the endpoints later does not update the line.
		vl_line							= new VectorLine("Line_" + GetInstanceID(), new Vector3[]{ tr_endPoints[0].position, tr_endPoints[1].position }, m_mat, f_width);
		// Texture repetition must be set before the Draw3D call below to take effect on the first
		// draw.
		vl_line.textureScale			= f_textureScale;
		vl_line.Draw3D();
	}
	
	void OnDrawGizmos () {
		Gizmos.color	= m_mat.color;
		
		Gizmos.DrawSphere(tr_endPoints[0].position, 0.5f);
		Gizmos.DrawSphere(tr_endPoints[1].position, 0.5f);
		Gizmos.DrawLine(tr_endPoints[0].position, tr_endPoints[1].position);
	}
}
