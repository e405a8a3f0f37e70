/*
 * Thin subclass that passes a message, and optionally an inner exception, straight to
 * ImageException.
 */
using System;

internal class ImageDecodeException : Aspose.PSD.CoreExceptions.ImageException
{
	public ImageDecodeException(string message) : base(message)
	{
	}

	public ImageDecodeException(string message, Exception inner)
		: base(message, inner)
	{
	}
}
