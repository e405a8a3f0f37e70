/*
 * Exception subtype with the three standard constructors, each passing straight through to
 * Exception.
 */
using System;

internal class WrappedException3 : Exception
{
	public WrappedException3()
	{
	}

	public WrappedException3(string message) : base(message)
	{
	}

	public WrappedException3(string message, Exception innerException) : base(message, innerException)
	{
	}
}
