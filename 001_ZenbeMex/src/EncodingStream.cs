/*
 * Exposes a CodecStreamCore as a forward-only Stream whose flavor is always Zlib. Reads, writes
 * and flushes pass straight to the core after a disposed check. The four constructors differ only
 * in the defaults they give for level (Default) and leaveOpen (false). Length, Seek, SetLength and
 * setting Position all throw NotSupportedException. The static helpers convert a whole string or
 * byte array in one call through CodecStreamCore and use no instance state.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class EncodingStream : Stream
{
	/// <summary>
	/// Holds the inner stream, mode, buffer settings and codec; every Stream member here forwards
	/// to it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CodecStreamCore Core;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool disposed;

	public EncodingStream(Stream stream, CompressionMode mode)
		: this(stream, mode, CompressionLevelKind.Default, leaveOpen: false)
	{
	}

	public EncodingStream(Stream stream, CompressionMode mode, CompressionLevelKind level)
		: this(stream, mode, level, leaveOpen: false)
	{
	}

	public EncodingStream(Stream stream, CompressionMode mode, bool leaveOpen)
		: this(stream, mode, CompressionLevelKind.Default, leaveOpen)
	{
	}

	public EncodingStream(Stream stream, CompressionMode mode, CompressionLevelKind level, bool leaveOpen)
	{
		Core = new CodecStreamCore(stream, mode, level, CompressionFlavor.Zlib, leaveOpen);
	}

	public FlushOptions GetOptions()
	{
		return Core.FlushMode;
	}

	public void SetOptions(FlushOptions options)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable2.Lookup(-2076445823));
		}
		Core.FlushMode = options;
	}

	public int GetBufferSize()
	{
		return Core.BufferSize;
	}

	/// <summary>
	/// The buffer size can only change while Core has no working buffer yet, and sizes below 128
	/// are rejected, so 128 is the smallest accepted value.
	/// </summary>
	public void SetBufferSize(int size)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable2.Lookup(-2076445823));
		}
		if (Core.WorkingBuffer != null)
		{
			throw new DecompressionException(StringTable2.Lookup(-2076454673));
		}
		if (size < 128)
		{
			throw new DecompressionException(string.Format(StringTable2.Lookup(-2076454138), size));
		}
		Core.BufferSize = size;
	}

	public long GetTotalIn()
	{
		return Core.Codec.TotalBytesIn();
	}

	public long GetTotalOut()
	{
		return Core.Codec.TotalBytesOut();
	}

	/// <summary>
	/// base.Dispose runs first. The disposed flag makes any later call a no-op, and Core is closed
	/// only when disposing is true.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (!disposed)
		{
			if (disposing && Core != null)
			{
				Core.Close();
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
				throw new ObjectDisposedException(StringTable2.Lookup(-2076445823));
			}
			return Core.InnerStream.CanRead;
		}
	}

	public override bool CanSeek => false;

	public override bool CanWrite
	{
		get
		{
			if (disposed)
			{
				throw new ObjectDisposedException(StringTable2.Lookup(-2076445823));
			}
			return Core.InnerStream.CanWrite;
		}
	}

	public override void Flush()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable2.Lookup(-2076445823));
		}
		Core.Flush();
	}

	public override long Length => throw new NotSupportedException();

	/// <summary>
	/// In Writer mode this is the codec's output count, in Reader mode its input count, and in any
	/// other mode it is 0. It never reflects a seek, because seeking is unsupported.
	/// </summary>
	public override long Position
	{
		get
		{
			if (Core.Mode == CodecStreamCore.StreamMode.Writer)
			{
				return Core.Codec.TotalBytesOut();
			}
			if (Core.Mode == CodecStreamCore.StreamMode.Reader)
			{
				return Core.Codec.TotalBytesIn();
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
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable2.Lookup(-2076445823));
		}
		return Core.Read(buffer, offset, count);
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
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable2.Lookup(-2076445823));
		}
		Core.Write(buffer, offset, count);
	}

	/// <summary>
	/// These one-shot helpers pass the whole input together with typeof(EncodingStream) to
	/// CodecStreamCore and need no open stream.
	/// </summary>
	public static byte[] EncodeText(string text)
	{
		return CodecStreamCore.TranscodeString(text, typeof(EncodingStream));
	}

	public static byte[] EncodeBytes(byte[] data)
	{
		return CodecStreamCore.EncodeBuffer(data, typeof(EncodingStream));
	}

	public static string DecodeText(byte[] data)
	{
		return CodecStreamCore.TranscodeString(data, typeof(EncodingStream));
	}

	public static byte[] DecodeBytes(byte[] data)
	{
		return CodecStreamCore.DecodeBuffer(data, typeof(EncodingStream));
	}
}
