/*
 * EndOfStreamException subtype that carries a fixed message from the string table. It also keeps
 * the serialization constructor that the [Serializable] attribute needs.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class UnexpectedEndOfStreamException : EndOfStreamException
{
	public UnexpectedEndOfStreamException()
		: base(StringTable.Get(1246210797))
	{
	}

	protected UnexpectedEndOfStreamException(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
