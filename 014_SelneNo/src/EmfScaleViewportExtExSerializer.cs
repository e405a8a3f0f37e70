/*
 * Reads and writes a record made of four 32-bit integers in the fixed order XNum, XDenom, YNum,
 * YDenom. ReadRecord swaps the generic record passed by ref for the typed one, and WriteRecord
 * must keep the same field order.
 */
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

internal sealed class EmfScaleViewportExtExSerializer : EmfRecordHandler2
{
    #region Public Methods

    public override bool ReadRecord(ref EmfRecord rec, BinaryReader reader, EmfPlusObjectState recInfo)
    {
        EmfScaleViewportExtex record = new EmfScaleViewportExtex(rec);

        record.XNum = reader.ReadInt32();
        record.XDenom = reader.ReadInt32();
        record.YNum = reader.ReadInt32();
        record.YDenom = reader.ReadInt32();

        rec = record;

        return true;
    }

    public override void WriteRecord(EmfRecord rec, BinaryWriter writer, RecordWriteContext context)
    {
        // If rec is some other record type, the cast gives null and the first Write throws
        // NullReferenceException.
        EmfScaleViewportExtex record = rec as EmfScaleViewportExtex;

        writer.Write(record.XNum);
        writer.Write(record.XDenom);
        writer.Write(record.YNum);
        writer.Write(record.YDenom);
    }

    #endregion Public Methods
}
