/*
 * A DecodingException subtype that adds nothing of its own; its constructors pass message, inner
 * exception or serialization data to the base.
 */
using System;
using System.Runtime.Serialization;

internal sealed class FontDataException : DecodingException
{
	public FontDataException()
	{
	}

	public FontDataException(string text) : base(text)
	{
	}

	public FontDataException(string text, Exception innerException) : base(text, innerException)
	{
	}

	public FontDataException(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}
}
