/*
 * Recognises and reads the OS type structure with type id 0x6C6F6E67. CanLoad only checks the id.
 * Load reads the class id header and then four bytes, which it stores as a big-endian signed
 * integer value.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using System.Collections.Generic;

internal sealed class IntegerStructureLoader : OsTypeStructureLoaderBase {
    public IntegerStructureLoader()
    {
    }

    public override bool CanLoad(StreamContainer stream)
    {
        return OsTypeStructureLoaderBase.MatchesTypeId(stream, 0x6C6F6E67);
    }

    public override OSTypeStructure Load(StreamContainer stream)
    {
        ClassID header = OsTypeStructureLoaderBase.ReadClassId(stream, typeof(IntegerStructure), 0x6C6F6E67);
        IntegerStructure structure = new IntegerStructure(header);
        byte[] data = PsdStringIO.ReadBytes(stream, 4L);
        structure.Value = BigEndianConverter.ReadInt32((IList<byte>) data, 0);
        return structure;
    }
}
