/*
 * Recognizes and loads a raw data resource. CanLoad checks the block against a fixed identifier;
 * Load reads the resource header, then a big-endian 32-bit length, then that many bytes as the
 * data.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class RawDataResourceLoader : ResourceLoaderBase
{

    public override bool CanLoad(StreamContainer streamContainer)
    {
        return IsDataBlockLoadable(streamContainer, 1952740449);
    }
    public override OSTypeStructure Load(StreamContainer streamContainer)
    {
        // The identifier here must match the one CanLoad checks.
        var resource = new RawDataStructure(LoadResource(
            streamContainer, typeof(RawDataStructure), 1952740449));

        var length = ByteReader.ReadBigEndianInt32(TextEncodingHolder2.ReadBytes(streamContainer, 4), 0);
        // A negative length or one past the remaining bytes is rejected before reading; with 10
        // bytes left, a length of 11 throws.
        if (length < 0 || length > streamContainer.Length - streamContainer.Position)
            throw new PsdImageException("Invalid raw data length.");

        resource.Data = TextEncodingHolder2.ReadBytes(streamContainer, length);
        return resource;
    }
}
