/*
 * An exception type with the standard constructors, including the protected SerializationInfo one
 * used for deserialization.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal class XFu : Exception
{
	public XFu()
	{
	}

	public XFu(string message)
		: base(message)
	{
	}

	public XFu(string message, Exception innerException)
		: base(message, innerException)
	{
	}

	protected XFu(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
