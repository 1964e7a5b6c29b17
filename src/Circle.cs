/*
 * Builds a circle once at start as a Vectrosity line with the given material and width, centred on
 * the object's starting position, and shows a square of the same span as an editor gizmo.
 */
using UnityEngine;
using Vectrosity;

public class Circle : MonoBehaviour {
	//parameters
	public Material 						m_mat;
	public float 							f_width					= 5f;	//width of the rendered line
	public float 							f_radius				= 5f;
	public int 							i_segments				= 30;
	
	//field
	private Vector3 						v_myPos;
	private Vector3[] 						v_points;
	private float 							f_alpha;
		
		//objects
	private VectorLine					vl_line;
	
	//COMPUTATION
	
	void Start() {
		v_myPos 		= transform.position;
		// One point more than the segment count, so the last point returns close to where the
		// first one started.
		v_points 		= new Vector3[i_segments+1];
		
		for(int i = 0; i < i_segments+1; i++) {
			// The step is 6.28 / i_segments radians, so with 30 segments each step is about 0.209,
			// and point 30 sits at 6.28, just short of a full turn; this array is only the initial
			// point list handed to the VectorLine.
			f_alpha 		= i * (6.28f / i_segments);
			v_points[i].x 	= v_myPos.x + f_radius * Mathf.Cos(f_alpha);
			v_points[i].y 	= v_myPos.y + f_radius * Mathf.Sin(f_alpha);
			v_points[i].z	= v_myPos.z;		
		}

		vl_line				= new VectorLine("Line_" + GetInstanceID(), v_points, m_mat, f_width, LineType.Continuous);
		vl_line.MakeCircle(transform.position, f_radius, i_segments);
		vl_line.Draw3D();
	}
	
	void OnDrawGizmos () {
		// Reads the material's colour, so m_mat must be assigned for the gizmo to draw.
		Gizmos.color	= m_mat.color;			
		Gizmos.DrawWireCube(transform.position, new Vector3(f_radius*2, f_radius*2, 0));
	}
}
