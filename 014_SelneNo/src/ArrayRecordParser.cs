/*
 * Parses a big-endian record into a StringArrayBlock: a 32-bit entry count, then that many
 * entries, each with two 32-bit integers and a UTF-16 name, stored in three arrays that line up by
 * index. GetCount returns a fixed constant.
 */
using System.Runtime.CompilerServices;

[Label]
internal sealed class ArrayRecordParser : IChunkReader2
{
    public ArrayRecordParser()
    {
    }

    [SpecialName]
    public int GetCount()
    {
        return 1054;
    }

    public BinaryRecord ReadChunk(byte[] data)
    {
        StringArrayBlock block = new();
        block.Count = BigEndianConverter.ReadBigEndianInt32(data, 0);
        // Each entry needs at least eight bytes for its two integers, so a count that cannot fit
        // in the remaining bytes is rejected; with 20 bytes of data, at most (20 - 4) / 8 = 2
        // entries pass.
        if (block.Count > (data.Length - 4) / 8)
        {
            throw new global::System.ArgumentOutOfRangeException(nameof(data));
        }

        if (block.Count > 0)
        {
            block.FirstValues = new int[block.Count];
            block.SecondValues = new int[block.Count];
            block.Names = new string[block.Count];
        }

        int offset = 4;
        for (int i = 0; i < block.Count; i++)
        {
            block.FirstValues[i] = BigEndianConverter.ReadBigEndianInt32(data, offset);
            offset += 4;
            block.SecondValues[i] = BigEndianConverter.ReadBigEndianInt32(data, offset);
            offset += 4;
            block.Names[i] = PsdStrings.ReadUtf16String(data, offset);
            // Names vary in length, so the offset moves by the encoded size of the name just read
            // rather than by a fixed step.
            offset += PsdStrings.GetUnicodeStringSize(block.Names[i]);
        }

        return block;
    }
}
