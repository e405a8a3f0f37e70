/*
 * Adapts a Deflate CompressingStream to the Stream API. Reads, writes and flushes are forwarded to
 * the inner stream, and its flush mode, buffer size, flags and cancellation token are exposed as
 * get/set pairs. Seek and SetLength always throw NotSupportedException, and setting Position does
 * too. Close and Dispose share ReleaseResources, which closes the inner stream once and marks the
 * wrapper disposed. Static helpers compress or decompress whole strings and byte arrays by passing
 * the factory methods below to CompressingStream.
 */
using System;
using System.IO;
using System.Threading;

internal partial class WrappedStream : Stream, IDisposable
{
	internal CompressingStream innerStream;

	private CancellationToken cancellationToken;

	private bool disposed;

	public WrappedStream(Stream stream, CompressionMode4 mode, CompressionLevel level, bool leaveOpen)
	{
		innerStream = new CompressingStream(stream, mode, level, CompressionFormat.Deflate, leaveOpen);
	}

	public virtual FlushMode GetInnerStreamBuffer()
	{
		return innerStream.dbcm;
	}

	public virtual void SetInnerStreamBuffer(FlushMode mode)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(ResourceStrings2.GetString(-922975727));
		}
		innerStream.dbcm = mode;
	}

	public int GetBufferSize()
	{
		return innerStream.dbcs;
	}

	public void SetBufferSize(int size)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(ResourceStrings2.GetString(-922975727));
		}
		// Once the inner stream's dbcr field is set, the size can no longer change. The size must
		// be at least 128, so 64 throws and 128 is accepted.
		if (innerStream.dbcr != null)
		{
			throw new pet(ResourceStrings2.GetString(-923383268));
		}
		if (size < 128)
		{
			throw new pet(string.Format(ResourceStrings2.GetString(-923382845), size));
		}
		innerStream.dbcs = size;
	}

	public StreamFlags GetInnerFlags()
	{
		return innerStream.dbcv;
	}

	public void SetInnerFlags(StreamFlags value)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(ResourceStrings2.GetString(-922975727));
		}
		innerStream.dbcv = value;
	}

	public virtual long GetInnerEndPosition()
	{
		return innerStream.dbck.aksl();
	}

	public virtual long GetInnerPosition()
	{
		return innerStream.dbck.akst();
	}

	public CancellationToken GetCancellationToken()
	{
		return cancellationToken;
	}

	public void SetCancellationToken(CancellationToken value)
	{
		// The inner stream receives the token before it is stored here, so if that call throws,
		// the stored token stays unchanged.
		innerStream.on83eDWPGzICZjYauDg(value);
		cancellationToken = value;
	}

	public override void Close()
	{
		ReleaseResources(disposing: true);
		GC.SuppressFinalize(this);
	}

	protected virtual void ReleaseResources(bool disposing)
	{
		if (!disposed)
		{
			// When disposing is false, only the flag is set and the inner stream stays open; any
			// later call does nothing.
			if (disposing && innerStream != null)
			{
				innerStream.Close();
			}
			disposed = true;
		}
	}

	public override bool CanRead
	{
		get
		{
			if (disposed)
			{
				throw new ObjectDisposedException(ResourceStrings2.GetString(-922975727));
			}
			return innerStream.dbcu.CanRead;
		}
	}

	public override bool CanSeek => false;

	public override bool CanWrite
	{
		get
		{
			if (disposed)
			{
				throw new ObjectDisposedException(ResourceStrings2.GetString(-922975727));
			}
			return innerStream.dbcu.CanWrite;
		}
	}

	public override void Flush()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(ResourceStrings2.GetString(-922975727));
		}
		innerStream.Flush();
	}

	public override long Length
	{
		get
		{
			// Length comes from the inner counter only in reader mode; writer mode reports 0.
			if (innerStream.dbcl == CompressingStream.CompressionMode2.Reader)
			{
				return innerStream.dbck.aksj();
			}
			return 0L;
		}
	}

	public override long Position
	{
		get
		{
			// Writer mode reads akst and reader mode reads aksl, the same counters that
			// GetInnerPosition and GetInnerEndPosition expose; any other mode gives 0.
			if (innerStream.dbcl == CompressingStream.CompressionMode2.Writer)
			{
				return innerStream.dbck.akst();
			}
			if (innerStream.dbcl == CompressingStream.CompressionMode2.Reader)
			{
				return innerStream.dbck.aksl();
			}
			return 0L;
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	public override int Read(byte[] buf, int offset, int count)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(ResourceStrings2.GetString(-922975727));
		}
		return innerStream.Read(buf, offset, count);
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	public override void Write(byte[] buf, int offset, int count)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(ResourceStrings2.GetString(-922975727));
		}
		innerStream.Write(buf, offset, count);
	}

	public static byte[] EncodeStringToBytes(string value)
	{
		// The compression helpers pass the three-argument factory, which carries a level; the
		// decompression helpers pass the two-argument one.
		return CompressingStream.dbdl(value, CreateWrappedStream);
	}

	public static byte[] EncodeBytes(byte[] bytes)
	{
		return CompressingStream.dbdn(bytes, CreateWrappedStream);
	}

	public static string DecodeBytesToString(byte[] bytes)
	{
		return CompressingStream.dbdm(bytes, CreateWrappedStreamBasic);
	}

	public static byte[] DecodeBytes(byte[] compressedData)
	{
		return CompressingStream.dbdo(compressedData, CreateWrappedStreamBasic);
	}

	internal static Stream CreateWrappedStream(Stream baseStream, CompressionMode4 mode, CompressionLevel level)
	{
		return new WrappedStream(baseStream, mode, level);
	}

	internal static Stream CreateWrappedStreamBasic(Stream baseStream, CompressionMode4 mode)
	{
		return new WrappedStream(baseStream, mode);
	}

	public void Dispose()
	{
		ReleaseResources(disposing: true);
		GC.SuppressFinalize(this);
	}
}
