/*
 * Maps an index from 0 to 127 to a CodeEntry whose fields are computed from the index rather than
 * looked up in a stored table. The indices fall into six bands. Each band fixes Kind and the bit
 * widths. The low bit of the index, plus a second bit pattern within the band, sets the two flags.
 */
using System;

/// <summary>
/// Builds code table entries by index.
/// </summary>
internal sealed class CodeTable4
{
    public static CodeTable4.CodeEntry BuildEntry(int index)
    {
        // Indices outside 0 to 127 throw before any band is chosen. Index 127 itself lands in the
        // last band.
        if (index > 127 || index < 0)
        {
            throw new IndexOutOfRangeException(ResourceStrings2.GetString(-923714707));
        }

        CodeTable4.CodeEntry entry;
        // In the first band, 0 to 9, only the high side is filled. ExtraBase steps by 256 per pair
        // of indices, so index 5 gives 256 * 2 = 512, and because it is odd, IsFlagged is false.
        if (index < 10)
        {
            entry = default(CodeTable4.CodeEntry);
            entry.Kind = 2;
            entry.BitsHigh = 8;
            entry.ExtraBase = (ushort)(256 * (index / 2));
            entry.IsFlagged = (index & 1) == 0;
        }
        else if (index < 20)
        {
            entry = default(CodeTable4.CodeEntry);
            entry.Kind = 2;
            entry.BitsLow = 8;
            entry.BaseValue = (ushort)((index - 10) / 2 * 256);
            entry.IsLowFlagged = (index & 1) == 0;
        }
        else if (index < 84)
        {
            ushort baseValue = (ushort)((index - 20) / 16 * 16 + 1);
            entry = default(CodeTable4.CodeEntry);
            entry.Kind = 2;
            entry.BitsLow = 4;
            entry.BitsHigh = 4;
            entry.BaseValue = baseValue;
            // Index 40 traces as baseValue = (20 / 16) * 16 + 1 = 17, then ExtraBase = (40 - 20 -
            // 17 + 1) / 4 * 16 + 1 = 17.
            entry.ExtraBase = (ushort)((index - 20 - baseValue + 1) / 4 * 16 + 1);
            entry.IsLowFlagged = (index & 1) == 0;
            entry.IsFlagged = ((index - 20) / 2 & 1) == 0;
        }
        else if (index < 120)
        {
            ushort baseValue = (ushort)((index - 84) / 12 * 256 + 1);
            entry = default(CodeTable4.CodeEntry);
            entry.Kind = 3;
            entry.BitsLow = 8;
            entry.BitsHigh = 8;
            entry.BaseValue = baseValue;
            // Index 100 traces as baseValue = (16 / 12) * 256 + 1 = 257, then ExtraBase = (16 - 1
            // * 12) / 4 * 256 + 1 = 257.
            entry.ExtraBase = (ushort)((index - 84 - (baseValue - 1) / 256 * 12) / 4 * 256 + 1);
            entry.IsLowFlagged = (index & 1) == 0;
            entry.IsFlagged = ((index - 84) / 2 & 1) == 0;
        }
        else if (index < 124)
        {
            entry = default(CodeTable4.CodeEntry);
            entry.Kind = 4;
            entry.BitsLow = 12;
            entry.BitsHigh = 12;
            entry.IsLowFlagged = (index & 1) == 0;
            entry.IsFlagged = ((index - 120) / 2 & 1) == 0;
        }
        else
        {
            entry = default(CodeTable4.CodeEntry);
            entry.Kind = 5;
            entry.BitsLow = 16;
            entry.BitsHigh = 16;
            entry.IsLowFlagged = (index & 1) == 0;
            entry.IsFlagged = ((index - 124) / 2 & 1) == 0;
        }

        return entry;
    }

    /// <summary>
    /// Plain value type filled by BuildEntry. Fields that a band does not set keep their default of
    /// zero or false.
    /// </summary>
    public struct CodeEntry
    {
        public byte Kind;
        public byte BitsLow;
        public byte BitsHigh;
        public ushort BaseValue;
        public ushort ExtraBase;
        public bool IsLowFlagged;
        public bool IsFlagged;
    }
}
