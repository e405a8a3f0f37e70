/*
 * Sealed serializable exception with no state of its own; each constructor just passes its
 * message, inner exception or serialization data to the base.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class ProcessingException : wFx
{
	public ProcessingException()
	{
	}

	public ProcessingException(string message)
		: base(message)
	{
	}

	public ProcessingException(string message, Exception innerException)
		: base(message, innerException)
	{
	}

	protected ProcessingException(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
