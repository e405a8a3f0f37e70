/*
 * Reads a table from a binary stream in a fixed order: a flagged page record, a section header,
 * two 32-bit counts, ItemCount point entries, and then rows read by RecordReader7 using that page
 * record.
 */
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Cad.CadConstants;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.CadXDataTypes;

internal struct CharacterMapTable : IAbfkProvider, RecordBase6
{
    private FlaggedRecord page;
    private SectionHeader header;

    public uint ItemCount;

    public uint ExtraCount;

    public Point2D6[] entries;

    public ColorTable2[] rows;

    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public SectionHeader GetAbfk()
    {
        return header;
    }

    private void SetHeader(SectionHeader value)
    {
        header = value;
    }

    /// <summary>
    /// Each read moves the shared reader forward, so the fields have to be read in exactly this
    /// order.
    /// </summary>
    public CharacterMapTable Read(System.IO.BinaryReader reader)
    {
        SetPage(new FlaggedRecord().ReadFrom(reader));
        SetHeader(new SectionHeader().Read(reader));
        ItemCount = reader.ReadUInt32();
        ExtraCount = reader.ReadUInt32();
        List<Point2D6> items = new List<Point2D6>();
        // An ItemCount of 0 leaves entries as an empty array.
        for (int i = 0; i < ItemCount; i++)
        {
            items.Add(new Point2D6().ReadFrom(reader));
        }

        entries = items.ToArray();

        // The rows follow the entries in the stream and depend on the page record stored above.
        rows = RecordReader7.ReadRecords(reader, GetPage(), false);
        // Because this is a struct, the filled copy is returned, so a caller reading into a
        // temporary must keep the return value.
        return this;
    }
}
