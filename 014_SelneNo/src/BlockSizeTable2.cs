/*
 * Maps an index from 0 to 127 to a block's stage, width, height, offsets and two alternate flags,
 * with one formula per index range.
 */
using System;

internal sealed class BlockSizeTable2
{
    public static BlockSizeTable2.BlockInfo GetBlockInfo(int index)
    {
        // Indexes outside 0–127 throw instead of returning a default block.
        if (index > 127 || index < 0)
        {
            throw new IndexOutOfRangeException(StringTable.GetString(1523051295));
        }

        BlockInfo info;
        if (index < 10)
        {
            // Indexes 0–9 set only the height side: index 7 gives HeightOffset 256 * 3 = 768, and
            // an odd index leaves IsAlternate false.
            info = default(BlockInfo);
            info.Stage = 2;
            info.Height = 8;
            info.HeightOffset = (ushort)(256 * (index / 2));
            info.IsAlternate = (index & 1) == 0;
        }
        else if (index < 20)
        {
            // Indexes 10–19 mirror the previous range on the width side, stepping WidthOffset by
            // 256 for every two indexes.
            info = default(BlockInfo);
            info.Stage = 2;
            info.Width = 8;
            info.WidthOffset = (ushort)((index - 10) / 2 * 256);
            info.IsWidthAlternate = (index & 1) == 0;
        }
        else if (index < 84)
        {
            // Indexes 20–83 form 4x4 blocks. For index 37, start = 17 / 16 * 16 + 1 = 17 and
            // HeightOffset = (37 - 20 - 17 + 1) / 4 * 16 + 1 = 1; IsWidthAlternate is false (odd
            // index) and IsAlternate is true (17 / 2 = 8, even).
            ushort start = (ushort)((index - 20) / 16 * 16 + 1);
            info = default(BlockInfo);
            info.Stage = 2;
            info.Width = 4;
            info.Height = 4;
            info.WidthOffset = start;
            info.HeightOffset = (ushort)((index - 20 - start + 1) / 4 * 16 + 1);
            info.IsWidthAlternate = (index & 1) == 0;
            info.IsAlternate = ((index - 20) / 2 & 1) == 0;
        }
        else if (index < 120)
        {
            // Indexes 84–119 form 8x8 blocks at stage 3; index 100 gives WidthOffset 257 and
            // HeightOffset (16 - 12) / 4 * 256 + 1 = 257.
            ushort start = (ushort)((index - 84) / 12 * 256 + 1);
            info = default(BlockInfo);
            info.Stage = 3;
            info.Width = 8;
            info.Height = 8;
            info.WidthOffset = start;
            info.HeightOffset = (ushort)((index - 84 - (start - 1) / 256 * 12) / 4 * 256 + 1);
            info.IsWidthAlternate = (index & 1) == 0;
            info.IsAlternate = ((index - 84) / 2 & 1) == 0;
        }
        else if (index < 124)
        {
            // Indexes 120–127 leave both offsets at zero and differ only in size, stage and flags.
            info = default(BlockInfo);
            info.Stage = 4;
            info.Width = 12;
            info.Height = 12;
            info.IsWidthAlternate = (index & 1) == 0;
            info.IsAlternate = ((index - 120) / 2 & 1) == 0;
        }
        else
        {
            info = default(BlockInfo);
            info.Stage = 5;
            info.Width = 16;
            info.Height = 16;
            info.IsWidthAlternate = (index & 1) == 0;
            info.IsAlternate = ((index - 124) / 2 & 1) == 0;
        }

        return info;
    }

    public struct BlockInfo
    {
        public byte Stage;
        public byte Width;
        public byte Height;
        public ushort WidthOffset;
        public ushort HeightOffset;
        public bool IsWidthAlternate;
        public bool IsAlternate;
    }
}
