/*
 * Recognizes and loads a double-valued structure identified by the type id 1685026146. CanLoad
 * tests that id in the container. Load reads the class id for DoubleStructure, then eight bytes,
 * which BigEndianConverter.ReadDouble turns into the structure's Value.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD.Sources;

///<Summary>Load double Structure.</Summary>
internal sealed class DoubleValueResourceLoader : OsTypeStructureLoaderBase
{
    public DoubleValueResourceLoader()
    {
    }

    public override bool CanLoad(StreamContainer container)
    {
        return OsTypeStructureLoaderBase.MatchesTypeId(container, 1685026146);
    }

    public override OSTypeStructure Load(StreamContainer container)
    {
        ClassID classId = OsTypeStructureLoaderBase.ReadClassId(container, typeof(DoubleStructure), 1685026146);
        DoubleStructure structure = new DoubleStructure(classId);
        // The value is a fixed eight-byte field directly after the class id, so the container ends
        // up just past it.
        byte[] data = PsdStringIO.ReadBytes(container, 8);
        structure.Value = BigEndianConverter.ReadDouble(data, 0);
        return structure;
    }
}
