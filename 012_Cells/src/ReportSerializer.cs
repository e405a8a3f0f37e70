/// <summary>
/// Writes a worksheet's object records as nested markup through MarkupWriter. WriteReport calls
/// thj(true), opens a root with thj(name), adds one named value from the builder's context, writes
/// each record from sheet.oqf(), and then ends with thh(), thj() and thk(). Each ObjectRecord
/// writes three named values, two of them converted by ColorCodec.agrl, then its avgn() sub-record.
/// Each sub-record writes one converted value, a bhgc() value only when it is non-null and
/// non-empty, then its bhgd() row, and each row writes its index, label and owner. Every element
/// opened with thj(name) is closed by a bare thh() after its nested content.
/// </summary>
internal sealed class ReportSerializer : WriterBase3
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Tracked]
    private ReportBuilder builder;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Tracked]
    private Worksheet3 sheet;
    internal ReportSerializer(ReportBuilder builder)
    {
        this.builder = builder;
        sheet = builder.agof;
    }
    internal override void WriteReport(MarkupWriter writer)
    {
        writer.thj(true);
        writer.thj(StringPool.Lookup(-187978901));
        writer.thh(StringPool.Lookup(-187696177), builder.Context.bbck.nvq());
        foreach (ObjectRecord item in sheet.oqf())
        {
            WriteRecord(writer, item);
        }
        writer.thh();
        writer.thj();
        writer.thk();
    }
    private void WriteRecord(MarkupWriter writer, ObjectRecord record)
    {
        writer.thj(StringPool.Lookup(-187978938));
        writer.thh(StringPool.Lookup(-187707662), ColorCodec.agrl(record.avgk()));
        writer.thh(StringPool.Lookup(-187705481), record.avgl());
        writer.thh(StringPool.Lookup(-187993895), ColorCodec.agrl(record.avgm()));
        WriteRecord(writer, record.avgn());
        writer.thh();
    }
    private void WriteRecord(MarkupWriter writer, ObjectSubRecord record)
    {
        writer.thj(StringPool.Lookup(-187978926));
        writer.thh(StringPool.Lookup(-187707662), ColorCodec.agrl(record.bhgb()));
        if (record.bhgc() != null && record.bhgc().Length > 0)
        {
            writer.thh(StringPool.Lookup(-187979433), record.bhgc());
        }
        WriteRecord(writer, record.bhgd());
        writer.thh();
    }
    private void WriteRecord(MarkupWriter writer, RowInfo row)
    {
        writer.thj(StringPool.Lookup(-187978974));
        writer.thh(StringPool.Lookup(-187979693), ColorCodec.agrl(row.GetIndex()));
        writer.thh(StringPool.Lookup(-187979737), row.GetLabel());
        writer.thh(StringPool.Lookup(-187979733), ColorConverter.sxc(row.GetOwner()));
        writer.thh();
    }
}
