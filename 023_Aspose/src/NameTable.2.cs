using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.Concurrent;
using System.Drawing;
using System.Runtime.CompilerServices;

/// <summary>
/// Reads and writes the naming table of a font file.
/// </summary>
internal sealed class NameTable : Field2 {
    /// <summary>
    /// Initializes a new instance of the <see cref="NameTable"/> class.
    /// </summary>
    /// <param name="level">The level.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="size">The size.</param>
    public NameTable(uint level, uint offset, uint size) : base(ResourceStrings.GetString(-1405738131), level, offset, size) {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NameTable"/> class.
    /// </summary>
    /// <param name="values">The name values.</param>
    public NameTable(Dictionary<string, object> values) : base(ResourceStrings.GetString(-1405738131)) {
        Values = values;
    }

    /// <summary>
    /// Reads the name records.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="model">The file model.</param>
    /// <returns>The names keyed by their identifiers.</returns>
    public override Dictionary<string, object> ToDictionary(ByteStreamReader2 reader, FileModel model) {
        // The header follows the table's position within the stream; the format field is read only
        // to advance past it.
        reader.Position(Size);

        reader.ReadUInt16();
        ushort count = reader.ReadUInt16();
        ushort stringOffset = reader.ReadUInt16();
        List<NameRecord> records = new List<NameRecord>();

        int index;

        for (index = 0; index < count; index++) {
            ushort platformId, encodingId, languageId, nameId, length, offset;

            platformId = reader.ReadUInt16();
            encodingId = reader.ReadUInt16();
            languageId = reader.ReadUInt16();
            nameId = reader.ReadUInt16();
            length = reader.ReadUInt16();
            offset = reader.ReadUInt16();

            records.Add(new NameRecord(platformId, encodingId, languageId, nameId, length, offset));
        }

        // Record offsets are relative to the string storage, which begins stringOffset bytes after
        // the table start.
        uint storageStart = Size + stringOffset;

        bool hasWindowsEnglish = false;
        for (int recordIndex = 0; recordIndex < count; recordIndex++) {
            NameRecord record;

            record = records[recordIndex];
            record.SetData(reader.ReadBytes(storageStart + record.GetOffset(), (uint)record.GetLength()));

            // Platform 3, encoding 1, language 1033 marks Windows Unicode English; finding one
            // switches selection away from Macintosh records.
            if (!hasWindowsEnglish && record.GetPlatformId() == 3 && record.GetEncodingId() == 1 && record.GetLanguageId() == 1033) {
                hasWindowsEnglish = true;
            }
        }

        // Select which Platform/Encoding/Language to extract.
        // If a full Microsoft Unicode sutable for English exists, use it to the exclusion of Macintosh, etc.
        // Otherwise just use Macintosh.
        ushort selectedPlatform = 1, selectedEncoding = 0, selectedLanguage = 0;
        if (hasWindowsEnglish) {
            selectedPlatform = 3;
            selectedEncoding = 1;
            selectedLanguage = 1033;
        }

        Dictionary<string, object> @add = new Dictionary<string, object>();
        int selectIndex;

        for (selectIndex = 0; selectIndex < count; selectIndex++) {
            NameRecord candidate;

            candidate = records[selectIndex];
            // Only name IDs known to NameIndex are kept; a second record with the same selected
            // triple and name ID makes Add throw.
            if (candidate.GetPlatformId() == selectedPlatform && candidate.GetEncodingId() == selectedEncoding && candidate.GetLanguageId() == selectedLanguage && NameIndex.GetInstance().Contains(candidate.GetNameId())) {
                // The Macintosh selection has language 0, so its bytes are decoded as UTF-8; the
                // Windows selection is UTF-16 big-endian.
                @add.Add(
                    NameIndex.GetInstance()[candidate.GetNameId()],
                    selectedLanguage == 0 ? BinaryHelpers.ToUtf8String(candidate.GetData()) : BinaryHelpers.DecodeUtf16BigEndian(candidate.GetData()));
            }
        }

        return @add;
    }

    /// <summary>
    /// Writes the naming table to the stream.
    /// </summary>
    /// <param name="writer"> The writer.</param>
    /// <param name="model"> The file model.</param>
    public override void Write(ByteBufferWriter writer, FileModel model) {
        // The records here are the sorted array that GetByteCount stored, so GetByteCount must run
        // before Write.
        NameRecord[] records = (NameRecord[])model.GetPlaceholders()[ResourceStrings.GetString(-1405738131)][ResourceStrings.GetString(-1405739965)];

        // Naming table header
        writer.WriteUInt16((ushort)0); // Format selector
        writer.WriteUInt16((ushort)records.Length); // Number of name records

        // The record count is never more than a few dozen so we don't have to worry about overflow.
        writer.WriteUInt16((ushort)(6 + (records.Length) * 12));

        // Name records.
        int dataOffset = 0;
        // Each directory entry is 12 bytes; data offsets accumulate, so string bytes must be
        // written afterwards in this same order.
        foreach (NameRecord record in records) {
            writer.WriteUInt16(record.GetPlatformId());
            writer.WriteUInt16(record.GetEncodingId());
            writer.WriteUInt16(record.GetLanguageId());
            writer.WriteUInt16(record.GetNameId());
            writer.WriteUInt16((ushort)record.GetData().Length);
            writer.WriteUInt16((ushort)dataOffset);
            dataOffset += record.GetData().Length;
        }

        foreach (NameRecord record in records) {
            writer.WriteBytes(record.GetData(), null, 0);
        }
    }

    /// <summary>
    /// Returns the size of the naming table built from this resource.
    /// </summary>
    /// <returns>Size of the naming table.</returns>
    public override uint GetByteCount(FileModel model) {
        Dictionary<string, object> names = model[ResourceStrings.GetString(-1405738131)];
        List<NameRecord> records = new List<NameRecord>();
        // Header is format, count and storage offset, three 16-bit fields.
        int size = 6; // header 6 bytes
        foreach (KeyValuePair<string, object> pair in names) {
            ushort nameId = ushort.MaxValue;
            // Keys unknown to NameIndex keep the sentinel ushort.MaxValue and are left out of the
            // table.
            if (!NameIndex.GetInstance().GetReverseMap().TryGetValue(pair.Key, out nameId)) {
                nameId = ushort.MaxValue;
            }
            // Every known name is stored twice, as a Macintosh UTF-8 record and a Windows UTF-16BE
            // record, matching what ToDictionary can read back.
            byte[] macBytes = System.Text.Encoding.UTF8.GetBytes((string)pair.Value);
            byte[] unicodeBytes = BinaryHelpers.EncodeUtf16BigEndian((string)pair.Value);

            if (nameId != ushort.MaxValue) {
                NameRecord macRecord = new NameRecord(1, 0, 0, nameId, 0, 0);
                macRecord.SetData(macBytes);
                NameRecord unicodeRecord = new NameRecord(3, 1, 1033, nameId, 0, 0);
                unicodeRecord.SetData(unicodeBytes);
                records.Add(macRecord);
                records.Add(unicodeRecord);
                // 12 bytes for directory item + these bytes
                size += 24 + macBytes.Length + unicodeBytes.Length;
            }
        }

        // Sorting fixes the record order that Write emits.
        records.Sort();
        model.GetPlaceholders()[ResourceStrings.GetString(-1405738131)][ResourceStrings.GetString(-1405739965)] = records.ToArray();
        return (uint)size;
    }
}
