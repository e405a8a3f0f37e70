/*
 * Holds input and output buffers with their offsets, available counts and running totals, which an
 * Inflater or Deflater advances as it works. Init calls create the engine, chunk calls drive it,
 * and End calls finish it and drop it. Every other call returns -2 while its engine is null.
 * FlushPendingOutput and ReadChecksummedInput move bytes between the inflater's own buffer and the
 * caller's, keeping offsets, counts and totals in step.
 */
using System;

internal sealed class CompressionStream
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

	internal Inflater inflater;

	internal Deflater deflater;

	internal int streamStatus;

	public long checksum;

	internal Adler32 checksumCalculator = new Adler32();

	/// <summary>
	/// The 15 passed here reaches InitDeflateCore as window bits.
	/// </summary>
	public int InitDeflate()
	{
		return InitDeflateLevel(15);
	}

	public int InitDeflateRaw(bool raw)
	{
		return InitDeflateCore(15, raw);
	}

	public int InitDeflateLevel(int bits)
	{
		return InitDeflateCore(bits, false);
	}

	/// <summary>
	/// Raw mode is carried by the sign of the window bits, so raw with 15 hands -15 to the
	/// deflater.
	/// </summary>
	public int InitDeflateCore(int bits, bool raw)
	{
		deflater = new Deflater();
		return deflater.sla(this, raw ? -bits : bits);
	}

	public int DeflateChunk(int flush)
	{
		if (deflater == null)
		{
			return -2;
		}

		return deflater.slb(this, flush);
	}

	public int EndDeflate()
	{
		if (deflater == null)
		{
			return -2;
		}

		// The deflater is dropped after ending, so later deflate calls return -2 until an init
		// call runs again.
		int result = deflater.slb(this);
		deflater = null;
		return result;
	}

	public int ResetDeflate()
	{
		if (deflater == null)
		{
			return -2;
		}

		return deflater.slc(this);
	}

	public int SetDeflateDictionary(byte[] dictionary, int length)
	{
		if (deflater == null)
		{
			return -2;
		}

		return deflater.sla(this, dictionary, length);
	}

	public int InitInflateLevel(int level)
	{
		return InitInflateWindow(level, 15);
	}

	public int InitInflateRaw(int level, bool raw)
	{
		return InitInflateCore(level, 15, raw);
	}

	public int InitInflateWindow(int level, int bits)
	{
		return InitInflateCore(level, bits, false);
	}

	public int InitInflateCore(int level, int bits, bool raw)
	{
		inflater = new Inflater();
		return inflater.bast(this, level, raw ? -bits : bits);
	}

	public int InflateChunk(int flush)
	{
		if (inflater == null)
		{
			return -2;
		}

		return inflater.basu(this, flush);
	}

	public int EndInflate()
	{
		if (inflater == null)
		{
			return -2;
		}

		int result = inflater.batc();
		inflater = null;
		return result;
	}

	public int InflateChunkCount(int level, int strategy)
	{
		if (inflater == null)
		{
			return -2;
		}

		return inflater.basu(this, level, strategy);
	}

	public int SetInflateDictionary(byte[] dictionary, int length)
	{
		if (inflater == null)
		{
			return -2;
		}

		return inflater.bast(this, dictionary, length);
	}

	/// <summary>
	/// Copies as much of the inflater's pending output as fits in the caller's buffer. With 10
	/// bytes pending and 4 available, 4 are copied and 6 stay pending. The read index goes back to
	/// 0 once nothing is pending.
	/// </summary>
	internal void FlushPendingOutput()
	{
		int num = inflater.baqs;
		if (num > outputAvailable)
		{
			num = outputAvailable;
		}
		if (num == 0)
		{
			return;
		}

		Array.Copy(inflater.baqp, inflater.baqr, outputBuffer, outputOffset, num);
		outputOffset += num;
		inflater.baqr += num;
		totalOut += num;
		outputAvailable -= num;
		inflater.baqs -= num;
		if (inflater.baqs == 0)
		{
			inflater.baqr = 0;
		}
	}

	internal int ReadChecksummedInput(byte[] buffer, int offset, int count)
	{
		int num = inputAvailable;
		if (num > count)
		{
			num = count;
		}
		if (num == 0)
		{
			return 0;
		}

		inputAvailable -= num;
		// The Adler-32 checksum is updated over these bytes before they are copied, and only while
		// inflater.baqt is 0.
		if (inflater.baqt == 0)
		{
			checksum = checksumCalculator.Update(checksum, inputBuffer, inputOffset, num);
		}
		Array.Copy(inputBuffer, inputOffset, buffer, offset, num);
		inputOffset += num;
		totalIn += num;

		return num;
	}

	public void ReleaseBuffers()
	{
		inputBuffer = null;
		outputBuffer = null;
		message = null;
		checksumCalculator = null;
	}
}
