/*
 * An IOException subtype with the standard constructor set. Its private serialization constructor
 * lets the sealed type be rebuilt from serialized data.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class DocumentIOException : IOException
{
	public DocumentIOException()
	{
	}

	public DocumentIOException(string message)
		: base(message)
	{
	}

	public DocumentIOException(string message, Exception innerException)
		: base(message, innerException)
	{
	}

	private DocumentIOException(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
