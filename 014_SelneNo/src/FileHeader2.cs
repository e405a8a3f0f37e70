/*
 * Reads a fixed binary header from a BinaryReader into plain fields and exposes each one through a
 * get/set pair. ReadFrom consumes fields strictly in stream order and validates a marker word and
 * several zero separators. It then reads an optional tail, and the High and Low parts of the
 * attributes value read earlier decide whether that tail is present. Strings are length-prefixed
 * UTF-16LE. Each field is assigned as soon as it is read, so an exception partway through leaves
 * earlier fields updated and later ones unchanged.
 */
using System;
using System.IO;
using System.Text;

internal sealed class FileHeader2
{
    /// <summary>
    /// A null reader skips reading and leaves every field at its default, including null vectors
    /// and strings; the parameterless constructor relies on this.
    /// </summary>
    internal FileHeader2(BinaryReader reader)
    {
        if (reader != null)
        {
            ReadFrom(reader);
        }

        return;
    }

    internal FileHeader2()
        : this(null)
    {
    }

    public uint GetFileVersion()
    {
        return fileVersion;
    }

    public void SetFileVersion(uint value)
    {
        fileVersion = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public UInt32Pair GetAttributes()
    {
        return attributes;
    }

    public void SetAttributes(UInt32Pair value)
    {
        attributes = value;
    }

    public FileFlags GetObjectType()
    {
        return objectType;
    }

    public void SetObjectType(FileFlags value)
    {
        objectType = value;
    }

    public ReservedBlock GetReservedBytes()
    {
        return reservedBytes;
    }

    public void SetReservedBytes(ReservedBlock value)
    {
        reservedBytes = value;
    }

    public SectionKind GetSectionKind()
    {
        return sectionKind;
    }

    public void SetSectionKind(SectionKind value)
    {
        sectionKind = value;
    }

    public bool IsCompressed()
    {
        return isCompressed;
    }

    public void SetIsCompressed(bool value)
    {
        isCompressed = value;
    }

    public TextEncoding GetEncoding()
    {
        return encoding;
    }

    public void SetEncoding(TextEncoding value)
    {
        encoding = value;
    }

    public CodePage GetCodePage()
    {
        return codePage;
    }

    public void SetCodePage(CodePage value)
    {
        codePage = value;
    }

    public uint[] GetPrimaryVector()
    {
        return primaryVector;
    }

    /// <summary>
    /// The setter demands exactly four elements and stores the array as given, so later changes the
    /// caller makes to that array show through GetPrimaryVector.
    /// </summary>
    public void SetPrimaryVector(uint[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523052736));
        }

        if (value.Length != 4)
        {
            throw new ArgumentException(StringTable.GetString(1523052725));
        }

