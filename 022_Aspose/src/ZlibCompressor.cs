/*
 * Drives a DeflateState engine with caller-managed input and output buffers, offsets, available
 * counts and running totals. The constructor initializes the engine at level 6 with wrap on.
 * Process runs a step and End tears the engine down; after End, Process, End and ResetState throw
 * until Deflate or Initialize(level, wrap) builds a new one. ReadInput and FlushPending move bytes
 * between the public buffers and the engine.
 */
using System;
using Aspose.PSD.CoreExceptions;

internal sealed class ZlibCompressor
{
	public byte[] inputBuffer;

	public int inputOffset;

	public int inputAvailable;

	public long totalIn;

	public byte[] outputBuffer;

	public int outputOffset;

	public int outputAvailable;

	public long totalOut;

	internal DeflateState stream;

	private long checksum;

	public int flushMode;

	private int level = 6;

	public int windowBits = 15;

	public ZlibCompressor()
	{
		int num = Initialize();
		if (num != 0)
		{
			throw new CompressorException(StringTable.DecodeString(2109630707));
		}
	}

	public long GetChecksum()
	{
		return checksum;
	}

	public void SetChecksum(long checksum)
	{
		this.checksum = checksum;
	}

	public int GetLevel()
	{
		return level;
	}

	public void SetLevel(int level)
	{
		this.level = level;
	}

	private int Initialize()
	{
		return Initialize(true);
	}

	public int Deflate(int level)
	{
		SetLevel(level);
		return Initialize(true);
	}

	public int Initialize(int level, bool wrap)
	{
		SetLevel(level);
		return Initialize(wrap);
	}

	private int Initialize(bool wrap)
	{
		// Each call builds a fresh DeflateState and replaces the previous one.
		stream = new DeflateState();
		stream.los(wrap);
		return stream.los(this, GetLevel());
	}

	public int Process(bool flush)
	{
		if (stream == null)
		{
			throw new CompressorException(StringTable.DecodeString(2109630484));
		}
		return stream.apve(flush);
	}

	public int End()
	{
		if (stream == null)
		{
			throw new CompressorException(StringTable.DecodeString(2109630484));
		}
		int num = stream.lou();
		stream = null;
		return num;
	}

	public void ResetState()
	{
		if (stream == null)
		{
			throw new CompressorException(StringTable.DecodeString(2109630484));
		}
		stream.apvd();
	}

	internal void FlushPending()
	{
		// Example: 100 pending bytes with outputAvailable 40 copy 40, leave 60 pending and move
		// the start offset in the engine buffer on by 40; once none remain, the offset resets to
		// 0.
		int num = stream.apvb();
		if (num > outputAvailable)
		{
			num = outputAvailable;
		}
		if (num == 0)
		{
			return;
		}
		// Throws rather than copying when the pending range in the engine or the destination range
		// would pass the end of its array.
		if (stream.apvc().Length <= stream.lot() || outputBuffer.Length <= outputOffset || stream.apvc().Length < stream.lot() + num || outputBuffer.Length < outputOffset + num)
		{
			throw new CompressorException(string.Format(StringTable.DecodeString(2109630476), stream.apvc().Length, stream.apvb()));
		}
		Array.Copy(stream.apvc(), stream.lot(), outputBuffer, outputOffset, num);
		outputOffset += num;
		totalOut += num;
		outputAvailable -= num;
		stream.los(stream.apvb() - num);
		if (stream.apvb() == 0)
		{
			stream.lot(0);
			return;
		}
		stream.lot(stream.lot() + num);
	}

	internal int ReadInput(byte[] buffer, int offset, int size)
	{
		// Example: inputAvailable 10 and size 4 copy 4 bytes and leave 6; the Adler-32 update,
		// done only when stream.los() is true, covers the same bytes as the copy.
		int num = inputAvailable;
		if (num > size)
		{
			num = size;
		}
		if (num == 0)
		{
			return 0;
		}
		inputAvailable -= num;
		if (stream.los())
		{
			SetChecksum(Adler32.Update((uint)GetChecksum(), inputBuffer, inputOffset, num));
		}
		Array.Copy(inputBuffer, inputOffset, buffer, offset, num);
		inputOffset += num;
		totalIn += num;
		return num;
	}
}
