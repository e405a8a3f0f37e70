/*
 * Reads and writes the body of an EMF brush-creation record. ReadRecord swaps the generic record
 * passed by reference for a typed one, and WriteRecord writes the same fields back in the same
 * order.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfCreateBrushIndirectHandler : EmfRecordHandlerBase
{
    #region Overrides of EmfRecordHandlerBase

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext state)
    {
        var createBrushIndirect = new EmfCreateBrushIndirect(record);
        // The object handle index comes first and the logical brush follows, so WriteRecord must
        // keep that order.
        createBrushIndirect.IhBrush = reader.ReadInt32();
        createBrushIndirect.LogBrush = EmfLogBrushSerializer.ReadLogBrush(reader);

        // Swapping the reference hands the typed record back to the caller, and returning true
        // reports that the body was read.
        record = createBrushIndirect;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder state)
    {
        var createBrushIndirect = record as EmfCreateBrushIndirect;
        
        writer.Write(createBrushIndirect.IhBrush);
        EmfLogBrushSerializer.WriteLogBrush(writer, createBrushIndirect.LogBrush);
    }

    #endregion
}
