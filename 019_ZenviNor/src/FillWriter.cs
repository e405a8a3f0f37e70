/// <summary>
/// Writes the key's common header, then its brush content; the key must be a ContainerRecord2, or
/// the cast throws.
/// </summary>
internal sealed class FillWriter : BinaryPayloadWriter
{

    internal override bool WriteBody(FileCacheKey key, System.IO.BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        ContainerRecord2 container = (ContainerRecord2)key;
        new BrushWriter2().WriteTo(writer, container.GetContent());
        return true;
    }
}
