/*
 * Declares an exception type derived from ImageProcessingException with the usual four
 * constructors, each forwarding its arguments unchanged to the base; the last one supports
 * serialization.
 */
using System;
using System.Runtime.Serialization;

internal sealed class ImageLoadException4 : ImageProcessingException
{
	public ImageLoadException4()
	{
	}

	public ImageLoadException4(string message)
		:base(message)
	{
	}

	public ImageLoadException4(string message, Exception innerException)
		: base(message, innerException)
	{
	}

	protected ImageLoadException4(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
