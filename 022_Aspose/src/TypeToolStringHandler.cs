/*
 * Recognizes and reads a type-tool structure holding a string. CanLoad checks the type id, and
 * Load reads the class id and then a swapped Unicode string into a StringStructure.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class TypeToolStringHandler : OsTypeStructureLoaderBase
{
    public override bool CanLoad(StreamContainer stream)
    {
        return OsTypeStructureLoaderBase.MatchesTypeId(stream, 1413830740);
    }

    public override OSTypeStructure Load(StreamContainer stream)
    {
        // Uses the same type id as CanLoad, so both must change together.
        ClassID classId = OsTypeStructureLoaderBase.ReadClassId(stream, typeof(StringStructure), 1413830740);
        StringStructure structure = new StringStructure(classId);
        structure.Value = PsdStringIO.ReadSwappedUnicodeString(stream);
        return structure;
    }
}
