/*
 * Exception type offering the three usual constructors: none, message, and message with inner
 * exception.
 */
using System;

internal sealed class ProcessingException3 : Exception
{
	public ProcessingException3()
	{
	}

	public ProcessingException3(String message) : base(message)
	{}

	public ProcessingException3(String message, Exception inner)
			: base(message, inner)
	{}
}
