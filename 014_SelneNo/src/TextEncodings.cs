/*
 * Gzip stream wrapper over CompressionStream2. When compressing, it writes its own gzip header,
 * built from the file name, comment and ModifiedTime, straight to the base stream on the first
 * Write, then passes data to the inner deflate stream. When decompressing, it picks up the name
 * and comment the inner stream parsed after the first Read. Header fields must therefore be set
 * before writing starts, and the checksum is only read from the inner stream on Dispose. Static
 * helpers compress or decompress whole strings and byte arrays in memory.
 */
using System;
using System.IO;
using System.Text;

internal sealed class TextEncodings : Stream
{
	public DateTime? ModifiedTime;

	/// <summary>
	/// Length of the header this class wrote, added to Position in writer state.
	/// </summary>
	private int headerLength;

	internal CompressionStream2 deflateStream;

	private bool disposed;

	private bool firstReadDone;

	private string fileName;

	private string comment;

	private int checksum;

	internal static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Encoding for the file name and comment in the header; its name comes from the string table.
	/// </summary>
	internal static readonly Encoding HeaderEncoding = Encoding.GetEncoding(StringTable.GetString(1522677852));

	public TextEncodings(Stream stream, CodecMode mode)
		: this(stream, mode, CompressionLevelSetting.Default, false)
	{
	}

	public TextEncodings(Stream stream, CodecMode mode, CompressionLevelSetting level)
		: this(stream, mode, level, false)
	{
	}

	public TextEncodings(Stream stream, CodecMode mode, bool leaveOpen)
		: this(stream, mode, CompressionLevelSetting.Default, leaveOpen)
	{
	}

	public TextEncodings(Stream stream, CodecMode mode, CompressionLevelSetting level, bool leaveOpen)
	{
		deflateStream = new CompressionStream2(stream, mode, level, CompressionFormat.GZip, leaveOpen);
	}

	public string GetComment()
	{
		return comment;
	}

