/*
 * Exception type whose constructors only forward their arguments to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace VelleRix.ID
{
	[Serializable()]
	public class IDException : WebEngineException
	{ 
		public IDException(): base()
		{}
		public IDException( string message ): base( message )
		{}
		public IDException( string message, Exception innerException ): base( message, innerException )
		{}
		/// <summary>
		/// Lets the runtime rebuild a serialized instance.
		/// </summary>
		protected IDException( SerializationInfo si, StreamingContext context ): base( si, context ) 
		{}
	}
}
