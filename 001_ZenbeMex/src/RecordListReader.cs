/*
 * Reads a counted list of records from the stream position held in helper.ctbw.etky and adds each
 * parsed ItemNode2 to records through azzz. Every record starts with three 32-bit integers and a
 * 16-bit flag word. When the flags are non-zero, one further 16-bit value is skipped, and each set
 * bit then pulls in one optional field in ascending bit order. The order of reads therefore has to
 * match the bit order exactly.
 */
using System.IO;

internal static class RecordListReader
{
    internal static void ReadRecords(CompatHelper helper, BinaryReader reader, efy records)
    {
        FramesetRange range = helper.ctbw.etky;
        // A zero djsl means there are no records, so the stream position is left untouched.
        if (range.djsl == 0)
            return;

        reader.BaseStream.Position = range.djsk;

        int count = reader.ReadInt16();
        for (int n = 0; n < count; n++)
            records.azzz(ReadRecord(reader));
    }

    private static ItemNode2 ReadRecord(BinaryReader reader)
    {
        ItemNode2 item = new ItemNode2(reader.ReadInt32());
        item.cqdc(reader.ReadInt32());
        item.cqdd(reader.ReadInt32());

        int flags = reader.ReadInt16();
        if (flags == 0)
            return item;

        // This value is read and discarded so that the optional fields start at the correct
        // offset.
        reader.ReadInt16();

        if ((flags & 0x0001) != 0)
            item.cqdf().SetValue(1592, reader.ReadInt32());
        if ((flags & 0x0002) != 0)
            item.cqdf().SetValue(1593, reader.ReadInt32());
        if ((flags & 0x0004) != 0)
            item.cqdf().SetValue(1594, reader.ReadInt32());
        if ((flags & 0x0008) != 0)
            item.cqdf().SetValue(1595, reader.ReadInt32());
        if ((flags & 0x0010) != 0)
            item.cqdf().SetValue(1360, BorderReader.epce(reader, null));
        if ((flags & 0x0020) != 0)
            item.cqdf().SetValue(1380, BorderReader.epce(reader, null));
        if ((flags & 0x0040) != 0)
            item.cqdf().SetValue(1350, BorderReader.epce(reader, null));
        if ((flags & 0x0080) != 0)
            item.cqdf().SetValue(1370, BorderReader.epce(reader, null));

        if ((flags & 0x0100) != 0)
            item.cqdc((ModeFlag)reader.ReadInt16());

        // Any item that ends up reporting DropCapType10 is stored as DropCapType00 instead.
        if (item.cqdg() == ModeFlag.DropCapType10)
            item.cqdc(ModeFlag.DropCapType00);

        return item;
    }
}
