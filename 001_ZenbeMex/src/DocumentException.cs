/*
 * Exception subclass that takes an optional message and adds nothing else.
 */
using System;

internal sealed class DocumentException : Exception
{
	public DocumentException(string message) : base(message)
	{
	}

	public DocumentException()
	{
	}
}
