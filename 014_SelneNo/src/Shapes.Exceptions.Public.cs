/*
 * Exception type with the four usual constructors, each passing its arguments to ExceptionBase,
 * including the serialization one.
 */
using System;
using System.Runtime.Serialization;

internal sealed class ParseException5 : ExceptionBase
{
	public ParseException5()
	{
	}

	public ParseException5(string message)
		: base(message)
	{
	}

	public ParseException5(string message, Exception innerException)
		: base(message, innerException)
	{
	}

	public ParseException5(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
