/*
 * Carries shared stream state: the caller sets the input and output buffers, offsets and available
 * counts, and one engine reads and writes through them. The engine is either a StreamCodec, used
 * by the bits-based Initialize overloads and Process(DataSource2), or a NativeDeflater, used by
 * the level-based overloads, Transform and Flush. Each engine refuses to start while the other
 * exists. Read takes input bytes and updates the Adler-32 checksum, and CopyOutput moves pending
 * deflater bytes into the output buffer.
 */
using System;
using System.Runtime.InteropServices;

[Guid("ebc25cf6-9120-4283-b972-0e5520d0000D")]
[ComVisible(true)]
[ClassInterface(ClassInterfaceType.AutoDispatch)]
internal sealed class OutputSink
{
	public byte[] inputBuffer;

	public int inputOffset;

	public int inputAvailable;

	public long totalIn;

	public byte[] outputBuffer;

	public int outputOffset;

	public int outputAvailable;

	public long totalOut;

	public string message;

	internal NativeDeflater deflater;

	internal StreamCodec codec;

	internal uint checksum;

	public FlushOptions flushOptions;

	/// <summary>
	/// These defaults feed the parameterless initializers. Overloads store their level and bits
	/// here first, so the new values persist for later calls.
	/// </summary>
	public ByteValue2 compressionLevel = (ByteValue2)6;

	public int windowBits = 15;

	public OutputSink()
	{
	}

	/// <summary>
	/// Mode 0 creates the deflater, mode 1 the codec, and any other mode throws; a nonzero
	/// initialization result also throws.
	/// </summary>
	public OutputSink(StreamMode mode)
	{
		if ((int)mode == 0)
		{
			if (InitializeGzip() != 0)
			{
				throw new ZlibException(StringPool.Lookup(-188224630));
			}
		}
		else if ((int)mode == 1)
		{
			if (InitializeDefault() != 0)
			{
				throw new ZlibException(StringPool.Lookup(-188224911));
			}
		}
		else
		{
			throw new ZlibException(StringPool.Lookup(-188224932));
		}
	}

	public int GetChecksum()
	{
		return (int)this.checksum;
	}

	public int InitializeDefault()
	{
		return Initialize(this.windowBits);
	}

	public int Initialize(bool expectHeader)
	{
		return Initialize(this.windowBits, expectHeader);
	}

	public int Initialize(int bits)
	{
		this.windowBits = bits;
		return Initialize(bits, true);
	}

	/// <summary>
	/// windowBits is stored before the deflater check, so even a rejected call changes it. An
	/// existing codec is replaced without a check.
	/// </summary>
	public int Initialize(int bits, bool expectHeader)
	{
		this.windowBits = bits;
		if (this.deflater != null)
		{
			throw new ZlibException(StringPool.Lookup(-188224964));
		}
		this.codec = new StreamCodec(expectHeader);
		return this.codec.calverix(this, bits);
	}

	public int Process(DataSource2 source)
	{
		if (this.codec == null)
		{
			throw new ZlibException(StringPool.Lookup(-188224830));
		}
		return this.codec.calverix(source);
	}

	public int ReleaseCodec()
	{
		if (this.codec == null)
		{
			throw new ZlibException(StringPool.Lookup(-188224830));
		}
		// The codec is cleared after ufv returns, so Process and GetCodecStatus throw until it is
		// initialized again.
		int result = this.codec.ufv();
		this.codec = null;
		return result;
	}

	public int GetCodecStatus()
	{
		if (this.codec == null)
		{
			throw new ZlibException(StringPool.Lookup(-188224830));
		}
		return this.codec.ufw();
	}

	public int InitializeGzip()
	{
		return CreateDeflater(true);
	}

	public int Initialize(ByteValue2 level)
	{
		this.compressionLevel = level;
		return CreateDeflater(true);
	}

	public int Initialize(ByteValue2 level, bool writeHeader)
	{
		this.compressionLevel = level;
		return CreateDeflater(writeHeader);
	}

	public int Initialize(ByteValue2 level, int bits)
	{
		this.compressionLevel = level;
		this.windowBits = bits;
		return CreateDeflater(true);
	}

	public int Initialize(ByteValue2 level, int bits, bool writeHeader)
	{
		this.compressionLevel = level;
		this.windowBits = bits;
		return CreateDeflater(writeHeader);
	}

