/*
 * Parses a font name table out of raw bytes into name records, then picks one string for each
 * known name ID and fills the family, subfamily and full name from each other where one is
 * missing. The same document also holds several small, independent helpers. One copies pixels by
 * extracting frames from a source image and applying them to a target. One box keeps the rest of a
 * bit stream's bytes and prints them as hex. One descriptor registers ICO options. One tag
 * descriptor packs a two-character name into an integer id. A dictionary parser collects numeric
 * operands and files them under each operator byte that follows them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using SelneNo;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class SfntNameTable : TiffTag
{
    /// <summary>
    /// Shared by every table; the parser has no instance fields, so all results are written onto
    /// the table passed to Populate.
    /// </summary>
    private static readonly NameTableParser Parser = new NameTableParser();

    [JsonProperty]
    internal string PostScriptName { get; private set; }

    [JsonProperty]
    internal string PostScriptCidName { get; private set; }

    [JsonProperty]
    internal string PostScriptNamePrefix { get; private set; }

    [JsonProperty]
    internal string FamilyName { get; private set; }

    [JsonProperty]
    internal string SubfamilyName { get; private set; }

    [JsonProperty]
    internal string FullFontName { get; private set; }

    [JsonProperty]
    internal string WwsFamilyName { get; private set; }

    [JsonProperty]
    internal string WwsSubfamilyName { get; private set; }

    [JsonProperty]
    internal string TypographicFamilyName { get; private set; }

    [JsonProperty]
    internal string TypographicSubfamilyName { get; private set; }

    [JsonProperty]
    internal NameRecord[] NameRecords { get; private set; }

    /// <summary>
    /// Fills every name property and NameRecords from RawData through the shared parser.
    /// </summary>
    internal override void __nc3da8adfbe87bff02f831aaa()
    {
        Parser.Populate(this);
    }

    private sealed class NameTableParser
    {
        private static readonly Regex NamePattern = new Regex(StringDecoder.DecodeString(312925891), RegexOptions.Compiled);

        internal void Populate(SfntNameTable table)
        {
            // Must run first: AssignNames walks NameRecords, which is still null until
            // ReadNameRecords sets it.
            ReadNameRecords(table);
            AssignNames(table);
        }

        private void ReadNameRecords(SfntNameTable table)
        {
            // Layout read here: a record count at byte 2, the string storage offset at byte 4,
            // then 12-byte records from byte 6. For example, record 1 starts at 18, and its name
            // ID is at 24.
            byte[] data = table.RawData;
            ushort count = ByteOrderConverter.ReadUInt16BigEndian(data, 2);
            NameRecord[] records = new NameRecord[count];
            ushort stringOffset = ByteOrderConverter.ReadUInt16BigEndian(data, 4);
            for (ushort index = 0; index < count; index++)
            {
                int recordOffset = index * 12;
                uint platformId = ByteOrderConverter.ReadUInt16BigEndian(data, 6 + recordOffset);
                uint encodingId = ByteOrderConverter.ReadUInt16BigEndian(data, 8 + recordOffset);
                uint languageId = ByteOrderConverter.ReadUInt16BigEndian(data, 10 + recordOffset);
                uint nameId = ByteOrderConverter.ReadUInt16BigEndian(data, 12 + recordOffset);
                uint length = ByteOrderConverter.ReadUInt16BigEndian(data, 14 + recordOffset);
                uint offset = ByteOrderConverter.ReadUInt16BigEndian(data, 16 + recordOffset);

                // Platforms 0 and 3 are decoded as UTF-16 big-endian, and all others as ASCII.
                // Encoding.ASCII turns bytes above 127 into '?'.
                Encoding encoding = platformId == 0u || platformId == 3u
                    ? Encoding.BigEndianUnicode
                    : Encoding.ASCII;

                // String bytes sit at the storage offset plus the record offset, both counted from
                // the table start. With storage 66, offset 10 and length 8, bytes 76 to 83 are
                // read, which gives 4 UTF-16 characters. A zero length gives an empty string
                // without reading.
                string value = length > 0u
                    ? encoding.GetString(data, stringOffset + (int)offset, (int)length)
                    : string.Empty;

                records[index] = new NameRecord(platformId, encodingId, languageId, nameId, length, offset, value);
            }

            table.NameRecords = records;
        }

        private void AssignNames(SfntNameTable table)
        {
            // For each name ID, the first record in table order whose value matches NamePattern
            // wins. Later records with the same ID are skipped because the property is already
            // non-empty.
            foreach (NameRecord record in table.NameRecords)
            {
                string value = record.StringValue;
                // IDs without a case here (for example 0, 3 or 5) are kept only in NameRecords.
                switch (record.NameId)
                {
                    case 1:
                        if (string.IsNullOrEmpty(table.FamilyName) && NamePattern.IsMatch(value))
                            table.FamilyName = value;
                        break;
                    case 2:
                        if (string.IsNullOrEmpty(table.SubfamilyName) && NamePattern.IsMatch(value))
                            table.SubfamilyName = value;
                        break;
                    case 4:
                        if (string.IsNullOrEmpty(table.FullFontName) && NamePattern.IsMatch(value))
                            table.FullFontName = value;
                        break;
                    case 6:
                        if (string.IsNullOrEmpty(table.PostScriptName) && NamePattern.IsMatch(value))
                            table.PostScriptName = value;
                        break;
                    case 16:
                        if (string.IsNullOrEmpty(table.TypographicFamilyName) && NamePattern.IsMatch(value))
                            table.TypographicFamilyName = value;
                        break;
                    case 17:
                        if (string.IsNullOrEmpty(table.TypographicSubfamilyName) && NamePattern.IsMatch(value))
                            table.TypographicSubfamilyName = value;
                        break;
                    case 20:
                        if (string.IsNullOrEmpty(table.PostScriptCidName) && NamePattern.IsMatch(value))
                            table.PostScriptCidName = value;
                        break;
                    case 21:
                        if (string.IsNullOrEmpty(table.WwsFamilyName) && NamePattern.IsMatch(value))
                            table.WwsFamilyName = value;
                        break;
                    case 22:
                        if (string.IsNullOrEmpty(table.WwsSubfamilyName) && NamePattern.IsMatch(value))
                            table.WwsSubfamilyName = value;
                        break;
                    case 25:
                        if (string.IsNullOrEmpty(table.PostScriptNamePrefix) && NamePattern.IsMatch(value))
                            table.PostScriptNamePrefix = value;
                        break;
                }
            }

            // Family and typographic family mirror each other, so after this either both are set
            // or both stay empty. The same holds for the subfamily pair below.
            if (string.IsNullOrEmpty(table.TypographicFamilyName) && !string.IsNullOrEmpty(table.FamilyName))
            {
                table.TypographicFamilyName = table.FamilyName;
            }
            else if (!string.IsNullOrEmpty(table.TypographicFamilyName) && string.IsNullOrEmpty(table.FamilyName))
            {
                table.FamilyName = table.TypographicFamilyName;
            }

            if (string.IsNullOrEmpty(table.TypographicSubfamilyName) && !string.IsNullOrEmpty(table.SubfamilyName))
            {
                table.TypographicSubfamilyName = table.SubfamilyName;
            }
            else if (!string.IsNullOrEmpty(table.TypographicSubfamilyName) && string.IsNullOrEmpty(table.SubfamilyName))
            {
                table.SubfamilyName = table.TypographicSubfamilyName;
            }

            // Runs after the mirroring, so TypographicFamilyName may have come from FamilyName.
            // For example, family "Foo" and subfamily "Bold" give "Foo" + separator + "Bold".
            // Without a subfamily, the full name is the family alone.
            if (string.IsNullOrEmpty(table.FullFontName) && !string.IsNullOrEmpty(table.TypographicFamilyName))
            {
                table.FullFontName = table.TypographicFamilyName;
                if (!string.IsNullOrEmpty(table.TypographicSubfamilyName))
                {
                    table.FullFontName = table.FullFontName + StringDecoder.DecodeString(312691584) + table.TypographicSubfamilyName;
                }
            }
        }
    }
}

internal static class RasterImageHelper
{
    /// <summary>
    /// Both arguments are checked before any frame is extracted, so a null target fails before the
    /// source is touched.
    /// </summary>
    public static void CopyPixels(RasterImage source, RasterImage target)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312536780));
        }

        if (target == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312536771));
        }

        RasterEffectApplier.ApplyEffectsToImage(TiffFrameExtractor.ExtractFrames(source), target);
    }
}

internal sealed class BinaryStreamObject : Box
{
    public byte[] data;

    public BinaryStreamObject(BitStreamReader reader, ulong size, ulong startPosition)
        : base(BoxType.idat, size)
    {
        // BitPosition counts bits, so the bytes already consumed since the box start are (position
        // - start) / 8, rounded down. With size 20 and 64 bits consumed, 8 bytes are counted as
        // used and 12 payload bytes are read.
        ulong consumed = (reader.BitPosition() - startPosition) / 8ul;
        if (consumed > size)
        {
            throw new ArgumentOutOfRangeException(nameof(size));
        }

        ulong length = size - consumed;
        List<byte> buffer = new List<byte>();
        // Each byte is taken as the next 8 bits from the reader, one call per byte.
        for (ulong index = 0ul; index < length; index++)
        {
            buffer.Add((byte)reader.ReadBits(8));
        }

        data = buffer.ToArray();
    }

    public string ToHexString()
    {
        StringBuilder builder = new StringBuilder();
        foreach (byte value in data)
        {
            // Each byte becomes two lowercase hex digits followed by the separator, so 10 prints
            // as "0a".
            builder.Append(Convert.ToString(value, 16).PadLeft(2, '0') + StringDecoder.DecodeString(312691584));
        }

        return $"{BoxType}{StringDecoder.DecodeString(312691584)}{builder}";
    }
}

internal sealed class IcoExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    /// <summary>
    /// Constructing the descriptor registers a fresh IcoOptions under the Ico format as a side
    /// effect.
    /// </summary>
    public IcoExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterOptions(StringDecoder.DecodeString(312535815), new IcoOptions(), FileFormat.Ico);
    }

    public FileFormat SupportedFormat
    {
        get { return FileFormat.Ico; }
    }

    public bool CanExport(Image image, ImageOptionsBase options)
    {
        // Only the options type decides; the image itself is not inspected.
        return options is IcoOptions;
    }

    public IImageExporter CreateInstance()
    {
        return new IcoExporter();
    }
}

[JsonObject(MemberSerialization.OptIn)]
internal sealed class TagDescriptor
{
    /// <summary>
    /// The name must be exactly two characters; null, empty and other lengths are rejected before
    /// any property is set.
    /// </summary>
    public TagDescriptor(string name, Type valueType, bool valueLengthHas16Bit)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentException(StringDecoder.DecodeString(312669523));
        }

        if (name.Length != 2)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312669542), StringDecoder.DecodeString(312669553));
        }

        if (valueType == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312669444));
        }

        // The first character goes into the high byte. For example, "AB" gives 65 * 256 + 66 =
        // 16706.
        Id = (name[0] << 8) + name[1];
        Name = name;
        ValueType = valueType;
        ValueLengthHas16Bit = valueLengthHas16Bit;
    }

    [JsonProperty]
    public int Id { get; private set; }

    [JsonProperty]
    public string Name { get; private set; }

    [JsonProperty]
    public Type ValueType { get; private set; }

    [JsonProperty]
    public bool ValueLengthHas16Bit { get; private set; }
}

/// <summary>
/// Operands pile up in a list until an operator byte arrives. The list is then stored in the
/// hashtable under that operator's integer key, and a new list is started.
/// </summary>
internal sealed class DictionaryParser
{
    private readonly byte[] data;
    private int position;
    private readonly Hashtable entries;
    private List<double> operands = new List<double>();

    internal DictionaryParser(byte[] data)
    {
        this.data = data;
        entries = new Hashtable();
    }

    internal Hashtable Parse()
    {
        // Reads entries until the data ends. A value cut short by the end of data makes ReadByte
        // throw IndexOutOfRangeException.
        while (position < data.Length)
        {
            ReadEntry();
        }

        return entries;
    }

    private void ReadEntry()
    {
        byte[] bytes = new byte[5];
        bytes[0] = ReadByte();
        // Bytes 0 to 21 are operators. Byte 12 is a two-byte escape whose key is 1200 plus the
        // next byte, so 12 then 7 gives 1207. Hashtable.Add throws if the same operator key
        // appears twice.
        if (bytes[0] <= 21)
        {
            if (bytes[0] == 12)
            {
                entries.Add(1200 + ReadByte(), operands);
            }
            else
            {
                entries.Add((int)bytes[0], operands);
            }

            operands = new List<double>();
            return;
        }

        // Byte 30 starts a packed decimal number that is read nibble by nibble.
        if (bytes[0] == 30)
        {
            operands.Add(ReadRealNumber());
            return;
        }

        // One-byte integers: 32 gives -107, 139 gives 0 and 246 gives 107.
        if (bytes[0] >= 32 && bytes[0] <= 246)
        {
            operands.Add(bytes[0] - 139);
            return;
        }

        bytes[1] = ReadByte();
        // Two-byte positive values range from 108 to 1131. For example, 247 followed by 16 gives 0
        // * 256 + 16 + 108 = 124.
        if (bytes[0] >= 247 && bytes[0] <= 250)
        {
            operands.Add((bytes[0] - 247) * 256 + bytes[1] + 108);
            return;
        }

        // Two-byte negative values range from -108 to -1131. For example, 254 followed by 255
        // gives -768 - 255 - 108 = -1131.
        if (bytes[0] >= 251 && bytes[0] <= 254)
        {
            operands.Add(-1 * (bytes[0] - 251) * 256 - bytes[1] - 108);
            return;
        }

        bytes[2] = ReadByte();
        // The cast to short keeps the sign, so bytes 0xFF 0xFE give -2.
        if (bytes[0] == 28)
        {
            operands.Add((short)(bytes[1] << 8 | bytes[2]));
            return;
        }

        bytes[3] = ReadByte();
        bytes[4] = ReadByte();
        // Four bytes are combined big-endian in int arithmetic, so a high first byte yields a
        // negative value.
        if (bytes[0] == 29)
        {
            operands.Add(bytes[1] << 24 | bytes[2] << 16 | bytes[3] << 8 | bytes[4]);
            return;
        }

        // Bytes 22 to 27, 31 and 255 end here, after up to four extra bytes have already been
        // consumed.
        throw new ArgumentException(StringDecoder.DecodeString(313135839));
    }

    private double ReadRealNumber()
    {
        StringBuilder builder = new StringBuilder();
        bool finished = false;
        while (!finished)
        {
            // The high nibble is handled before the low one. For example, 0x1A 0x5F builds "1.5".
            // The end marker 15 stops the loop only after both nibbles of that byte are processed.
            int value = ReadByte();
            int[] nibbles = new int[2];
            nibbles[0] = (value & 240) >> 4;
            nibbles[1] = value & 15;
            for (int index = 0; index < 2; index++)
            {
                if (nibbles[index] >= 0 && nibbles[index] <= 9)
                {
                    builder.Append(ValueConverter2.ToInvariantString(nibbles[index]));
                    continue;
                }

                switch (nibbles[index])
                {
                    case 10:
                        builder.Append('.');
                        break;
                    case 11:
                        builder.Append('E');
                        break;
                    case 12:
                        builder.Append(StringDecoder.DecodeString(312648160));
                        break;
                    case 13:
                        throw new ArgumentException(StringDecoder.DecodeString(313135772));
                    case 14:
                        builder.Append('-');
                        break;
                    case 15:
                        finished = true;
                        break;
                }
            }
        }

        return ValueConverter2.ParseDoubleOrZero(builder.ToString());
    }

    private byte ReadByte()
    {
        // Post-increment moves past the byte just returned.
        return data[position++];
    }
}
