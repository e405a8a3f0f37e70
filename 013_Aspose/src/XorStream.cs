/*
 * Stream wrapper that XORs each byte passing through Read or Write with a mask built from the key
 * and that byte's stream position, while length, seeking and flushing go straight to the inner
 * stream. Because the same mask applies in both directions, bytes written at a position read back
 * unchanged from that position.
 */
using System;
using System.IO;

internal sealed class XorStream : Stream
{
	private readonly int key;

	private Stream innerStream;

	public XorStream(Stream stream, int key)
	{
		SetInnerStream(stream);
		this.key = key;
	}

	public Stream GetInnerStream()
	{
		return innerStream;
	}

	private void SetInnerStream(Stream stream)
	{
		innerStream = stream;
	}

	public override bool CanRead => GetInnerStream().CanRead;

	public override bool CanSeek => GetInnerStream().CanSeek;

	public override bool CanWrite => GetInnerStream().CanWrite;

	public override void Flush()
	{
		GetInnerStream().Flush();
	}

	public override long Length => GetInnerStream().Length;

	public override long Position
	{
		get
		{
			return GetInnerStream().Position;
		}
		set
		{
			GetInnerStream().Position = value;
		}
	}

	private byte Transform(byte value, long position)
	{
		// The mask is the low byte of key OR position: key 0x10 at position 3 gives 0x13.
		byte mask = (byte)(((uint)key | position) & 0xFF);
		return (byte)(value ^ mask);
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		// Works on a copy, so the caller's buffer is left unmasked.
		byte[] array = new byte[count];
		Buffer.BlockCopy(buffer, offset, array, 0, count);
		long position = Position;
		for (int i = 0; i < count; i++)
		{
			array[i] = Transform(array[i], position + i);
		}
		GetInnerStream().Write(array, 0, count);
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		long position = Position;
		byte[] array = new byte[count];
		int num = GetInnerStream().Read(array, 0, count);
		// Only the bytes actually read are unmasked, so short reads are handled.
		for (int i = 0; i < num; i++)
		{
			buffer[i + offset] = Transform(array[i], position + i);
		}
		return num;
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		return GetInnerStream().Seek(offset, origin);
	}

	public override void SetLength(long value)
	{
		GetInnerStream().SetLength(value);
	}
}
