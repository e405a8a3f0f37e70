/// <summary>
/// Handles each record by setting the offset to 8, without reading the state it is given.
/// </summary>
internal sealed class PngSignatureWriter : RecordHandler
{
    public PngSignatureWriter()
    {
    }

    public override void ReadRecord(StreamFilterState state)
    {
        SetOffset(8L);
    }
}
