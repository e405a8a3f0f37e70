/*
 * Copies a run of sources into separate byte blocks and later lays them out back to back in a
 * caller's buffer, spreading extra bytes evenly between blocks to reach a chosen total length.
 * LoadBlocks must run before TrySeek and WriteBlocks. TrySeek picks that total (the offset) within
 * bounds derived from the padding budget, and WriteBlocks returns where each block starts.
 */
using System;

internal sealed class PaddedChunkBuffer : IBufferSink
{

	private int blockSize;

	private byte[][] blocks;

	private int totalLength;

	private int paddingSize;

	private int offset;

	private int minimumOffset;

	private int maximumOffset;

	private byte[] pageBuffer = new byte[PageBuffer.bfzu()];

	public PaddedChunkBuffer()
	{
	}

	public void SetBlockSize(int size)
	{
		this.blockSize = size;
	}

	public void LoadBlocks(BorderInfo[] sources, int start, int count, int itemSize)
	{
		this.blocks = new byte[count][];
		this.totalLength = 0;
		int pageBase = PagedSortedSet.PageBaseOf(sources[start].andf);
		for (int i = 0; i < count; i++)
		{
			byte[] block = new byte[PageBuffer.bfzg(this.pageBuffer, 0, this.pageBuffer.Length, sources[start + i], pageBase)];
			Array.Copy(this.pageBuffer, 0, block, 0, block.Length);
			this.blocks[i] = block;
			this.totalLength += block.Length;
		}
		// itemSize per block, or blockSize per block when itemSize is negative; for example, 3
		// blocks with itemSize 2 give a budget of 6.
		this.paddingSize = ((itemSize < 0) ? (this.blockSize * count) : (itemSize * count));
		this.maximumOffset = this.totalLength + PageBuffer.bfzs(this.paddingSize);
		this.minimumOffset = -1;
	}

	public bool TrySeek(int position)
	{
		bool result;
		if (position >= this.maximumOffset)
		{
			this.offset = this.maximumOffset;
			result = true;
		}
		else
		{
			// The lower bound is computed on first use and cached; -1 means it has not been
			// computed yet.
			if (this.minimumOffset < 0)
			{
				this.minimumOffset = this.totalLength + PageBuffer.bfzn(this.paddingSize);
			}
			if (position >= this.minimumOffset)
			{
				this.offset = position;
				result = true;
			}
			else
			{
				// A position below the minimum falls back to the maximum length and reports false.
				this.offset = this.maximumOffset;
				result = false;
			}
		}
		return result;
	}

	public int Offset()
	{
		return this.offset;
	}

	public int[] WriteBlocks(byte[] buffer, int index)
	{
		// Example: offset 23, total 10 and 4 blocks give padding 3 and remainder 1, so the first
		// block is followed by 4 extra bytes and the others by 3.
		int padding = (this.offset - this.totalLength) / this.blocks.Length;
		int remainder = this.offset - this.totalLength - padding * this.blocks.Length;
		int[] positions = new int[this.blocks.Length];
		for (int i = 0; i < positions.Length; i++)
		{
			positions[i] = index;
			byte[] block = this.blocks[i];
			Array.Copy(block, 0, buffer, index, block.Length);
			index += block.Length;
			if (padding > 0)
			{
				buffer[index] = 0;
				index += padding;
			}
			if (remainder > 0)
			{
				if (padding == 0)
				{
					buffer[index] = 0;
				}
				index++;
				remainder--;
			}
		}
		return positions;
	}
}
