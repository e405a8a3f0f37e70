/*
 * Carries a message when icon entry data fails the converter's size or dimension checks.
 */
using System;

internal sealed class ImageCodecException : Exception
{
	public ImageCodecException(string message)
		: base(message)
	{
	}
}
