/*
 * Recognizes one kind of descriptor item by a fixed integer tag. Load turns it into a
 * ReferenceStructure whose items are every nested structure the registry reads next from the
 * stream.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class ReferenceStructureLoader : ResourceLoaderBase
{
    /// <summary>
    /// Check the ability to upload resources
    /// </summary>
    /// <param name="descriptorDataStream">Stream of resources</param>
    /// <returns>true - if it possible to load resource</returns>
    public override bool CanLoad(StreamContainer descriptorDataStream)
    {
        return ResourceLoaderBase.ewi(descriptorDataStream, 1868720672);
    }

    /// <summary>
    /// Download resources
    /// </summary>
    /// <param name="descriptorDataStream">Descriptor data stream</param>
    /// <returns>resource of this type</returns>
    public override OSTypeStructure Load(StreamContainer descriptorDataStream)
    {
        // The key is read first, so the registry parse starts right after it. Both methods use the
        // same tag.
        var result = new ReferenceStructure(ResourceLoaderBase.ewi(descriptorDataStream, typeof(ReferenceStructure), 1868720672));
        OSTypeStructure[] structs = OSTypeStructuresRegistry.zwa(descriptorDataStream);
        result.Items = structs;
        return result;
    }
}
