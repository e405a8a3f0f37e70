using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds the state for deflate compression and inflate decompression. Cannot be inherited.
/// </summary>
[Guid("ebc25cf6-9120-4283-b972-0e5520d0000D")]
[ClassInterface(ClassInterfaceType.AutoDispatch)]
[ComVisible(true)]
internal sealed class DeflateCompressor
{
	public SourceStream Strategy = SourceStream.Default;
	public int WindowBits = 15;

	/// <summary>
	/// Next input byte.
	/// </summary>
	public byte[] InputBuffer;

	/// <summary>
	/// Index of the next input byte.
	/// </summary>
	public int InputOffset;

	/// <summary>
	/// Number of remaining bytes in the input buffer.
	/// </summary>
	public int InputRemaining;

	/// <summary>
	/// Number of bytes read so far.
	/// </summary>
	public long TotalRead;

	/// <summary>
	/// Next output byte should be put here.
	/// </summary>
	public byte[] OutputBuffer;

	/// <summary>
	/// Index of the next output byte.
	/// </summary>
	public int OutputOffset;

	/// <summary>
	/// Number of remaining bytes in the output buffer.
	/// </summary>
	public int OutputRemaining;

	/// <summary>
	/// Total number of bytes output so far.
	/// </summary>
	public long TotalWritten;

	/// <summary>
	/// A message string.
	/// </summary>
	public string Label;

	/// <summary>
	/// The deflater.
	/// </summary>
	internal Deflater deflater;

	/// <summary>
	/// The inflater.
	/// </summary>
	internal ChunkState2 inflater;

	/// <summary>
	/// ADLER32 value.
	/// </summary>
	internal uint checksum;

	/// <summary>
	/// The dictionary.
	/// </summary>
	public StreamSource2 Dictionary;

	/// <summary>
	/// Initializes a new instance of the <see cref="DeflateCompressor" /> class.
	/// </summary>
	public DeflateCompressor()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="DeflateCompressor" /> class.
	/// </summary>
	/// <param name="operation">Operation type.</param>
	public DeflateCompressor(ModeKind2 operation)
	{
		// A nonzero return code from initialization throws, instead of returning a partly set up
		// instance.
		switch (operation)
		{
			case ModeKind2.Deflate:
				int retCode = DeflateDefault();
				if (retCode != 0)
					throw new PsdLoadException("deflateInit error");
				break;
			case ModeKind2.Inflate:
				int ret = Inflate();
				if (ret != 0)
					throw new PsdLoadException("inflateInit error");
				break;
			default:
				throw new PsdLoadException(StringTable.DecodeString(2109237633));
		}
	}

	/// <summary>
	/// Gets the checksum.
	/// </summary>
	/// <returns>The checksum.</returns>
	public int GetChecksum()
	{
		// The unsigned checksum is reinterpreted, so values above int.MaxValue come back negative.
		return (int)checksum;
	}

	/// <summary>
	/// Inflate start.
	/// </summary>
	/// <returns>Retcode.</returns>
	public int Inflate()
	{
		return InflateWindow(WindowBits);
	}

	/// <summary>
	/// Inflate start.
	/// </summary>
	/// <param name="w">Is wrap.</param>
	/// <returns>Retcode.</returns>
	public int InflateWithFlush(bool w)
	{
		return InflateWindowFlush(WindowBits, w);
	}

	/// <summary>
	/// Inflate start.
	/// </summary>
	/// <param name="wbits">Bits.</param>
	/// <returns>Retcode.</returns>
	public int InflateWindow(int wbits)
	{
		// Stores the window size, so later Inflate and InflateWithFlush calls reuse it.
		WindowBits = wbits;
		return InflateWindowFlush(wbits, true);
	}

