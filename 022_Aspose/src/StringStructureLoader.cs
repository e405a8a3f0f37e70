/*
 * Recognizes a resource by the key 1413830740 and returns a StringStructure keyed through ewi,
 * with its Value read from the stream by ypg.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class StringStructureLoader : ResourceLoaderBase
{
    public StringStructureLoader()
    {
    }

    public override bool CanLoad(StreamContainer stream)
    {
        // This key must match the one passed to ewi in Load.
        return ResourceLoaderBase.ewi(stream, 1413830740);
    }

    public override OSTypeStructure Load(StreamContainer stream)
    {
        return new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure(ResourceLoaderBase.ewi(stream, typeof(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure), 1413830740)) { Value = TextEncodingHolder2.ypg(stream) };
    }
}