	/// <summary>
	/// Each call builds a fresh deflater that replaces any existing one; writeHeader is passed to
	/// it before setup.
	/// </summary>
	private int CreateDeflater(bool writeHeader)
	{
		if (this.codec != null)
		{
			throw new ZlibException(StringPool.Lookup(-188224806));
		}
		this.deflater = new NativeDeflater();
		this.deflater.bnxw(writeHeader);
		return this.deflater.bnxv(this, this.compressionLevel, this.windowBits, this.flushOptions);
	}

	public int Transform(DataSource2 source)
	{
		if (this.deflater == null)
		{
			throw new ZlibException(StringPool.Lookup(-188224152));
		}
		return this.deflater.bnxz(source);
	}

	public int EndSession()
	{
		if (this.deflater == null)
		{
			throw new ZlibException(StringPool.Lookup(-188224152));
		}
		// Only the reference is dropped, and the result is always 0.
		this.deflater = null;
		return 0;
	}

	public void Flush()
	{
		if (this.deflater == null)
		{
			throw new ZlibException(StringPool.Lookup(-188224152));
		}
		this.deflater.bnyf();
	}

	/// <summary>
	/// Unlike the other level overloads, this needs an existing deflater and does not store level
	/// into compressionLevel.
	/// </summary>
	public int Initialize(ByteValue2 level, FlushOptions options)
	{
		if (this.deflater == null)
		{
			throw new ZlibException(StringPool.Lookup(-188224152));
		}
		return this.deflater.bnxv(level, options);
	}

	/// <summary>
	/// The dictionary goes to whichever engine exists, the codec first; with neither engine it
	/// throws.
	/// </summary>
	public int Process(byte[] dictionary)
	{
		if (this.codec != null)
		{
			return this.codec.calverix(dictionary);
		}
		if (this.deflater != null)
		{
			return this.deflater.bnxv(dictionary);
		}
		throw new ZlibException(StringPool.Lookup(-188224192));
	}

	/// <summary>
	/// Copies min(pending, outputAvailable) bytes. For example, with 100 pending and 40 bytes of
	/// space, 40 are copied and 60 stay pending from an advanced start. Once nothing is pending,
	/// the start resets to 0, so the next output fills from the front.
	/// </summary>
	internal void CopyOutput()
	{
		int count = this.deflater.bnvy;
		if (count > this.outputAvailable)
		{
			count = this.outputAvailable;
		}
		if (count == 0)
		{
			return;
		}
		// The start index and the output offset must each lie inside their buffers, and both
		// ranges must fit. Otherwise a ZlibException is thrown before BlockCopy runs.
		if (this.deflater.bnvw.Length <= this.deflater.bnvx || this.outputBuffer.Length <= this.outputOffset || this.deflater.bnvw.Length < this.deflater.bnvx + count || this.outputBuffer.Length < this.outputOffset + count)
		{
			object[] args = new object[2]
			{
				this.deflater.bnvw.Length,
				this.deflater.bnvy
			};
			throw new ZlibException(string.Format(StringPool.Lookup(-188224211), args));
		}
		System.Buffer.BlockCopy(this.deflater.bnvw, this.deflater.bnvx, this.outputBuffer, this.outputOffset, count);
		this.outputOffset += count;
		this.deflater.bnvx += count;
		this.totalOut += count;
		this.outputAvailable -= count;
		this.deflater.bnvy -= count;
		if (this.deflater.bnvy == 0)
		{
			this.deflater.bnvx = 0;
		}
	}

	/// <summary>
	/// Copies up to count input bytes; for example, with 10 available and count 4, 4 are copied and
	/// 6 remain. It reads deflater.bnye(), so a deflater must exist.
	/// </summary>
	internal int Read(byte[] buffer, int offset, int count)
	{
		int num = this.inputAvailable;
		if (num > count)
		{
			num = count;
		}
		if (num == 0)
		{
			return 0;
		}
		this.inputAvailable -= num;
		if (deflater.bnye())
		{
			// The checksum covers the same bytes about to be copied, taken before inputOffset
			// moves.
			this.checksum = Adler32.UpdateChecksum(this.checksum, this.inputBuffer, this.inputOffset, num);
		}
		System.Buffer.BlockCopy(this.inputBuffer, this.inputOffset, buffer, offset, num);
		this.inputOffset += num;
		this.totalIn += num;
		return num;
	}
}
