/*
 * Holds the input and output buffers, positions and byte totals shared with a StreamEncoder or
 * StreamDecoder, and forwards each call to whichever one has been created. Callers set up the
 * arrays, call an Init method, repeat the step calls, then finish. A finish call drops that coder,
 * so its step calls return -2 until it is created again.
 */
using System;

internal sealed class DeflateState
{
	public byte[] InputBuffer;
	public int NextIn;
	public int AvailIn;
	public long TotalIn;
	public byte[] OutputBuffer;
	public int NextOut;
	public int AvailOut;
	public long TotalOut;
	public string Message;
	internal StreamEncoder encoder;
	internal StreamDecoder decoder;
	internal int flags;
	public long checksum;
	internal ChecksumCalculator checksumCalculator = new ChecksumCalculator();

	public int InitDefault()
	{
		return InitWithLevel(15);
	}

	public int InitWithMode(bool raw)
	{
		return InitCore(15, raw);
	}

	public int InitWithLevel(int windowBits)
	{
		return InitCore(windowBits, false);
	}

	public int InitCore(int windowBits, bool raw)
	{
		decoder = new StreamDecoder();
		// A raw stream is requested by negating the window size, so 15 is passed on as -15.
		return decoder.Initialize(this, raw ? -windowBits : windowBits);
	}

	public int DeflateStep(int flush)
	{
		if (decoder == null)
		{
			return -2;
		}
		return decoder.Process(this, flush);
	}

	public int FinishStream()
	{
		if (decoder == null)
		{
			return -2;
		}
		int ret = decoder.End(this);
		// Clearing the decoder makes later decoder calls return -2 instead of reaching an ended
		// decoder.
		decoder = null;
		return ret;
	}

	public int ResetStream()
	{
		if (decoder == null)
		{
			return -2;
		}
		return decoder.Reset(this);
	}

	public int DeflateBuffer(byte[] dictionary, int dictLength)
	{
		if (decoder == null)
		{
			return -2;
		}
		return decoder.SetDictionary(this, dictionary, dictLength);
	}

	public int InitWithWindow(int level)
	{
		return InitWindowed(level, 15);
	}

	public int DeflateWithFlush(int level, bool raw)
	{
		return InitWindowedCore(level, 15, raw);
	}

	public int InitWindowed(int level, int windowBits)
	{
		return InitWindowedCore(level, windowBits, false);
	}

	public int InitWindowedCore(int level, int windowBits, bool raw)
	{
		encoder = new StreamEncoder();
		return encoder.Initialize(this, level, raw ? -windowBits : windowBits);
	}

	public int EncodeStep(int flush)
	{
		if (encoder == null)
		{
			return -2;
		}
		return encoder.Process(this, flush);
	}

	public int FinishEncoder()
	{
		if (encoder == null)
		{
			return -2;
		}
		int ret = encoder.End();
		encoder = null;
		return ret;
	}

	public int EncodeWithFlush(int level, int strategy)
	{
		if (encoder == null)
		{
			return -2;
		}
		return encoder.SetParameters(this, level, strategy);
	}

	public int EncodeBuffer(byte[] dictionary, int dictLength)
	{
		if (encoder == null)
		{
			return -2;
		}
		return encoder.SetDictionary(this, dictionary, dictLength);
	}

	internal void FlushPending()
	{
		// Moves as many pending encoder bytes as fit in the output window. With 100 pending and
		// AvailOut 40, 40 bytes are copied, 60 stay pending and PendingOffset moves forward by 40;
		// once nothing is pending the offset returns to 0.
		int len = encoder.PendingCount;
		if (len > AvailOut)
		{
			len = AvailOut;
		}
		if (len == 0)
		{
			return;
		}
		System.Array.Copy(encoder.PendingBuffer, encoder.PendingOffset, OutputBuffer, NextOut, len);
		NextOut += len;
		encoder.PendingOffset += len;
		TotalOut += len;
		AvailOut -= len;
		encoder.PendingCount -= len;
		if (encoder.PendingCount == 0)
		{
			encoder.PendingOffset = 0;
		}
	}

	internal int ReadInput(byte[] buf, int offset, int size)
	{
		int len = AvailIn;
		if (len > size)
		{
			len = size;
		}
		if (len == 0)
		{
			return 0;
		}
		AvailIn -= len;
		// The checksum reads InputBuffer at the old NextIn, so it must run before NextIn is
		// advanced. It is skipped when encoder.NoHeader is non-zero.
		if (encoder.NoHeader == 0)
		{
			checksum = checksumCalculator.Update(checksum, InputBuffer, NextIn, len);
		}
		System.Array.Copy(InputBuffer, NextIn, buf, offset, len);
		NextIn += len;
		TotalIn += len;
		return len;
	}

	public void Release()
	{
		InputBuffer = null;
		OutputBuffer = null;
		Message = null;
		checksumCalculator = null;
	}
}
