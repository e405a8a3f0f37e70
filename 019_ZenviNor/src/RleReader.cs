/*
 * Decodes a run-length byte stream that is read in chunks from a StreamContainer into caller
 * buffers. Read takes header bytes from the current chunk and calls FillBuffer when the chunk is
 * used up. Output that does not fit is kept in the repeat fields or in pending, and FlushPending
 * writes it at the start of the next Read.
 */
using System;
using System.Linq;
using ZenviNor;
using ZenviNor.CadExceptions.Compressors;

internal sealed class RleReader
{
	private readonly StreamContainer stream;

	private readonly byte[] data;

	private long remaining;

	private int bufferLength;

	private int bufferPos;

	private RunState state;

	private byte[] pending;

	private int pendingIndex;

	private byte repeatValue;

	private int repeatCount;

	private long streamPosition;

	public RleReader(StreamContainer stream, long length)
	{
		this.stream = stream;
		remaining = length;
		data = ArrayAllocator.amub(length, false);
		// streamPosition marks where the next chunk starts, and FillBuffer seeks back to it before
		// each refill.
		bufferLength = stream.Read(data);
		streamPosition = stream.Position;
	}

	public int Read(byte[] buffer, int offset, int count)
	{
		// count works as an exclusive end index in buffer, and the return value is the offset
		// reached, not a byte count.
		count = Math.Min(count, buffer.Length);
		FlushPending(buffer, ref offset, count);
		if (state != RunState.None)
		{
			return offset;
		}
		while (offset < count && bufferLength > 0)
		{
			if (bufferPos == bufferLength)
			{
				FillBuffer();
			}
			byte header = data[bufferPos++];
			if (header > 127)
			{
				// For example, header 254 gives 257 - 254 = 3 copies of the next byte, and header
				// 128 gives 129 copies.
				int runLength = 257 - header;
				if (bufferPos == bufferLength)
				{
					FillBuffer();
				}
				byte value = data[bufferPos++];
				int toCopy = Math.Min(runLength, count - offset);
				for (int i = 0; i < toCopy; i++)
				{
					buffer[offset++] = value;
				}
				runLength -= toCopy;
				if (runLength <= 0)
				{
					continue;
				}
				// The rest of the run is kept so that FlushPending can finish it on the next call.
				repeatValue = value;
				repeatCount = runLength;
				state = RunState.Repeat;
				break;
			}
			// Headers 0 to 127 announce header + 1 literal bytes, so header 2 copies the next
			// three bytes unchanged.
			int literalLength = header + 1;
			int pendingPos = 0;
			while (literalLength > 0)
			{
				if (bufferPos == bufferLength)
				{
					FillBuffer();
				}
				int chunk = Math.Min(bufferLength - bufferPos, literalLength);
				chunk = Math.Min(chunk, count - offset);
				for (int j = 0; j < chunk; j++)
				{
					buffer[offset++] = data[bufferPos++];
				}
				literalLength -= chunk;
				if (literalLength <= 0 || count != offset)
				{
					continue;
				}
				// When the output fills in the middle of a literal, the remaining literal bytes go
				// into pending so that the input stays aligned on the next header.
				if (pendingPos == 0)
				{
					pending = new byte[literalLength];
					pendingIndex = 0;
					state = RunState.Literal;
				}
				chunk = Math.Min(bufferLength - bufferPos, literalLength);
				int k = pendingPos;
				for (; k < chunk + pendingPos; k++)
				{
					pending[k] = data[bufferPos++];
				}
				literalLength -= chunk;
				pendingPos = k;
			}
		}
		return offset;
	}

	private void FlushPending(byte[] buffer, ref int offset, int count)
	{
		if (state == RunState.Literal)
		{
			int toCopy = Math.Min(count - offset, pending.Length - pendingIndex);
			for (int i = 0; i < toCopy; i++)
			{
				buffer[offset++] = pending[pendingIndex++];
			}
			if (pending.Length - pendingIndex == 0)
			{
				state = RunState.None;
				pending = null;
			}
			return;
		}
		if (state != RunState.Repeat)
		{
			return;
		}
		int toFill = Math.Min(count - offset, repeatCount);
		for (int j = 0; j < toFill; j++)
		{
			buffer[offset++] = repeatValue;
		}
		repeatCount -= toFill;
		if (repeatCount == 0)
		{
			state = RunState.None;
		}
	}

	private void FillBuffer()
	{
		// remaining drops by the chunk just used. Nothing left to read, or a short read, throws
		// RleCompressorException.
		remaining -= bufferLength;
		long toRead = Math.Min(remaining, data.Length);
		if (toRead <= 0)
		{
			throw new RleCompressorException(ResourceStrings2.GetString(-923318127));
		}
		bufferPos = 0;
		stream.Position = streamPosition;
		bufferLength = stream.Read(data, 0, (int)toRead);
		streamPosition += bufferLength;
		if (bufferLength != toRead)
		{
			throw new RleCompressorException(ResourceStrings2.GetString(-923318183));
		}
	}
}
