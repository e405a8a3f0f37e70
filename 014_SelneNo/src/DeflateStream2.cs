/*
 * Stream wrapper that passes reads, writes and flushes to a CompressionStream2 core configured for
 * the Zlib format, adding disposed checks in front of them. The four constructors all end in the
 * last one, defaulting the level to Default and leaveOpen to false. CodecMode picks the direction;
 * seeking, Length, setting Position and SetLength throw NotSupportedException. Static helpers
 * compress a string or bytes at BestCompression into a MemoryStream and return its contents, or
 * decompress bytes back into a string or bytes.
 */
using System;
using System.IO;

internal sealed class DeflateStream2 : Stream
{
	public DeflateStream2(Stream input, CodecMode mode) : this(input, mode, CompressionLevelSetting.Default, false)
	{
	}

	public DeflateStream2(Stream input, CodecMode mode, CompressionLevelSetting level) : this(input, mode, level, false)
	{
	}

	public DeflateStream2(Stream input, CodecMode mode, bool leaveOpen) : this(input, mode, CompressionLevelSetting.Default, leaveOpen)
	{
	}

	public DeflateStream2(Stream input, CodecMode mode, CompressionLevelSetting level, bool leaveOpen)
	{
		this.core = new CompressionStream2(input, mode, level, CompressionFormat.Zlib, leaveOpen);
	}

	public FlushStrategy GetProgressHandler()
	{
		return this.core.flushMode;
	}

	public void SetProgressHandler(FlushStrategy value)
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(StringTable.GetString(1523556155));
		}
		this.core.flushMode = value;
	}

	public int GetBufferSize()
	{
		return this.core.bufferSize;
	}

	/// <summary>
	/// Only allowed before the core has an output buffer, and the size must be at least 1024 bytes:
	/// 512 throws a CompressionException, 4096 is accepted.
	/// </summary>
	public void SetBufferSize(int value)
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(StringTable.GetString(1523556155));
		}
		if (this.core.outputBuffer != null)
		{
			throw new CompressionException(StringTable.GetString(1523547311));
		}
		if (value < 1024)
		{
			throw new CompressionException(string.Format(StringTable.GetString(1523551779), value, 1024));
		}
		this.core.bufferSize = value;
	}

	/// <summary>
	/// Returns the core codec's running input byte total, not a stream offset.
	/// </summary>
	public long GetStartPosition()
	{
		return this.core.codecState.totalBytesIn;
	}

	public long GetEndPosition()
	{
		return this.core.codecState.totalBytesOut;
	}

	/// <summary>
	/// Closes the core once and only for explicit disposal; base.Dispose still runs in the finally
	/// if Close throws.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		try
		{
			if (!this.disposed)
			{
				if (disposing && this.core != null)
				{
					this.core.Close();
				}
				this.disposed = true;
			}
		}
		finally
		{
			base.Dispose(disposing);
		}
	}

	public override bool CanRead
	{
		get
		{
			if (this.disposed)
			{
				throw new ObjectDisposedException(StringTable.GetString(1523556155));
			}
			return this.core.baseStream.CanRead;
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
			if (this.disposed)
			{
				throw new ObjectDisposedException(StringTable.GetString(1523556155));
			}
			return this.core.baseStream.CanWrite;
		}
	}

	public override void Flush()
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(StringTable.GetString(1523556155));
		}
		this.core.Flush();
	}

	public override long Length
	{
		get
		{
			throw new NotSupportedException();
		}
	}

	public override long Position
	{
		get
		{
			// Depends on the core's state: the codec's output total in Writer state, its input
			// total in Reader state, and 0 before either.
			if (this.core.currentState == CompressionStream2.StreamState.Writer)
			{
				return this.core.codecState.totalBytesOut;
			}
			if (this.core.currentState == CompressionStream2.StreamState.Reader)
			{
				return this.core.codecState.totalBytesIn;
			}
			return 0L;
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(StringTable.GetString(1523556155));
		}
		return this.core.Read(buffer, offset, count);
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(StringTable.GetString(1523556155));
		}
		this.core.Write(buffer, offset, count);
	}

	public static byte[] CompressString(string s)
	{
		// The MemoryStream collects the compressed output and is disposed in the finally whether
		// or not compression succeeds.
		MemoryStream memoryStream = new MemoryStream();
		byte[] result;
		try
		{
			Stream stream = new DeflateStream2(memoryStream, CodecMode.Compress, CompressionLevelSetting.BestCompression);
			CompressionStream2.WriteTextAndClose(s, stream);
			result = memoryStream.ToArray();
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
		return result;
	}

	public static byte[] CompressBytes(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream();
		byte[] result;
		try
		{
			Stream stream = new DeflateStream2(memoryStream, CodecMode.Compress, CompressionLevelSetting.BestCompression);
			CompressionStream2.WriteBytesAndClose(data, stream);
			result = memoryStream.ToArray();
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
		return result;
	}

	public static string DecompressToString(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		string result;
		try
		{
			Stream stream = new DeflateStream2(memoryStream, CodecMode.Decompress);
			result = CompressionStream2.ReadTextAndClose(data, stream);
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
		return result;
	}

	public static byte[] DecompressBytes(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		byte[] result;
		try
		{
			Stream stream = new DeflateStream2(memoryStream, CodecMode.Decompress);
			result = CompressionStream2.ReadBytesAndClose(data, stream);
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
		return result;
	}

	/// <summary>
	/// Buffer size, flush mode, state and the byte counters reported above all live in this core
	/// object.
	/// </summary>
	internal CompressionStream2 core;

	private bool disposed;
}
