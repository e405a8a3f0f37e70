using System;
using System.Collections;
using System.IO;

internal sealed class FontTableWriter3
{
    /// <summary>
    /// Addition binds tighter than &amp;, so this rounds up to a multiple of four: 13 becomes 16
    /// and 16 stays 16.
    /// </summary>
    private static int AlignToFour(int value)
    {
        return value + 3 & ~3;
    }

    /// <summary>
    /// Returns the largest n with 2^n &lt;= value; for 10 it returns 3.
    /// </summary>
    private static int GetEntrySelector(int value)
    {
        int num = 0;
        while (Math.Pow(2.0, (double) (num + 1)) <= value)
            num++;
        return num;
    }

    /// <summary>
    /// Rewrites each table uncompressed behind a rebuilt header and directory. The input must be
    /// seekable. The output should start at position zero, because the padding compares its
    /// Position with offsets counted from the font's start.
    /// </summary>
    public void WriteFont(Stream inputStream, Stream outputStream)
    {
        var binaryReader = new BigEndianReader4(inputStream);
        var binaryWriter = new BinaryWriter(outputStream);
        var cabHeader = new FontHeader();
        cabHeader.ReadHeader(binaryReader);
        var folders = new TableRecord[(int) cabHeader.numTables];
        for (var i = 0; i < folders.Length; i++)
        {
            var record = new TableRecord();
            record.ReadRecord(binaryReader);
            // The sum is taken as a long, so a large offset plus length cannot wrap around as a
            // uint and pass the check.
            if ((long) record.offset + record.compressedLength > inputStream.Length)
            {
                throw new InvalidDataException();
            }
            folders[i] = record;
        }

        // Tables are ordered by tag, and both the directory and the table data are written in that
        // order.
        Array.Sort(folders, new TableOffsetComparer());
        // A 12-byte header plus 16 bytes per directory entry. With 10 tables this gives 172, so
        // the first table starts at 176 after alignment.
        var num = 12 + (int) cabHeader.numTables * 16;
        foreach (TableRecord record in folders)
        {
            num = AlignToFour(num);
            // Aligning a value near int.MaxValue wraps it to a negative number. The checked add
            // below throws on overflow as well.
            if (num < 0)
            {
                throw new OverflowException();
            }
            record.outputOffset = (uint) num;
            num = checked(num + (int) record.originalLength);
        }

        binaryWriter.Write(EndianConverter.apyh(cabHeader.flavor));
        ushort tableCount = cabHeader.numTables;
        binaryWriter.Write(EndianConverter.apyj(tableCount));
        ushort num3 = (ushort) GetEntrySelector(tableCount);
        ushort num4 = (ushort) (16 << (int) num3);
        binaryWriter.Write(EndianConverter.apyj(num4));
        binaryWriter.Write(EndianConverter.apyj(num3));
        binaryWriter.Write(EndianConverter.apyj((ushort) ((int) tableCount * 16 - (int) num4)));
        foreach (TableRecord record2 in folders)
        {
            binaryWriter.Write(EndianConverter.apyh(record2.tag));
            binaryWriter.Write(EndianConverter.apyh(record2.checksum));
            binaryWriter.Write(EndianConverter.apyh(record2.outputOffset));
            binaryWriter.Write(EndianConverter.apyh(record2.originalLength));
        }

        foreach (TableRecord cabFolder in folders)
        {
            // Zero bytes fill the gap that four-byte alignment leaves before each table.
            var num7 = (int) (cabFolder.outputOffset - binaryWriter.BaseStream.Position);
            if (num7 > 0)
            {
                binaryWriter.Write(new byte[num7]);
            }

            binaryWriter.Write(ReadTableData(binaryReader, cabFolder));
        }

        outputStream.Flush();
    }

    /// <summary>
    /// Each table is read by seeking to its offset, so the sort order does not affect reading. Data
    /// is inflated only when the original length exceeds the stored length; otherwise the stored
    /// bytes are used as they are.
    /// </summary>
    private static byte[] ReadTableData(BigEndianReader4 binaryReader, TableRecord cabFolder)
    {
        binaryReader.bsjz().Seek(cabFolder.offset, SeekOrigin.Begin);
        var array = binaryReader.bskj((int) cabFolder.compressedLength);
        if (cabFolder.originalLength > cabFolder.compressedLength)
        {
            var deflateStream = new DecodingStream(new MemoryStream(array), CompressionMode2.Decompress);
            var decoded = new MemoryStream();
            var buffer = new byte[4096];
            long remaining = cabFolder.originalLength;
            while (remaining > 0)
            {
                // Never reads past originalLength. A stream that ends early leaves bytes remaining
                // and throws InvalidDataException.
                int read = deflateStream.Read(buffer, 0, (int) Math.Min(buffer.Length, remaining));
                if (read <= 0)
                {
                    break;
                }
                decoded.Write(buffer, 0, read);
                remaining -= read;
            }

            if (remaining > 0)
            {
                throw new InvalidDataException();
            }

            array = decoded.ToArray();
        } //Inflate data

        return array;
    }

    private sealed class TableRecord
    {
        internal uint tag;
        internal uint offset;
        internal uint compressedLength;
        internal uint originalLength;
        internal uint checksum;
        internal uint outputOffset;

        internal void ReadRecord(BigEndianReader4 br)
        {
            this.tag = br.bskb();
            this.offset = br.bskb();
            this.compressedLength = br.bskb();
            this.originalLength = br.bskb();
            this.checksum = br.bskb();
        }
    }

    private sealed class FontHeader
    {
        internal uint signature;
        internal uint flavor;
        internal uint length;
        internal ushort numTables;
        internal uint totalSize;
        internal ushort searchRange;
        internal ushort entrySelector;
        internal uint rangeShift;
        internal uint field1;
        internal uint field2;
        internal uint field3;
        internal uint field4;

        /// <summary>
        /// Fields must be read in file order, and the 16-bit value after the table count is read
        /// and discarded. A wrong signature throws NotSupportedException.
        /// </summary>
        internal void ReadHeader(BigEndianReader4 br)
        {
            this.signature = br.bskb();
            if (this.signature != 2001684038U)
            {
                throw new NotSupportedException(StringDecoder.DecodeString(313137494));
            }
            this.flavor = br.bskb();
            this.length = br.bskb();
            this.numTables = br.bskd();
            br.bskd();
            this.totalSize = br.bskb();
            this.searchRange = br.bskd();
            this.entrySelector = br.bskd();
            this.rangeShift = br.bskb();
            this.field1 = br.bskb();
            this.field2 = br.bskb();
            this.field3 = br.bskb();
            this.field4 = br.bskb();
        }
    }

    private sealed class TableOffsetComparer : IComparer
    {
        public int Compare(
            object x,
            object y)
        {
            var cabFolder = x as TableRecord;
            var cabFolder2 = y as TableRecord;
            // Compares tags, despite the class name. Both arguments must be TableRecord instances,
            // or this throws.
            return cabFolder.tag.CompareTo(cabFolder2.tag);
        }
    }
}
