using System;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Provides methods used for compressing and decompressing 
/// GZIP streams.
/// </summary>
/// 
/// <remarks>
/// <para>
///   The GZIP format is described in IETF RFC 1952, at
///   <see href="http://www.ietf.org/rfc/rfc1952.txt">
///     http://www.ietf.org/rfc/rfc1952.txt</see>.
/// </para>
/// </remarks>
internal sealed partial class GzipFileStream : System.IO.Stream,  System.IDisposable
{
	// constants for the fields that are written to the gzip header 
	internal static readonly System.Text.Encoding iso88591 = EncodingHelper.GetEncodingByName("windows-1252");
	/// <summary>
	/// Header times are whole seconds since this instant. DateTime subtraction ignores Kind, so a
	/// local time set by a caller is written as the local clock reading.
	/// </summary>
	internal static readonly System.DateTime UnixEpoch = new System.DateTime(1970, 01, 01, 0, 0, 0, CultureInfo.InvariantCulture.Calendar);

	/// <summary>
	/// Set only on the first write. It is added to Position so that the header bytes are counted in
	/// writer mode.
	/// </summary>
	private int _headerByteCount;
	internal CompressionStream _baseStream;
	private bool _disposed;
	private bool _firstReadDone;
	private string _FileName;
	private string _Comment;
	/// <summary>
	/// Filled in only when the stream is closed. Before that, GetCrc returns 0.
	/// </summary>
	private int _Crc32;
	/// <summary>
	/// MinValue means unset. WriteHeader then substitutes the current time and keeps it.
	/// </summary>
	private DateTime _LastModified = DateTime.MinValue;

	public GzipFileStream(Stream stream, CompressionMode2 mode, CodecContext2 level, bool leaveOpen)
	{
		_baseStream = new CompressionStream(stream, mode, level, CodecKind.GZip, leaveOpen);
	}

	/// <summary>
	///   Gets the comment on the GZIP stream.
	/// </summary>
	public String GetComment()
	{
		return _Comment;
	}

	/// <summary>
	///   Sets the comment on the GZIP stream.
	/// </summary>
	public void SetComment(String value)
	{
		if (_disposed) throw new ObjectDisposedException("GZipStream");
		_Comment = value;
	}

	/// <summary>
	///   Gets the FileName for the GZIP stream.
	/// </summary>
	public String GetFileName()
	{
		return _FileName;
	}

	/// <summary>
	///   Sets the FileName for the GZIP stream. Any leading path is removed.
	/// </summary>
	public void SetFileName(String value)
	{
		if (_disposed) throw new ObjectDisposedException("GZipStream");
		_FileName = value;
		if (_FileName == null) return;
		// Forward slashes are turned into backslashes so that the checks below see a single
		// separator.
		if (_FileName.IndexOf("/") != -1)
		{
			_FileName = _FileName.Replace('/', '\\');
		}
		// A name ending in a separator has no file part, so it is rejected.
		if (_FileName.EndsWith("\\"))
			throw new InvalidOperationException("Illegal filename");

		if (_FileName.IndexOf("\\") != -1)
		{
			// trim any leading path
			_FileName = System.IO.Path.GetFileName(_FileName);
		}
	}

	/// <summary>
	///  The CRC on the GZIP stream.
	/// </summary>
	public int GetCrc()
	{
		return _Crc32;
	}

	/// <summary>
	/// Gets the flush controller.
	/// </summary>
	public FlushMode GetHeaderFlags()
	{
		return _baseStream.FlushMode;
	}

	/// <summary>
	/// Sets the flush controller.
	/// </summary>
	public void SetHeaderFlags(FlushMode value)
	{
		if (_disposed) throw new ObjectDisposedException("GZipStream");
		_baseStream.FlushMode = value;
	}

	/// <summary>
	///   Gets the size of the working buffer for the compression codec.
	/// </summary>
	public int GetBufferSize()
	{
		return _baseStream.BufferSize;
	}

	/// <summary>
	///   Sets the size of the working buffer for the compression codec.
	///   The minimum size is 128 bytes. It cannot be changed once the working buffer is set.
	/// </summary>
	public void SetBufferSize(int value)
	{
		if (_disposed) throw new ObjectDisposedException("GZipStream");
		// Once the codec has its working buffer, the size can no longer change.
		if (_baseStream.WorkingBuffer != null) 
			throw new CodecException2("The working buffer is already set.");
		// Sizes below 128 bytes are refused.
		if (value < 128) 
			throw new CodecException2(String.Format("Don't be silly. {0} bytes?? Use a bigger buffer.", value));
		_baseStream.BufferSize = value;
	}

	/// <summary>
	///   Returns the total number of bytes output so far.
	/// </summary>
	public long GetTotalOut()
	{
		return _baseStream.Codec.GetTotalBytesOut();
	}

	/// <summary> 
	///   Returns the total number of bytes input so far.
	/// </summary>
	public long GetTotalIn()
	{
		return _baseStream.Codec.GetTotalBytesIn();
	}

	public override void Close()
	{
		Release(true);
		System.GC.SuppressFinalize(this);
	}

