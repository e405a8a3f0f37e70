/*
 * Reads and writes a scale world transform record as two single-precision floats, Sx then Sy.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

/// <summary>
/// Handles conversions for the <see cref="EmfPlusScaleWorldTransform"/> class.
/// </summary>
internal sealed class ScaleWorldTransformCodec : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord obj, BinaryReader reader, ReadContext context)
    {
        var emfPlusScaleWorldTransform = new EmfPlusScaleWorldTransform(obj);
        emfPlusScaleWorldTransform.Sx = reader.ReadSingle();
        emfPlusScaleWorldTransform.Sy = reader.ReadSingle();
        obj = emfPlusScaleWorldTransform;
        return true;
    }

    /// <summary>
    /// Writes Sx then Sy in the order ReadRecord expects, so a record written here reads back with
    /// the same values.
    /// </summary>
    public override void WriteRecord(EmfPlusRecord obj, BinaryWriter writer, ConfigHolder config)
    {
        var emfPlusScaleWorldTransform = obj as EmfPlusScaleWorldTransform;
        writer.Write(emfPlusScaleWorldTransform.Sx);
        writer.Write(emfPlusScaleWorldTransform.Sy);
    }
}
