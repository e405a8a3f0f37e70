/*
 * Reads pixel bytes from a PixelDataReader into a list of tile segments and returns the total that
 * the reads report. GetStreamSize applies this to the list's own items and stream.
 */
using System;
using System.Collections.Generic;

internal sealed class TileSumCalculator : ConvertedList<ByteSegment2>
{
    public override int GetStreamSize(int size)
    {
        return SumTiles(this.GetItems(), this.OpenStream(), size);
    }

    public static int SumTiles(IList<ByteSegment2> tiles, PixelDataReader reader, int byteCount)
    {
        if (tiles == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312950682));
        }

        if (reader == null || reader.GetBuffer() == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312943115));
        }

        ByteSegment2 first = tiles[0];
        if (tiles.Count == 1)
        {
            // With a single tile, one bulk read fills its backing array, up to the smaller of the
            // requested count and the tile length.
            return reader.ReadBytesInto(first.SubArray.OriginalArray, Math.Min(byteCount, first.GetLength()));
        }

        int planeCount = reader.GetPlaneCount();
        // Several tiles act as separate planes, with one byte per plane at each position. Example:
        // a byteCount of 300 with 3 channels allows up to 100 positions, each read into every
        // plane in turn.
        int length = Math.Min(first.GetLength(), byteCount / reader.GetChannels());
        int sum = 0;
        for (int i = 0; i < length; i++)
        {
            for (int plane = 0; plane < planeCount; plane++)
            {
                sum += reader.ReadByteInto(tiles[plane][i]);
            }
        }

        return sum;
    }
}
