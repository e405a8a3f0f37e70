/*
 * Rewrites a table-based font stream: WriteTable reads the header and one entry per table, rejects
 * entries reaching past the end of input, sorts them by tag and lays each table at a
 * four-byte-aligned offset, then writes a new header, the records and every table, inflating those
 * whose original length exceeds their stored length.
 */
using System;

internal sealed partial class TableDirectoryWriter
{
    private sealed class EntryOffsetComparer : System.Collections.IComparer
    {
        public EntryOffsetComparer()
        {
        }

        /// <summary>Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.</summary>
        /// <param name="a">The first object to compare.</param>
        /// <param name="b">The second object to compare.</param>
        public int Compare(object a, object b)
        {
            // Orders by Tag, not by offset, so the directory and the table data both come out in
            // ascending tag order.
            TableDirectoryWriter.TableEntry first = a as TableDirectoryWriter.TableEntry;
            TableDirectoryWriter.TableEntry second = b as TableDirectoryWriter.TableEntry;
            return first.Tag.CompareTo(second.Tag);
        }
    }

    private sealed partial class TableHeader
    {
        /// <summary>
        /// Filled by alkb; WriteTable reads only Version and TableCount.
        /// </summary>
        internal uint Signature;

        internal uint Version;

        internal uint TotalLength;

        internal ushort TableCount;

        internal uint TableChecksum;

        internal ushort Reserved1;

        internal ushort Reserved2;

        internal uint TableOffset;

        internal uint DataLength;

        internal uint FileLength;

        internal uint GlyphCount;

        internal uint ExtraLength;
    }

    private sealed partial class TableEntry
    {
        /// <summary>
        /// Offset and StoredLength locate the bytes in input; OriginalLength is the expanded size
        /// used for output; DataOffset is set by WriteTable.
        /// </summary>
        internal uint Tag;

        internal uint Offset;

        internal uint StoredLength;

        internal uint OriginalLength;

        internal uint Checksum;

        internal uint DataOffset;
    }

    public TableDirectoryWriter()
    {
    }

    private static int Align4(int value)
    {
        // Rounds up to a multiple of four: 13 gives 16.
        return value + 3 & -4;
    }

    private static int GetEntrySelector(int count)
    {
        int i;
        // Finds the largest i with 2^i at most count: 10 gives 3; 0 and 1 give 0.
        for (i = 0; System.Math.Pow(2.0, i + 1) <= count; i++)
        {
        }

        return i;
    }

    public void WriteTable(System.IO.Stream input, System.IO.Stream output)
    {
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(output);
        FontReader reader = new FontReader(input);
        TableDirectoryWriter.TableHeader header = new TableDirectoryWriter.TableHeader();
        header.alkb(reader);
        TableDirectoryWriter.TableEntry[] array = new TableDirectoryWriter.TableEntry[(int)header.TableCount];
        for (int i = 0; i < array.Length; i++)
        {
            TableDirectoryWriter.TableEntry entry = new TableDirectoryWriter.TableEntry();
            entry.aljo(reader);
            // Summed as long so the check itself cannot wrap around uint.
            if ((long)entry.Offset + (long)entry.StoredLength > input.Length)
            {
                throw new System.IO.InvalidDataException();
            }

            array[i] = entry;
        }

        System.Array.Sort(array, new TableDirectoryWriter.EntryOffsetComparer());
        // Data starts after 12 header bytes and 16 bytes per record: 10 tables start at 172.
        long j = 12 + (long)header.TableCount * 16;
        for (int k = 0; k < array.Length; k++)
        {
            TableDirectoryWriter.TableEntry entry2 = array[k];
            j = (j + 3) & ~3L;
            entry2.DataOffset = (uint)j;
            j += (long)entry2.OriginalLength;
            // Keeps every DataOffset and later padding size within int.
            if (j > int.MaxValue)
            {
                throw new System.IO.InvalidDataException();
            }
        }

        // BinaryWriter is little-endian, so each field passes through the swap helpers first.
        writer.Write(BitOperations.SwapUInt(header.Version));
        ushort num = header.TableCount;
        writer.Write(BitOperations.SwapUShort(num));
        // For 10 tables: selector 3, range 16 << 3 = 128, and the last field 160 - 128 = 32.
        ushort num2 = (ushort)GetEntrySelector((int)num);
        ushort num3 = (ushort)(16 << (int)num2);
        writer.Write(BitOperations.SwapUShort(num3));
        writer.Write(BitOperations.SwapUShort(num2));
        writer.Write(BitOperations.SwapUShort((ushort)((int)num * 16 - (int)num3)));
        for (int l = 0; l < array.Length; l++)
        {
            TableDirectoryWriter.TableEntry entry3 = array[l];
            writer.Write(BitOperations.SwapUInt(entry3.Tag));
            writer.Write(BitOperations.SwapUInt(entry3.Checksum));
            writer.Write(BitOperations.SwapUInt(entry3.DataOffset));
            writer.Write(BitOperations.SwapUInt(entry3.OriginalLength));
        }

        for (int m = 0; m < array.Length; m++)
        {
            TableDirectoryWriter.TableEntry entry4 = array[m];
            // Zero padding up to the planned offset; it is measured from the stream position, so
            // output must start at position zero.
            int num4 = (int)((ulong)entry4.DataOffset - (ulong)writer.BaseStream.Position);
            if (num4 > 0)
            {
                writer.Write(new byte[num4]);
            }

            writer.Write(TableDirectoryWriter.ReadTableData(reader, entry4));
        }

        // Only output is flushed; disposing the BinaryWriter would close it.
        output.Flush();
    }

    private static byte[] ReadTableData(FontReader reader, TableDirectoryWriter.TableEntry entry)
    {
        reader.hth().Seek((long)entry.Offset, System.IO.SeekOrigin.Begin);
        byte[] array = reader.apff((int)entry.StoredLength);
        // Only a larger original length triggers inflation; otherwise the stored bytes return
        // unchanged.
        if (entry.OriginalLength > entry.StoredLength)
        {
            CompressedStream stream = new CompressedStream(new System.IO.MemoryStream(array), CompressionMode2.Decompress);
            byte[] array2 = new byte[(long)entry.OriginalLength];
            int read = 0;
            // Loops because Read may return less than asked; an early end leaves trailing zeros.
            while (read < array2.Length)
            {
                int n = stream.Read(array2, read, array2.Length - read);
                if (n <= 0)
                {
                    break;
                }

                read += n;
            }
            array = array2;
        }

        return array;
    }
}
