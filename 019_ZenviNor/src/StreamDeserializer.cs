/// <summary>
/// Wraps the key in a ContainerRecord whose state is a GridBox read by QuadIntReader from the
/// stream, then returns that record through key.
/// </summary>
internal sealed class StreamDeserializer : FrameReader {
    internal override bool TryReadFrame(ref FileCacheKey key, System.IO.Stream stream) {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        ContainerRecord record = new ContainerRecord(key);
        record.SetState((GridBox)new QuadIntReader().ReadEntity(reader));
        key = record;
        return true;
    }
}
