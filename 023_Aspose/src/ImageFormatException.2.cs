/*
 * Exception carrying only a message, with no inner exception.
 */
using System;

internal sealed class ImageFormatException : Exception
{
	public ImageFormatException(string message)
		: base(message)
	{
	}
}
