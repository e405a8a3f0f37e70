/*
 * Loader exception thrown by the resource loaders here when a read length or count is out of
 * range. Its constructors forward to LoaderException.
 */
using System;
using System.Runtime.Serialization;
internal sealed class ImageDecodeException : LoaderException
{
	public ImageDecodeException()
	{
	}

	public ImageDecodeException(string message) : base(message)
	{
	}

	public ImageDecodeException(string message, Exception innerException) : base(message, innerException)
	{
	}

	protected ImageDecodeException(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}
}
