/*
 * Exception type offering the usual four constructors, the last for serialization, each passing
 * its arguments unchanged to BaseException.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class ProcessingException2 : BaseException
{
	public ProcessingException2()
	{
	}

	public ProcessingException2(string message)
		: base(message)
	{
	}

	public ProcessingException2(string message, Exception innerException)
		: base(message, innerException)
	{
	}

	protected ProcessingException2(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
