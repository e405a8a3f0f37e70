/*
 * Reads a boolean entry from a descriptor stream. CanLoad checks the stream for the 0x626F6F6C key
 * through the shared base helper. Load reads the key name, then exactly one byte, and sets Value
 * to true only when that byte is 1.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class BooleanStructureLoader : ResourceLoaderBase
{
    public BooleanStructureLoader()
    {
    }

    public override bool CanLoad(Aspose.PSD.StreamContainer stream)
    {
        return ResourceLoaderBase.CanLoadKey(stream, 0x626F6F6C);
    }

    public override OSTypeStructure Load(Aspose.PSD.StreamContainer stream)
    {
        BooleanStructure booleanStructure = new BooleanStructure(ResourceLoaderBase.LoadKeyName(stream, typeof(BooleanStructure),0x626F6F6C));

        byte[] bytesAtChecked = TextEncodingHolder2.ReadBytes(stream, 1L);
        // Any other byte, such as 0, 2 or 255, yields false.
        booleanStructure.Value = (bytesAtChecked[0] == 1);

        return booleanStructure;
	}
}
