/*
 * Turns a generic EMF record into a set-color-adjustment record when reading, and writes that
 * record's color-adjustment payload back when saving.
 */
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

internal sealed class ColorAdjustmentRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        var setColorAdjustment = new EmfSetColorAdjustment(record);
        setColorAdjustment.ColorAdjustment = EmfColorAdjustmentSerializer.ReadColorAdjustment(reader);
        // The ref parameter hands the caller the typed record in place of the generic one it
        // passed in.
        record = setColorAdjustment;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        var setColorAdjustment = record as EmfSetColorAdjustment;
        EmfColorAdjustmentSerializer.WriteColorAdjustment(writer, setColorAdjustment.ColorAdjustment);
    }
}
