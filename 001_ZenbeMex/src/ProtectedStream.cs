/*
 * Wraps another stream in a forward-only Stream whose reads, writes and flushes go through a
 * CompressionCore built in Deflate flavor. Every constructor ends in the four-argument one, with
 * the default level and leaveOpen false unless given. Key and padding settings are stored on the
 * core. Once the stream is disposed, setters and I/O throw ObjectDisposedException. The static
 * helpers hand data straight to CompressionCore, passing this type.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class ProtectedStream : Stream
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CompressionCore Core;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool disposed;

	public ProtectedStream(Stream stream, CompressionMode mode)
		: this(stream, mode, DeflateLevel.Default, leaveOpen: false)
	{
	}

	public ProtectedStream(Stream stream, CompressionMode mode, DeflateLevel level)
		: this(stream, mode, level, leaveOpen: false)
	{
	}

	public ProtectedStream(Stream stream, CompressionMode mode, bool leaveOpen)
		: this(stream, mode, DeflateLevel.Default, leaveOpen)
	{
	}

	public ProtectedStream(Stream stream, CompressionMode mode, DeflateLevel level, bool leaveOpen)
	{
		Core = new CompressionCore(stream, mode, level, StreamFlavor.Deflate, leaveOpen);
	}

	public KeyMode GetKey()
	{
		return Core.Key;
	}

	public void SetKey(KeyMode key)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable2.Lookup(-2076454661));
		}
		Core.Key = key;
	}

	public int GetBufferSize()
	{
		return Core.BufferSize;
	}

	/// <summary>
	/// Can change only before the core has a work buffer, and the size must be at least 128: 127
	/// throws and 128 is kept.
	/// </summary>
	public void SetBufferSize(int size)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable2.Lookup(-2076454661));
		}
		if (Core.WorkBuffer != null)
		{
			throw new DecompressionException(StringTable2.Lookup(-2076454673));
		}
		if (size < 128)
		{
			throw new DecompressionException(string.Format(StringTable2.Lookup(-2076454138), size));
		}
		Core.BufferSize = size;
	}

	public PaddingMode GetPadding()
	{
		return Core.Padding;
	}

	public void SetPadding(PaddingMode padding)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable2.Lookup(-2076454661));
		}
		Core.Padding = padding;
	}

	/// <summary>
	/// Byte totals come straight from the codec.
	/// </summary>
	public long GetTotalIn()
	{
		return Core.Codec.GetTotalIn();
	}

	public long GetTotalOut()
	{
		return Core.Codec.GetTotalOut();
	}

	public override void Close()
	{
		Dispose(disposing: true);
	}

	/// <summary>
	/// Calls the base Dispose first, then closes the core only once, and only when disposing with a
	/// core present.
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
				throw new ObjectDisposedException(StringTable2.Lookup(-2076454661));
			}
			return Core.BaseStream.CanRead;
		}
	}

	/// <summary>
	/// Seeking, Length, SetLength and setting Position all throw NotSupportedException.
	/// </summary>
	public override bool CanSeek => false;

	public override bool CanWrite
	{
		get
		{
			if (disposed)
			{
				throw new ObjectDisposedException(StringTable2.Lookup(-2076454661));
			}
			return Core.BaseStream.CanWrite;
		}
	}

	public override void Flush()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable2.Lookup(-2076454661));
		}
		Core.Flush();
	}

	public override long Length
	{
		get
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Reports the codec's total output bytes for a writer and total input bytes for a reader, and
	/// 0 for any other mode. Unlike the other members, it does not check disposal.
	/// </summary>
	public override long Position
	{
		get
		{
			if (Core.Mode == CompressionCore.StreamMode.Writer)
			{
				return Core.Codec.GetTotalOut();
			}
			if (Core.Mode == CompressionCore.StreamMode.Reader)
			{
				return Core.Codec.GetTotalIn();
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
			throw new ObjectDisposedException(StringTable2.Lookup(-2076454661));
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
			throw new ObjectDisposedException(StringTable2.Lookup(-2076454661));
		}
		Core.Write(buffer, offset, count);
	}

	/// <summary>
	/// Each static helper forwards to CompressionCore and passes typeof(ProtectedStream) with the
	/// data.
	/// </summary>
	public static byte[] ProtectText(string text)
	{
		return CompressionCore.ProtectData(text, typeof(ProtectedStream));
	}

	public static byte[] ProtectBytes(byte[] data)
	{
		return CompressionCore.ProtectBuffer(data, typeof(ProtectedStream));
	}

	public static string ProtectToString(byte[] data)
	{
		return CompressionCore.ProtectData(data, typeof(ProtectedStream));
	}

	public static byte[] ProtectBytesAlt(byte[] data)
	{
		return CompressionCore.ProtectBufferAlt(data, typeof(ProtectedStream));
	}
}
