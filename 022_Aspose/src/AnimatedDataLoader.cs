/*
 * Recognises one kind of OS-type structure by a fixed type id and parses it. CanLoad only checks
 * the id. Load reads its fields strictly in stream order: the class id, a 4-byte field it does not
 * keep, the descriptor version, the nested structures and, only when those structures call for it,
 * two trailing bytes. It then packs them all into an AnimatedDataSectionStructure.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class AnimatedDataLoader : OsTypeStructureLoaderBase
{
    public AnimatedDataLoader()
    {
    }

    public override bool CanLoad(StreamContainer streamContainer)
    {
        return MatchesTypeId(streamContainer, 1097745523);
    }

    public override OSTypeStructure Load(StreamContainer reader)
    {
        // The type id passed here is the same one CanLoad matches, so the two methods must change
        // together.
        ClassID classID =
            ReadClassId(reader, typeof(AnimatedDataSectionStructure), 1097745523);
        // Reads a 4-byte big-endian field and drops it; without this step the descriptor version
        // would be read from the wrong offset.
        BigEndianConverter.ReadInt32(PsdStringIO.ReadBytes(reader, 4L), 0);
        int descriptorVersion = BigEndianConverter.ReadInt32(PsdStringIO.ReadBytes(reader, 4L), 0);
        OSTypeStructure[] structures =
            OSTypeStructuresRegistry.ReadStructures(reader, out var classIdentifier, out var classID2);
        // The two extra bytes are read only after the nested structures, because HasTrailingBytes
        // decides from their parsed content.
        byte[] trailingBytes = AnimatedDataSectionStructure.HasTrailingBytes(structures)
            ? PsdStringIO.ReadBytes(reader, 2L)
            : null;
        return new AnimatedDataSectionStructure(classID)
        {
            DescriptorVersion = descriptorVersion,
            ClassName = classIdentifier,
            TrailingBytes = trailingBytes,
            DescriptorClassId = classID2,
            Structures = structures
        };
    }
}
