/*
 * Reads a frame holding one integer point as metadata, replaces the key with a MetadataHolder
 * built from it and always reports success.
 */
using System.IO;

internal sealed class SmyReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey a, System.IO.Stream b)
    {
        var reader = new System.IO.BinaryReader(b);

        var metadataHolder = new MetadataHolder(a);

        metadataHolder.SetMetadata((IntegerPoint)(object)new IntPairReader3().ReadEntity(reader));

        a = metadataHolder;

        return true;
    }
}
