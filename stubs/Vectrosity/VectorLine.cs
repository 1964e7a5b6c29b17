// Stands in for the Vectrosity line-drawing plug-in: a line keeps its points, MakeCircle computes them,
// and Draw3D puts the line's object under the "VectorCanvas3D" object. Nothing is rendered.
using System;
using UnityEngine;

namespace Vectrosity
{
	// How the points make segments.
	public enum LineType
	{
		// Each point joins the next one.
		Continuous,
		// Points pair up: 0-1, 2-3, ...
		Discrete
	}

	public class VectorLine
	{
		private const string CANVAS_3D_NAME = "VectorCanvas3D";
		// The object Draw3D puts every line under; made on first use and again after it is destroyed.
		private static GameObject go_canvas3D;

		private GameObject go_line;

		// The line's name (its object's name once drawn).
		private readonly string s_name;
		// The points of the line, in world space.
		private Vector3[] v_points;
		// How the points make segments.
		private readonly LineType en_lineType;
		// How often the material's texture repeats along the line (0: stretched once over it).
		public float textureScale;

		public VectorLine( string name, Vector3[] points, Material material, float width )
			: this( name, points, material, width, LineType.Discrete )
		{
		}

		public VectorLine( string name, Vector3[] points, Material material, float width, LineType lineType )
		{
			s_name = name;
			v_points = points;
			en_lineType = lineType;
		}

		// Lays the points out as a circle of the radius around origin in the XY plane, in segments parts,
		// starting on the +x side and going anticlockwise: segments + 1 points for a continuous line (the
		// last is the first again), 2 * segments for a discrete one.
		public void MakeCircle( Vector3 origin, float radius, int segments )
		{
			if( segments <= 0 )
			{
				Debug.Log( "VectorLine.MakeCircle: segments must be above 0 (" + s_name + ")" );
				return;
			}

			Vector3[] circle = new Vector3[segments];
			for( int i = 0; i < segments; i++ )
			{
				double angle = 2.0 * Math.PI * i / segments;
				circle[i] = new Vector3( origin.x + radius * (float)Math.Cos( angle ), origin.y + radius * (float)Math.Sin( angle ), origin.z );
			}

			Vector3[] result;
			if( en_lineType == LineType.Continuous )
			{
				result = new Vector3[segments + 1];
				for( int i = 0; i < segments; i++ ) result[i] = circle[i];
				result[segments] = circle[0];
			}
			else
			{
				result = new Vector3[segments * 2];
				for( int i = 0; i < segments; i++ )
				{
					result[i * 2] = circle[i];
					result[i * 2 + 1] = circle[(i + 1) % segments];
				}
			}
			v_points = result;
		}

		// Draws the line in the world: its object (named after the line) goes under "VectorCanvas3D".
		public void Draw3D()
		{
			if( go_canvas3D == null ) go_canvas3D = new GameObject( CANVAS_3D_NAME );
			if( go_line == null ) go_line = new GameObject( s_name );
			if( go_line.transform.parent != go_canvas3D.transform ) go_line.transform.parent = go_canvas3D.transform;
		}
	}
}
