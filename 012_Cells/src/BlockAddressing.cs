/*
 * Converts between block indices and byte offsets in a block-structured file, and pads a writer
 * out to a block boundary. Large-block indices are shifted by one block, so index 0 starts after
 * the first large block. Small-block indices map straight to offsets.
 */
using System.IO;

internal sealed class BlockAddressing
{
	internal static readonly BlockAddressing Default = new BlockAddressing();

	internal int LargeBlockSize = 512;

	internal int SmallBlockSize = 64;

	internal int SlotsPerBlock = 128;

	internal int LastSlot = 127;

	internal BlockAddressing()
	{
	}

	internal BlockAddressing(int largeBlockSize, int smallBlockSize)
	{
		LargeBlockSize = largeBlockSize;
		SmallBlockSize = smallBlockSize;
		// With 512-byte large blocks SlotsPerBlock is 128, the same as the defaults, because each
		// slot is four bytes.
		SlotsPerBlock = largeBlockSize / 4;
		LastSlot = SlotsPerBlock - 1;
	}

	internal long ToOffset(uint secid, bool isBigBlock)
	{
		if (isBigBlock)
		{
                BlockAddressing addressing = this;
			// The +1 skips one leading large block: with 512-byte blocks, index 0 gives offset 512
			// and index 2 gives 1536. The product is computed as long, so large indices do not
			// wrap at 32 bits.
			return (long)(secid + 1u) * addressing.LargeBlockSize;
		}
            BlockAddressing addressing2 = this;
            return secid * addressing2.SmallBlockSize;
        }

	internal uint ToIndex(long offset, bool isBigBlock)
	{
		if (isBigBlock)
		{
                BlockAddressing addressing = this;
			// Inverse of the large-block offset: 1536 / 512 - 1 = 2.
			return (uint)(offset / addressing.LargeBlockSize - 1);
		}
            BlockAddressing addressing2 = this;
            return (uint)(offset / addressing2.SmallBlockSize);
        }

	internal void WritePadding(BinaryWriter binaryWriter)
	{
		// Writes four-byte 0xFFFFFFFF words until the position is a multiple of LargeBlockSize. A
		// position already on a boundary writes nothing.
		while (binaryWriter.BaseStream.Position % LargeBlockSize != 0L)
		{
			binaryWriter.Write(uint.MaxValue);
		}
	}
}
