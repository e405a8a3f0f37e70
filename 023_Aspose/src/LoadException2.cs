/*
 * A CodecException subtype whose four constructors pass their arguments straight to the base,
 * including the serialization constructor.
 */
using System;

internal sealed class LoadException2 : CodecException
{
	public LoadException2()
	{
	}

	public LoadException2(string message) : base(message)
	{
	}

	public LoadException2(string message, Exception innerException) : base(message, innerException)
	{
	}

	public LoadException2(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
}
