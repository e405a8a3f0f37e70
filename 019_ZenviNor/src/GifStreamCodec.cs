/*
 * Reads and writes one fixed-length sub-block: a length byte of 3, an id byte of 1, a 16-bit value
 * and a zero terminator. ReadBytes returns the four bytes without the terminator and WriteBytes
 * appends it again, so their output round-trips.
 */
using System;
using ZenviNor;

internal sealed class GifStreamCodec : IByteStreamer
{
	public byte[] ReadBytes(StreamContainer stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923663990));
		}
		long k = stream.Position;
		int c = stream.ReadByte();
		// The buffer is sized before the length check. Only a length of 3 gets past that check,
		// giving 4 bytes: the length byte plus its three data bytes.
		byte[] bytes = new byte[c + 1];

		if (c != 3)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923663969));
		}

		if (stream.ReadByte() != 0x01)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923664039));
		}
		var buffer = new byte[2];
		stream.Read(buffer, 0, buffer.Length);
		System.BitConverter.ToUInt16(buffer, 0);
		// reset position in stream for the next read operation in conversion
		stream.Seek(k, SeekOrigin.Begin);
		stream.Read(bytes, 0, bytes.Length);
		if (stream.ReadByte() != 0)
		{
			throw new ZenviNor.CadExceptions.ImageFormats.GifImageException(ResourceStrings2.GetString(-923663633));
		}
		return bytes;
	}
	public void WriteBytes(byte[] data, System.IO.Stream stream)
	{
		if (data == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923663723));
		}
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923663718));
		}
		stream.Write(data, 0, data.Length);
		stream.WriteByte(0);
	}
}
