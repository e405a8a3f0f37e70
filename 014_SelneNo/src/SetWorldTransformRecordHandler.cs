/// <summary>
/// Handles the world-transform EMF+ record. Reading wraps the base record in an
/// EmfPlusSetWorldTransform, fills its matrix from the reader and hands it back through the ref
/// parameter, and writing emits only that matrix.
/// </summary>
internal sealed class SetWorldTransformRecordHandler : EmfPlusRecordSerializer
{
    public SetWorldTransformRecordHandler()
    {
    }

    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetWorldTransform transform = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetWorldTransform(record);
        transform.MatrixData = MatrixSerializer2.ReadMatrix(reader);
        // Replacing the caller's reference is how the typed record reaches the caller, and the
        // method returns true unconditionally.
        record = transform;
        return true;
    }

    public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        MatrixSerializer2.WriteMatrix((record as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetWorldTransform).MatrixData, writer);
    }
}
