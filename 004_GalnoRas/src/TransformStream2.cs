/*
 * Wraps a base stream and applies an ITransform in the single direction chosen at construction. In
 * DECODE mode, reads pull bytes from the base stream and pass them through Unwrap. In ENCODE mode,
 * writes pass bytes through Wrap and send the whole wrapped result to the base stream. The other
 * direction, along with length, position, seeking and SetLength, throws NotImplementedException.
 * Flush does nothing and does not flush the base stream.
 */
using System;
using System.IO;

[LabelAttribute2("Using java zip instead.")]
internal sealed class TransformStream2 : Stream
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ITransform transform;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly Stream baseStream;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly TransformMode2 mode;

	public TransformStream2(Stream origStream, ITransform transform, TransformMode2 mode)
	{
		this.transform = transform;
		baseStream = origStream;
		this.mode = mode;
	}

	public override int Read(byte[] buf, int off, int len)
	{
		if (mode == TransformMode2.ENCODE)
		{
			throw new System.NotImplementedException();
		}
		// Reads up to len bytes into a temporary buffer and unwraps only the count actually read.
		// It copies that many bytes to buf at off, so Unwrap must return at least that many. For
		// example, with len 8 and a base read of 5, five bytes land at buf[off] to buf[off+4] and
		// 5 is returned. A base read of 0 returns 0.
		byte[] tempBuf = new byte[len];
		int result = baseStream.Read(tempBuf, 0, len);
		byte[] unwraped = transform.Unwrap(tempBuf, result);
		for (int i = 0; i < result; i++)
		{
			buf[off + i] = unwraped[i];
		}
		return result;
	}

	public override void Write(byte[] buf, int off, int len)
	{
		if (mode == TransformMode2.DECODE)
		{
			throw new System.NotImplementedException();
		}
		// A zero-length write touches neither the transform nor the base stream.
		if (len == 0)
		{
			return;
		}
		byte[] tempBuf;
		// A non-zero offset copies the slice into a fresh array so that Wrap always sees the data
		// from index 0. With offset 0, buf is passed as is, so Wrap must use only its first len
		// bytes.
		if (off != 0)
		{
			tempBuf = new byte[len];
			for (int i = 0; i < len; i++)
			{
				tempBuf[i] = buf[off + i];
			}
		}
		else
		{
			tempBuf = buf;
		}
		byte[] wrapped = transform.Wrap(tempBuf, len);
		// The wrapped array may differ in length from len, and all of it is written.
		baseStream.Write(wrapped, 0, wrapped.Length);
	}

	public override bool CanRead
	{
		get
		{
			return mode == TransformMode2.DECODE;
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
			return mode == TransformMode2.ENCODE;
		}
	}

	public override void Flush()
	{
	}

	public override long Length
	{
		get
		{
			throw new System.NotImplementedException();
		}
	}

	public override long Position
	{
		get
		{
			throw new System.NotImplementedException();
		}
		set
		{
			throw new System.NotImplementedException();
		}
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new System.NotImplementedException();
	}

	public override void SetLength(long value)
	{
		throw new System.NotImplementedException();
	}
}
