/*
 * Turns a row-major array of ARGB pixels into 8-bit palette indexes, mapping each pixel through
 * GetPalette().GetNearestColorIndex. When the BMP header asks for RLE8, PackRow hands the whole
 * pixel array to the run-length encoder, which stores its result in CompressedRawData and does not
 * write to data. Otherwise the indexes go straight into data, one byte per pixel.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Bmp;

internal sealed class BmpPixelWriter : PackedPaletteCodec
{
    protected override void PackRow(byte[] data, int[] pattern, Rectangle rectangle, PixelHeader header)
    {
        int patternPosition;
        var width = rectangle.Width;
        var height = rectangle.Height;

        patternPosition = 0;
        if (this.GetBmpHeader().GetCompression() == BitmapCompression.Rle8)
        {
            this.RunLengthEncodeAndSavePalettedImageUsingCompactPalette(pattern, height, width);
        }
        else
        {
            for (int row = 0; row < height; row++)
            {
                // Each row starts at its scan-line offset, so any padding bytes past width keep
                // whatever data already held.
                int position = header.ScanLineLength * row;
                for (int col = 0; col < width; col++)
                {
                    //convert to uint8 
                    data[position++] = (byte)this.GetPalette().GetNearestColorIndex(pattern[patternPosition++]);
                }
            }
        }
    }

    private void RunLengthEncodeAndSavePalettedImageUsingCompactPalette(int[] pattern, int height, int width)
    {
        int encodedLength = 0;
        int patternPosition = 0;

        List<byte> img = new List<byte>();

        byte convertedPaletteIndex;
        byte previousPaletteIndex;

        for (var row = 0; row < height; row++)
        {
            //convert to uint8
            previousPaletteIndex = (byte)this.GetPalette().GetNearestColorIndex(pattern[patternPosition++]);
            var runLength = 1;
            List<byte> currentLineBytes = new List<byte>();
            for (var col = 1; col < width; col++)
            {
                convertedPaletteIndex = (byte)this.GetPalette().GetNearestColorIndex(pattern[patternPosition++]);
                // A run is capped at 255 because its count is stored in one byte. For example, the
                // indexes 5,5,5,7 flush the pair 3,5 here (+2 to encodedLength), and the last run
                // plus end-of-line then adds 1,7,0,0 (+4).
                if (convertedPaletteIndex == previousPaletteIndex && runLength < 255)
                {
                    runLength++;
                }
                else
                {
                    currentLineBytes.AddRange(new byte[] { (byte)runLength, previousPaletteIndex });
                    encodedLength += 0x02;
                    runLength = 1;
                    previousPaletteIndex = convertedPaletteIndex;
                }
            }

            encodedLength += 0x04;
            currentLineBytes.AddRange(new byte[] { (byte)runLength, previousPaletteIndex, 0x00, 0x00 });
            // Each finished row is inserted at the front, so rows are stored last-first. The 0,1
            // pair appended after the loop closes the bitmap. The sum encodedLength + 2 must equal
            // img's count, or CopyTo into the sized array fails.
            img.InsertRange(0, currentLineBytes);
        }

        img.AddRange(new byte[] { 0x00, 0x01 });
        this.CompressedRawData = new byte[encodedLength + 0x02];
        img.CopyTo(this.CompressedRawData);
    }
}
