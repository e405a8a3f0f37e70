/*
 * Reads one text record from a binary stream: fixed fields first, then the character bytes and a
 * per-character offset array, each found by seeking to baseOffset plus an offset read from the
 * fixed part. Character size is two bytes when isUnicode is set and one otherwise. Both variable
 * parts are checked against the bytes left in the stream before they are read.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ChildRecordReader : EntryReaderBase
{
    private readonly long baseOffset;

    private bool isUnicode;

    internal ChildRecordReader(long baseOffset, bool isUnicode)
    {
        this.baseOffset = baseOffset;
        this.isUnicode = isUnicode;
    }

    internal override RecordBase7 ReadEntry(BinaryReader reader)
    {
        var record = new TextRecord2();
        record.SetFont((IntegerPoint)new IntPairReader3().ReadEntity(reader));
        record.SetWidth(reader.ReadUInt32());
        Stream baseStream = reader.BaseStream;
        int alignment = isUnicode ? 2 : 1;
        BinaryReadHelpers.AlignStream(baseStream, alignment);
        record.SetHeight(reader.ReadUInt32());
        record.SetAnchor((TextOutOptions)reader.ReadUInt32());
        record.SetShadow((GridBox)new QuadIntReader().ReadEntity(reader));
        BinaryReadHelpers.AlignStream(reader.BaseStream, 4);
        record.SetFlags(reader.ReadUInt32());

        // GetHeight serves as the text position relative to baseOffset, and GetWidth serves as the
        // character count.
        reader.BaseStream.Seek(baseOffset + record.GetHeight(), SeekOrigin.Begin);
        uint charCount = record.GetWidth();
        int charSize = isUnicode ? 2 : 1;
        long textLength = (long)charCount * charSize;
        EnsureAvailable(reader.BaseStream, textLength);
        int length = (int)textLength;
        record.SetRawText(reader.ReadBytes(length));
        if (isUnicode)
        {
            // Code page 1200 marks the bytes as UTF-16 little-endian.
            record.SetCodePage(1200);
        }

        reader.BaseStream.Seek(baseOffset + record.GetFlags(), SeekOrigin.Begin);
        long offsetCount = record.GetWidth();
        // With ETO_PDY each character has two 32-bit values instead of one, so 5 characters need
        // 10 values, or 40 bytes.
        bool hasVerticalOffsets = (record.GetAnchor() & TextOutOptions.ETO_PDY) == TextOutOptions.ETO_PDY;
        if (hasVerticalOffsets)
        {
            offsetCount <<= 1;
        }

        long byteLength = offsetCount << 2;
        EnsureAvailable(reader.BaseStream, byteLength);
        var offsets = new List<uint>((int)offsetCount);
        length = (int)byteLength;
        byte[] buffer = reader.ReadBytes(length);
        if (buffer.Length < length)
        {
            throw new EndOfStreamException();
        }
        int position = 0;
        int index = 0;
        while (index < record.GetWidth())
        {
            index++;
            offsets.Add(BitConverter.ToUInt32(buffer, position));
            position += 4;
            if (hasVerticalOffsets)
            {
                offsets.Add(BitConverter.ToUInt32(buffer, position));
                position += 4;
            }
        }

        record.SetOffsets(offsets.ToArray());
        return record;
    }

    /// <summary>
    /// Rejects lengths that would not fit the int passed to ReadBytes, or that exceed the bytes
    /// after the current position.
    /// </summary>
    private static void EnsureAvailable(Stream stream, long byteCount)
    {
        if (byteCount > int.MaxValue || byteCount > stream.Length - stream.Position)
        {
            throw new EndOfStreamException();
        }
    }
}
