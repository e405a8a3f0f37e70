using System;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.Multithreading;

/// <summary>
///  Represents a compressing stream with an optional checksum.
/// </summary>
internal sealed class ZlibCompressionStream : System.IO.Stream
{
	#region Public fields

	protected internal System.IO.Stream innerStream;
	protected internal int bufferSize = 8192;
	protected internal byte[] buffer;

	#endregion

	#region Private fields

	private readonly bool m_enableCrc;
	private readonly bool m_leaveOpen;
	private readonly int m_level;
	private readonly ByteCounter m_byteCounter;
	private bool m_isDisposed;
	private ZlibCompressor m_zlibStream;

	#endregion

	#region Constructors and Destructors

	/// <summary>
	/// Initializes a new instance of the <see cref="ZlibCompressionStream"/> class. 
	/// </summary>
	/// <param name="baseStream">
	/// The stream to wrap
	/// </param>
	/// <param name="level">compression level</param>
	/// <param name="enableCrc">
	/// A boolean to indicate whether or not calculated CRC must be 
	/// written to stream
	/// </param>
	/// <param name="leaveOpen">
	/// A boolean to indicate whether or not to leave the base stream
	/// open after this stream is closed or disposed
	/// </param>
	public ZlibCompressionStream(System.IO.Stream baseStream, int level, bool enableCrc, bool leaveOpen)
	{
		innerStream = baseStream;
		m_leaveOpen = leaveOpen;
		m_level = level;
		m_enableCrc = enableCrc;
		if (m_enableCrc)
		{
			m_byteCounter = new ByteCounter();
		}
	}

	#endregion

	#region Public Properties

	public override bool CanRead
	{
		get { return false; }
	}

	public override bool CanSeek
	{
		get { return false; }
	}

	public override bool CanWrite
	{
		get { return innerStream.CanWrite; }
	}

	public override long Length
	{
		get { return innerStream.Length; }
	}

	public override long Position
	{
		get { throw new NotSupportedException(); }
		set { throw new NotSupportedException(); }
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Returns 0 when the checksum was not enabled.
	/// </summary>
	internal int GetChecksum()
	{
		if (m_byteCounter == null)
		{
			return 0;
		}
		else
		{
			return m_byteCounter.tsp();
		}
	}

	#endregion

	/// <summary>
	/// The compressor is created lazily on first use with the level and checksum setting given to
	/// the constructor.
	/// </summary>
	private ZlibCompressor GetZlibStream()
	{
		if (m_zlibStream == null)
		{
			m_zlibStream = new ZlibCompressor();
			m_zlibStream.flushMode = 0;
			m_zlibStream.oih(m_level, m_enableCrc);
		}

		return m_zlibStream;
	}

	private byte[] GetBuffer()
	{
		if (buffer == null)
		{
			buffer = new byte[bufferSize];
		}

		return buffer;
	}

	///<summary>
	///Clears all buffers for this stream and causes any buffered data to 
	///be written to the underlying device.
	///</summary>
	public override void Close()
	{
		// A null inner stream marks the stream as already closed, so Close runs once.
		if (innerStream == null)
		{
			return;
		}

		try
		{
			FlushOutput();
		}
		finally
		{
			// The finally block ends the compressor and releases the inner stream even if flushing
			// fails.
			if (GetZlibStream() != null)
			{
				m_zlibStream.oij();
			}

			if (!m_leaveOpen)
			{
				innerStream.Close();
			}

			innerStream = null;
		}
	}

	public override void Flush()
	{
		innerStream.Flush();
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException();
	}

	public override long Seek(long offset, System.IO.SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	public override void SetLength(long value)
	{
		innerStream.SetLength(value);
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		// calculating checksum
		if (m_byteCounter != null)
		{
			m_byteCounter.tsp(buffer, offset, count);
		}

		if (count == 0)
		{
			return;
		}

		InterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;

		GetZlibStream().inputBuffer = buffer;
		m_zlibStream.inputOffset = offset;
		m_zlibStream.inputAvailable = count;
		int result;

		bool haveToBreak;
		// Output is drained in buffer-sized pieces until all input is consumed and the last pass
		// left room in the buffer, meaning nothing is pending.
		do
		{
			// throw if operation was interrupted in another thread
			if (monitor != null && monitor.IsInterrupted)
			{
				throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
			}

			m_zlibStream.outputBuffer = this.GetBuffer();
			m_zlibStream.outputOffset = 0;
			m_zlibStream.outputAvailable = this.buffer.Length;

			result = m_zlibStream.oii(false);

			// Only result codes 0 and 1 are treated as progress; anything else aborts the write.
			if (result != 0 && result != 1)
			{
				throw new CompressorException(StringTable.DecodeString(2109575282));
			}

			innerStream.Write(this.buffer, 0, this.buffer.Length - m_zlibStream.outputAvailable);

			haveToBreak = m_zlibStream.inputAvailable == 0 && m_zlibStream.outputAvailable != 0;
		}
		while (!haveToBreak);
	}

	protected override void Dispose(bool disposing)
	{
		if (!m_isDisposed)
		{
			if (disposing && innerStream != null)
			{
				this.Close();
			}

			m_isDisposed = true;
		}
	}

	/// <summary>
	/// With no compressor created nothing was written, so there is nothing to finish.
	/// </summary>
	private void FlushOutput()
	{
		if (m_zlibStream == null)
		{
			return;
		}

		int result;
		bool haveToBreak;
		do
		{
			m_zlibStream.outputBuffer = this.GetBuffer();
			m_zlibStream.outputOffset = 0;
			m_zlibStream.outputAvailable = buffer.Length;

			// Passing true asks the compressor to finish, emitting what remains of the compressed
			// stream.
			result = m_zlibStream.oii(true);

			if (result != 1 && result != 0)
			{
				throw new CompressorException(string.Format(StringTable.DecodeString(2109575269), new object[0]));
			}

			if (buffer.Length - m_zlibStream.outputAvailable > 0)
			{
				innerStream.Write(buffer, 0, buffer.Length - m_zlibStream.outputAvailable);
			}

			haveToBreak = m_zlibStream.inputAvailable == 0 && m_zlibStream.outputAvailable != 0;
		}
		while (!haveToBreak);

		innerStream.Flush();
		
		// When the checksum is on, the input byte count and then a 32-bit checksum are appended
		// after the compressed data, each as four bytes in machine byte order.
		if(m_enableCrc)
		{
			int totalIn = m_byteCounter.tsp();
			innerStream.Write(BitConverter.GetBytes(totalIn), 0, 4);
			int crc32 = (int)(m_byteCounter.armq() & 0xFFFFFFFFL);
			innerStream.Write(BitConverter.GetBytes(crc32), 0, 4);
		}
	}
}
