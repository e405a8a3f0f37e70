/*
 * Wraps another stream and XORs every byte read or written with a mask built from an integer key
 * and the byte's absolute position, passing every other member through to the inner stream.
 * Because XOR undoes itself, reading back at the positions where bytes were written restores them.
 * Read and Write query the inner stream's Position, so the inner stream must support it.
 */
#pragma warning disable
using System;
using System.Diagnostics;
using System.IO;

internal sealed class XorStream : Stream
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int key;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Stream inner;

	public XorStream(Stream stream, int key)
	{
		SetInner(stream);
		this.key = key;
	}

	public Stream GetInner()
	{
		return inner;
	}

	private void SetInner(Stream stream)
	{
		inner = stream;
	}

	public override bool CanRead => GetInner().CanRead;

	public override bool CanSeek => GetInner().CanSeek;

	public override bool CanWrite => GetInner().CanWrite;

	public override void Flush()
	{
		GetInner().Flush();
	}

	public override long Length => GetInner().Length;

	public override long Position
	{
		get
		{
			return GetInner().Position;
		}
		set
		{
			GetInner().Position = value;
		}
	}

	private byte Transform(byte value, long position)
	{
		// Only the low 8 bits of key OR position survive the cast. Example: key 0x10 at position 3
		// gives mask 0x13, which turns 0x41 into 0x52.
		byte mask = (byte)((uint)key | position);
		return (byte)(value ^ mask);
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		// Masks a copy, so the caller's buffer stays unchanged.
		byte[] array = new byte[count];
		Buffer.BlockCopy(buffer, offset, array, 0, count);
		long position = Position;
		for (int i = 0; i < count; i++)
		{
			array[i] = Transform(array[i], position + i);
		}
		GetInner().Write(array, 0, count);
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		// Position is taken before reading so that each byte's mask matches the position it came
		// from. Only the bytes actually read are copied into buffer.
		long position = Position;
		byte[] array = new byte[count];
		int read = GetInner().Read(array, 0, count);
		for (int i = 0; i < read; i++)
		{
			buffer[i + offset] = Transform(array[i], position + i);
		}
		return read;
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		return GetInner().Seek(offset, origin);
	}

	public override void SetLength(long value)
	{
		GetInner().SetLength(value);
	}
}
