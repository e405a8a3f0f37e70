/*
 * Exception type with the four usual constructors, each passing its arguments to
 * ProcessingException3, including the serialization one.
 */
using System;
using System.Runtime.Serialization;

internal sealed class ParseException2 : ProcessingException3
{
	public ParseException2()
	{
	}

	public ParseException2(string message)
		: base(message)
	{
	}

	public ParseException2(string message, Exception innerException)
		: base(message, innerException)
	{
	}

	public ParseException2(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
