/*
 * Adapts a CompressionStream built with CodecKind.Deflate to the System.IO.Stream API. Reads,
 * writes and flushes go to InnerStream, while seeks and length changes are refused. Setters and
 * I/O members check isDisposed first and throw ObjectDisposedException once Close or Dispose has
 * run; the plain getters read InnerStream without that check. The static helpers pass a byte array
 * or string to CompressionStream methods, together with a cached delegate that builds a
 * CodecStream for each call.
 */
using System;
using System.IO;

internal sealed partial class CodecStream : System.IO.Stream, System.IDisposable
{
	/// <summary>
	/// Every member forwards to this object. It is set once in the constructor and closed by
	/// DisposeCore.
	/// </summary>
	internal CompressionStream InnerStream;

	/// <summary>
	/// Set by DisposeCore and never cleared, so a closed instance stays closed.
	/// </summary>
	private bool isDisposed;

	public CodecStream(System.IO.Stream stream, CompressionMode2 mode, CodecContext2 context, bool leaveOpen)
	{
		// The codec kind is fixed to Deflate here; mode, context and leaveOpen are passed through
		// unchanged.
		InnerStream = new CompressionStream(stream, mode, context, CodecKind.Deflate, leaveOpen);
	}

	public FlushMode GetMetadata()
	{
		FlushMode flushMode = InnerStream.cpzm;
		return flushMode;
	}

	public void SetMetadata(FlushMode flushMode)
	{
		if (isDisposed)
		{
			System.String message = StringDecoder.DecodeString(313137213);
			throw new System.ObjectDisposedException(message);
		}
		InnerStream.cpzm = flushMode;
	}

	public int GetBufferSize()
	{
		int bufferSize = InnerStream.cpzs;
		return bufferSize;
	}

	/// <summary>
	/// Allowed only while InnerStream.cpzr is null and only for sizes of at least 128: 64 throws
	/// CodecException2, and 128 is stored. Once cpzr is assigned the size is frozen, so it must be
	/// set before that.
	/// </summary>
	public void SetBufferSize(int size)
	{
		if (isDisposed)
		{
			System.String message = StringDecoder.DecodeString(313137213);
			throw new System.ObjectDisposedException(message);
		}
		if (InnerStream.cpzr != null)
		{
			System.String message = StringDecoder.DecodeString(313138121);
			throw new CodecException2(message);
		}
		if (size < 128)
		{
			System.String format = StringDecoder.DecodeString(313138174);
			throw new CodecException2(string.Format(format, size));
		}
		InnerStream.cpzs = size;
	}

	public TransformOptions GetOptions()
	{
		TransformOptions options = InnerStream.cpzv;
		return options;
	}

	public void SetOptions(TransformOptions options)
	{
		if (isDisposed)
		{
			System.String message = StringDecoder.DecodeString(313137213);
			throw new System.ObjectDisposedException(message);
		}
		InnerStream.cpzv = options;
	}

	/// <summary>
	/// GetBaseLength and GetBasePosition call cpzk.btay() and cpzk.btbg(), the same calls Position
	/// makes in Reader and Writer mode.
	/// </summary>
	public long GetBaseLength()
	{
		long length = InnerStream.cpzk.btay();
		return length;
	}

	public long GetBasePosition()
	{
		long position = InnerStream.cpzk.btbg();
		return position;
	}

	/// <summary>
	/// Close and Dispose share DisposeCore. The isDisposed guard makes repeat calls do nothing, so
	/// InnerStream.Close runs at most once.
	/// </summary>
	public override void Close()
	{
		DisposeCore(true);
		System.GC.SuppressFinalize(this);
	}

	protected void DisposeCore(bool disposing)
	{
		if (!isDisposed)
		{
			// Only the disposing path closes InnerStream; a false argument just marks the wrapper
			// disposed.
			if (disposing)
			{
				if (InnerStream != null)
				{
					InnerStream.Close();
				}
			}
			isDisposed = true;
		}
	}

	public override bool CanRead
	{
		get
		{
			if (isDisposed)
			{
				System.String message = StringDecoder.DecodeString(313137213);
				throw new System.ObjectDisposedException(message);
			}
			bool canRead = InnerStream.cpzu.CanRead;
			return canRead;
		}
	}

