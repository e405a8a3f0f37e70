/*
 * Holds a flag byte and an optional payload, and calls SetReady only when a setter actually
 * changes a value. WriteTo writes byte 33, then the flags, then either the payload through a
 * default codec or a single zero byte when the payload is null.
 */
using System;
using System.IO;

internal sealed class FlaggedPayload : ReadableLoaderBase
{
	private byte flags;

	private byte[] payload;

	public FlaggedPayload(byte flags, byte[] payload)
	{
		this.flags = flags;
		this.payload = payload;
	}

	public byte GetFlags()
	{
		return flags;
	}

	public void SetFlags(byte value)
	{
		if (flags != value)
		{
			flags = value;
			SetReady(true);
		}
	}

	public byte[] GetPayload()
	{
		return payload;
	}

	public void SetPayload(byte[] value)
	{
		// This compares references, so changing the contents of the same array does not call
		// SetReady.
		if (payload != value)
		{
			payload = value;
			SetReady(true);
		}
	}

	public override void WriteTo(Stream stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923687192));
		}
		stream.WriteByte(33);
		stream.WriteByte(flags);
		if (payload == null)
		{
			stream.WriteByte(0);
		}
		else
		{
			CodecFactory2.CreateCodec(BufferKind.Default).__ne98c7127f8e1a0ee90923f40(payload, stream);
		}
	}
}
