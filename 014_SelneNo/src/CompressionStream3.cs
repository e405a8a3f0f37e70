/*
 * Drives one of two codec engines and tracks the positions around it. The cxx engine is held in
 * deflater and the bhx engine in inflater. Each engine follows a Start, then Feed/Process, then
 * Finish order. Finish clears the field so that engine can be started again. Starting one engine
 * throws while the other is held. ReadOutput pulls input bytes from the TempFileStream2 at offset
 * and may update the Adler checksum. CopyOutput moves the cxx engine's pending bytes into buffer
 * at bufferOffset.
 */
using System;

internal sealed class CompressionStream3
{
	TempFileStream2 stream;

	/// <summary>
	/// Read position in the stream, input bytes still unread, and the running count of bytes read.
	/// ReadOutput advances all three together.
	/// </summary>
	int offset;
	int available;
	long totalRead;

	byte[] buffer;

	/// <summary>
	/// Next write index in buffer and the space left after it. CopyOutput advances the index and
	/// shrinks the space by the same count.
	/// </summary>
	int bufferOffset;
	int bufferRemaining;

	long totalWritten;

	string label;

	[MarkerAttribute5]
	internal cxx deflater;

	[MarkerAttribute5]
	internal bhx inflater;

	/// <summary>
	/// Updated only in ReadOutput, and only when deflater.apbi() is true.
	/// </summary>
	internal long checksum;

	public fpl dictionary;

	/// <summary>
	/// flushMode and compressionLevel are defaults for the start overloads that omit them.
	/// Overloads that take them overwrite the fields, so later calls without arguments reuse the
	/// last values.
	/// </summary>
	public CompressionStrength flushMode = CompressionStrength.Default;

	public int compressionLevel = 15;

	public CompressionStream3()
		: base()
	{
	}

	/// <summary>
	/// Compress starts the cxx engine through StartInflate, and Decompress starts the bhx engine
	/// through StartDeflate. A nonzero start result or any other direction throws.
	/// </summary>
	public CompressionStream3(CompressionDirection direction)
	{
		if (direction == CompressionDirection.Compress)
		{
			if (StartInflate() != 0)
			{
				throw new CodecException4(StringTable.GetString(1522894489));
			}
		}
		else if (direction == CompressionDirection.Decompress)
		{
			if (StartDeflate() != 0)
			{
				throw new CodecException4(StringTable.GetString(1523555399));
			}
		}
		else
		{
			throw new CodecException4(StringTable.GetString(1523555362));
		}
	}

	public long GetChecksum()
	{
		return checksum;
	}

	public TempFileStream2 GetStream()
	{
		return stream;
	}

	public void SetStream(TempFileStream2 value)
	{
		stream = value;
	}

	public int GetOffset()
	{
		return offset;
	}

	public void SetOffset(int value)
	{
		offset = value;
	}

	public int GetAvailable()
	{
		return available;
	}

	public void SetAvailable(int value)
	{
		available = value;
	}

	public long GetTotalRead()
	{
		return totalRead;
	}

	public void SetTotalRead(long value)
	{
		totalRead = value;
	}

	public byte[] GetBuffer()
	{
		return buffer;
	}

	public void SetBuffer(byte[] value)
	{
		buffer = value;
	}

	public int GetBufferOffset()
	{
		return bufferOffset;
	}

	public void SetBufferOffset(int value)
	{
		bufferOffset = value;
	}

	public int GetBufferRemaining()
	{
		return bufferRemaining;
	}

	public void SetBufferRemaining(int value)
	{
		bufferRemaining = value;
	}

	public long GetTotalWritten()
	{
		return totalWritten;
	}

