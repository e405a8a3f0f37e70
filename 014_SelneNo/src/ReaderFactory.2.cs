/*
 * Chooses a reader for a stream by dump format, and resolves entity type names to handlers from
 * CadTypeRegistry.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
using System.IO;

[Label]
internal static class ReaderFactory {

    public static IPageContainer CreateReader(System.IO.Stream stream, DumpFormat format, ChannelSettings settings) {
        switch (format) {
            case DumpFormat.Ascii: {
                    return new TagValueReader(stream, settings);
                }
            case DumpFormat.Binary: {
                        byte[] header = new byte[2];
                        stream.Position = 22L;
                        // Binary streams are told apart by two bytes at offset 22. A zero followed
                        // by a nonzero byte selects IndexedColorReader; a short read or any other
                        // pair selects BinaryPropertyReader. The stream is rewound to 0 either
                        // way, so it must be seekable.
                        if (stream.Read(header, 0, 2) == 2 && header[0] == 0 && header[1] != 0) {
                            stream.Position = 0;
                            return new IndexedColorReader(new SelneNo.StreamContainer(stream, false), settings);
                        }

                        stream.Position = 0;
                        return new BinaryPropertyReader(new SelneNo.StreamContainer(stream, false), settings);
                    }
        }

        // Other formats throw, with the format name appended to the message.
        throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522678493) + format.ToString());
    }

    public static CadEntity5 ResolveEntityType(string name, bool resolve, out SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName entityType) {
        // Four names map straight to SOLID3D, FACE3D, MULTILEADER and COORDINATIONMODEL. Any other
        // name is parsed as an enum member name, and a null or unknown name becomes NONE.
        entityType = CadEntityTypeName.NONE;
        if (name == StringTable.GetString(1522678413)) {
            entityType = CadEntityTypeName.SOLID3D;
        }
        else if (name == StringTable.GetString(1522677107)) {
            entityType = CadEntityTypeName.FACE3D;
        }
        else if (name == StringTable.GetString(1522677094)) {
            entityType = CadEntityTypeName.MULTILEADER;
        }
        else if (name == StringTable.GetString(1522677498)) {
            entityType = CadEntityTypeName.COORDINATIONMODEL;
        }

        if (entityType == CadEntityTypeName.NONE) {
            try {
                entityType = ((SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName)System.Enum.Parse(typeof(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName), name));
            }
            catch (System.Exception) {
                entityType = CadEntityTypeName.NONE;
            }
        }

        // resolve selects ResolveEntityHandler over GetEntityHandler for the found type.
        if (resolve) {
            return CadTypeRegistry.ResolveEntityHandler(entityType);
        }

        return CadTypeRegistry.GetEntityHandler(entityType);
    }
}
