/// <summary>
/// Casts the record to ReferentHolder, which throws InvalidCastException if the record is not one.
/// It then writes the record's referent to the stream through BinaryRecordWriter9 and reports
/// success.
/// </summary>
internal sealed class CadDataStreamWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, System.IO.Stream stream)
    {
        ReferentHolder holder = (ReferentHolder)(object)record;
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        new BinaryRecordWriter9().WriteTo(writer, holder.GetReferent());
        return true;
    }
}
