/*
 * Write only copies bytes into buffer, and framed blocks reach the base stream only when the
 * buffer overflows or Flush is called. Each flush writes the length, the buffered tag, block
 * number and payload, then a checksum from Crc32.Compute, and numbers the next block one higher.
 * Position converts between payload offsets and raw offsets in the framed output, so callers can
 * seek in payload terms. SaveState and RestoreState capture and reinstate the counters and the
 * base position.
 */
using System;
using System.IO;

/// <summary>
/// Write-only stream that frames data into blocks: an 8-byte header, a length prefix, up to 32763
/// payload bytes and a CRC trailer.
/// </summary>
internal sealed class BlockWriteStream : Stream, IStateful
{
	private readonly BigEndianStream baseStream;

	/// <summary>
	/// Base stream offset where framing begins; every Position conversion is measured from it.
	/// </summary>
	private readonly long startPosition;

	/// <summary>
	/// 32771 is 32763 payload bytes plus the 8-byte header: the tag and the 4-byte block number
	/// that follows it.
	/// </summary>
	private readonly byte[] buffer = new byte[32771];

	private long maxPosition;

	private bool isDirty;

	/// <summary>
	/// Bytes held in buffer, including the 8-byte header; 0 means no block is open, so the next
	/// write starts one.
	/// </summary>
	private int bufferUsed;

	/// <summary>
	/// Number written into the next block header; it starts at the caller's value and rises by one
	/// per flushed block.
	/// </summary>
	private int blockCount;

	public BlockWriteStream(BigEndianStream stream, int initialBlockCount)
	{
		baseStream = stream;
		blockCount = initialBlockCount;
		startPosition = stream.Position;
		maxPosition = 0L;
		isDirty = false;
	}

	public int GetBlockCount()
	{
		return blockCount;
	}

	public override bool CanRead => false;

	public override bool CanSeek => baseStream.CanSeek;

	public override bool CanWrite => baseStream.CanWrite;

	public override long Length => baseStream.Length;

	public override long Position
	{
		get
		{
			// Pending bytes are counted with the 4-byte length prefix they will get. A full block
			// takes 32779 raw bytes (4 length, 8 header, 32763 payload, 4 CRC), so 16 of them are
			// framing. Example: 100 bytes written to a fresh stream give bufferUsed 108, a raw
			// offset of 112, and 112 - 12 = 100.
			long rawOffset = baseStream.Position + (bufferUsed > 0 ? bufferUsed + 4 : 0) - startPosition;
			long fullBlocks = rawOffset / 32779;
			long position = rawOffset - fullBlocks * 16;
			// A partly written block has only its 12 leading framing bytes in front of the
			// payload, with no CRC yet.
			if (rawOffset % 32779 > 0)
			{
				position -= 12;
			}
			return position;
		}
		set
		{
			if (value < 0)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(1522903208));
			}
			// Example: value 40000 spans one full block of 32763, so the base position is start +
			// 40000 + 12 + 16.
			long fullBlocks = value / 32763;
			baseStream.Position = startPosition + value + 12 + fullBlocks * 16;
			if (maxPosition < value)
			{
				maxPosition = value;
			}
		}
	}

	public override void Flush()
	{
		// With nothing written since the last flush, no empty block is emitted.
		if (!isDirty)
		{
			return;
		}
		// Flush closes the current block, so the next Write opens a new block with the next
		// number.
		FlushBlock();
		isDirty = false;
		baseStream.Flush();
	}

	public override int Read(byte[] data, int offset, int count)
	{
		throw new System.NotSupportedException();
	}

	public override void Write(byte[] data, int offset, int count)
	{
		// Zero or negative counts write nothing and leave the stream clean.
		if (count <= 0)
		{
			return;
		}
		WriteToBuffer(data, offset, count);
		isDirty = true;
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		switch (origin)
		{
		case SeekOrigin.Begin:
			Position = offset;
			break;
		case SeekOrigin.Current:
			Position = Position + offset;
			break;
		case SeekOrigin.End:
			Position = Length + offset;
			break;
		default:
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522903197));
		}
		return Position;
	}

	public override void SetLength(long value)
	{
	}

	/// <summary>
	/// Only the counters and the base position are captured; the bytes in buffer are not copied.
	/// </summary>
	public object SaveState()
	{
		StreamState state = new StreamState();
		state.SetIsDirty(isDirty);
		state.SetBufferUsed(bufferUsed);
		state.SetBasePosition(baseStream.Position);
		state.SetBlockCount(blockCount);
		return state;
	}

	public void RestoreState(object savedState)
	{
		StreamState state = savedState as StreamState;
		// Anything that is not a StreamState, null included, leaves the stream unchanged.
		if (state == null)
		{
			return;
		}
		isDirty = state.GetIsDirty();
		bufferUsed = state.GetBufferUsed();
		baseStream.Position = state.GetBasePosition();
		blockCount = state.GetBlockCount();
	}

	private void WriteBlockHeader()
	{
		BigEndianConverter.WriteBytesBigEndianUInt32(1717846356u, buffer, 0);
		BigEndianConverter.WriteBytesBigEndianUInt32((uint)blockCount, buffer, 4);
		bufferUsed = 8;
	}

	private void FlushBlock()
	{
		// bufferUsed - 4 is the block number plus the payload, without the tag; a full buffer
		// gives 32771 - 4 = 32767.
		int dataLength = System.Math.Min(32767, bufferUsed - 4);
		baseStream.WriteUInt32((uint)dataLength);
		// The tag and block number go out with the payload, dataLength + 4 bytes in all.
		baseStream.Write(buffer, 0, dataLength + 4);
		// The checksum covers the tag, block number and payload, but not the length prefix.
		int checksum = Crc32.Compute(buffer, dataLength + 4);
		baseStream.WriteUInt32((uint)checksum);
		blockCount++;
		bufferUsed = 0;
	}

	private void WriteToBuffer(byte[] data, int offset, int count)
	{
		if (bufferUsed == 0)
		{
			// Each new block begins with the fixed tag and the current block number.
			WriteBlockHeader();
		}
		// Overflow fills the block to exactly 32771 bytes, flushes it and writes the rest
		// recursively. Example: 50000 bytes into a fresh stream put 32763 in the first block and
		// 17237 in the next.
		if (count + bufferUsed > buffer.Length)
		{
			int available = buffer.Length - bufferUsed;
			WriteToBuffer(data, offset, available);
			FlushBlock();
			WriteToBuffer(data, offset + available, count - available);
		}
		else
		{
			System.Array.Copy(data, offset, buffer, bufferUsed, count);
			bufferUsed += count;
		}
	}

	private sealed class StreamState
	{
		private int bufferUsed;

		private long basePosition;

		private int blockCount;

		private bool isDirty;

		public int GetBufferUsed()
		{
			return bufferUsed;
		}

		public void SetBufferUsed(int value)
		{
			bufferUsed = value;
		}

		public long GetBasePosition()
		{
			return basePosition;
		}

		public void SetBasePosition(long value)
		{
			basePosition = value;
		}

		public bool GetIsDirty()
		{
			return isDirty;
		}

		public void SetIsDirty(bool value)
		{
			isDirty = value;
		}

		public int GetBlockCount()
		{
			return blockCount;
		}

		public void SetBlockCount(int value)
		{
			blockCount = value;
		}
	}
}
