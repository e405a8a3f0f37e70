/*
 * Decodes PackBits-style run-length data from a StreamContainer into a ChunkedByteArray, reading
 * the encoded bytes through an internal buffer that is refilled from the base stream as it
 * empties. ReadRle can stop in the middle of a run or a literal. It then stores the leftover run
 * value and count, or the leftover literal bytes, and sets state so that DrainPending emits them
 * first on the next call. A null destination advances the same state without writing anything.
 * Disposing releases the base stream through StreamCache.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.Compressors;

internal sealed class RleDecodingStream : DisposableObject
{
	private readonly StreamContainer baseStream;

	private readonly ChunkedByteArray buffer;

	/// <summary>
	/// Counts encoded bytes from the start of the current buffer to the end of the data;
	/// RefillBuffer subtracts the consumed buffer before reading more.
	/// </summary>
	private long remainingBytes;

	private long bufferLength;

	private long bufferPosition;

	private RleState state;

	private byte[] pendingLiteral;

	private long pendingLiteralPosition;

	private byte pendingValue;

	private long pendingRepeatCount;

	/// <summary>
	/// Stream offset just past the last byte loaded. RefillBuffer seeks here first, so reading
	/// continues from the right place even if the stream was moved between calls.
	/// </summary>
	private long streamPosition;

	public RleDecodingStream(StreamContainer stream, long dataSize)
	{
		baseStream = stream;
		remainingBytes = dataSize;
		buffer = ChunkedArrayFactory.GetAllocator(AllocationMode.Standard).Allocate(dataSize);
		ChunkedByteArray.EnsureIntRange(buffer.GetLength());
		bufferLength = (int)buffer.ReadFromContainer(0L, (int)buffer.GetLength(), stream);
		streamPosition = stream.Position;
	}

	public StreamContainer GetBaseStream()
	{
		return baseStream;
	}

	/// <summary>
	/// count is an end index in destination, not a length: bytes are written from offset up to
	/// count, and the new offset is returned.
	/// </summary>
	public long ReadRle(ChunkedByteArray destination, long offset, long count)
	{
		if (destination != null)
		{
			count = Math.Min(count, destination.GetLength());
		}
		DrainPending(destination, ref offset, count);
		// If DrainPending left stored data unfinished, the destination is already full and no new
		// header is decoded until the next call.
		if (state == RleState.None)
		{
			while (offset < count && bufferLength > 0)
			{
				if (bufferPosition == bufferLength)
				{
					RefillBuffer();
				}
				byte header = buffer[bufferPosition++];
				if (header > sbyte.MaxValue)
				{
					// A header above 127 repeats the next byte 257 minus header times, so 0xFF
					// gives 2 copies and 0x81 gives 128.
					long repeatCount = 257 - header;
					if (bufferPosition == bufferLength)
					{
						RefillBuffer();
					}
					byte value = buffer[bufferPosition++];
					long toWrite = Math.Min(repeatCount, count - offset);
					if (destination != null)
					{
						for (long i = 0L; i < toWrite; i++)
						{
							destination[offset++] = value;
						}
					}
					else
					{
						offset += toWrite;
					}
					repeatCount -= toWrite;
					if (repeatCount > 0)
					{
						pendingValue = value;
						pendingRepeatCount = repeatCount;
						state = RleState.Repeat;
						break;
					}
					continue;
				}
				// A header from 0 to 127 copies header plus one bytes as they are, so 127 gives
				// 128 bytes.
				long literalCount = header + 1;
				int stored = 0;
				while (literalCount > 0)
				{
					if (bufferPosition == bufferLength)
					{
						RefillBuffer();
					}
					long chunk = Math.Min(bufferLength - bufferPosition, literalCount);
					chunk = Math.Min(chunk, count - offset);
					if (destination != null)
					{
						for (long j = 0L; j < chunk; j++)
						{
							destination[offset++] = buffer[bufferPosition++];
						}
					}
					else
					{
						offset += chunk;
						bufferPosition += chunk;
					}
					literalCount -= chunk;
					// The destination filled up in the middle of a literal, so the unread literal
					// bytes are moved into pendingLiteral for DrainPending.
					if (literalCount > 0 && count == offset)
					{
						if (stored == 0)
						{
							pendingLiteral = new byte[literalCount];
							pendingLiteralPosition = 0L;
							state = RleState.Literal;
						}
						chunk = Math.Min(bufferLength - bufferPosition, literalCount);
						int k = stored;
						for (; k < chunk + stored; k++)
						{
							pendingLiteral[k] = buffer[bufferPosition++];
						}
						literalCount -= chunk;
						stored = k;
					}
				}
			}
		}
		return offset;
	}

	/// <summary>
	/// Only the buffer position is reset; the run state and the remaining-byte count stay as they
	/// are.
	/// </summary>
	public void Rewind()
	{
		bufferPosition = 0L;
	}

	/// <summary>
	/// Releases the managed resources.
	/// </summary>
	protected override void ReleaseManagedResources()
	{
		StreamCache cache = StreamCache.GetInstance();
		cache.ReleaseContainer(baseStream);
		base.ReleaseManagedResources();
	}

	private void DrainPending(ChunkedByteArray destination, ref long offset, long count)
	{
		if (state == RleState.Literal)
		{
			long toCopy = Math.Min(count - offset, pendingLiteral.Length - pendingLiteralPosition);
			if (destination != null)
			{
				for (int i = 0; i < toCopy; i++)
				{
					destination[offset++] = pendingLiteral[pendingLiteralPosition++];
				}
			}
			else
			{
				offset += toCopy;
				pendingLiteralPosition += toCopy;
			}
			long left = pendingLiteral.Length - pendingLiteralPosition;
			if (left == 0L)
			{
				state = RleState.None;
				pendingLiteral = null;
			}
		}
		else
		{
			if (state != RleState.Repeat)
			{
				return;
			}
			long toWrite = Math.Min(count - offset, pendingRepeatCount);
			if (destination != null)
			{
				for (int j = 0; j < toWrite; j++)
				{
					destination[offset++] = pendingValue;
				}
			}
			else
			{
				offset += toWrite;
			}
			pendingRepeatCount -= toWrite;
			if (pendingRepeatCount == 0L)
			{
				state = RleState.None;
			}
		}
	}

	private void RefillBuffer()
	{
		// Throws when the data size is used up, and also when the stream returns fewer bytes than
		// requested.
		remainingBytes -= bufferLength;
		long toRead = Math.Min(remainingBytes, buffer.GetLength());
		if (toRead <= 0L)
		{
			throw new RleCompressorException(StringTable.DecodeString(2109631415));
		}
		bufferPosition = 0L;
		baseStream.Position = streamPosition;
		ChunkedByteArray.EnsureIntRange(buffer.GetLength());
		bufferLength = buffer.ReadFromContainer(0L, (int)toRead, baseStream);
		streamPosition += bufferLength;
		if (bufferLength != toRead)
		{
			throw new RleCompressorException(StringTable.DecodeString(2109631487));
		}
	}
}
