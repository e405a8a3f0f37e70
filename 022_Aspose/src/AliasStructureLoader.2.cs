/*
 * Reads an alias OS type structure: a class id, then a 4-byte big-endian length and that many
 * payload bytes, which are stored on the structure.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class AliasStructureLoader : OsTypeStructureLoaderBase
{
    public AliasStructureLoader()
    {
    }
    public override bool CanLoad(StreamContainer streamContainer)
    {
        return MatchesTypeId(streamContainer, 0x616C6973); // alis
    }

    public override OSTypeStructure Load(StreamContainer streamContainer)
    {
        var macPath = ReadClassId(streamContainer, typeof(TypeToolInfoStructures.AliasStructure), 0x616C6973);
        var retVal = new TypeToolInfoStructures.AliasStructure(macPath);

        byte[] tmp = PsdStringIO.ReadBytes(streamContainer, 4);
        int payloadLength = BigEndianConverter.ReadInt32(tmp, 0);
        // A negative length, or one past the remaining bytes, is rejected; with 100 bytes left, a
        // length of 120 throws before anything is read.
        if (payloadLength < 0 || payloadLength > streamContainer.Length - streamContainer.Position)
            throw new PsdImageException("Invalid alias structure payload length.");
        byte[] payload = PsdStringIO.ReadBytes(streamContainer, payloadLength);
        retVal.Payload = payload;
        return retVal;
    }
}
