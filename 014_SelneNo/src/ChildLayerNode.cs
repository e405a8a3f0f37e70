/// <summary>
/// A node whose body read takes its layer block from the context source, sized to the node's byte
/// count, and then marks the context as loaded.
/// </summary>
internal sealed class ChildLayerNode : ResourceSerializer
{
    private StreamSource3 layerBlock;

    public static string GetDisplayName()
    {
        return StringDecoder.DecodeString(312477147);
    }

    public StreamSource3 GetLayerBlock()
    {
        // Calls Load before returning the field; the field is null until ReadBody assigns it.
        Load();
        return layerBlock;
    }

    internal override void WriteBody(BinaryStreamReader reader)
    {
        base.WriteBody(reader);
    }

    internal override void ReadBody(BinaryStreamReader reader)
    {
        base.ReadBody(reader);
        // Seeks by the byte count after the base read; the block is then trimmed to that same
        // length.
        reader.Seek(GetByteCount());
        layerBlock = (StreamSource3)GetContext().GetSource()
            .GetValue();
        layerBlock.SetLength(GetByteCount());
        GetContext().GetStatus().SetLoaded(true);
    }
}
