using System;
using System.IO;
using System.Text;

/// <summary>
/// Reads the title and author stored in an embedded property stream.
/// </summary>
internal sealed class SummaryInfoReader : ContentBase
{
    private readonly BinaryReader reader;

    private readonly string ansiTitle;

    private readonly string unicodeTitle;

    private readonly string ansiAuthor;

    private readonly string unicodeAuthor;

    private SummaryInfoReader(MemoryStream stream)
    {
        // Reading starts from the beginning, whatever the stream position was before.
        stream.Position = 0L;
        this.reader = new BinaryReader(stream);
        int version = reader.ReadUInt16();
        // An unsupported version leaves all strings null, so GetTitle and GetAuthor return null.
        if (!IsSupportedVersion(version))
        {
            return;
        }

        // The first four single-byte strings are read only to move past them. The fifth is the
        // author and the sixth is the title.
        ReadAnsiString();
        ReadAnsiString();
        ReadAnsiString();
        ReadAnsiString();
        ansiAuthor = ReadAnsiString();
        ansiTitle = ReadAnsiString();
        reader.ReadBytes(8);
        reader.ReadBytes(8);
        reader.ReadInt32();
        // Only version 515 carries the Unicode strings after the single-byte block; the seventh
        // and eighth are author and title.
        if (version == 515)
        {
            ReadUnicodeString();
            ReadUnicodeString();
            ReadUnicodeString();
            ReadUnicodeString();
            ReadUnicodeString();
            ReadUnicodeString();
            unicodeAuthor = ReadUnicodeString();
            unicodeTitle = ReadUnicodeString();
            ReadUnicodeString();
            ReadUnicodeString();
            ReadUnicodeString();
            reader.ReadInt32();
            reader.ReadInt32();
        }
    }

    /// <summary>
    /// Reads the properties from the storage.
    /// </summary>
    /// <returns>
    /// Returns null if the storage has no property stream, otherwise a new reader.
    /// </returns>
    internal static SummaryInfoReader Open(StorageDirectory storage)
    {
        if (!storage.ContainsKey(StringTable2.Lookup(-2076596992)))
        {
            return null;
        }

        return new SummaryInfoReader(storage.GetStream(StringTable2.Lookup(-2076596992)));
    }

    /// <summary>
    /// This reader is read-only, so saving always throws.
    /// </summary>
    protected override void Save(BinaryWriter writer)
    {
        throw new NotSupportedException();
    }

    protected override string FormatName()
    {
        return StringTable2.Lookup(-2076596992);
    }

    /// <summary>Returns the title of the document.</summary>
    /// <remarks>Falls back to the single-byte value if the Unicode value is not set.</remarks>
    internal string GetTitle()
    {
        if (!StringHelper.IsValid(unicodeTitle))
        {
            return ansiTitle;
        }

        return unicodeTitle;
    }

    /// <summary>Returns the author of the document.</summary>
    /// <remarks>Falls back to the single-byte value if the Unicode value is not set.</remarks>
    internal string GetAuthor()
    {
        if (!StringHelper.IsValid(unicodeAuthor))
        {
            return ansiAuthor;
        }

        return unicodeAuthor;
    }

    private static bool IsSupportedVersion(int version)
    {
        switch (version)
        {
            default:
                return false;
            case 256:
            case 515:
                return true;
        }
    }

    private string ReadAnsiString()
    {
        // Each string has a one-byte length prefix, so it holds at most 255 characters.
        int length = reader.ReadByte();
        if (length > 0)
        {
            byte[] bytes = reader.ReadBytes(length);
            // Single-byte strings are decoded with code page 1251.
            return Encoding.GetEncoding(1251).GetString(bytes);
        }

        return string.Empty;
    }

    private string ReadUnicodeString()
    {
        int length = reader.ReadByte();
        if (length > 0)
        {
            // The length counts UTF-16 characters, so the number of bytes read is twice the
            // length.
            byte[] bytes = reader.ReadBytes(length * 2);
            return Encoding.Unicode.GetString(bytes);
        }

        return string.Empty;
    }
}
