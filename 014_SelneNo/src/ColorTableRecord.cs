/*
 * Holds a color table record made of a 16-bit first index, a 16-bit entry count and that many
 * single-byte entries. Every getter calls Load() first, so the fields are filled before they are
 * read. ReadBody parses the fields from the data start only when the record is not stream-backed
 * and otherwise empties them. ReadDecompressedData writes the fields back out in the same layout
 * for stream-backed records. AssignFrom copies the fields from another ColorTableRecord.
 */
using System;
using System.IO;

internal sealed class ColorTableRecord : DataBlock4
{
    public static string GetRecordName()
    {
        return StringTable.GetString(1523050501);
    }

    private ushort firstIndex;

    private ushort entryCount;

    private byte[] entries;

    internal ColorTableRecord(LayoutContext header, uint length, uint referenceHandle, uint typeCode) : base(header,
        length, referenceHandle, typeCode)
    {
    }

    public ushort GetFirstIndex()
    {
        Load();
        return firstIndex;
    }

    public ushort GetEntryCount()
    {
        Load();
        return entryCount;
    }

    public byte GetEntry(ushort i)
    {
        Load();
        // entryCount - 1 is computed as an int, so with entryCount 0 it is -1 and every index
        // returns 0; otherwise indexes 0 to entryCount - 1 are read and any higher index returns
        // 0.
        if (i > entryCount - 1)
        {
            return 0;
        }

        return entries[i];
    }

    internal override void ReadFields(BigEndianReader5 writer)
    {
        base.ReadFields(writer);
    }

    internal override void ReadBody(BigEndianReader5 reader)
    {
        base.ReadBody(reader);
        if (!IsStreamBacked())
        {
            // Layout at the data start: uint16 first index, uint16 count, then one byte per entry;
            // e.g. a count of 3 reads 7 bytes in all.
            reader.Seek(GetDataStart());
            firstIndex = reader.ReadUInt16();
            entryCount = reader.ReadUInt16();

            entries = new byte[entryCount];
            for (int i = 0; i < entryCount; i++)
            {
                entries[i] = reader.ReadByte();
            }
        }
        else
        {
            // Stream-backed records keep no parsed fields here, so they are set to an empty table.
            Reset();
        }
    }

    internal override void ReadDecompressedData(out byte[] buffer, out uint numBytesRead, out uint actualLength)
    {
        if (IsStreamBacked())
        {
            using (var ms = new MemoryStream())
            {
                using (var msw = new ByteSink(ms, true))
                {
                    // Emits the same uint16, uint16, bytes layout that ReadBody parses, so the two
                    // must change together.
                    msw.WriteUInt16(firstIndex);
                    msw.WriteUInt16(entryCount);
                    for (int i = 0; i < entryCount; i++)
                        msw.WriteByte(entries[i]);

                    PadAndFinish(msw, ms, out buffer, out numBytesRead, out actualLength);
                }
            }
        }
        else
        {
            base.ReadDecompressedData(out buffer, out numBytesRead, out actualLength);
        }
    }

    private void Reset()
    {
        firstIndex = 0;
        entryCount = 0;
        entries = new byte[0];
    }

    internal override void AssignFrom(DataBlock4 source)
    {
        // A null source leaves this record unchanged; a source of any other type throws.
        if (source == null)
        {
            return;
        }

        var record = (source as ColorTableRecord);
        if (record == null)
        {
            throw new ExceptionBase(StringTable.GetString(1522882544));
        }

        firstIndex = record.firstIndex;
        entryCount = record.entryCount;

        // A fresh array is allocated, so the two records never share entry storage.
        entries = new byte[record.entryCount];
        Array.Copy(record.entries, entries, record.entryCount);
    }
}
