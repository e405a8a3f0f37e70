/*
 * Assembles the text of a record-based archive into one byte array. A subclass constructs it over
 * a stream and must call Initialize before Decompress. Initialize builds the record table and
 * reads the header from record 0. Decompress then reads each text record through the table and
 * trims trailing extra data according to the header's flag bits. It then copies the record, passes
 * it to the LZ77 routine, or feeds it to a Huffman decoder whose tables and dictionary are loaded
 * from their own records on first need and kept for the remaining records.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads text records from a record-based archive and decompresses them.
/// </summary>
internal abstract class ArchiveReader3
{
    /// <summary>
    /// Expected first word of the Huffman table record and of each dictionary record; a mismatch
    /// aborts loading with InvalidOperationException.
    /// </summary>
    private const uint HuffSignature = 0x48554646u;
    private const uint CdicSignature = 0x43444943u;

    private RecordReader5 sourceStream;
    private ResourceTable2 primaryDecoder;
    private HeaderInfo2 secondaryDecoder;
    /// <summary>
    /// Stays null until the first Huffman-compressed record is met; LoadHuffmanTables builds it
    /// then and later records reuse it.
    /// </summary>
    private HuffmanDecoder huffmanDecoder;

    protected ArchiveReader3(Stream d)
    {
        SetSourceStream(new RecordReader5(d));
    }

    /// <summary>
    /// Decompresses all text records into one byte array.
    /// </summary>
    public byte[] Decompress()
    {
        MemoryStream output = new MemoryStream();
        for (int i = 0; i < GetSecondaryDecoder().GetRecordCount(); i++)
        {
            // Text records are consecutive. Record i is read at the header's first text index plus
            // i, so a first index of 1 and a count of 3 read records 1, 2 and 3.
            byte[] record = GetPrimaryDecoder().ReadRecord(GetSourceStream(), GetSecondaryDecoder().GetFirstRecordIndex() + i);
            // Only the first length bytes are text, so every branch below leaves out the trailing
            // data counted by GetDataLength.
            int length = GetDataLength(record);
            // A compression value that matches none of the three branches adds nothing to the
            // output for this record.
            BlockType2 compression = GetSecondaryDecoder().GetCompression();

            if (compression == BlockType2.Uncompressed)
            {
                output.Write(record, 0, length);
            }
            else if (compression == BlockType2.Lz77)
            {
                BlockWriter3.Decompress(record, length, output);
            }
            else if (compression == BlockType2.HuffmanDictionary)
            {
                if (huffmanDecoder == null)
                {
                    LoadHuffmanTables();
                }
                huffmanDecoder.Decode(record, length, output);
            }
        }

        return output.ToArray();
    }

    /// <summary>
    /// Must run before Decompress. It builds the record table over the stream, positions the stream
    /// at record 0 and parses the header there, and the other methods read that header through
    /// GetSecondaryDecoder.
    /// </summary>
    protected void Initialize()
    {
        SetPrimaryDecoder(new ResourceTable2(GetSourceStream()));
        GetPrimaryDecoder().MoveToRecord(GetSourceStream(), 0);
        SetSecondaryDecoder(new HeaderInfo2(GetSourceStream(), 0));
    }

    /// <summary>
    /// Walks the 16 flag bits of the header's extra-flags value from 0x8000 down to 1 and strips
    /// one trailing block for each set bit. Higher bits remove a size decoded near the current end,
    /// so they are trimmed first. Bit 0 removes one byte plus the low two bits of that byte.
    /// Example: a 100-byte record with only bit 0 set and last byte 0x02 gives 100 - 1 - 2 = 97.
    /// </summary>
    private int GetDataLength(byte[] record)
    {
        int length = record.Length;
        for (int flag = 0x8000; flag != 0; flag >>= 1)
        {
            if (((long)GetSecondaryDecoder().GetExtraFlags() & flag) != 0L)
            {
                if (flag == 1)
                {
                    length--;
                    length -= record[length] & 3;
                }
                else
                {
                    // The size is decoded at index length - 1, so it depends on the trimming
                    // already done by higher flags.
                    length -= (int)VarIntCodec.DecodeFromBuffer(record, length - 1);
                }
            }
        }

        // A negative length means the trailer sizes exceed the record, and the record is rejected
        // rather than truncated.
        if (length < 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076928729));
        }

        return length;
    }

    /// <summary>
    /// The record at the header's Huffman index holds the code table. The next
    /// GetHuffmanRecordCount() - 1 records each hold part of the dictionary and are appended in
    /// order, so entry indices continue from one record to the next. Slot 0 of both 33-slot code
    /// arrays is set to zero, and slots 1 to 32 come from the table.
    /// </summary>
    private void LoadHuffmanTables()
    {
        HuffmanEntry[] entries = new HuffmanEntry[256];
        uint[] minCodes = new uint[33];
        uint[] maxCodes = new uint[33];

        using (MemoryStream tableStream = new MemoryStream(GetPrimaryDecoder().ReadRecord(GetSourceStream(), GetSecondaryDecoder().GetHuffmanRecordIndex())))
        {
            ReadHuffmanTable(new EndianBinaryReader(tableStream), entries, minCodes, maxCodes);
        }

        List<EncodedPayload4> dictionary = new List<EncodedPayload4>();
        // With a Huffman record count of 1, no dictionary record is read and the dictionary stays
        // empty. A count of 3 reads the records at index + 1 and index + 2.
        for (int i = 0; i < GetSecondaryDecoder().GetHuffmanRecordCount() - 1; i++)
        {
            using (MemoryStream dictionaryStream = new MemoryStream(GetPrimaryDecoder().ReadRecord(GetSourceStream(), GetSecondaryDecoder().GetHuffmanRecordIndex() + i + 1)))
            {
                ReadDictionary(new EndianBinaryReader(dictionaryStream), dictionary);
            }
        }

        huffmanDecoder = new HuffmanDecoder(entries, minCodes, maxCodes, dictionary);
    }

    /// <summary>
    /// Checks the signature and a header length of 24, reads two offsets and skips two further
    /// words. It then seeks to the first offset for 256 entries and to the second for 32 pairs of
    /// values.
    /// </summary>
    private static void ReadHuffmanTable(EndianBinaryReader reader, HuffmanEntry[] entries, uint[] minCodes, uint[] maxCodes)
    {
        if (reader.ReadUInt32() != HuffSignature)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076928642));
        }
        if (reader.ReadUInt32() != 24u)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076928611));
        }

        uint cacheOffset = reader.ReadUInt32();
        uint baseOffset = reader.ReadUInt32();
        reader.ReadUInt32();
        reader.ReadUInt32();

        // Offsets are positions within this record, since the stream wraps exactly that record's
        // bytes.
        reader.BaseStream.Position = cacheOffset;
        for (int i = 0; i < 256; i++)
        {
            entries[i] = new HuffmanEntry(reader.ReadUInt32());
        }

        reader.BaseStream.Position = baseOffset;
        minCodes[0] = 0u;
        maxCodes[0] = 0u;
        for (int i = 0; i < 32; i++)
        {
            minCodes[i + 1] = reader.ReadUInt32();
            maxCodes[i + 1] = reader.ReadUInt32();
        }
    }

    /// <summary>
    /// Adds at most 2^codeLength entries from one dictionary record, and no more than totalEntries
    /// across all records, so the last record may contribute fewer. Example: totalEntries 300,
    /// codeLength 8 and 256 entries already loaded give min(256, 44) = 44. Each entry is a 16-bit
    /// offset, counted from the end of the 16-byte header, to a 16-bit descriptor. The descriptor's
    /// low 15 bits give the data length, and a clear top bit marks the data as compressed.
    /// </summary>
    private static void ReadDictionary(EndianBinaryReader reader, List<EncodedPayload4> dictionary)
    {
        if (reader.ReadUInt32() != CdicSignature)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076928579));
        }

        uint headerLength = reader.ReadUInt32();
        if (headerLength != 16u)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076928548));
        }

        uint totalEntries = reader.ReadUInt32();
        // Keeping totalEntries within int range stops the cast in the count calculation below from
        // turning negative.
        if (totalEntries > 2147483647u)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076928516));
        }

        uint codeLength = reader.ReadUInt32();
        if (codeLength > 15u)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076929003));
        }

        int count = 1 << (int)codeLength;
        count = Math.Min(count, (int)totalEntries - dictionary.Count);
        for (int i = 0; i < count; i++)
        {
            ushort offset = reader.ReadUInt16();
            // The table position is saved and restored around each jump, so the next offset is
            // read from the table and not from entry data.
            long position = reader.BaseStream.Position;
            reader.BaseStream.Position = offset + headerLength;
            ushort header = reader.ReadUInt16();
            int length = header & 0x7FFF;
            bool compressed = (header & 0x8000) == 0;
            byte[] data = reader.ReadBytes(length);
            reader.BaseStream.Position = position;
            dictionary.Add(new EncodedPayload4(data, compressed));
        }
    }

    public RecordReader5 GetSourceStream()
    {
        return sourceStream;
    }

    public void SetSourceStream(RecordReader5 d)
    {
        sourceStream = d;
    }

    public ResourceTable2 GetPrimaryDecoder()
    {
        return primaryDecoder;
    }

    public void SetPrimaryDecoder(ResourceTable2 d)
    {
        primaryDecoder = d;
    }

    public HeaderInfo2 GetSecondaryDecoder()
    {
        return secondaryDecoder;
    }

    public void SetSecondaryDecoder(HeaderInfo2 d)
    {
        secondaryDecoder = d;
    }
}
