/*
 * A forward-only stream that converts data through a StreamCipher in one direction. In Read mode,
 * Read returns converter.Encrypt of bytes from the inner stream. In Write mode, Write sends
 * converter.Decrypt of the caller's bytes to the inner stream. The mode sets CanRead and CanWrite,
 * and the call opposite to the mode throws NotImplementedException, as do seeking, Length and
 * Position.
 */
using System;
using System.IO;

internal sealed class TransformingStream2 : Stream
{
	private StreamCipher converter;

	private Stream stream;

	private TransformMode convertMethod;

	public TransformingStream2(Stream stream, StreamCipher converter, TransformMode convertMethod)
	{
		this.converter = converter;
		this.stream = stream;
		this.convertMethod = convertMethod;
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		if (this.convertMethod == TransformMode.Write)
		{
			throw new NotImplementedException();
		}
		// Only bytesRead transformed bytes are copied out, so a short read or 0 at end of stream
		// passes straight through to the caller.
		byte[] data = new byte[count];
		int bytesRead = this.stream.Read(data, 0, count);
		byte[] transformed = this.converter.Encrypt(data, bytesRead);
		for (int i = 0; i < bytesRead; i++)
		{
			buffer[offset + i] = transformed[i];
		}
		return bytesRead;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		if (this.convertMethod == TransformMode.Read)
		{
			throw new NotImplementedException();
		}
		if (count == 0)
		{
			return;
		}
		byte[] data;
		// A nonzero offset copies the slice into a fresh array so the converter sees data at index
		// 0. With offset 0, the caller's buffer goes directly, along with count.
		if (offset != 0)
		{
			data = new byte[count];
			for (int i = 0; i < count; i++)
			{
				data[i] = buffer[offset + i];
			}
		}
		else
		{
			data = buffer;
		}
		byte[] transformed = this.converter.Decrypt(data, count);
		// The converter's output length, not count, decides how many bytes reach the inner stream.
		this.stream.Write(transformed, 0, transformed.Length);
	}

	public override bool CanRead
	{
		get
		{
			return this.convertMethod == TransformMode.Read;
		}
	}

	public override bool CanSeek
	{
		get
		{
			return false;
		}
	}

	public override bool CanWrite
	{
		get
		{
			return this.convertMethod == TransformMode.Write;
		}
	}

	/// <summary>
	/// Flush does nothing and leaves the inner stream unflushed.
	/// </summary>
	public override void Flush()
	{
	}

	public override long Length
	{
		get
		{
			throw new NotImplementedException();
		}
	}

	public override long Position
	{
		get
		{
			throw new NotImplementedException();
		}
		set
		{
			throw new NotImplementedException();
		}
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotImplementedException();
	}

	public override void SetLength(long value)
	{
		throw new NotImplementedException();
	}
}
