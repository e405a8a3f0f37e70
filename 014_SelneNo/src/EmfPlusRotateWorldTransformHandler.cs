/*
 * Reads and writes the rotate world transform record. Reading replaces the generic record passed
 * by ref with a rotate record whose angle is one 32-bit float, and it always reports success.
 * Writing emits that angle back as a float.
 */
using SelneNo.FileFormats.Emf.EmfPlus;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

internal sealed class EmfPlusRotateWorldTransformHandler : EmfPlusRecordSerializer
{
    public EmfPlusRotateWorldTransformHandler()
        {}

    public override bool TryReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
            EmfPlusRotateWorldTransform  transform = new EmfPlusRotateWorldTransform(record)
            {
                Angle = reader.ReadSingle()
            };
            record = transform;
            return true;
    }

    public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
    {
            EmfPlusRotateWorldTransform rotateWorldTransform = record as EmfPlusRotateWorldTransform;
            // Only rotate records may be passed here; any other type makes the cast null.
            writer.Write(rotateWorldTransform.Angle);
    }
}
