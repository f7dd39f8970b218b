/*
 * Reads and writes whole object graphs to files, in binary or SOAP through an IFormatter, or in
 * XML through XmlSerializer. Each Load opens an existing file for reading, and each Save creates
 * or overwrites one. Every method closes its stream in finally, and exceptions pass on to the
 * caller.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.Xml.Serialization;

namespace JalveLia.Common
{
	public class SerializationHelper
	{
		public SerializationHelper()
		{
		}

		/// <summary>
		/// Returns the root as object, so callers cast it. If the file is missing, the FileStream
		/// constructor throws while st is still null, so finally skips Close.
		/// </summary>
		public static object LoadBinary( string filepath )
		{
			System.Runtime.Serialization.IFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			Stream st = null;
			try
			{
				st = new FileStream( filepath, FileMode.Open,FileAccess.Read,FileShare.Read);
				return bf.Deserialize( st ) ;
			}
			catch( Exception ex )
			{
				throw( ex );
			}
			finally
			{
				if( st != null )
					st.Close();
			}
		}	

		public static void SaveBinary( string filepath, object obj )
		{
			System.Runtime.Serialization.IFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			Stream st=null;
			
			try
			{
				// FileMode.Create truncates an existing file first, so if Serialize fails the file
				// can be left empty or only partly written.
				st = new FileStream( filepath, FileMode.Create,FileAccess.Write,FileShare.Write);
				bf.Serialize( st, obj );
			}
			catch( Exception ex )
			{
				throw( ex );
			}
			finally
			{
				if( st != null )
					st.Close();
			}
		}

		public static object LoadSoap( string filepath )
		{
			System.Runtime.Serialization.IFormatter bf = new System.Runtime.Serialization.Formatters.Soap.SoapFormatter ();
			Stream st = null;
			try
			{
				st = new FileStream( filepath, FileMode.Open,FileAccess.Read,FileShare.Read);
				return bf.Deserialize( st ) ;
			}
			catch( Exception ex )
			{
				throw( ex );
			}
			finally
			{
				if( st != null )
					st.Close();
			}
		}	

		public static void SaveSoap( string filepath, object obj )
		{
			System.Runtime.Serialization.IFormatter bf = new System.Runtime.Serialization.Formatters.Soap.SoapFormatter();
			Stream st=null;
			
			try
			{
				st = new FileStream( filepath, FileMode.Create,FileAccess.Write,FileShare.Write);
				bf.Serialize( st, obj );
			}
			catch( Exception ex )
			{
				throw( ex );
			}
			finally
			{
				if( st != null )
					st.Close();
			}
		}

		/// <summary>
		/// type must match the root type that was written. SaveXml uses the object's runtime type,
		/// so pass that same type here.
		/// </summary>
		public static object LoadXml( Type type, string filename )
		{
			FileStream fs = null;
			try
			{
				fs= new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				XmlSerializer ser = new XmlSerializer( type );
				return ser.Deserialize(fs);
			}
			catch( System.Exception e )
			{
				throw e;
			}
			finally
			{
				if( fs!=null)fs.Close();
			}
		}

		public static void SaveXml( object obj, string filename )
		{
			FileStream fs = null;
			try
			{
				fs = new FileStream(filename, FileMode.Create , FileAccess.Write, FileShare.ReadWrite);
				// A null obj throws here, after the constructor above has already created or
				// emptied the file.
				XmlSerializer ser = new XmlSerializer( obj.GetType() );
				ser.Serialize(fs, obj);
			}
			catch( System.Exception ex )
			{
				throw ex;
			}
			finally
			{
				if( fs!=null)fs.Close();
			}
		}
	}
}
