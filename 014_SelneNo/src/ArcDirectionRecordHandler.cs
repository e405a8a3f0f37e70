using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class ArcDirectionRecordHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Reads record from stream.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="context">The read context.</param>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // The payload is one 32-bit value, cast to EmfArcDirection without a range check, so
        // unknown values pass through.
        EmfSetArcDirection result = new EmfSetArcDirection(record);
        result.ArcDirection = (EmfArcDirection)reader.ReadInt32();
        record = result;
        return true;
    }

    /// <summary>
    /// Writes the specified EMF record to the binary writer.
    /// </summary>
    /// <param name="record">The EMF record.</param>
    /// <param name="writer">The output binary writer.</param>
    /// <param name="config">The configuration.</param>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        // Precondition: the record must be an EmfSetArcDirection, or the cast yields null and the
        // next line fails.
        EmfSetArcDirection arcDirection = record as EmfSetArcDirection;
        writer.Write((int)arcDirection.ArcDirection);
    }
}
