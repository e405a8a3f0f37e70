/*
 * Wraps a BinaryWriter over a caller's stream. Every multi-byte integer passes through
 * ValueEncoder.SwapBytes before it is written, while single bytes and byte ranges are written
 * unchanged.
 */
using System;

internal sealed class BinaryStreamWriter
{
	private readonly System.IO.BinaryWriter writer;

	public BinaryStreamWriter(System.IO.Stream stream)
	{
		writer = new System.IO.BinaryWriter(stream);
	}

	public System.IO.Stream GetStream()
	{
		return writer.BaseStream;
	}

	public void WriteInt(int value)
	{
		writer.Write(ValueEncoder.SwapBytes(value));
	}

	[CLSCompliant(false)]
	public void WriteUInt(uint value)
	{
		writer.Write((int)ValueEncoder.SwapBytes(value));
	}

	[CLSCompliant(false)]
	public void WriteUShort(ushort value)
	{
		writer.Write((ushort)ValueEncoder.SwapBytes(value));
	}

	public void WriteShort(int value)
	{
		// The int argument is cut to 16 bits before swapping, so 70000 is written as 4464.
		writer.Write(ValueEncoder.SwapBytes((short)value));
	}

	public void WriteByte(byte value)
	{
		writer.Write(value);
	}

	public void WriteBytes(byte[] buffer, int offset, int count)
	{
		writer.Write(buffer, offset, count);
	}

	public void Flush()
	{
		writer.Flush();
	}
}
