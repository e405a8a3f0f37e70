/*
 * Recognizes one kind of OS-type structure in a PSD stream and reads it into an
 * ObjectArrayStructure. CanLoad only checks the stream's type id. Load reads, in this order, a
 * class id, a 32-bit version and a nested list of structures, and passes all of them to the
 * result.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class ObjectArrayStructureLoader : OsTypeStructureLoaderBase {
    public ObjectArrayStructureLoader() {
    }
    #region Overrides of OsTypeStructureLoaderBase
    public override bool CanLoad(Aspose.PSD.StreamContainer stream) {
        return OsTypeStructureLoaderBase.MatchesTypeId(stream, 1331839346);
    }
    public override Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure Load(Aspose.PSD.StreamContainer stream) {
        // This passes the same type id that CanLoad matches, so a stream accepted by CanLoad is
        // read under that same id. The two constants must stay equal.
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID classCode = OsTypeStructureLoaderBase.ReadClassId(stream, typeof(ObjectArrayStructure), 1331839346);
        int version = OsTypeStructureLoaderBase.ReadInt32(stream);
        string osType;
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID classID;
        // The registry reads the nested structures that follow the version. It also returns,
        // through the out parameters, the OS type and class id that describe them.
        OSTypeStructure[] parameters = OSTypeStructuresRegistry.GetOSTypeStructures(stream, out osType, out classID);
        return new ObjectArrayStructure(version, classCode, classID, osType, parameters);
    }
    #endregion
}
