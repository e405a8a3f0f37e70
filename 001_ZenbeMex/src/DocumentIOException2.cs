/*
 * Declares an IOException subtype with the usual constructors, including the protected
 * serialization constructor that lets instances be deserialized.
 */
using System;
using System.IO;
using System.Runtime.Serialization;


[Serializable]
internal class DocumentIOException2 : IOException
{
	public DocumentIOException2()
	{
	}


	public DocumentIOException2(string message) : base(message)
	{
	}


	public DocumentIOException2(string message, Exception innerException) : base(message, innerException)
	{
	}


	protected DocumentIOException2(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}


}
