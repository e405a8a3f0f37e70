/*
 * Recognizes and reads a boolean structure. CanLoad and Load use the same type id, and Load reads
 * one byte after the class id.
 */
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.Sources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD;
using Aspose.PSD.Exceptions;
internal sealed class BooleanStructureLoader : OsTypeStructureLoaderBase
{
    public BooleanStructureLoader() : base()
    {
    }

    public override bool CanLoad(StreamContainer container)
    {
        return MatchesTypeId(container, 1651470188);
    }

    public override OSTypeStructure Load(StreamContainer container)
    {
        ClassID classId = ReadClassId(container, typeof(BooleanStructure), 1651470188);
        BooleanStructure structure = new BooleanStructure(classId);
        byte[] data = PsdStringIO.ReadBytes(container, 1L);
        // Only a byte equal to 1 gives true, so 0, 2 or 255 all give false.
        structure.Value = data[0] == 1;
        return structure;
    }
}