	public void SetComment(string value)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable.GetString(1523547983));
		}
		comment = value;
	}

	public string GetFileName()
	{
		return fileName;
	}

	public void SetFileName(string value)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable.GetString(1523547983));
		}
		fileName = value;
		if (fileName != null)
		{
			if (fileName.IndexOf(StringTable.GetString(1522870010)) != -1)
			{
				fileName = fileName.Replace('/', '\\');
			}
			// A name ending in the looked-up text is rejected, while one merely containing it is
			// cut to its last segment by Path.GetFileName.
			if (fileName.EndsWith(StringTable.GetString(1522944738)))
			{
				throw new Exception(StringTable.GetString(1523547966));
			}
			if (fileName.IndexOf(StringTable.GetString(1522944738)) != -1)
			{
				fileName = Path.GetFileName(fileName);
			}
		}
	}

	public int GetChecksum()
	{
		return checksum;
	}

	public FlushStrategy GetCompressionLevel()
	{
		return deflateStream.flushStrategy;
	}

	public void SetCompressionLevel(FlushStrategy value)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable.GetString(1523547983));
		}
		deflateStream.flushStrategy = value;
	}

	public int GetBufferSize()
	{
		return deflateStream.bufferSize;
	}

	public void SetBufferSize(int value)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable.GetString(1523547983));
		}
		// The size is fixed once the inner stream has allocated its output buffer, and values
		// below 1024 are rejected.
		if (deflateStream.outputBuffer != null)
		{
			throw new CompressionException(StringTable.GetString(1523547311));
		}
		if (value < 1024)
		{
			throw new CompressionException(string.Format(StringTable.GetString(1523551779), value, 1024));
		}
		deflateStream.bufferSize = value;
	}

	public long GetInputBytes()
	{
		return deflateStream.codecState.TotalBytesIn;
	}

	public long GetOutputBytes()
	{
		return deflateStream.codecState.TotalBytesOut;
	}

	protected override void Dispose(bool disposing)
	{
		try
		{
			// Repeated Dispose calls return early, while base.Dispose still runs in the finally
			// block.
			if (disposed)
			{
				return;
			}
			if (disposing && deflateStream != null)
			{
				// The inner stream is closed before its checksum is read, so GetChecksum returns 0
				// until disposal with disposing true.
				deflateStream.Close();
				checksum = deflateStream.CurrentChecksum();
			}
			disposed = true;
		}
		finally
		{
			base.Dispose(disposing);
		}
	}

	public override bool CanRead => disposed
		? throw new ObjectDisposedException(StringTable.GetString(1523547983))
		: deflateStream.baseStream.CanRead;

	public override bool CanSeek => false;

	public override bool CanWrite => disposed
		? throw new ObjectDisposedException(StringTable.GetString(1523547983))
		: deflateStream.baseStream.CanWrite;

	public override void Flush()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable.GetString(1523547983));
		}
		deflateStream.Flush();
	}

	public override long Length => throw new NotSupportedException();

	public override long Position
	{
		get
		{
			switch (deflateStream.currentState)
			{
			case CompressionStream2.StreamState.Writer:
				// Writer position counts compressed bytes out plus this class's header; reader
				// position counts bytes consumed plus the header length the inner stream recorded.
				return deflateStream.codecState.TotalBytesOut + headerLength;
			case CompressionStream2.StreamState.Reader:
				return deflateStream.codecState.TotalBytesIn + deflateStream.headerLength;
			default:
				return 0L;
			}
		}
		set => throw new NotSupportedException();
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable.GetString(1523547983));
		}
		int bytesRead = deflateStream.Read(buffer, offset, count);
		if (!firstReadDone)
		{
			firstReadDone = true;
			// Values go through the setters, so a parsed name gets the same slash and path
			// handling and can throw like any set name.
			SetFileName(deflateStream.fileName);
			SetComment(deflateStream.comment);
		}
		return bytesRead;
	}

	public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

	public override void SetLength(long value) => throw new NotSupportedException();

	public override void Write(byte[] buffer, int offset, int count)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable.GetString(1523547983));
		}
		if (deflateStream.currentState == CompressionStream2.StreamState.Undefined)
		{
			// The header is written once, before any compressed bytes, while the inner stream is
			// still in its undefined state; if the inner stream is not compressing, writes are
			// refused here.
			if (deflateStream.IsCompressing())
			{
				headerLength = WriteHeader();
			}
			else
			{
				throw new InvalidOperationException();
			}
		}
		deflateStream.Write(buffer, offset, count);
	}

	private int WriteHeader()
	{
		byte[] commentBytes = ((GetComment() == null) ? null : HeaderEncoding.GetBytes(GetComment()));
		byte[] fileNameBytes = ((GetFileName() == null) ? null : HeaderEncoding.GetBytes(GetFileName()));
		// Each present string takes its bytes plus a zero terminator; for example, a 7-byte name
		// and no comment give a 10 + 8 = 18-byte header.
		int commentLength = ((GetComment() != null) ? (commentBytes.Length + 1) : 0);
		int fileNameLength = ((GetFileName() != null) ? (fileNameBytes.Length + 1) : 0);
		int headerSize = 10 + commentLength + fileNameLength;
		byte[] header = new byte[headerSize];
		int pos = 0;
		// The gzip magic bytes and compression method 8 (deflate).
		header[pos++] = 31;
		header[pos++] = 139;
		header[pos++] = 8;
		byte flags = 0;
		if (GetComment() != null)
		{
			// Flag bits for a present comment (0x10) and file name (0x08).
			flags = (byte)(flags ^ 0x10u);
		}
		if (GetFileName() != null)
		{
			flags = (byte)(flags ^ 8u);
		}
		header[pos++] = flags;
		if (!ModifiedTime.HasValue)
		{
			// An unset ModifiedTime is fixed to the current UTC time and kept on the object.
			ModifiedTime = DateTime.UtcNow;
		}
		// Seconds since the Unix epoch, truncated to int and copied as four bytes in
		// BitConverter's byte order.
		int timestamp = (int)(ModifiedTime.Value - UnixEpoch).TotalSeconds;
		Array.Copy(BitConverter.GetBytes(timestamp), 0, header, pos, 4);
		pos += 4;
		// Extra-flags byte 0 and operating-system byte 255; after these, the name is written
		// before the comment.
		header[pos++] = 0;
		header[pos++] = byte.MaxValue;
		if (fileNameLength != 0)
		{
			Array.Copy(fileNameBytes, 0, header, pos, fileNameLength - 1);
			pos += fileNameLength - 1;
			header[pos++] = 0;
		}
		if (commentLength != 0)
		{
			Array.Copy(commentBytes, 0, header, pos, commentLength - 1);
			pos += commentLength - 1;
			header[pos++] = 0;
		}
		deflateStream.baseStream.Write(header, 0, header.Length);
		return header.Length;
	}

	public static byte[] CompressString(string text)
	{
		using MemoryStream memoryStream = new MemoryStream();
		Stream compressor = new TextEncodings(memoryStream, CodecMode.Compress, CompressionLevelSetting.BestCompression);
		CompressionStream2.WriteTextAndClose(text, compressor);
		// MemoryStream.ToArray still returns the data if closing the compressor also closed the
		// memory stream.
		return memoryStream.ToArray();
	}

	public static byte[] CompressBytes(byte[] data)
	{
		using MemoryStream memoryStream = new MemoryStream();
		Stream compressor = new TextEncodings(memoryStream, CodecMode.Compress, CompressionLevelSetting.BestCompression);
		CompressionStream2.WriteBytesAndClose(data, compressor);
		return memoryStream.ToArray();
	}

	public static string DecompressToString(byte[] data)
	{
		using MemoryStream input = new MemoryStream(data);
		Stream decompressor = new TextEncodings(input, CodecMode.Decompress);
		return CompressionStream2.ReadTextAndClose(data, decompressor);
	}

	public static byte[] DecompressBytes(byte[] data)
	{
		using MemoryStream input = new MemoryStream(data);
		Stream decompressor = new TextEncodings(input, CodecMode.Decompress);
		return CompressionStream2.ReadBytesAndClose(data, decompressor);
	}
}
