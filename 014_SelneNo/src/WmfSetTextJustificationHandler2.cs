/*
 * Reads the record's BreakCount and BreakExtra as two unsigned 16-bit values and writes them back
 * in the same order through cjgp. Both directions throw ArgumentException when given a different
 * record type.
 */
using System;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetTextJustificationHandler2 : WmfRecordHandler
{
    public WmfSetTextJustificationHandler2()
    {
    }

    public override void ProcessRecord(WmfObject obj, BinaryStreamReader reader, WmfRecord wmfReader)
    {
        WmfSetTextJustification rec = obj as WmfSetTextJustification;
        // The type test checks the same thing as the as-cast, so rec is non-null past this point.
        if (!(obj is WmfSetTextJustification))
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765660) + obj.GetType().Name);

        rec.BreakCount = reader.ReadUInt16();
        rec.BreakExtra = reader.ReadUInt16();
    }

    public override void SelectObjectHandle(WmfObject obj, WmfWriter writer)
    {
        WmfSetTextJustification item = obj as WmfSetTextJustification;
        if (item == null)
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765691) + obj.GetType().Name);

        writer.cjgp(item.BreakCount);
        writer.cjgp(item.BreakExtra);
    }
}
