/*
 * Packs pixels as 4-bit palette indices, choosing the nearest palette color for each pixel and
 * putting two indices in each byte, high nibble first. When the line builder reports Rle4
 * compression, the rows are run-length encoded into CompressedRawData. Otherwise they are written
 * into data at RowStride per row, starting at BitOffset.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class Rle4PixelEncoder : PackedPaletteCodec
{
    protected override void PackRow(byte[] data, int[] arr, Rectangle rect,
        PixelHeader settings)
    {
        int height = rect.Height;

        int width = rect.Width;

        if (GetLineBuilder().GetCompression() == SelneNo.FileFormats.Bmp.BitmapCompression.Rle4)
        {
            InternalRlePixelDataFormatting(data, arr, settings, height, width);

            return;
        }

        for (int y = 0; y < height; y++)
        {
            // arr holds width pixels per row. Only the first byte of each row honors BitOffset,
            // because bitsNum is reset to 0 after every byte.
            int arrayOffset = width * y;

            int rowOffset = settings.RowStride * y;

            int bitsNum = settings.BitOffset;

            int numOfPix = width;

            while (numOfPix > 0)
            {
                // For example, with BitOffset 0 and width 3, the first byte takes 2 pixels and the
                // second takes 1. With BitOffset 4, the first byte has room for only 1 pixel.
                int pixelsInThisByte = System.Math.Min(numOfPix, (8 - bitsNum) / 4);

                // New nibbles are ORed into the existing byte, so bits already in data are kept
                // and the target nibbles need to be zero.
                int valueInByte = data[rowOffset];

                for (int i = 0; i < pixelsInThisByte; i++)
                {
                    int colorIndex = GetIndexedArrayCreator().GetNearestColorIndex(arr[arrayOffset++]);

                    // An index masked to 4 bits lands in the high nibble when bitsNum is 0 and in
                    // the low nibble when bitsNum is 4.
                    colorIndex = (colorIndex & 0b1111) << (4 - bitsNum);

                    valueInByte |= (byte) colorIndex;

                    bitsNum += 4;
                }

                numOfPix -= pixelsInThisByte;

                data[rowOffset++] = (byte) valueInByte;

                bitsNum = 0;
            }
        }
    }

    /// <summary>
    /// Each row becomes a series of (count, value) pairs, where count is in pixels and value is a
    /// packed byte, ended by 0,0. The whole image ends with 0,1, following the BMP RLE4 escape
    /// codes.
    /// </summary>
    private void InternalRlePixelDataFormatting(byte[] data, int[] arr,
        PixelHeader settings, int height, int width)
    {
        int byteCount = 0;
        int countOfRepeatitions;
        List<byte> rowByteList = new List<byte>();
        List<byte> codes = new List<byte>();
        for (int y = 0; y < height; y++)
        {
            int arrayOffset = width * y;

            int rowOffset = settings.RowStride * y;

            int bitsNum = settings.BitOffset;

            int numOfPix = width;
            int prevPixel = 0;

            countOfRepeatitions = 0;

            rowByteList = new List<byte>();
            int currentRowLength = 0;

            while (numOfPix > 0)
            {
                int pixelsInThisByte = System.Math.Min(numOfPix, (8 - bitsNum) / 4);

                int valueInByte = data[rowOffset];

                for (int i = 0; i < pixelsInThisByte; i++)
                {
                    int colorIndex = GetIndexedArrayCreator().GetNearestColorIndex(arr[arrayOffset++]);

                    colorIndex = (colorIndex & 0b1111) << (4 - bitsNum);

                    valueInByte |= (byte) colorIndex;

                    bitsNum += 4;
                }

                // The first byte of the row seeds prevPixel, so the row opens with a run instead
                // of an empty pair.
                if (numOfPix == width)
                {
                    prevPixel = valueInByte;
                }

                numOfPix -= pixelsInThisByte;

                // Counts are in pixels, up to two per byte, so a run grows by the byte's pixel
                // count and stops at 128 pixels (126 is the last count below 127).
                if (valueInByte == prevPixel && countOfRepeatitions < 127)
                {
                    countOfRepeatitions += pixelsInThisByte;
                }
                else
                {
                    // A run ends when the byte changes or the count cap is hit. The finished pair
                    // is added and a new run starts with this byte's pixels.
                    rowByteList.AddRange(new byte[] {(byte) countOfRepeatitions, (byte) prevPixel});
                    currentRowLength += countOfRepeatitions;
                    byteCount += 2; // bytes were written

                    countOfRepeatitions = pixelsInThisByte;

                    prevPixel = valueInByte;
                }

                bitsNum = 0;
            }

            byteCount += 4; // bytes for the end of the row

            // If the last run has not been added yet, it is flushed ahead of the 0,0 end-of-line
            // code.
            if (currentRowLength != width)
            {
                rowByteList.AddRange(new byte[] {(byte) countOfRepeatitions, (byte) prevPixel, 0, 0});
            }
            else
            {
                rowByteList.AddRange(new byte[2] {0, 0});
            }

            // Inserting each row at the front reverses the row order, so the last row processed
            // comes first in the output.
            codes.InsertRange(0, rowByteList);
        }

        codes.AddRange(new byte[] {0, 1});

        // The two extra bytes hold the 0,1 end-of-bitmap code.
        CompressedRawData = new byte[byteCount + 2];

        codes.CopyTo(CompressedRawData);
    }
}
