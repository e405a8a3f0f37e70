using System;
using System.IO;

/// <summary>
/// Stream that compresses or decompresses data with DEFLATE.
/// </summary>
internal sealed class TransformStream : Stream, IDisposable
{
	internal TransformEngine engine;
	private bool disposed;

	/// <summary>
	/// Initializes a new instance by using the specified stream and mode.
	/// </summary>
	/// <param name="stream">The stream to compress or decompress.</param>
	/// <param name="mode">The codec mode.</param>
	public TransformStream(System.IO.Stream stream, CodecKind mode) :
		this(stream, mode, CompressionLevel2.Default, false)
	{
	}

	/// <summary>
	/// Initializes a new instance by using the specified stream, mode and compression level.
	/// </summary>
	/// <param name="stream">The stream to compress or decompress.</param>
	/// <param name="mode">The codec mode.</param>
	/// <param name="level">The compression level.</param>
	public TransformStream(System.IO.Stream stream, CodecKind mode, CompressionLevel2 level) :
		this(stream, mode, level, false)
	{
	}

	/// <summary>
	/// Initializes a new instance by using the specified stream and mode, and a value that specifies whether to leave the stream open.
	/// </summary>
	/// <param name="stream">The stream to compress or decompress.</param>
	/// <param name="mode">The codec mode.</param>
	/// <param name="leaveOpen">True to leave the stream open, otherwise false.</param>
	public TransformStream(System.IO.Stream stream, CodecKind mode, bool leaveOpen) :
		this(stream, mode, CompressionLevel2.Default, leaveOpen)
	{
	}

	/// <summary>
	/// Initializes a new instance by using the specified stream, mode and compression level, and a value that specifies whether to leave the stream open.
	/// </summary>
	/// <param name="stream">The stream to compress or decompress.</param>
	/// <param name="mode">The codec mode.</param>
	/// <param name="level">The compression level.</param>
	/// <param name="leaveOpen">True to leave the stream open, otherwise false.</param>
	public TransformStream(System.IO.Stream stream, CodecKind mode, CompressionLevel2 level, bool leaveOpen)
	{
		// Each constructor overload ends here, so every instance uses a deflate engine and
		// leaveOpen defaults to false.
		this.engine = new TransformEngine(stream, mode, level, EngineSettings.Deflate, leaveOpen);
	}

	public TransformOptions GetOptions()
	{
		return this.engine.awf;
	}

