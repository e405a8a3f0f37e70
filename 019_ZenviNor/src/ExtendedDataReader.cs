/// <summary>
/// Reads a frame in this order: a grid-box owner, a 32-bit size, then that many payload bytes. It
/// replaces cadObject with the new wrapper.
/// </summary>
internal sealed class ExtendedDataReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey cadObject, System.IO.Stream stream)
    {
        var CadProxy = new ResourceKey3(cadObject);
        var io = new System.IO.BinaryReader(stream);
        CadProxy.SetOwner((GridBox)new QuadIntReader().ReadEntity(io));
        var size = io.ReadUInt32();
        CadProxy.SetVersion(size);
        // A size of 0 sets no payload, though the version still records it.
        if (size > 0)
        {
            CadProxy.SetPayload(io.ReadBytes((int)size));
        }

        cadObject = CadProxy;
        return true;
    }
}
