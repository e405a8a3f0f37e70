/*
 * Reads two titles from a fixed-named stream in a compound storage. Open returns null when the
 * storage lacks that stream; otherwise the private constructor parses the header once, and the
 * getters return what it stored. Version 515 carries a second block of UTF-16 strings, whose
 * titles take precedence over the single-byte ones when non-empty.
 */
using System.IO;
using System.Text;

internal sealed class StreamHeaderReader : BinaryRecordBase2
{
    private readonly BinaryReader reader;

    private readonly string title;

    private readonly string unicodeTitle;

    private readonly string altTitle;

    private readonly string unicodeAltTitle;

    private StreamHeaderReader(System.IO.MemoryStream stream)
    {
        stream.Position = 0L;
        reader = new System.IO.BinaryReader(stream);
        int version = reader.ReadUInt16();
        // An unsupported version leaves all four titles null, so both getters then return null.
        if (!IsSupportedVersion(version))
        {
            return;
        }

        // Unused strings must still be read to move past their length-prefixed bytes.
        ReadAnsiString();
        ReadAnsiString();
        ReadAnsiString();
        ReadAnsiString();
        altTitle = ReadAnsiString();
        title = ReadAnsiString();
        // Skips 8 + 8 + 4 bytes of fields that are not used here.
        reader.ReadBytes(8);
        reader.ReadBytes(8);
        reader.ReadInt32();
        if (version == 515)
        {
            ReadUnicodeString();
            ReadUnicodeString();
            ReadUnicodeString();
            ReadUnicodeString();
            ReadUnicodeString();
            ReadUnicodeString();
            unicodeAltTitle = ReadUnicodeString();
            unicodeTitle = ReadUnicodeString();
            ReadUnicodeString();
            ReadUnicodeString();
            ReadUnicodeString();
            reader.ReadInt32();
            reader.ReadInt32();
        }
    }

    internal static StreamHeaderReader Open(CompoundStorage storage)
    {
        if (!storage.ContainsKey(StringTable.GetString(1247312062)))
        {
            return null;
        }

        return new StreamHeaderReader(storage.OpenStream(StringTable.GetString(1247312062)));
    }

    protected override string Signature
    {
        get { return StringTable.GetString(1247312062); }
    }

    internal string GetTitle()
    {
        if (!StringHelper.IsNotEmpty(unicodeTitle))
        {
            return title;
        }

        return unicodeTitle;
    }

    internal string GetAltTitle()
    {
        if (!StringHelper.IsNotEmpty(unicodeAltTitle))
        {
            return altTitle;
        }

        return unicodeAltTitle;
    }

    private static bool IsSupportedVersion(int version)
    {
        return version == 515 || version == 256;
    }

    private string ReadAnsiString()
    {
        // The length is a single byte, so a string holds at most 255 bytes; ReadByte never returns
        // a negative value, so only zero takes the empty branch.
        int length = reader.ReadByte();
        if (length <= 0)
        {
            return string.Empty;
        }

        // Bytes are decoded with code page 1251.
        return Encoding.GetEncoding(1251).GetString(reader.ReadBytes(length));
    }

    private string ReadUnicodeString()
    {
        int length = reader.ReadByte();
        if (length <= 0)
        {
            return string.Empty;
        }

        // The length counts characters, so twice as many bytes are read; for example, a prefix of
        // 5 reads 10 bytes.
        return Encoding.Unicode.GetString(reader.ReadBytes(length * 2));
    }
}
