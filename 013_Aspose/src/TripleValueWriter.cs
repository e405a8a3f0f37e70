/// <summary>
/// Casts the value to TripleRecord and writes its d(), v() and c() values in that order.
/// </summary>
internal sealed class TripleValueWriter : QuadRecordWriterBase
{
    public TripleValueWriter() { }

    internal override void WriteTriple(System.IO.BinaryWriter writer, AffineTransform2 value)
    {
        TripleRecord record = (TripleRecord)value;
        writer.Write(record.d());
        writer.Write(record.v());
        writer.Write(record.c());
    }
}