	public void SetOptions(TransformOptions value)
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(ResourceStrings.GetString(-1405809240));
		}
		this.engine.awf = value;
	}

	public int GetBlockSize()
	{
		return this.engine.O;
	}

	/// <summary>
	/// The block size can be set only before the engine's m field is assigned, and a value under
	/// 128 is refused.
	/// </summary>
	public void SetBlockSize(int value)
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(ResourceStrings.GetString(-1405809240));
		}
		// Once the engine has created m, changing the size would no longer match it, so the change
		// is refused.
		if (this.engine.m != null)
		{
			throw new LoadException(ResourceStrings.GetString(-1405809212));
		}
		if (value < 128)
		{
			throw new LoadException(string.Format(ResourceStrings.GetString(-1405809171), (object) value));
		}
		this.engine.O = value;
	}

	public ProgressCallback GetCallback()
	{
		return this.engine.e;
	}

	public void SetCallback(ProgressCallback value)
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(ResourceStrings.GetString(-1405809240));
		}
		this.engine.e = value;
	}

	public long GetTotalIn()
	{
		return this.engine.awd.mzr();
	}

	public long GetTotalOut()
	{
		return this.engine.awd.mzu();
	}

	/// <summary>
	/// Close and Dispose both go through DisposeCore, so calling either one more than once closes
	/// the engine only once.
	/// </summary>
	public override void Close()
	{
		this.DisposeCore(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// The engine is closed only when disposing, and disposed is set either way so that later calls
	/// throw.
	/// </summary>
	protected void DisposeCore(bool disposing)
	{
		if (!this.disposed)
		{
			if (disposing && this.engine != null)
			{
				this.engine.Close();
			}
			// Set after the engine closes; if Close throws, the stream is still not marked
			// disposed.
			this.disposed = true;
		}
	}

	/// <summary>
	/// Returns <strong>true</strong> if the wrapped stream supports read operations; otherwise <strong>false</strong>.
	/// </summary>
	public override bool CanRead
	{
		get
		{
			if (this.disposed)
			{
				throw new ObjectDisposedException(ResourceStrings.GetString(-1405809240));
			}
			return this.engine.g.CanRead;
		}
	}

	/// <summary>
	/// Always returns <strong>false</strong>.
	/// </summary>
	public override bool CanSeek
	{
		get { return false; }
	}

	/// <summary>
	/// Returns true if the wrapped stream supports write operations; otherwise <strong>false</strong>.
	/// </summary>
	public override bool CanWrite
	{
		get
		{
			if (this.disposed)
			{
				throw new ObjectDisposedException(ResourceStrings.GetString(-1405809240));
			}
			return this.engine.g.CanWrite;
		}
	}
	/// <summary>
	/// Flush the stream.
	/// </summary>
	public override void Flush()
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(ResourceStrings.GetString(-1405809240));
		}
		engine.Flush();
	}

	/// <summary>
	/// Unlike the other members, this does not check for disposal, and a writer reports zero.
	/// </summary>
	public override long Length
	{
		get
		{
			if (this.engine.awe == TransformEngine.EngineMode.Reader)
			{
				return this.engine.awd.v();
			}
			else
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// In this stream, attempts to set the stream position always throw.
	/// </summary>
	public override long Position
	{
		// The position is the engine's output count when writing and its input count when reading,
		// not an offset that can be sought.
		get
		{
			if (this.engine.awe == TransformEngine.EngineMode.Writer)
			{
				return this.engine.awd.mzu();
			}
			if (this.engine.awe == TransformEngine.EngineMode.Reader)
			{
				return this.engine.awd.mzr();
			}
			return 0;
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Read data from the stream.
	/// </summary>
	/// <param name="buffer">The buffer to hold the data read from the stream.</param>
	/// <param name="offset">The offset within the buffer to read the data.</param>
	/// <param name="count">The number of bytes to read.</param>
	/// <returns>the number of bytes read</returns>
	public override int Read(byte[] buffer, int offset, int count)
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(ResourceStrings.GetString(-1405809240));
		}
		return engine.Read(buffer, offset, count);
	}

	/// <summary>
	/// Seeking is not supported.
	/// </summary>
	/// <param name="offset">This parameter is never used.</param>
	/// <param name="origin">This parameter is never used.</param>
	/// <returns>This method always throws.</returns>
	public override long Seek(long offset, System.IO.SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Setting the length is not supported.
	/// </summary>
	/// <param name="value">This parameter is never used.</param>
	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Write data to the stream.
	/// </summary>
	/// <param name="buffer">The buffer holding data to write to the stream.</param>
	/// <param name="offset">the offset within that data array to find the first byte to write.</param>
	/// <param name="count">the number of bytes to write.</param>
	public override void Write(byte[] buffer, int offset, int count)
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(ResourceStrings.GetString(-1405809240));
		}
		engine.Write(buffer, offset, count);
	}

	/// <summary>
	/// Compress a string into a byte array.
	/// </summary>
	/// <param name="s">A string to compress.</param>
	/// <returns>The string in compressed form</returns>
	public static byte[] CompressText(String s)
	{
		// The codec delegate is created on first use and then cached; if two threads race, each
		// may build one, which gives the same result.
		return TransformEngine.d(s, CodecCache.BytesCodec ?? (CodecCache.BytesCodec = new TransformEngine.BytesTransformFunc(WrapStreamAtLevel)));
	}

	/// <summary>
	/// Compress a byte array into a new byte array.
	/// </summary>
	/// <param name="b">A buffer to compress.</param>
	/// <returns>The data in compressed form</returns>
	public static byte[] CompressBytes(byte[] b)
	{
		return TransformEngine.d(b, CodecCache.BytesCodec ?? (CodecCache.BytesCodec = new TransformEngine.BytesTransformFunc(WrapStreamAtLevel)));
	}

	/// <summary>
	/// Uncompress a byte array into a single string.
	/// </summary>
	/// <param name="compressed">A buffer containing compressed data.</param>
	/// <returns>The uncompressed string</returns>
	public static String DecompressToText(byte[] compressed)
	{
		// Both decompress helpers share the cached text codec, which wraps a stream at the default
		// level.
		return TransformEngine.d(compressed, CodecCache.TextCodec ?? (CodecCache.TextCodec = new TransformEngine.TextTransformFunc(WrapStream)));
	}

	/// <summary>
	/// Uncompress a byte array into a byte array.
	/// </summary>
	/// <param name="compressed">A buffer containing compressed data.</param>
	/// <returns>The data in uncompressed form</returns>
	public static byte[] DecompressBytes(byte[] compressed)
	{
		return TransformEngine.huw(compressed, CodecCache.TextCodec ?? (CodecCache.TextCodec = new TransformEngine.TextTransformFunc(WrapStream)));
	}
	#region Utilities

	internal static System.IO.Stream WrapStreamAtLevel(System.IO.Stream stream, CodecKind mode, CompressionLevel2 level)
	{
		return new TransformStream(stream, mode, level);
	}

	internal static Stream WrapStream(Stream stream, CodecKind mode)
	{
		return new TransformStream(stream, mode);
	}
	#endregion

	#region IDisposable Members

	/// <summary>
	/// Disposes the object.
	/// </summary>
	public new void Dispose()
	{
		this.DisposeCore(true);
		GC.SuppressFinalize(this);
	}
	#endregion

	/// <summary>
	/// Holds delegates built on demand so repeated static calls do not create new ones each time.
	/// </summary>
	private static class CodecCache
	{
		public static TransformEngine.BytesTransformFunc BytesCodec;
		public static TransformEngine.TextTransformFunc TextCodec;
	}
}