	public void SetTotalWritten(long value)
	{
		totalWritten = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public int StartDeflate()
	{
		return StartDeflate(compressionLevel);
	}

	public int StartDeflate(bool useHeader)
	{
		return StartDeflate(compressionLevel, useHeader);
	}

	public int StartDeflate(int level)
	{
		// The level is stored before delegating, so a later StartDeflate() with no level reuses
		// it. A header is used unless asked otherwise.
		compressionLevel = level;
		return StartDeflate(level, true);
	}

	public int StartDeflate(int level, bool useHeader)
	{
		compressionLevel = level;
		// Only a held cxx engine blocks this. An existing bhx is replaced by the new one without a
		// check.
		if (deflater != null)
		{
			throw new CodecException4(StringTable.GetString(1523555330));
		}

		inflater = new bhx(useHeader);
		return inflater.adrt(this, level);
	}

	public int FeedDeflate(iim flush)
	{
		if (inflater == null)
		{
			throw new CodecException4(StringTable.GetString(1523555504));
		}

		return inflater.adru(flush);
	}

	public int FinishDeflate()
	{
		if (inflater == null)
		{
			throw new CodecException4(StringTable.GetString(1523555504));
		}

		int result = inflater.adrs();
		// Clearing the field makes later Feed or result calls throw until StartDeflate runs again.
		inflater = null;
		return result;
	}

	public int GetDeflateResult()
	{
		if (inflater == null)
		{
			throw new CodecException4(StringTable.GetString(1523555504));
		}

		return inflater.adrw();
	}

	public int StartInflate()
	{
		return StartInflateCore(true);
	}

	public int StartInflate(CompressionStrength strength)
	{
		flushMode = strength;
		return StartInflateCore(true);
	}

	public int StartInflate(CompressionStrength strength, bool useHeader)
	{
		flushMode = strength;
		return StartInflateCore(useHeader);
	}

	public int StartInflate(CompressionStrength strength, int level)
	{
		flushMode = strength;
		compressionLevel = level;
		return StartInflateCore(true);
	}

	public int StartInflate(CompressionStrength strength, int level, bool useHeader)
	{
		flushMode = strength;
		compressionLevel = level;
		return StartInflateCore(useHeader);
	}

	private int StartInflateCore(bool useHeader)
	{
		// Throws while a bhx engine is held. flushMode, compressionLevel and dictionary are read
		// as they stand at this call.
		if (inflater != null)
		{
			throw new CodecException4(StringTable.GetString(1523555496));
		}

		deflater = new cxx();
		deflater.apbj(useHeader);
		return deflater.apbk(this, flushMode, compressionLevel, dictionary);
	}

	public int FeedInflate(iim flush)
	{
		if (deflater == null)
		{
			throw new CodecException4(StringTable.GetString(1522893156));
		}

		return deflater.apbp(flush);
	}

	public int FinishInflate()
	{
		if (deflater == null)
		{
			throw new CodecException4(StringTable.GetString(1522893156));
		}

		int result = deflater.apbm();
		// Clearing the field makes later Feed, Flush or Process calls throw until an inflate start
		// runs again.
		deflater = null;
		return result;
	}

	public void FlushInflate()
	{
		if (deflater == null)
		{
			throw new CodecException4(StringTable.GetString(1522893156));
		}

		deflater.apbl();
	}

	public int ProcessInflate(CompressionStrength strength, fpl strategy)
	{
		if (deflater == null)
		{
			throw new CodecException4(StringTable.GetString(1522893156));
		}

		return deflater.apbn(strength, strategy);
	}

	public int PushBuffer(byte[] data)
	{
		// The bhx engine is checked first. With no engine held, the call throws.
		if (inflater != null)
		{
			return inflater.adrv(data);
		}
		else if (deflater != null)
		{
			return deflater.apbo(data);
		}
		else
		{
			throw new CodecException4(StringTable.GetString(1523556190));
		}
	}

	internal void CopyOutput()
	{
		// Copies min(pending, space) bytes. With aoyi 100 and 40 bytes of space, 40 are copied,
		// aoyh advances by 40 and aoyi becomes 60. The cxx engine must be held.
		int count = deflater.aoyi;
		if (count > GetBufferRemaining())
		{
			count = GetBufferRemaining();
		}

		if (count == 0)
		{
			return;
		}

		// Throws before anything is copied when either start index lies past its array or either
		// range would run past its end. No counters change in that case.
		if (deflater.aoyg.Length <= deflater.aoyh || GetBuffer().Length <= GetBufferOffset() || deflater.aoyg.Length < deflater.aoyh + count || GetBuffer().Length < GetBufferOffset() + count)
		{
			throw new CodecException4(String.Format(StringTable.GetString(1522893148), deflater.aoyg.Length, deflater.aoyi));
		}

		Array.Copy(deflater.aoyg, deflater.aoyh, GetBuffer(), GetBufferOffset(), count);
		SetBufferOffset(GetBufferOffset() + count);

		deflater.aoyh += count;
		SetTotalWritten(GetTotalWritten() + count);
		SetBufferRemaining(GetBufferRemaining() - count);
		deflater.aoyi -= count;
		if (deflater.aoyi == 0)
		{
			// Once all pending bytes are out, the read index in the engine buffer starts again at
			// 0.
			deflater.aoyh = 0;
		}
	}

	internal int ReadOutput(byte[] target, int targetOffset, int size)
	{
		// Reads min(available, size) bytes. With available 10 and size 4, it reads 4 and leaves
		// available at 6. A zero result returns at once and changes nothing.
		int count = GetAvailable();
		if (count > size)
		{
			count = size;
		}

		if (count == 0)
		{
			return 0;
		}

		SetAvailable(GetAvailable() - count);

		if (deflater.apbi())
		{
			// The checksum covers the same range about to be read, using offset before it
			// advances.
			checksum = Adler322.Compute(checksum, GetStream(), GetOffset(), count);
		}

		byte[] array = new byte[count];
		// The position is set explicitly so the read always starts at offset, wherever the stream
		// was left.
		stream.Position = offset;
		GetStream().Read(array, 0, count);

		Array.Copy(array, 0, target, targetOffset, count);
		SetOffset(GetOffset() + count);
		SetTotalRead(GetTotalRead() + count);

		return count;
	}
}
