/*
 * Converts between a dictionary of named strings and a binary table of records, each holding
 * platform, encoding, language and name codes plus a length and an offset into a shared string
 * storage area. BuildValues reads the record array at Tag and loads each record's bytes. It then
 * keeps only one platform's records: Windows Unicode US English (3, 1, 1033) if any record has
 * that combination, otherwise Mac (1, 0, 0). GetDataLength turns the font's dictionary into two
 * records per known name, stores the sorted array in the font's tables and returns the byte size.
 * WriteValues reads that stored array, so GetDataLength has to run before it.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class AppXDataSerializer : TiffTagEntry
{
    /// <summary>
    /// Marker for a key that has no code in TypeCodeTable; GetDataLength drops such keys
    /// completely.
    /// </summary>
    private const ushort MissingNameId = 65535;

    public AppXDataSerializer(Dictionary<string, object> values)
        : base(ResourceStrings2.GetString(-923301175))
    {
        Values = values;
    }

    public override Dictionary<string, object> BuildValues(ByteBufferReader2 reader, FontModel font)
    {
        reader.SetPosition(Tag);
        // The leading field is skipped; WriteValues always writes it as 0.
        reader.ReadUInt16(null);
        ushort count = reader.ReadUInt16(null);
        ushort stringOffset = reader.ReadUInt16(null);

        var records = new List<XDataEntry>();
        for (int index = 0; index < count; index++)
        {
            ushort platformId = reader.ReadUInt16(null);
            ushort encodingId = reader.ReadUInt16(null);
            ushort languageId = reader.ReadUInt16(null);
            ushort nameId = reader.ReadUInt16(null);
            ushort length = reader.ReadUInt16(null);
            ushort offset = reader.ReadUInt16(null);
            records.Add(new XDataEntry(platformId, encodingId, languageId, nameId, length, offset));
        }

        // Record offsets count from the storage start. With Tag 100 and stringOffset 30, a record
        // at offset 4 is read from byte 134.
        uint storageStart = Tag + stringOffset;
        bool hasWindowsUnicode = false;
        for (int index = 0; index < count; index++)
        {
            XDataEntry record = records[index];
            record.SetData(reader.ReadBytes(storageStart + record.GetOffset(), record.GetLength()));
            if (!hasWindowsUnicode && record.GetPlatformId() == 3 && record.GetEncodingId() == 1 && record.GetLanguageId() == 1033)
            {
                hasWindowsUnicode = true;
            }
        }

        ushort platform = 1;
        ushort encoding = 0;
        ushort language = 0;
        if (hasWindowsUnicode)
        {
            platform = 3;
            encoding = 1;
            language = 1033;
        }

        var result = new Dictionary<string, object>();
        for (int index = 0; index < count; index++)
        {
            XDataEntry record = records[index];
            if (record.GetPlatformId() == platform
                && record.GetEncodingId() == encoding
                && record.GetLanguageId() == language
                && TypeCodeTable.GetInstance().ContainsCode(record.GetNameId()))
            {
                // Mac records (language 0) are decoded as UTF-8 and Windows ones as UTF-16
                // big-endian. Add throws if two kept records map to the same name.
                result.Add(
                    TypeCodeTable.GetInstance()[record.GetNameId()],
                    language == 0 ? ByteHelpers.DecodeUtf8(record.GetData()) : ByteHelpers.DecodeUtf16BigEndian(record.GetData()));
            }
        }

        return result;
    }

    public override void WriteValues(ByteBufferWriter writer, FontModel font)
    {
        var records = (XDataEntry[])font.GetTables()[ResourceStrings2.GetString(-923301175)][ResourceStrings2.GetString(-923525340)];
        writer.WriteUInt16((ushort)0, null);
        writer.WriteUInt16((ushort)records.Length, null);
        // Storage starts after the 6-byte header and the 12 bytes of each record, so 4 records
        // give a storage offset of 54.
        writer.WriteUInt16((ushort)(6 + records.Length * 12), null);

        // Offsets accumulate in record order, which matches the order in which the second loop
        // writes the data.
        int offset = 0;
        foreach (XDataEntry record in records)
        {
            writer.WriteUInt16(record.GetPlatformId(), null);
            writer.WriteUInt16(record.GetEncodingId(), null);
            writer.WriteUInt16(record.GetLanguageId(), null);
            writer.WriteUInt16(record.GetNameId(), null);
            writer.WriteUInt16((ushort)record.GetData().Length, null);
            writer.WriteUInt16((ushort)offset, null);
            offset += record.GetData().Length;
        }

        foreach (XDataEntry record in records)
        {
            writer.WriteBytes(record.GetData(), null, 0u);
        }
    }

    public override uint GetDataLength(FontModel font)
    {
        Dictionary<string, object> values = font[ResourceStrings2.GetString(-923301175)];
        var records = new List<XDataEntry>();
        int length = 6;

        foreach (KeyValuePair<string, object> pair in values)
        {
            ushort nameId;
            if (!TypeCodeTable.GetInstance().GetCodesByName().TryGetValue(pair.Key, out nameId))
            {
                nameId = MissingNameId;
            }

            byte[] macData = Encoding.UTF8.GetBytes((string)pair.Value);
            byte[] windowsData = ByteHelpers.EncodeUtf16BigEndian((string)pair.Value);
            if (nameId != MissingNameId)
            {
                var macRecord = new XDataEntry(1, 0, 0, nameId, 0, 0);
                macRecord.SetData(macData);
                var windowsRecord = new XDataEntry(3, 1, 1033, nameId, 0, 0);
                windowsRecord.SetData(windowsData);
                records.Add(macRecord);
                records.Add(windowsRecord);
                // The 24 covers the two 12-byte records. A value with a 5-byte UTF-8 form and a
                // 10-byte UTF-16 form adds 24 + 5 + 10 = 39.
                length += 24 + macData.Length + windowsData.Length;
            }
        }

        // Sorting uses XDataEntry's own ordering, and WriteValues emits the records in that sorted
        // order.
        records.Sort();
        font.GetTables()[ResourceStrings2.GetString(-923301175)][ResourceStrings2.GetString(-923525340)] = records.ToArray();
        return (uint)length;
    }
}