	/// <summary>
	/// Inflate start.
	/// </summary>
	/// <param name="wbits">Bits.</param>
	/// <param name="w">Is wrap.</param>
	/// <returns>Retcode.</returns>
	public int InflateWindowFlush(int wbits, bool w)
	{
		WindowBits = wbits;
		// An inflater and a deflater are never both active; starting one while the other exists
		// throws.
		if (deflater != null)
		{
			throw new PsdLoadException(StringTable.DecodeString(2109237665));
		}

		inflater = new ChunkState2(w);
		return inflater.gqx(this, wbits);
	}

	/// <summary>
	/// Gets the inflate.
	/// </summary>
	/// <param name="f">Inflater.</param>
	/// <returns>Retcode.</returns>
	public int InflateFrom(CompressionStrategy f)
	{
		if (inflater == null)
		{
			throw new PsdLoadException(StringTable.DecodeString(2109237523));
		}

		return inflater.gqx(f);
	}

	/// <summary>
	/// Inflate end.
	/// </summary>
	/// <returns>Retcode.</returns>
	public int EndInflate()
	{
		if (inflater == null)
		{
			throw new PsdLoadException(StringTable.DecodeString(2109237523));
		}

		// Clearing the inflater lets a deflater be started afterwards.
		int ret = inflater.gqy();
		inflater = null;
		return ret;
	}

	/// <summary>
	/// Sinc.
	/// </summary>
	/// <returns>Retcode.</returns>
	public int Finish()
	{
		if (inflater == null)
		{
			throw new PsdLoadException(StringTable.DecodeString(2109237523));
		}

		return inflater.gqz();
	}

	/// <summary>
	/// Deflate init.
	/// </summary>
	/// <returns>Retcode.</returns>
	public int DeflateDefault()
	{
		return InitDeflate(true);
	}

	/// <summary>
	/// Deflate start.
	/// </summary>
	/// <param name="m">Compression method.</param>
	/// <returns>Retcode.</returns>
	public int DeflateWithStrategy(SourceStream m)
	{
		Strategy = m;
		return InitDeflate(true);
	}

	/// <summary>
	/// Deflate start.
	/// </summary>
	/// <param name="m">Compression method.</param>
	/// <param name="w">Is wrap.</param>
	/// <returns>Retcode.</returns>
	public int DeflateStrategyFlush(SourceStream m, bool w)
	{
		Strategy = m;
		return InitDeflate(w);
	}

	/// <summary>
	/// Deflate start.
	/// </summary>
	/// <param name="m">Compression method.</param>
	/// <param name="b">Bits.</param>
	/// <returns>Retcode.</returns>
	public int DeflateStrategyLevel(SourceStream m, int b)
	{
		Strategy = m;
		WindowBits = b;
		return InitDeflate(true);
	}

	/// <summary>
	/// Deflate start.
	/// </summary>
	/// <param name="m">Compression method.</param>
	/// <param name="b">Bits.</param>
	/// <param name="w">Is wrap.</param>
	/// <returns>Retcode.</returns>
	public int DeflateStrategyLevelFlush(SourceStream m, int b, bool w)
	{
		Strategy = m;
		WindowBits = b;
		return InitDeflate(w);
	}

	/// <summary>
	/// Deflate start.
	/// </summary>
	/// <param name="w">Is wrap.</param>
	/// <returns>Retcode.</returns>
	private int InitDeflate(bool w)
	{
		if (inflater != null)
		{
			throw new PsdLoadException(StringTable.DecodeString(2109237515));
		}

		deflater = new Deflater();
		deflater.alil(w);
		// Strategy, WindowBits and Dictionary are read from fields, so the callers above must
		// assign them before this call.
		return deflater.alik(this, Strategy, WindowBits, Dictionary);
	}

	/// <summary>
	/// Sets the deflate.
	/// </summary>
	/// <param name="f">The compression strategy.</param>
	/// <returns>Retcode.</returns>
	public int DeflateFrom(CompressionStrategy f)
	{
		if (deflater == null)
		{
			throw new PsdLoadException(StringTable.DecodeString(2109630484));
		}

		return deflater.avbw(f);
	}

