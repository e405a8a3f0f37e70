/// <summary>
/// Read wraps the incoming image in a SharedReference without reading any bytes and returns true;
/// Write outputs nothing.
/// </summary>
internal sealed class ReferenceSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 value, System.IO.BinaryReader reader, DecoderTables3 tables)
    {
        SharedReference reference = new SharedReference(value);
        value = reference;
        return true;
    }

    public override void Write(ImageWrapper2 value, System.IO.BinaryWriter writer, ResourceHolder7 resources)
    {
    }
}
