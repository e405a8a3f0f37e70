/*
 * A ConverterException subtype that adds nothing of its own; its constructors pass message, inner
 * exception or serialization data to the base.
 */
using System;
using System.Runtime.Serialization;

internal sealed class ImageCodecException : ConverterException
{
	public ImageCodecException()
	{
	}

	public ImageCodecException(string text) : base(text)
	{
	}

	public ImageCodecException(string text, Exception innerException) : base(text, innerException)
	{
	}

	public ImageCodecException(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}
}
