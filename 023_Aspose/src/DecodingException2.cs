/*
 * Adds no members of its own; it offers empty, message and serialization constructors, each
 * passing its arguments to the base exception.
 */
using System.Runtime.Serialization;

internal sealed class DecodingException2 : AppException2
{
	public DecodingException2()
	{
	}
	public DecodingException2(string message) : base(message)
	{
	}
	protected DecodingException2(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
}
