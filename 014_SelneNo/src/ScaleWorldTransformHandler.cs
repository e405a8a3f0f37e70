using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class ScaleWorldTransformHandler : EmfPlusRecordSerializer
{
    public ScaleWorldTransformHandler()
    {
    }

    /// <summary>
    /// Creates an EMF+ record from the specified binary stream.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="context">The record context.</param>
    /// <returns>The record</returns>
    public override bool ReadScaleTransform(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState context)
    {
        var imgPlus = new EmfPlusScaleWorldTransform(record);

        imgPlus.Sx = reader.ReadSingle();
        imgPlus.Sy = reader.ReadSingle();

        record = imgPlus;

        return true;
    }

    /// <summary>
    /// Writes data to the specified binary stream.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="writer">The writer.</param>
    /// <param name="context">The record context.</param>
    public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        var emfPlusObject = record as EmfPlusScaleWorldTransform;

        writer.Write((float) emfPlusObject.Sx); // value in world units along the x-axis
        writer.Write((float) emfPlusObject.Sy); // value in world units along the y-axis
    }
}