	/// <summary>
	/// Seeking is never supported, matching Seek, SetLength and the Position setter, which all
	/// throw NotSupportedException.
	/// </summary>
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
			if (isDisposed)
			{
				System.String message = StringDecoder.DecodeString(313137213);
				throw new System.ObjectDisposedException(message);
			}
			bool canWrite = InnerStream.cpzu.CanWrite;
			return canWrite;
		}
	}

	public override void Flush()
	{
		if (isDisposed)
		{
			System.String message = StringDecoder.DecodeString(313137213);
			throw new System.ObjectDisposedException(message);
		}
		InnerStream.Flush();
	}

	/// <summary>
	/// Reports cpzk.btaw() in Reader mode and 0 in any other mode, with no disposal check.
	/// </summary>
	public override long Length
	{
		get
		{
			if (InnerStream.cpzl != CompressionStream.CompressionMode2.Reader)
			{
				return 0L;
			}
			long length = InnerStream.cpzk.btaw();
			return length;
		}
	}

	/// <summary>
	/// Writer mode yields cpzk.btbg() and Reader mode yields cpzk.btay(); any other mode yields 0.
	/// </summary>
	public override long Position
	{
		get
		{
			if (InnerStream.cpzl == CompressionStream.CompressionMode2.Writer)
			{
				long position = InnerStream.cpzk.btbg();
				return position;
			}
			if (InnerStream.cpzl != CompressionStream.CompressionMode2.Reader)
			{
				return 0L;
			}
			return InnerStream.cpzk.btay();
		}

		set
		{
			throw new System.NotSupportedException();
		}
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		if (isDisposed)
		{
			System.String message = StringDecoder.DecodeString(313137213);
			throw new System.ObjectDisposedException(message);
		}
		CompressionStream stream = InnerStream;
		int read = stream.Read(buffer, offset, count);
		return read;
	}

	public override long Seek(long offset, System.IO.SeekOrigin origin)
	{
		throw new System.NotSupportedException();
	}

	public override void SetLength(long value)
	{
		throw new System.NotSupportedException();
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		if (isDisposed)
		{
			System.String message = StringDecoder.DecodeString(313137213);
			throw new System.ObjectDisposedException(message);
		}
		CompressionStream stream = InnerStream;
		stream.Write(buffer, offset, count);
	}

	public static byte[] CompressText(string text)
	{
		// The delegate is created on first use and stored in FactoryCache. Concurrent first calls
		// may each create one, and either works since both wrap CreateStreamWithOptions.
		CompressionStream.StreamFactory factory = FactoryCache.CachedStreamFactory;
		if (factory == null)
		{
			factory = CreateStreamWithOptions;
			FactoryCache.CachedStreamFactory = factory;
		}
		byte[] result = CompressionStream.cqak(text, factory);
		return result;
	}

	public static byte[] CompressBytes(byte[] data)
	{
		CompressionStream.StreamFactory factory = FactoryCache.CachedStreamFactory;
		if (factory == null)
		{
			factory = CreateStreamWithOptions;
			FactoryCache.CachedStreamFactory = factory;
		}
		byte[] result = CompressionStream.cqam(data, factory);
		return result;
	}

	/// <summary>
	/// Decompression uses the two-argument SimpleStreamFactory, so the streams it builds get no
	/// CodecContext2.
	/// </summary>
	public static string DecompressToText(byte[] data)
	{
		CompressionStream.SimpleStreamFactory factory = FactoryCache.CachedBufferFactory;
		if (factory == null)
		{
			factory = CreateStreamWithLevel;
			FactoryCache.CachedBufferFactory = factory;
		}
		string result = CompressionStream.cqal(data, factory);
		return result;
	}

	public static byte[] DecompressBytes(byte[] data)
	{
		CompressionStream.SimpleStreamFactory factory = FactoryCache.CachedBufferFactory;
		if (factory == null)
		{
			factory = CreateStreamWithLevel;
			FactoryCache.CachedBufferFactory = factory;
		}
		byte[] result = CompressionStream.cqan(data, factory);
		return result;
	}

	/// <summary>
	/// Matches CompressionStream.StreamFactory by returning the new CodecStream typed as a plain
	/// Stream.
	/// </summary>
	internal static System.IO.Stream CreateStreamWithOptions(System.IO.Stream stream, CompressionMode2 mode, CodecContext2 context)
	{
		CodecStream result = new CodecStream(stream, mode, context);
		return result;
	}

	internal static System.IO.Stream CreateStreamWithLevel(System.IO.Stream stream, CompressionMode2 mode)
	{
		CodecStream result = new CodecStream(stream, mode);
		return result;
	}

	/// <summary>
	/// Same effect as Close.
	/// </summary>
	public void Dispose()
	{
		DisposeCore(true);
		System.GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Holds both delegates lazily, so each static helper allocates a delegate only on its first
	/// call.
	/// </summary>
	private static class FactoryCache
	{
		public static CompressionStream.StreamFactory CachedStreamFactory;

		public static CompressionStream.SimpleStreamFactory CachedBufferFactory;
	}
}
