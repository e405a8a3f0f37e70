/*
 * A block base that follows the Box2 header with an 8-bit flags value and then 24 single-bit
 * flags. The three reader constructors read them in that order. The fourth constructor builds the
 * same state from given values without reading anything.
 */
using System.Collections;

internal class FlaggedBlock : Box2
{
    protected byte headerFlags;

    protected BitArray bitFlags = new BitArray(24);

    public FlaggedBlock(BitReader4 reader)
        : base(reader)
    {
        this.headerFlags = (byte)reader.ReadBits(8);
        for (int i = 0; i < 24; i++)
        {
            bitFlags[i] = reader.ReadBit();
        }
    }

    public FlaggedBlock(BitReader4 reader, BlockKind type)
        : base(reader, type)
    {
        this.headerFlags = (byte)reader.ReadBits(8);
        for (int i = 0; i < 24; i++)
        {
            bitFlags[i] = reader.ReadBit();
        }
    }

    public FlaggedBlock(BitReader4 reader, BlockKind type, ulong blockPosition)
        : base(type, blockPosition)
    {
        this.headerFlags = (byte)reader.ReadBits(8);
        for (int i = 0; i < 24; i++)
        {
            bitFlags[i] = reader.ReadBit();
        }
    }

    public FlaggedBlock(BlockKind type, ulong blockPosition, byte vTypeNum, int byteNum)
        : base(type, blockPosition)
    {
        this.headerFlags = vTypeNum;
        // A BitArray built from one int holds 32 bits, with bit i taken from bit i of byteNum,
        // whereas the reader constructors fill only 24.
        bitFlags = new BitArray(new int[] { byteNum });
    }
}
