/*
 * Exception type that carries only a message for image format errors.
 */
using System;

internal sealed class ImageFormatException : Exception
{
	public ImageFormatException(string message) : base(message)
	{
	}
}
