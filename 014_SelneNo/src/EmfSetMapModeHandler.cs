/*
 * Reads and writes the single 32-bit map mode value of an EMF SetMapMode record.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfSetMapModeHandler : EmfRecordHandlerBase
{
    #region Overrides of EmfRecordHandlerBase

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext state)
    {
        // The int is cast to EmfMapMode without a range check, so values outside the enum are kept
        // as they are and written back unchanged.
        var mapMode = new EmfSetMapMode(record) { MapMode = (EmfMapMode)reader.ReadInt32() };
        record = mapMode;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder state)
    {
        var setMapMode = record as EmfSetMapMode;
        
        writer.Write((int)setMapMode.MapMode);
    }

    #endregion
}
