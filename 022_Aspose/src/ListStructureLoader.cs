/*
 * Recognizes a resource by the four-byte key 1449938035 and builds a ListStructure whose Types are
 * read from the same stream by OSTypeStructuresRegistry.zwa.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class ListStructureLoader : ResourceLoaderBase
{
    public override bool CanLoad(StreamContainer stream)
    {
        // CanLoad and Load pass the same key to ewi, so the two values must be kept in step.
        return ResourceLoaderBase.ewi(stream, 1449938035);
    }

    public override OSTypeStructure Load(StreamContainer stream)
    {
        var structure = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure(ResourceLoaderBase.ewi(stream, typeof(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure), 1449938035));
        var types = Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructuresRegistry.zwa(stream);
        structure.Types = types;
        return structure;
    }
}
