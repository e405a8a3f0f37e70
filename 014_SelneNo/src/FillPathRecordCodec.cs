/*
 * Reads and writes the body of an EmfPlusFillPath record, which here is a single 32-bit brush id.
 * Reading wraps the incoming record and hands the new one back through the ref parameter.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

internal sealed class FillPathRecordCodec : EmfPlusRecordSerializer
{
    public FillPathRecordCodec()
    {
    }

    public override bool ReadFillPath(ref EmfPlusRecord unfilledRecord, BinaryReader b, EmfPlusObjectState c)
    {
        EmfPlusFillPath record = new EmfPlusFillPath(unfilledRecord);
        record.BrushId = b.ReadInt32();
        unfilledRecord = record;
        return true;
    }

    public override void InitializeWrite(EmfPlusRecord a, BinaryWriter b, RecordWriteContext c)
    {
        EmfPlusFillPath fillPath = a as EmfPlusFillPath;
        b.Write(fillPath.BrushId);
    }
}
