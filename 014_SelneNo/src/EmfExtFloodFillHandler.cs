using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// ExtFloodFill layout: start point, color, then fill mode as a 32-bit int.
/// </summary>
internal sealed class EmfExtFloodFillHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Loads an emf record to a <see cref="EmfRecord"/> object.
    /// </summary>
    public override bool ReadRecord(ref EmfRecord obj, BinaryReader reader, ReadContext extra)
    {
        // obj is replaced through ref, so the caller receives the typed record.
        EmfExtFloodFill rec = new EmfExtFloodFill(obj);
        rec.Start = PointSerializer.ReadPoint(reader);
        rec.Argb32Color = ColorIO.ReadColor(reader);
        // The mode is cast without a range check.
        rec.FloodFillMode = (EmfFloodFill)reader.ReadInt32();
        obj = rec;
        return true;
    }

    /// <summary>
    /// Saves an emf record to a binary writer
    /// </summary>
    public override void WriteRecord(EmfRecord obj, BinaryWriter writer, ConfigHolder extra)
    {
        EmfExtFloodFill rec = obj as EmfExtFloodFill;
        // The write order mirrors the read order so a record round-trips.
        PointSerializer.WritePoint(writer, rec.Start);
        ColorIO.WriteColor(writer, rec.Argb32Color);
        writer.Write((int)rec.FloodFillMode);
    }
}
