/*
 * Loads a NameStructure from a stream whose type id matches 0x6E616D65. Load reads the class id,
 * then a first Unicode string that goes to anic. It skips eight bytes and reads the string stored
 * as Value.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class TypeToolNameLoader : OsTypeStructureLoaderBase
{

    public TypeToolNameLoader()
    {

    }

    public override Boolean CanLoad(StreamContainer a)
    {
        return OsTypeStructureLoaderBase.MatchesTypeId(a, 0x6E616D65);
    }


    public override OSTypeStructure Load(StreamContainer a)
    {
        ClassID b = OsTypeStructureLoaderBase.ReadClassId(a, typeof(NameStructure), 0x6E616D65);

        NameStructure c = new NameStructure(b);
        c.anic(ReadUnicodeString(a));
        a.Position += 4;
        a.Position += 4;
        c.Value = ReadUnicodeString(a);

        return c;
    }

    private static String ReadUnicodeString(StreamContainer a)
    {
        Byte[] b = new Byte[4];
        if (a.Read(b, 0, 4) != 4)
        {
            throw new EndOfStreamException(StringTable.DecodeString(2109666893));
        }

        // The length is a big-endian count of UTF-16 code units; for example, bytes 00 00 00 03
        // mean 3 characters, 6 bytes.
        Int32 c = (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
        if (c == 0)
        {
            return String.Empty;
        }

        // The count is checked against the bytes left in the stream before any allocation. The
        // Int64 product keeps a large count from overflowing when doubled, and negative counts are
        // rejected.
        if ((c < 0) || ((Int64)c * 2 > a.Length - a.Position))
        {
            throw new EndOfStreamException(StringTable.DecodeString(2109666737));
        }

        Byte[] g = new Byte[c * 2];
        if (a.Read(g, 0, g.Length) != (c * 2))
        {
            throw new EndOfStreamException(StringTable.DecodeString(2109666737));
        }

        return System.Text.Encoding.BigEndianUnicode.GetString(g);
    }
}
