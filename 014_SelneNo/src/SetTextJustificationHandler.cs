/*
 * Reads and writes the body of an EMF set-text-justification record as two 32-bit integers,
 * NBreakExtra then NBreakCount; both methods must keep this order.
 */
using System.IO;

internal sealed class SetTextJustificationHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryReader reader, ReadContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfSetTextJustification emfSetTextJustification = new SelneNo.FileFormats.Emf.Emf.Records.EmfSetTextJustification(record);
        emfSetTextJustification.NBreakExtra = reader.ReadInt32();
        emfSetTextJustification.NBreakCount = reader.ReadInt32();
        // The generic record passed by reference is replaced with the typed one.
        record = emfSetTextJustification;
        return true;
    }
    /// <summary>
    /// The record must be an EmfSetTextJustification; `as` yields null for any other type, and the
    /// first Write then throws.
    /// </summary>
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfSetTextJustification emfSetTextJustification = record as SelneNo.FileFormats.Emf.Emf.Records.EmfSetTextJustification;
        writer.Write(emfSetTextJustification.NBreakExtra);
        writer.Write(emfSetTextJustification.NBreakCount);
    }
}
