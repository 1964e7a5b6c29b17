// Stands in for Prime31's Utils helper: logObject writes an object (lists and dictionaries item by item)
// to the log.
using System.Collections;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		// Writes the object to the log: a list as [a, b], a dictionary as {key: value, ...}, anything else by ToString.
		public static void logObject( object obj )
		{
			Debug.Log( Describe( obj ) );
		}

		private static string Describe( object obj )
		{
			if( obj == null ) return "null";
			if( obj is string ) return (string)obj;

			StringBuilder sb = new StringBuilder();
			if( obj is IDictionary )
			{
				sb.Append( "{" );
				bool first = true;
				foreach( DictionaryEntry entry in (IDictionary)obj )
				{
					if( !first ) sb.Append( ", " );
					sb.Append( Describe( entry.Key ) ).Append( ": " ).Append( Describe( entry.Value ) );
					first = false;
				}
				return sb.Append( "}" ).ToString();
			}

			if( obj is IEnumerable )
			{
				sb.Append( "[" );
				bool first = true;
				foreach( object item in (IEnumerable)obj )
				{
					if( !first ) sb.Append( ", " );
					sb.Append( Describe( item ) );
					first = false;
				}
				return sb.Append( "]" ).ToString();
			}

			return obj.ToString();
		}
	}
}
