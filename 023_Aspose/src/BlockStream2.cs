/*
 * An in-memory stream that keeps its bytes in 65536-byte blocks held in a list, allocating each
 * block only when a position inside it is first touched. Only one block is current at a time:
 * GetBlock swaps it in, and in compressed mode it passes the outgoing block through
 * BlockCompressor.d and the incoming one through BlockCompressor.v. Read, Write, WriteByte and the
 * indexer all go through GetBlock at Position, so every access moves the cursor. Seek accepts only
 * SeekOrigin.Begin.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class BlockStream2 : Stream
{
	private byte[] GetBlock(long blockSize)
	{
		// Example: Position 70000 falls in block 1, at offset 4464.
		int blockIndex = (int)(Position / blockSize);

		// Adds empty slots until the block at Position exists.
		while (blocks.Count <= blockIndex)
			blocks.Add(null);

		if (currentBlockIndex != blockIndex)
		{
			if (compressBlocks)
			{
				// The current block is written back to its slot only when another block is swapped
				// in, so its list slot may be stale until then.
				if (currentBlock != null)
					blocks[currentBlockIndex] = BlockCompressor.d(currentBlock);

				// A null slot means the block was never touched, so it starts as zeros.
				if (blocks[blockIndex] == null)
					currentBlock = new byte[blockSize];
				else
					currentBlock = BlockCompressor.v(blocks[blockIndex]);
			}
			else
			{
				if (currentBlock != null)
					blocks[currentBlockIndex] = currentBlock;

				if (blocks[blockIndex] == null)
					currentBlock = new byte[blockSize];
				else
					currentBlock = blocks[blockIndex];
			}

			currentBlockIndex = blockIndex;
		}

		return currentBlock;
	}

	private int GetBlockOffset()
	{
		return (int)(Position % blockSize);
	}

	private readonly bool compressBlocks;
	private long length;
	private readonly List<byte[]> blocks;
	private byte[] currentBlock;
	private long position;

	public BlockStream2() : this(null, false) { }
	public BlockStream2(byte[] data) : this(data, false) { }
	public BlockStream2(bool compress) : this(null, compress) { }

	private int blockSize = 65536;
	private int currentBlockIndex = -1;
	private byte[] singleByte = new byte[1];

	public BlockStream2(byte[] data, bool compress)
	{
		blocks = new List<byte[]>(100);
		compressBlocks = compress;

		if (data != null)
			Write(data, 0, data.Length);

		Position = 0;
	}

	public override bool CanRead { get { return true; } }
	public override bool CanSeek { get { return false; } }
	public override bool CanWrite { get { return true; } }
	public override long Length { get { return length; } }
	public sealed override long Position { get { return position; } set { position = value; } }

	public override int Read(byte[] buffer, int offset, int count)
	{
		// Clamping stops reads at length, and each pass copies no further than the end of the
		// current block.
		count = System.Math.Min(count, (int)(length - Position));
		int bytesRead = 0;

		do
		{
			int chunk = System.Math.Min(count, blockSize - GetBlockOffset());
			System.Buffer.BlockCopy(GetBlock(blockSize), GetBlockOffset(), buffer, offset + bytesRead, chunk);

			count -= chunk;
			bytesRead += chunk;
			Position += chunk;
		}
		while (count > 0);

		return bytesRead;
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		if (origin == SeekOrigin.Begin)
		{
			Position = offset;
			return Position;
		}

		throw new System.NotSupportedException(ResourceStrings.GetString(-1405799499));
	}

	public override void SetLength(long value)
	{
		length = value;
	}

	public sealed override void Write(byte[] buffer, int offset, int count)
	{
		do
		{
			int chunk = System.Math.Min(count, blockSize - GetBlockOffset());
			// Length grows to the farthest byte written; blocks skipped by writing past the end
			// stay null and read back as zeros.
			length = System.Math.Max(length, Position + chunk);
			System.Buffer.BlockCopy(buffer, offset, GetBlock(blockSize), GetBlockOffset(), chunk);
			count -= chunk;
			offset += chunk;
			Position += chunk;
		}
		while (count > 0);
	}

	public override int ReadByte()
	{
		int result;

		if (Position >= Length)
			result = -1;
		else
			result = this[(int)Position++];

		return result;
	}

	public override void WriteByte(byte value)
	{
		length = System.Math.Max(length, Position + 1);
		GetBlock(blockSize)[GetBlockOffset()] = value;
		Position++;
	}

	public override void Flush() { }

	[System.Runtime.CompilerServices.IndexerName("Item")]
	public byte this[int index]
	{
		get
		{
			// A read through the indexer leaves Position at index + 1.
			Position = index;
			Read(singleByte, 0, 1);
			return singleByte[0];
		}
	}

	public byte[] ToArray()
	{
		// The cursor is saved and restored, so ToArray leaves Position unchanged.
		long pos = Position;
		Position = 0;
		byte[] bytes = new byte[Length];
		Read(bytes, 0, (int)Length);
		Position = pos;
		return bytes;
	}

	protected override void Dispose(bool disposing)
	{
		blocks.Clear();
		currentBlock = null;
		base.Dispose(disposing);
	}
}