        primaryVector = value;
    }

    public uint[] GetShortVector()
    {
        return shortVector;
    }

    /// <summary>
    /// Same rule as the other vector setters, but with exactly two elements.
    /// </summary>
    public void SetShortVector(uint[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523052693));
        }

        if (value.Length != 2)
        {
            throw new ArgumentException(StringTable.GetString(1523052702));
        }

        shortVector = value;
    }

    public uint GetTag()
    {
        return tag;
    }

    public void SetTag(uint value)
    {
        tag = value;
    }

    public uint[] GetSecondaryVector()
    {
        return secondaryVector;
    }

    public void SetSecondaryVector(uint[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523053438));
        }

        if (value.Length != 4)
        {
            throw new ArgumentException(StringTable.GetString(1523052725));
        }

        secondaryVector = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public string GetAuthor()
    {
        return author;
    }

    public void SetAuthor(string value)
    {
        author = value;
    }

    public string GetDescription()
    {
        return description;
    }

    public void SetDescription(string value)
    {
        description = value;
    }

    public string GetCopyright()
    {
        return copyright;
    }

    public void SetCopyright(string value)
    {
        copyright = value;
    }

    public string GetUnicodeName()
    {
        return unicodeName;
    }

    public void SetUnicodeName(string value)
    {
        unicodeName = value;
    }

    public uint GetExpectedChecksum()
    {
        return expectedChecksum;
    }

    public void SetExpectedChecksum(uint value)
    {
        expectedChecksum = value;
    }

    public uint GetSizeInBytes()
    {
        return sizeInBytes;
    }

    public void SetSizeInBytes(uint value)
    {
        sizeInBytes = value;
    }

    public string GetAlternateName()
    {
        return alternateName;
    }

    public void SetAlternateName(string value)
    {
        alternateName = value;
    }

    public FileFlags GetSubObjectType()
    {
        return subObjectType;
    }

    public void SetSubObjectType(FileFlags value)
    {
        subObjectType = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    internal void ReadFrom(BinaryReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523053411));
        }

        // The fixed prefix is 36 bytes: four uint32 fields (16 bytes), 10 reserved bytes, two
        // single bytes, a uint32 encoding, a uint16 code page and the uint16 marker checked below.
        SetFileVersion(reader.ReadUInt32());
        SetFlags(reader.ReadUInt32());
        SetAttributes((UInt32Pair)reader.ReadUInt32());
        SetObjectType((FileFlags)(int)reader.ReadUInt32());
        SetReservedBytes(new ReservedBlock(reader.ReadBytes(10)));
        SetSectionKind((SectionKind)reader.ReadByte());
        // Only the byte value 1 means compressed; 0, 2 or any other value gives false.
        SetIsCompressed(reader.ReadByte() == 1);
        SetEncoding((TextEncoding)(int)reader.ReadUInt32());
        SetCodePage((CodePage)reader.ReadUInt16());
        // The marker must match exactly, or the read stops with InvalidOperationException before
        // any vector is read.
        if (reader.ReadUInt16() != 0x504C)
        {
            throw new InvalidOperationException(StringTable.GetString(1523053396));
        }

        // The vectors and tag take 4, 2, 1 and 4 uint32 values, which is 44 bytes, so the offset
        // is 80 before the first zero separator.
        SetPrimaryVector(ReadUInt32Array(reader, 4));
        SetShortVector(ReadUInt32Array(reader, 2));
        SetTag(reader.ReadUInt32());
        SetSecondaryVector(ReadUInt32Array(reader, 4));
        // Each of the four strings is preceded by a uint16 that must be zero, and a nonzero value
        // throws before that string is read.
        if (reader.ReadUInt16() != 0)
        {
            throw new InvalidOperationException(StringTable.GetString(1523053330));
        }

        SetTitle(ReadString(reader));
        if (reader.ReadUInt16() != 0)
        {
            throw new InvalidOperationException(StringTable.GetString(1523053550));
        }

        SetAuthor(ReadString(reader));
        if (reader.ReadUInt16() != 0)
        {
            throw new InvalidOperationException(StringTable.GetString(1523053498));
        }

        SetDescription(ReadString(reader));
        if (reader.ReadUInt16() != 0)
        {
            throw new InvalidOperationException(StringTable.GetString(1523053174));
        }

        SetCopyright(ReadString(reader));
        // The tail is read only when High equals 2. Low equal to 2 also enables the checksum
        // block, and Low is not looked at otherwise.
        if (GetAttributes().High == 2)
        {
            if (reader.ReadUInt16() != 0)
            {
                throw new InvalidOperationException(StringTable.GetString(1523053122));
            }

            ushort count = reader.ReadUInt16();
            // BinaryReader.ReadBytes returns fewer bytes at the end of the stream instead of
            // throwing, so a short name is decoded and checksummed from whatever was read.
            byte[] nameBytes = reader.ReadBytes((int)count);
            SetUnicodeName(DecodeString(nameBytes));
            if (GetAttributes().Low == 2)
            {
                SetExpectedChecksum(reader.ReadUInt32());
                // The checksum covers the raw name bytes, including any trailing NUL that
                // DecodeString strips.
                if (GetExpectedChecksum() != ComputeChecksum(nameBytes))
                {
                    throw new InvalidOperationException(StringTable.GetString(1523053086));
                }

                SetSizeInBytes(reader.ReadUInt32());
                if (reader.ReadUInt16() != 0)
                {
                    throw new InvalidOperationException(StringTable.GetString(1523053278));
                }

                SetAlternateName(ReadString(reader));
                SetSubObjectType((FileFlags)(int)reader.ReadUInt32());
                SetChecksum(reader.ReadUInt32());
            }
        }
    }

    /// <summary>
    /// Sums the bytes as unsigned values, then XORs the sum with a fixed constant. Example: bytes
    /// 1, 2, 3 sum to 6, and 6 XOR 0x50475342 gives 0x50475344. Names come from a uint16 byte
    /// count, so the sum is at most 65535 × 255 = 16,711,425 and cannot overflow int.
    /// </summary>
    private static uint ComputeChecksum(byte[] data)
    {
        int num = 0;
        for (int i = 0; i < data.Length; i++)
        {
            num += data[i];
        }

        return (uint)num ^ 0x50475342U;
    }

    /// <summary>
    /// Decodes little-endian UTF-16 and strips at most one trailing NUL: "AB" followed by two NUL
    /// characters decodes to "AB" plus one NUL. Empty data gives an empty string.
    /// </summary>
    private static string DecodeString(byte[] data)
    {
        global::System.String result = global::System.Text.Encoding.Unicode.GetString(data);
        if (result.Length > 0 && result[result.Length - 1] == '\0')
        {
            result = result.Substring(0, result.Length - 1);
        }
        return result;
    }

    /// <summary>
    /// The uint16 prefix counts bytes, not characters, so a count of 6 yields up to three UTF-16
    /// characters.
    /// </summary>
    private string ReadString(BinaryReader reader)
    {
        ushort count = reader.ReadUInt16();
        byte[] data = reader.ReadBytes((int)count);
        return DecodeString(data);
    }

    /// <summary>
    /// Reads count values in order; if the stream ends early, ReadUInt32 throws
    /// EndOfStreamException.
    /// </summary>
    private static uint[] ReadUInt32Array(BinaryReader reader, int count)
    {
        uint[] array = new uint[count];
        for (int i = 0; i < count; i++)
        {
            array[i] = reader.ReadUInt32();
        }

        return array;
    }

    private uint fileVersion;

    private uint flags;

    private UInt32Pair attributes;

    private FileFlags objectType;

    private ReservedBlock reservedBytes;

    private SectionKind sectionKind;

    private bool isCompressed;

    private TextEncoding encoding;

    private CodePage codePage;

    private uint checksum;

    private FileFlags subObjectType;

    private string alternateName;

    private uint sizeInBytes;

    private uint expectedChecksum;

    private string unicodeName;

    private string description;

    private string copyright;

    private uint tag;

    private string title;

    private string author;

    private uint[] primaryVector;

    private uint[] secondaryVector;

    private uint[] shortVector;
}
