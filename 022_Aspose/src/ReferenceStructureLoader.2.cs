/*
 * Loads a ReferenceStructure from a stream whose type id is 1868720672. CanLoad only tests for
 * that id. Load reads the class id first, then the nested items through
 * OSTypeStructuresRegistry.amxy, and stores them as Items.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

/// <summary>
/// Loads reference structures.
/// </summary>
internal sealed class ReferenceStructureLoader : OsTypeStructureLoaderBase
{
    public ReferenceStructureLoader()
    {
    }

    public override bool CanLoad(StreamContainer streamContainer)
    {
        return OsTypeStructureLoaderBase.MatchesTypeId(streamContainer, 1868720672);
    }

    public override OSTypeStructure Load(StreamContainer streamContainer)
    {
        // The class id is read before the items, so the item read starts where this read stops.
        ClassID classId = OsTypeStructureLoaderBase.ReadClassId(streamContainer, typeof(ReferenceStructure), 1868720672);
        ReferenceStructure structure = new ReferenceStructure(classId);
        OSTypeStructure[] items = OSTypeStructuresRegistry.amxy(streamContainer);
        structure.Items = items;
        return structure;
    }
}