	/// <summary>
	/// Deflate end.
	/// </summary>
	/// <returns>Retcode.</returns>
	public int EndDeflate()
	{
		if (deflater == null)
		{
			throw new PsdLoadException(StringTable.DecodeString(2109630484));
		}

		// This only drops the deflater, after which either a deflate or an inflate can be started.
		deflater = null;
		return 0;
	}

	/// <summary>
	/// Deflate trees.
	/// </summary>
	public void FlushDeflate()
	{
		if (deflater == null)
		{
			throw new PsdLoadException(StringTable.DecodeString(2109630484));
		}

		deflater.alis();
	}

	/// <summary>
	/// Params.
	/// </summary>
	/// <param name="m">Compression method.</param>
	/// <param name="b">Bits.</param>
	/// <returns>Retcode.</returns>
	public int DeflateWithDictionary(SourceStream m, StreamSource2 b)
	{
		if (deflater == null)
		{
			throw new PsdLoadException(StringTable.DecodeString(2109630484));
		}

		return deflater.alik(m, b);
	}

	/// <summary>
	/// Deflate get setDictionary.
	/// </summary>
	/// <param name="d">Dictionary.</param>
	/// <returns>Retcode.</returns>
	public int Process(byte[] d)
	{
		// The inflater takes precedence. With neither one active, this throws.
		if (inflater != null)
		{
			return inflater.gqx(d);
		}

		if (deflater != null)
		{
			return deflater.alik(d);
		}

		throw new PsdLoadException(StringTable.DecodeString(2109237621));
	}
	/// <summary>
	/// Copy.
	/// </summary>
	internal void CopyPendingOutput()
	{
		// Copies as much pending output as fits. With 100 pending bytes and 40 free, 40 are
		// copied, 60 stay pending, and the start advances by 40.
		int len = deflater.algn;
		if (len > OutputRemaining)
		{
			len = OutputRemaining;
		}

		if (len == 0)
		{
			return;
		}

		// Both the source and destination ranges are checked before copying, so a bad offset
		// throws PsdLoadException.
		if (deflater.algl.Length <= deflater.algm || OutputBuffer.Length <= OutputOffset || deflater.algl.Length < deflater.algm + len
		    || OutputBuffer.Length < OutputOffset + len)
		{
			throw new PsdLoadException(
				string.Format(
					StringTable.DecodeString(2109630476),
					deflater.algl.Length,
					deflater.algn));
		}

		System.Array.Copy(deflater.algl, deflater.algm, OutputBuffer, OutputOffset, len);
		OutputOffset += len;
		deflater.algm += len;
		TotalWritten += len;
		OutputRemaining -= len;
		deflater.algn -= len;
		// Once the pending output is drained, its start returns to 0, so the next pending data is
		// read from index 0.
		if (deflater.algn == 0)
			deflater.algm = 0;
	}

	/// <summary>
	/// Read.
	/// </summary>
	/// <param name="bb">Byte array to read data into.</param>
	/// <param name="bd">Byte buffer delta.</param>
	/// <param name="s">Read size.</param>
	/// <returns>Actual read.</returns>
	internal int ReadInput(byte[] bb, int bd, int s)
	{
		// Copies at most s bytes. A result of 0 means no input is left or s is 0.
		int len = InputRemaining;
		if (len > s)
		{
			len = s;
		}

		if (len == 0)
		{
			return 0;
		}

		InputRemaining -= len;
		// Needs an active deflater. The checksum covers exactly the bytes about to be copied, so
		// it must run before InputOffset advances.
		if (deflater.avbt())
		{
			checksum = Adler32Checksum.Update(checksum, InputBuffer, InputOffset, len);
		}

		System.Array.Copy(InputBuffer, InputOffset, bb, bd, len);
		InputOffset += len;
		TotalRead += len;
		return len;
	}
}
