/*
 * Unpacks variable-width codes, least significant bit first, from length-prefixed data blocks read
 * from a shared stream. Each block read locks the stream's SyncRoot, seeks to the saved position
 * and then saves the new position. This lets other users move the stream between reads.
 */
using System;
using SelneNo;

internal class GifBlockReader : LzDecoderBase
{
	/// <summary>
	/// Index where code bytes start in DataBuffer. The buffer holds 255 bytes past it, the largest
	/// length a one-byte prefix allows.
	/// </summary>
	private int dataOffset;

	private StreamContainer sourceStream;

	private int dataEnd;

	private long streamPosition;

	protected GifBlockReader(StreamContainer stream, int meaningfulBits, EncoderKind order, int bufferLength)
		: base(meaningfulBits, order)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312530462));
		}
		lock (stream.SyncRoot)
		{
			sourceStream = stream;
			streamPosition = sourceStream.Position;
		}
		dataOffset = bufferLength;
		DataBuffer = new byte[255 + dataOffset];
		// Setting dataEnd equal to BufferPosition means the first ReadNextCode fetches a block at
		// once.
		dataEnd = dataOffset;
		BufferPosition = dataOffset;
	}

	protected byte[] GetBuffer()
	{
		return DataBuffer;
	}

	protected void SetBuffer(byte[] data)
	{
		DataBuffer = data;
	}

	protected StreamContainer GetStream()
	{
		return sourceStream;
	}

	protected override ResultInfo ReadNextCode()
	{
		ResultInfo result = default(ResultInfo);
		result.IsValid = true;
		int num = EoiCode;
		// Bytes are stacked above the bits already held. For example, with a 9-bit code size and
		// no bits held, two bytes are loaded, the low 9 bits are returned and 7 bits are kept.
		while (BitCount < GetCodeSize())
		{
			if (BufferPosition < dataEnd)
			{
				int num2 = BufferPosition++;
				BitAccumulator = ((int)DataBuffer[num2] << BitCount) | BitAccumulator;
				BitCount += 8;
			}
			else
			{
				ResultInfo blockResult = ReadBlock();
				if (!blockResult.IsValid)
				{
					return blockResult;
				}
				dataEnd = blockResult.Code;
				// A zero-length block ends the data. dataEnd stays at zero, so EoiCode is
				// returned.
				if (dataEnd <= 0)
				{
					break;
				}
				dataEnd += dataOffset;
				BufferPosition = dataOffset;
			}
		}
		if (dataEnd > 0)
		{
			num = (BitAccumulator & GetCodeMask());
			BitAccumulator >>= GetCodeSize();
			BitCount -= GetCodeSize();
		}
		result.Code = num;
		return result;
	}

	/// <summary>
	/// Reads a length-prefixed data sub-block from the stream.
	/// </summary>
	/// <returns></returns>
	protected virtual ResultInfo ReadBlock()
	{
		ResultInfo result = default(ResultInfo);
		result.IsValid = false;
		// The finally block records the position even when a short read fails.
		lock (sourceStream.SyncRoot)
		{
			try
			{
				sourceStream.Position = streamPosition;
				if (sourceStream.Read(DataBuffer, 0, 1) != 1)
				{
					result.ErrorMessage = StringDecoder.DecodeString(312530453);
					return result;
				}
				int num = DataBuffer[0];
				if (sourceStream.Read(DataBuffer, 1, num) != num)
				{
					result.ErrorMessage = StringDecoder.DecodeString(312530453);
					return result;
				}
				result.IsValid = true;
				result.Code = num;
				return result;
			}
			finally
			{
				streamPosition = sourceStream.Position;
			}
		}
	}
}
