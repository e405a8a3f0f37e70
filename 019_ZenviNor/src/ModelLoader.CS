#pragma warning disable
internal sealed class ModelLoader : FrameReader
#pragma warning restore
{

    internal override bool TryReadFrame(ref FileCacheKey key, System.IO.Stream stream)
    {
        var handle = new HandleReference(key);
        var reader = new System.IO.BinaryReader(stream);
        uint value = reader.ReadUInt32();
        handle.SetHandle((ChannelMode)value);
        key = handle;
        return true;
    }
}
