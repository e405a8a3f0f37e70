/*
 * Extracts a font's localized full names and PostScript names without building a font model.
 * Convert stores the source and calls ReadNames, which reads the table directory, jumps to the
 * name table, buffers its records through NameRecordReader and decodes the strings with ReadName.
 * The results become two LocaleTable objects in a new FontDescriptor2. Errors are sorted as in
 * FontFileLoader.Parse.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads the localized full names and PostScript names of a font.
/// </summary>
internal sealed class NameTableReader : IConverter
{
    private StreamSource2 source;

    private FontDescriptor2 descriptor;

    /// <summary>
    /// Initializes a new instance of the <see cref="NameTableReader"/> class.
    /// </summary>
    public NameTableReader()
    {
    }

    /// <summary>
    /// Reads the font names from the specified source.
    /// </summary>
    /// <param name="source">The font source.</param>
    /// <returns>The font descriptor.</returns>
    public FontDescriptor2 Convert(StreamSource2 source)
    {
        try
        {
            this.source = source;
            this.ReadNames();
        }
        catch (EndOfStreamException e)
        {
            // The descriptor is assigned only at the end of ReadNames. If the lenient locale
            // swallows an early end of stream, it keeps its earlier value, which is null on a
            // fresh reader.
            if (LocalizationHub.Current().GetLocale() != LocalizationHub.Locale.Lenient)
                throw new ImageLoadException(StringTable.GetString(1523046877), e);
        }
        catch (ProcessingException3)
        {
            throw;
        }
        catch (Exception e)
        {
            throw new ImageLoadException(StringTable.GetString(1523046877), e);
        }

        return this.descriptor;
    }

    /// <summary>
    /// Reads the names from the name table.
    /// </summary>
    private void ReadNames()
    {
        using (BigEndianReader5 reader = new BigEndianReader5(this.source))
        {
            FontFile tables = FontFile.Create();
            // The header is read into a fresh FontFile only to get the table count.
            reader.Seek(this.source.GetStartOffset());
            tables.SetHorizontalMetrics(reader.ReadTableHeader());
            Dictionary<ushort, string> fullNames = new Dictionary<ushort, string>();
            Dictionary<ushort, string> postScriptNames = new Dictionary<ushort, string>();
            NameRecordReader record = new NameRecordReader(reader);
            // Each directory entry is scanned for the name table, and the checksum is read and
            // discarded.
            for (int index = 0; index < tables.GetHorizontalMetrics().GetTableCount(); index++)
            {
                string tag = reader.ReadAsciiString(4);
                reader.ReadUInt32();
                uint offset = reader.ReadUInt32();
                uint length = reader.ReadUInt32();
                // Tags are compared lowercased and trimmed, and a name table of length zero is
                // skipped.
                if (tag.ToLower().Trim() == FontNameTable.GetDefaultName() && length != 0u)
                {
                    reader.Seek(offset);
                    // The first field of the name table is skipped. The count and storageOffset
                    // follow, and storageOffset is relative to the table start.
                    reader.ReadUInt16();
                    ushort count = reader.ReadUInt16();
                    ushort storageOffset = reader.ReadUInt16();
                    // All count records are pulled into the buffer at once, so the reader is past
                    // them before any string is read.
                    record.LoadRecords(count);
                    for (int i = 0; i < count; i++)
                    {
                        record.ReadRecord();
                        // Name IDs 4 and 6 are the full name and the PostScript name; other
                        // records are ignored.
                        if (record.NameId == 4)
                        {
                            string fullName = ReadName(reader, offset, record.PlatformId, record.LanguageId, record.EncodingId, storageOffset, record.Length, record.ByteCount);
                            // The first non-empty name for each language ID wins, and later
                            // records with the same language are dropped.
                            if (!string.IsNullOrEmpty(fullName) && !fullNames.ContainsKey(record.LanguageId))
                                fullNames.Add(record.LanguageId, fullName);
                        }
                        else if (record.NameId == 6)
                        {
                            string postScriptName = ReadName(reader, offset, record.PlatformId, record.LanguageId, record.EncodingId, storageOffset, record.Length, record.ByteCount);
                            if (!string.IsNullOrEmpty(postScriptName) && !postScriptNames.ContainsKey(record.LanguageId))
                                postScriptNames.Add(record.LanguageId, postScriptName);
                        }
                    }
                    // Only the first name table is used, and the rest of the directory is not
                    // read.
                    break;
                }
            }

            LocaleTable fullNameTable = new LocaleTable();
            LocaleTable postScriptNameTable = new LocaleTable();
            foreach (ushort languageId in fullNames.Keys)
                fullNameTable.Add(fullNames[languageId], (int)languageId);
            foreach (ushort languageId in postScriptNames.Keys)
                postScriptNameTable.Add(postScriptNames[languageId], (int)languageId);
            // The descriptor wraps the original source in a FontSource with no extension.
            this.descriptor = new FontDescriptor2(fullNameTable, postScriptNameTable, FontFormat.TTF, new FontSource(this.source));
        }
    }

    /// <summary>
    /// Reads a single name string.
    /// </summary>
    private static string ReadName(BigEndianReader5 reader, uint tableOffset, ushort platformId, ushort languageId, ushort encodingId, ushort storageOffset, int stringOffset, int byteCount)
    {
        string name = string.Empty;
        // Only records whose platform ID equals the current LocalizationHub version are decoded.
        // All others yield an empty string, which the caller discards.
        if (platformId == LocalizationHub.Current().GetVersion())
        {
            long position = reader.GetPosition();
            string encoding = StringTable.GetString(1522884444);
            // The encoding depends on the platform. Platforms 0 and 3 share one encoding, platform
            // 2 picks by encoding ID 0, 1 or 2, and platform 1 or any other ID keeps the default.
            if (platformId == 0)
            {
                encoding = StringTable.GetString(1522884431);
            }
            else if (platformId != 1)
            {
                if (platformId == 3)
                {
                    encoding = StringTable.GetString(1522884431);
                }
                else if (platformId == 2)
                {
                    if (encodingId == 0)
                        encoding = StringTable.GetString(1522884412);
                    else if (encodingId == 1)
                        encoding = StringTable.GetString(1522884397);
                    else if (encodingId == 2)
                        encoding = StringTable.GetString(1522884444);
                }
            }

            // The string lies at the table offset plus the storage offset plus the record's
            // offset. A table at 1000 with storage offset 66 and record offset 20 is read from
            // byte 1086.
            reader.Seek(tableOffset + storageOffset + stringOffset);
            name = reader.ReadString(byteCount, encoding, true);
            // Restoring the position leaves the reader where it was before the call.
            reader.Seek(position);
        }

        return name;
    }

    /// <summary>
    /// Reads the records of the name table.
    /// </summary>
    private sealed class NameRecordReader
    {
        /// <summary>
        /// These fields hold the last record read, in record order. ByteCount holds the fifth value
        /// and Length the sixth, which ReadNames passes as the byte count and the string offset.
        /// </summary>
        public ushort PlatformId;
        public ushort EncodingId;
        public ushort LanguageId;
        public ushort NameId;
        public int ByteCount;
        public int Length;

        private BigEndianReader5 reader;
        private byte[] buffer;
        private int position;
        private int capacity;

        public NameRecordReader(BigEndianReader5 reader)
        {
            this.reader = reader;
        }

        /// <summary>
        /// Loads the specified number of records into the buffer.
        /// </summary>
        public void LoadRecords(int count)
        {
            // Each record is six 16-bit values, or 12 bytes. The buffer is reused when it is big
            // enough and only grows.
            int size = 12 * count;
            if (size > this.capacity)
            {
                this.buffer = new byte[size];
                this.capacity = size;
            }
            this.reader.ReadBytes(size, this.buffer, 0);
            this.position = 0;
        }

        /// <summary>
        /// Reads the next record from the buffer.
        /// </summary>
        public void ReadRecord()
        {
            this.PlatformId = (ushort)this.ReadUInt16();
            this.EncodingId = (ushort)this.ReadUInt16();
            this.LanguageId = (ushort)this.ReadUInt16();
            this.NameId = (ushort)this.ReadUInt16();
            this.ByteCount = this.ReadUInt16();
            this.Length = this.ReadUInt16();
        }

        private int ReadUInt16()
        {
            // Values are big-endian, so bytes 0x01 then 0x02 give 258.
            int value = (this.buffer[this.position] << 8) + this.buffer[this.position + 1];
            this.position += 2;
            return value;
        }
    }
}
