/*
 * Exception type derived from ExceptionBase2 whose four constructors pass the message, the inner
 * exception or the serialization data straight to the matching base constructors.
 */
using System;
using System.Runtime.Serialization;

internal sealed class CodecException4 : ExceptionBase2
{
	public CodecException4()
	{
	}

	public CodecException4(string message)
		: base(message)
	{
	}

	public CodecException4(string message, Exception inner)
		: base(message, inner)
	{
	}

	public CodecException4(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
