/// <summary>
/// Writes the record's code to the stream through a BinaryWriter; the record must be a CodeHolder.
/// </summary>
internal sealed class PayloadWriter7 : EntityWriter4
{

    internal override bool WriteContent(ShapeRecord5 record, System.IO.Stream stream)
    {
        CodeHolder holder = (CodeHolder)record;
        new System.IO.BinaryWriter(stream).Write(holder.Code());
        return true;
    }
}
