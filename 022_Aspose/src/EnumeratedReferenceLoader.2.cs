/*
 * Loads an enumerated reference structure from a PSD descriptor stream. CanLoad checks the type id
 * at the stream's position. Load reads, in this order, the class id, a byte-swapped Unicode class
 * name and three length-prefixed ids for key, type and enum value, then builds the structure and
 * attaches the name.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class EnumeratedReferenceLoader : OsTypeStructureLoaderBase {
    public EnumeratedReferenceLoader() {
    }
    public override bool CanLoad(StreamContainer stream) {
        return OsTypeStructureLoaderBase.MatchesTypeId(stream, 1164864882);
    }
    public override OSTypeStructure Load(StreamContainer stream) {
        var classId = OsTypeStructureLoaderBase.ReadClassId(stream, typeof(EnumeratedReferenceStructure), 1164864882);
        var className = PsdStringIO.ReadSwappedUnicodeString(stream);
        var keyId = new ClassID(PsdStringIO.ReadLengthPrefixedBytes(stream));
        var typeId = new ClassID(PsdStringIO.ReadLengthPrefixedBytes(stream));
        var enumValue = new ClassID(PsdStringIO.ReadLengthPrefixedBytes(stream));
        var structure = new EnumeratedReferenceStructure(classId, keyId, typeId, enumValue);
        structure.ClassName = className;
        return structure;
    }
}