	protected void Release(bool disposing)
	{
		// Release runs once. The CRC is read after the base stream closes, so it covers everything
		// flushed on close.
		if (!_disposed)
		{
			if (disposing && _baseStream != null)
			{
				_baseStream.Close();
				_Crc32 = _baseStream.GetCrc32();
			}
			_disposed = true;
		}
	}

	/// <summary>
	///   Indicates whether the stream can be read.
	/// </summary>
	/// <remarks>
	///  The return value depends on whether the captive stream supports reading.
	/// </remarks>
	public override bool CanRead
	{
		get
		{
			if (_disposed) throw new ObjectDisposedException("GZipStream");
			return _baseStream.BaseStream.CanRead;
		}
	}

	/// <summary>
	///   Indicates whether the stream supports Seek operations.
	/// </summary>
	/// <remarks>
	///   Always returns false.
	/// </remarks>
	public override bool CanSeek
	{
		get { return false; }
	}

	/// <summary>
	///   Indicates whether the stream can be written.
	/// </summary>
	/// <remarks>
	///   The return value depends on whether the captive stream supports writing.
	/// </remarks>
	public override bool CanWrite
	{
		get
		{
			if (_disposed) throw new ObjectDisposedException("GZipStream");
			return _baseStream.BaseStream.CanWrite;
		}
	}

	/// <summary>
	///   Flush the stream.
	/// </summary>
	public override void Flush()
	{
		if (_disposed) throw new ObjectDisposedException("GZipStream");
		_baseStream.Flush();
	}

	/// <summary>
	///   Reading this property is not supported.
	/// </summary>
	public override long Length
	{
		get => throw new NotSupportedException();
	}

	/// <summary>
	///   The position of the stream pointer.
	/// </summary>
	/// <remarks>
	///   Setting this property is not supported.
	/// </remarks>
	public override long Position
	{
		get
		{
			// In writer mode this counts uncompressed bytes accepted plus the header written here.
			// In reader mode it counts decompressed bytes plus the parsed header length. Before
			// any I/O the mode is undefined and 0 is returned.
			if (_baseStream.StreamMode == CompressionStream.CompressionMode2.Writer)
				return _baseStream.Codec.GetTotalBytesIn() + _headerByteCount;

			if (_baseStream.StreamMode == CompressionStream.CompressionMode2.Reader)
				return _baseStream.Codec.GetTotalBytesOut() + _baseStream.GzipHeaderByteCount;

			return 0;
		}
		set => throw new NotSupportedException();
	}

	/// <summary>
	/// Gets the last-modified time written to the GZIP header.
	/// </summary>
	public System.DateTime GetModificationTime()
	{
		return _LastModified;
	}

	/// <summary>
	/// Sets the last-modified time written to the GZIP header.
	/// </summary>
	public void SetModificationTime(System.DateTime value)
	{
		_LastModified = value;
	}

	/// <summary>
	///   Read and decompress data from the source stream.
	/// </summary>
	/// <param name="buffer">
	///   The buffer into which the decompressed data should be placed.
	/// </param>
	/// <param name="offset">
	///   the offset within that data array to put the first byte read.
	/// </param>
	/// <param name="count">the number of bytes to read.</param>
	/// <returns>the number of bytes actually read</returns>
	public override int Read(byte[] buffer, int offset, int count)
	{
		if (_disposed) throw new ObjectDisposedException("GZipStream");

		int n = _baseStream.Read(buffer, offset, count);

		// The name and comment exist only after the base stream parses the header on the first
		// read. Passing them through the setters trims any path. A name ending in a separator
		// makes this read throw after the data has been read.
		if (!_firstReadDone)
		{
			_firstReadDone = true;
			SetFileName(_baseStream.GzipFileName);
			SetComment(_baseStream.GzipComment);
		}
		return n;
	}

