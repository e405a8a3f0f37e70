/*
 * Reads and writes lists of palette indices stored as counted groups. DecodeRuns reads a tag byte.
 * Tags 64 and 65 take the count from the next byte, while tags 176–183 and 184–191 hold a count of
 * 1 to 8 in the tag itself. With 65 and 184–191 each entry is read by ReadInt16Reversed; with the
 * others each entry is one byte. Decoding stops at end of stream, or at the first other tag, which
 * is pushed back for the caller. EncodeRuns writes only tag-65 groups of two-byte entries and
 * writes nothing for an empty array.
 */
using System;

internal sealed class RunLengthCodec
{
    internal static IndexList DecodeRuns(BinaryStreamReader2 wmfReader)
    {
        short paletteTableEntryOffset;
        bool expandPaletteTable;

        IndexList retVal = IndexList.Create();
        while (wmfReader.BaseStream.Position < wmfReader.BaseStream.Length)
        {
            paletteTableEntryOffset = wmfReader.ReadUInt8();
            if (paletteTableEntryOffset == 64)
            {
                expandPaletteTable = false;
                paletteTableEntryOffset = wmfReader.ReadUInt8();
            }
            else if (paletteTableEntryOffset == 65)
            {
                expandPaletteTable = true;
                paletteTableEntryOffset = wmfReader.ReadUInt8();
            }
            else if (paletteTableEntryOffset >= 176 && paletteTableEntryOffset <= 183)
            {
                expandPaletteTable = false;
                // e.g. tag 179 gives 179 - 176 + 1 = 4 entries.
                paletteTableEntryOffset = (short)(paletteTableEntryOffset - 176 + 1);
            }
            else if (paletteTableEntryOffset >= 184 && paletteTableEntryOffset <= 191)
            {
                expandPaletteTable = true;
                paletteTableEntryOffset = (short)(paletteTableEntryOffset - 184 + 1);
            }
            else
            {
                wmfReader.BaseStream.Position -= 1;
                break;
            }

            for (short idx = 0; idx < paletteTableEntryOffset; idx++)
            {
                retVal.Add((int)(expandPaletteTable ? wmfReader.ReadInt16Reversed() : wmfReader.ReadUInt8()));
            }
        }

        return retVal;
    }

    public static void EncodeRuns(BigEndianWriter wmfWriter, short[] palEntries)
    {
        int copy_entries = 0;
        while (copy_entries < palEntries.Length)
        {
            // The count must fit one byte; e.g. 600 entries are written as groups of 255, 255 and
            // 90.
            int copz = Math.Min(255, palEntries.Length - copy_entries);
            WriteWmfPaletteTable(wmfWriter, copz);
            for (int i = 0; i < copz; i++)
            {
                wmfWriter.WriteShort(palEntries[copy_entries++]);
            }
        }
    }

    private static void WriteWmfPaletteTable(BigEndianWriter wmfWriter, int count)
    {
        wmfWriter.WriteUInt8((byte)65);
        wmfWriter.WriteUInt8((byte)count);
    }
}
