/*
 * Sealed serializable exception with the three usual constructors. The private SerializationInfo
 * constructor lets the runtime rebuild it during deserialization.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class ProcessingException3 : Exception
{
	public ProcessingException3()
	{
	}

	public ProcessingException3(string message) : base(message)
	{
	}

	public ProcessingException3(string message, Exception innerException) : base(message, innerException)
	{
	}

	private ProcessingException3(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}
}