	/// <summary>
	/// Calling this method is not supported.
	/// </summary>
	public override long Seek(long offset, System.IO.SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Calling this method is not supported.
	/// </summary>
	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	///   Write data to the stream.
	/// </summary>
	/// <param name="buffer">The buffer holding data to write to the stream.</param>
	/// <param name="offset">the offset within that data array to find the first byte to write.</param>
	/// <param name="count">the number of bytes to write.</param>
	public override void Write(byte[] buffer, int offset, int count)
	{
		if (_disposed) throw new ObjectDisposedException("GZipStream");
		// The header is written on the first write. FileName, Comment and ModificationTime must be
		// set before then, because later changes never reach the output. A stream that does not
		// compress refuses the write.
		if (_baseStream.StreamMode == CompressionStream.CompressionMode2.Undefined)
		{
			if (_baseStream.WantCompress())
				_headerByteCount = WriteHeader();
			else
				throw new InvalidOperationException();
		}
		_baseStream.Write(buffer, offset, count);
	}

	/// <summary>
	/// This function takes the stream properties to build the gzip header.
	/// </summary>
	/// <returns>The number of header bytes written.</returns>
	private int WriteHeader()
	{
		byte[] commentBytes = GetComment() == null ? null : iso88591.GetBytes(GetComment());
		byte[] fileNameBytes = GetFileName() == null ? null : iso88591.GetBytes(GetFileName());
		// Each optional field takes its bytes plus a zero terminator. For example, file name
		// "a.txt" with no comment gives a 10 + 6 = 16 byte header.
		int commentLength = commentBytes == null ? 0 : commentBytes.Length + 1;
		int fileNameLength = fileNameBytes == null ? 0 : fileNameBytes.Length + 1;

		byte[] header = new byte[10 + commentLength + fileNameLength];
		int bytesWritten = 0;

		// bytes 0-3 
		header[bytesWritten++] = 0x1F;
		header[bytesWritten++] = 0x8B;
		header[bytesWritten++] = 0x08;
		byte flag = 0;

		// Flag bits mark which optional fields follow: 0x10 for the comment, 0x08 for the file
		// name. Each bit is touched at most once, so XOR acts as OR here.
		if (GetComment() != null) flag ^= 0x10;
		if (GetFileName() != null) flag ^= 0x08;

		header[bytesWritten++] = flag;

		// bytes 4-7
		if (GetModificationTime() == DateTime.MinValue) SetModificationTime(DateTime.UtcNow);

		// Seconds are truncated to Int32 and copied in the byte order BitConverter uses on this
		// machine.
		Array.Copy(BitConverter.GetBytes((Int32) (GetModificationTime() - UnixEpoch).TotalSeconds), 0,
				   header, bytesWritten, 4);
		bytesWritten += 4;

		// byte 8
		header[bytesWritten++] = 0; // xflg
		// byte 9
		header[bytesWritten++] = 0xFF; // OS (0xFF=unknown)

		// The file name is placed before the comment. The flag bits above must match what is
		// written here.
		if (fileNameLength != 0)
		{
			Array.Copy(fileNameBytes, 0, header, bytesWritten, fileNameLength - 1);
			bytesWritten += fileNameLength - 1;
			header[bytesWritten++] = 0; // terminate
		}

		if (commentLength != 0)
		{
			Array.Copy(commentBytes, 0, header, bytesWritten, commentLength - 1);
			bytesWritten += commentLength - 1;
			// No increment here, because this terminator is the last header byte.
			header[bytesWritten] = 0; // terminate
		}

		// The header goes straight to the underlying stream and bypasses the compressor, so it is
		// stored uncompressed.
		_baseStream.BaseStream.Write(header, 0, header.Length);

		return header.Length; // bytes written
	}

	/// <summary>
	///   Compress a string into a byte array using GZip.
	/// </summary>
	/// <param name="s">A string to compress. The string will first be encoded
	/// using UTF8, then compressed.</param>
	/// <returns>The string in compressed, binary form.</returns>
	public static byte[] CompressString(String s)
	{
		byte[] uncompressed = System.Text.Encoding.UTF8.GetBytes(s);
		return GzipFileStream.CompressBytes(uncompressed);
	}

	/// <summary>
	///   Compress a byte array into a new byte array using GZip.
	/// </summary>
	/// <param name="b">A buffer to compress.</param>
	/// <returns>The data after it has been compressed.</returns>
	public static byte[] CompressBytes(byte[] b)
	{
		using (var ms = new System.IO.MemoryStream())
		{
			// The compressing stream must be disposed before ToArray so that its remaining output
			// reaches ms.
			using (System.IO.Stream d = new GzipFileStream(ms, CompressionMode2.Compress, CodecContext2.BestCompression))
			{
				d.Write(b, 0, b.Length);
			}

			return ms.ToArray();
		}
	}

	/// <summary>
	///   Uncompress a gzip'ed byte array into a single string.
	/// </summary>
	/// <param name="compressed">
	///    A buffer of data that was first encoded using UTF8 and then compressed.
	/// </param>
	/// <returns>
	///   The uncompressed string.
	/// </returns>
	public static String DecompressToString(byte[] compressed)
	{
		byte[] uncompressed = DecompressBytes(compressed);
		return System.Text.Encoding.UTF8.GetString(uncompressed, 0, uncompressed.Length);
	}

	/// <summary>
	///   Uncompress a GZip'ed byte array into a byte array.
	/// </summary>
	/// <param name="compressed">
	///   A buffer of GZIP-compressed data.
	/// </param>
	/// <returns>The uncompressed buffer.</returns>
	public static byte[] DecompressBytes(byte[] compressed)
	{
		byte[] working = new byte[1024];
		using (var output = new System.IO.MemoryStream())
		{
			using (var ms = new System.IO.MemoryStream(compressed))
			{
				using (System.IO.Stream decompressor
				 = new GzipFileStream(ms, CompressionMode2.Decompress))
				{
					int n;
					// Loop until Read returns 0, because one call can return fewer bytes than
					// requested.
					while ((n = decompressor.Read(working, 0, working.Length)) != 0)
					{
						output.Write(working, 0, n);
					}
				}
			}

			return output.ToArray();
		}
	}

	public void Dispose()
	{
		Release(true);
		System.GC.SuppressFinalize(this);
	}
}
