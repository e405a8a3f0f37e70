/*
 * Exception carrying a message and, optionally, an inner exception, both handed unchanged to the
 * base Exception constructors.
 */
using System;

internal sealed class ImageException : Exception
{
	public ImageException(string message)
		: base(message)
	{
	}

	public ImageException(string message, Exception innerException)
		: base(message, innerException)
	{
	}
}
