/*
 * Carries the buffers, offsets, counters and checksum of a zlib-style stream and forwards inflate
 * and deflate calls to an Inflater or Deflater created by the matching init method. Any operation
 * on a side that has not been initialised, or has been ended, returns -2 without touching the
 * buffers. The engines call back into CopyPendingOutput and ReadInput to move bytes between the
 * caller's buffers and their own, and these update totalIn, totalOut and adler as they go.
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

	internal Deflater deflater;

	internal Inflater inflater;

	internal int status;

	public long adler;

	internal Adler32Calculator checksum = new Adler32Calculator();

	public CompressionStream()
	{
	}

	public int InitInflate()
	{
		return this.InitWithWindowBits(15);
	}

	public int InitRawInflate(bool noHeader)
	{
		return this.InitInflateWithOptions(15, noHeader);
	}

	public int InitWithWindowBits(int windowBits)
	{
		return this.InitInflateWithOptions(windowBits, false);
	}

	public int InitInflateWithOptions(int windowBits, bool noHeader)
	{
		this.inflater = new Inflater();
		// noHeader is passed as negated window bits, so Init receives -15 instead of 15 for the
		// default window.
		return this.inflater.Init(this, noHeader ? (-windowBits) : windowBits);
	}

	public int Inflate(int flush)
	{
		if (this.inflater == null)
		{
			return -2;
		}
		return this.inflater.Inflate(this, flush);
	}

	public int EndInflate()
	{
		if (this.inflater == null)
		{
			return -2;
		}
		int result = this.inflater.End(this);
		// Clearing the engine makes later inflate calls return -2 until an init method runs again.
		this.inflater = null;
		return result;
	}

	public int Sync()
	{
		if (this.inflater == null)
		{
			return -2;
		}
		return this.inflater.Sync(this);
	}

	public int SetDictionary(byte[] dictionary, int length)
	{
		if (this.inflater == null)
		{
			return -2;
		}
		return this.inflater.SetDictionary(this, dictionary, length);
	}

	public int InitDeflate(int level)
	{
		return this.InitDeflateLevel(level, 15);
	}

	public int DeflateWithMode(int level, bool noHeader)
	{
		return this.InitDeflateWithOptions(level, 15, noHeader);
	}

	public int InitDeflateLevel(int level, int windowBits)
	{
		return this.InitDeflateWithOptions(level, windowBits, false);
	}

	public int InitDeflateWithOptions(int level, int windowBits, bool noHeader)
	{
		this.deflater = new Deflater();
		return this.deflater.Init(this, level, noHeader ? (-windowBits) : windowBits);
	}

	public int Deflate(int flush)
	{
		if (this.deflater == null)
		{
			return -2;
		}
		return this.deflater.Deflate(this, flush);
	}

	public int EndDeflate()
	{
		if (this.deflater == null)
		{
			return -2;
		}
		int result = this.deflater.End();
		this.deflater = null;
		return result;
	}

	public int DeflateWithParams(int level, int strategy)
	{
		if (this.deflater == null)
		{
			return -2;
		}
		return this.deflater.SetParams(this, level, strategy);
	}

	public int DeflateWithInput(byte[] dictionary, int length)
	{
		if (this.deflater == null)
		{
			return -2;
		}
		return this.deflater.SetDictionary(this, dictionary, length);
	}

	internal void CopyPendingOutput()
	{
		// Copies no more than the free output space; for example, 100 pending bytes with 40 free
		// copies 40, leaving 60 pending starting 40 bytes further on for the next call.
		int length = this.deflater.pending;
		if (length > this.outputAvailable)
		{
			length = this.outputAvailable;
		}
		if (length == 0)
		{
			return;
		}
		System.Array.Copy(this.deflater.pendingBuffer, this.deflater.pendingOffset, this.outputBuffer, this.outputOffset, length);
		this.outputOffset += length;
		this.deflater.pendingOffset += length;
		this.totalOut += length;
		this.outputAvailable -= length;
		this.deflater.pending -= length;
		// Once drained, the pending offset rewinds so new pending data starts at the beginning of
		// the buffer.
		if (this.deflater.pending == 0)
		{
			this.deflater.pendingOffset = 0;
		}
	}

	internal int ReadInput(byte[] buffer, int offset, int size)
	{
		int length = this.inputAvailable;
		if (length > size)
		{
			length = size;
		}
		if (length == 0)
		{
			return 0;
		}
		this.inputAvailable -= length;
		// The checksum covers the input before it is copied and runs only when the deflater writes
		// a header; because this reads the deflater, the method is meant for the deflate side.
		if (this.deflater.noHeader == 0)
		{
			this.adler = this.checksum.Update(this.adler, this.inputBuffer, this.inputOffset, length);
		}
		System.Array.Copy(this.inputBuffer, this.inputOffset, buffer, offset, length);
		this.inputOffset += length;
		this.totalIn += length;
		return length;
	}

	/// <summary>
	/// Drops references to the buffers, message and checksum; the inflater and deflater fields are
	/// left as they are.
	/// </summary>
	public void Release()
	{
		this.inputBuffer = null;
		this.outputBuffer = null;
		this.message = null;
		this.checksum = null;
	}
}
