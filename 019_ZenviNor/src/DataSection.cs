/*
 * Reads a section made of a flagged record, a 32-bit signature and a block array whose reading is
 * driven by that record.
 */
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class DataSection : RecordBase6
{
    private FlaggedRecord page;
    public uint Signature;
    public ColorTable2[] Blocks;

    [SpecialName]
    public FlaggedRecord GetPage()
    {
        return page;
    }
    private void SetPage(FlaggedRecord value)
    {
        this.page = value;
    }

    /// <summary>
    /// The order is fixed: the flagged record comes first because ReadRecords takes it as input.
    /// </summary>
    public DataSection Read(BinaryReader reader)
    {
        var prev = default(FlaggedRecord);
        FlaggedRecord endpos = prev.ReadFrom(reader);
        SetPage(endpos);
        Signature = reader.ReadUInt32();
        Blocks = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
