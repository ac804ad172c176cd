/*
 * Root exception type for the product's errors, with the usual constructors plus the protected one
 * that rebuilds a [Serializable] exception from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace VelleRix
{
	/// <summary>
	/// The base of the product's own exceptions.
	/// </summary>
	[Serializable()]
	public class WebEngineException : Exception
	{
		public WebEngineException() : base()
		{ }
		public WebEngineException(string message) : base(message)
		{ }
		public WebEngineException(string message, Exception innerException) : base(message, innerException)
		{ }
		protected WebEngineException(SerializationInfo si, StreamingContext context) : base(si, context)
		{ }
	}
}
