/*
 * Codec exception whose three constructors pass the message and inner exception unchanged to
 * CodecException3.
 */
using System;

internal sealed class FailureException : CodecException3
{
	public FailureException()
	{
	}

	public FailureException(string message)
		: base(message)
	{
	}

	public FailureException(string message, Exception innerException)
		: base(message, innerException)
	{
	}
}
