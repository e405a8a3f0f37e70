/*
 * Recognizes a resource by its fixed key. It then builds a DoubleStructure named from the stream
 * and sets its value from the next eight bytes.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class DoubleTypeStructureLoader : ResourceLoaderBase
{
    private const int DoubleKey = 1685026146;

    public override bool CanLoad(StreamContainer stream)
    {
        return ResourceLoaderBase.IsKeyMatching(stream, DoubleKey);
    }

    public override OSTypeStructure Load(StreamContainer stream)
    {
        DoubleStructure structure = new DoubleStructure(ResourceLoaderBase.ReadKeyName(stream, typeof(DoubleStructure), DoubleKey));
        // Reads exactly eight bytes after the key name, the size of one double.
        byte[] bytes = TextEncodingHolder2.ReadBytes(stream, 8L);
        structure.Value = ByteReader.ToDouble(bytes, 0);
        return structure;
    }
}
