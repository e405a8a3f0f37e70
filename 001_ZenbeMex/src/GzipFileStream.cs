/*
 * Wraps a stream in gzip compression or decompression and leaves the data work to an inner jpl
 * stream created in GZIP mode. On writing, the first Write sends a gzip header built from the file
 * name, comment and modification time straight to the underlying stream. On reading, the first
 * Read copies the file name and comment that jpl found. Seeking and length are unsupported, and
 * most members throw once the stream is disposed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

internal sealed class GzipFileStream : Stream
{
	/// <summary>
	/// Size of the header that WriteHeader emitted, which Position adds in writer mode.
	/// </summary>
	private int headerByteCount;

	internal jpl baseStream;

	private bool disposed;

	private bool firstReadDone;

	private string fileName;

	private string comment;

	/// <summary>
	/// Set only when disposing closes the inner stream, and 0 until then.
	/// </summary>
	private int compressedLength;

	public GzipFileStream(Stream stream, CompressionMode mode)
		: this(stream, mode, jum.Default, false)
	{
	}

	public GzipFileStream(Stream stream, CompressionMode mode, jum level)
		: this(stream, mode, level, false)
	{
	}

	public GzipFileStream(Stream stream, CompressionMode mode, bool leaveOpen)
		: this(stream, mode, jum.Default, leaveOpen)
	{
	}

	/// <summary>
	/// Only WriteHeader assigns this, so GetModifiedTime returns DateTime.MinValue until a header
	/// has been written.
	/// </summary>
	private DateTime modifiedTime = DateTime.MinValue;

	public GzipFileStream(Stream stream, CompressionMode mode, jum level, bool leaveOpen)
	{
		baseStream = new jpl(stream, mode, level, cqv.GZIP, leaveOpen);
	}

	internal static DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, CultureInfo.InvariantCulture.Calendar);

	internal static Encoding HeaderEncoding = Encoding.GetEncoding(StringTable2.Lookup(-2076912755));

	public string GetComment()
	{
		return comment;
	}

	public void SetComment(string value)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable2.Lookup(-2076454065));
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
			throw new ObjectDisposedException(StringTable2.Lookup(-2076454065));
		}
		fileName = value;
		if (fileName == null)
		{
			return;
		}
		// If the name contains a certain table string, every forward slash becomes a backslash
		// before the later checks.
		if (fileName.IndexOf(StringTable2.Lookup(-2076934812), StringComparison.Ordinal) != -1)
		{
			fileName = fileName.Replace('/', '\\');
		}
		// A name ending in this other table string is rejected, while a name that merely contains
		// it is cut to its last component with Path.GetFileName.
		if (fileName.EndsWith(StringTable2.Lookup(-2076896382), StringComparison.Ordinal))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076454018));
		}
		if (fileName.IndexOf(StringTable2.Lookup(-2076896382), StringComparison.Ordinal) != -1)
		{
			fileName = Path.GetFileName(fileName);
		}
	}

	public DateTime GetModifiedTime()
	{
		return modifiedTime;
	}

	public int GetCompressedLength()
	{
		return compressedLength;
	}

	public kad GetCompressionLevel()
	{
		return baseStream.chkz;
	}

	public void SetCompressionLevel(kad value)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable2.Lookup(-2076454065));
		}
		baseStream.chkz = value;
	}

	public int GetBufferSize()
	{
		return baseStream.chlf;
	}

	public void SetBufferSize(int value)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable2.Lookup(-2076454065));
		}
		// The buffer size can no longer change once the inner stream's chle is non-null, and
		// values under 128 are refused.
		if (baseStream.chle != null)
		{
			throw new DecompressionException(StringTable2.Lookup(-2076454673));
		}
		if (value < 128)
		{
			throw new DecompressionException(string.Format(StringTable2.Lookup(-2076454138), value));
		}
		baseStream.chlf = value;
	}

	public long GetTotalIn()
	{
		return baseStream.chkx.bedy();
	}

	public long GetTotalOut()
	{
		return baseStream.chkx.beec();
	}

	protected override void Dispose(bool disposing)
	{
		// The disposed flag makes repeat calls do nothing. The compressed length is read only
		// after Close, and only when disposing with an inner stream present.
		base.Dispose(disposing);
		if (!disposed)
		{
			if (disposing && baseStream != null)
			{
				baseStream.Close();
				compressedLength = baseStream.chlp();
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
				throw new ObjectDisposedException(StringTable2.Lookup(-2076454065));
			}
			return baseStream.chlh.CanRead;
		}
	}

	public override bool CanSeek => false;

	public override bool CanWrite
	{
		get
		{
			if (disposed)
			{
				throw new ObjectDisposedException(StringTable2.Lookup(-2076454065));
			}
			return baseStream.chlh.CanWrite;
		}
	}

	public override void Flush()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringTable2.Lookup(-2076454065));
		}
		baseStream.Flush();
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
			// Writer mode adds the header size to the inner total-out count, reader mode adds chln
			// to total-in, and any other mode reports 0. This getter does not check for disposal.
			if (baseStream.chky == jpl.jpo.Writer)
			{
				return baseStream.chkx.beec() + headerByteCount;
			}
			if (baseStream.chky == jpl.jpo.Reader)
			{
				return baseStream.chkx.bedy() + baseStream.chln;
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
			throw new ObjectDisposedException(StringTable2.Lookup(-2076454065));
		}
		int read = baseStream.Read(buffer, offset, count);
		// The fields are copied after the first inner Read and go through the setters, so the file
		// name gets the same normalisation and checks as a name set by hand.
		if (!firstReadDone)
		{
			firstReadDone = true;
			SetFileName(baseStream.chlk);
			SetComment(baseStream.chll);
		}
		return read;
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
			throw new ObjectDisposedException(StringTable2.Lookup(-2076454065));
		}
		// While the inner stream has no mode, chlq() must be true for the header to be written, or
		// the write is refused. The header goes to chlh before this call's data reaches the inner
		// stream.
		if (baseStream.chky == jpl.jpo.Undefined)
		{
			if (baseStream.chlq())
			{
				headerByteCount = WriteHeader();
			}
			else
			{
				throw new InvalidOperationException();
			}
		}
		baseStream.Write(buffer, offset, count);
	}

	private int WriteHeader()
	{
		byte[] commentBytes = null;
		byte[] fileNameBytes = null;
		int commentLength = 0;
		int fileNameLength = 0;
		if (GetComment() != null)
		{
			commentBytes = HeaderEncoding.GetBytes(GetComment());
			// Each optional field takes its encoded bytes plus one zero terminator.
			commentLength = commentBytes.Length + 1;
		}
		if (GetFileName() != null)
		{
			fileNameBytes = HeaderEncoding.GetBytes(GetFileName());
			fileNameLength = fileNameBytes.Length + 1;
		}
		// Ten fixed bytes plus the optional fields: for example, a 5-byte name and no comment give
		// 10 + 6 = 16 bytes.
		byte[] header = new byte[10 + commentLength + fileNameLength];
		int index = 0;
		header[index++] = 31;
		header[index++] = 139;
		header[index++] = 8;
		byte flags = 0;
		if (GetComment() != null)
		{
			// In gzip, flag bit 16 marks a comment field and bit 8 marks a file-name field. Both
			// bits start clear, so XOR sets them.
			flags ^= 16;
		}
		if (GetFileName() != null)
		{
			flags ^= 8;
		}
		header[index++] = flags;
		// If no time was set, the current UTC time is used and kept, so later calls reuse it.
		if (modifiedTime == DateTime.MinValue)
		{
			modifiedTime = DateTime.UtcNow;
		}
		// Whole seconds since the Unix epoch, truncated to int, in the byte order that
		// BitConverter uses on this platform.
		Array.Copy(BitConverter.GetBytes((int)(modifiedTime - UnixEpoch).TotalSeconds), 0, header, index, 4);
		index += 4;
		header[index++] = 0;
		header[index++] = 255;
		// The file name is written before the comment and each is followed by a zero byte. The
		// final zero needs no index increment.
		if (fileNameLength > 0 && fileNameBytes != null)
		{
			Array.Copy(fileNameBytes, 0, header, index, fileNameLength - 1);
			index += fileNameLength - 1;
			header[index++] = 0;
		}
		if (commentLength > 0 && commentBytes != null)
		{
			Array.Copy(commentBytes, 0, header, index, commentLength - 1);
			index += commentLength - 1;
			header[index] = 0;
		}
		baseStream.chlh.Write(header, 0, header.Length);
		return header.Length;
	}

	public static byte[] Compress(string text)
	{
		return jpl.chlp(text, typeof(GzipFileStream));
	}

	public static byte[] Compress(byte[] data)
	{
		return jpl.chlw(data, typeof(GzipFileStream));
	}

	public static string Decompress(byte[] data)
	{
		return jpl.chlp(data, typeof(GzipFileStream));
	}

	public static byte[] Decompress2(byte[] data)
	{
		return jpl.chlq(data, typeof(GzipFileStream));
	}
}
