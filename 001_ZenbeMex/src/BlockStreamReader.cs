/*
 * Serves byte ranges from a stream that is split into fixed-size blocks, each of which must be
 * decoded before use. The constructor takes the block size and per-block stream offsets from one
 * table, the group length from a header, and a decoder sized from that header. ReadRange maps a
 * range onto blocks, Read replays the decoder from the start of the block's group, and ReadRecord
 * fetches each block's raw bytes from the stream.
 */
using System;
using System.IO;

/// <summary>
/// Reads data ranges that are stored as fixed-size decoded blocks within a stream.
/// </summary>
internal sealed class BlockStreamReader
{
    internal BlockStreamReader(ImageHeader record, LongOffsetTable indexToLocFormat, BinaryReader reader)
    {
        mCoordinateRepeats = record.Width();
        mTable = new FontTableReader(record.Height());
        mGlyphSize = indexToLocFormat.Root();
        mGlyphOffsets = indexToLocFormat.Offsets();
        mReader = reader;
    }

    /// <summary>
    /// Allows reading data by its offset:size within the source.
    /// </summary>
    /// <param name="reference">Address of the data to read</param>
    /// <returns>Bytes of the data</returns>
    internal byte[] ReadRange(FontHeader reference)
    {
        byte[] returnVal = new byte[(int)reference.GetDataLength()];

        long index = 0;
        while (index < reference.GetDataLength())
        {
            long position = reference.GetDataOffset() + index;

            long copyLength = reference.GetDataLength() - index;

            // Example with block size 512, offset 1000 and length 100: the first pass takes block
            // 1 at offset 488 and copies 24 bytes; the next pass starts at 1024, block 2 offset 0,
            // and copies the remaining 76.
            long glyphIndex = position/mGlyphSize;
            long glyphOffset = position % mGlyphSize;
            copyLength = Math.Min(copyLength, mGlyphSize - glyphOffset);

            byte[] glyphData = Read((int)glyphIndex);
            if (glyphData == null)
                throw new InvalidOperationException(StringTable.GetString(1247608128));

            Array.Copy(glyphData, glyphOffset, returnVal, index, copyLength);

            index += copyLength;
        }

        return returnVal;
    }

    private byte[] Read(int glyphIndex)
    {
        mTable.ResetReader();

        // After the reset, every earlier block in the same group is decoded and its result
        // discarded before the target block; with group length 4, block 6 decodes blocks 4 and 5
        // first, then 6.
        for (int i = glyphIndex - (glyphIndex % mCoordinateRepeats); i < glyphIndex; ++i)
            ReadGlyphData(i);

        return ReadGlyphData(glyphIndex);
    }

    private byte[] ReadGlyphData(int glyphIndex)
    {
        long offset = mGlyphOffsets[glyphIndex];
        // The offset table needs one entry past the last block, because each length is the next
        // offset minus this one.
        long length = mGlyphOffsets[glyphIndex + 1] - offset;

        byte[] record = ReadRecord(offset, length);

        return mTable.DecodeGlyph(record, (int)mGlyphSize);
    }

    private byte[] ReadRecord(long offset, long length)
    {
        // Lengths outside 0..int.MaxValue are rejected before the cast to int used by ReadBytes.
        if ((length < 0) ||
            (length > int.MaxValue))
            throw new InvalidOperationException(StringTable.GetString(1247608101));

        mReader.BaseStream.Position = offset;
        return mReader.ReadBytes((int)length);
    }

    private readonly FontTableReader mTable;
    private readonly long mGlyphSize;
    private readonly long[] mGlyphOffsets;
    private readonly int mCoordinateRepeats;
    private readonly BinaryReader mReader;
}
