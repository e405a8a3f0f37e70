/*
 * Holds five row converters. RgbToYccConverter turns 3-byte RGB into JPEG-style YCbCr through a
 * fixed-point table filled once in OnInitialized. GrayToYuvConverter copies gray into Y with
 * neutral chroma. NearestColorIndexPacker maps 4-byte colors to palette indices and packs them
 * into bytes. IndexedBitPacker merges bytes from the lookupTable that IndexedDitherProcessor
 * builds into single output bytes, and can leave a partial byte in pendingByte for the next call.
 * FloatToCmykConverter maps one float per pixel to four bytes.
 */
using System;

internal sealed partial class RgbToYccConverter : PixelConverter2
{
    public RgbToYccConverter()
    {
    }

    protected override void OnInitialized()
    {
        // Eight 256-entry blocks of 16.16 fixed-point products, one block per coefficient. Block
        // 1280 holds 0.5 × value and is shared by the blue term of Cb and the red term of Cr.
        this.conversionTable = new int[2048];
        for (int i = 0; i <= 255; i++)
        {
            this.conversionTable[i] = ToFixedPoint(0.299) * i;
            this.conversionTable[i + 256] = ToFixedPoint(0.587) * i;
            // 32768 is 0.5 in 16.16, so the luma sum is rounded. Since 19595 + 38470 + 7471 =
            // 65536, white gives 65536 × 255 + 32768, which shifts down to 255.
            this.conversionTable[i + 512] = ToFixedPoint(0.114) * i + 32768;
            this.conversionTable[i + 768] = -ToFixedPoint(0.16874) * i;
            this.conversionTable[i + 1024] = -ToFixedPoint(0.33126) * i;
            // 8388608 is 128 in 16.16 and centres chroma at 128. The added 32767 rounds while
            // keeping the largest possible sum at 16777215, which shifts to 255 rather than 256
            // wrapping to 0 in the byte cast.
            this.conversionTable[i + 1280] = ToFixedPoint(0.5) * i + 8388608 + 32768 - 1;
            this.conversionTable[i + 1536] = -ToFixedPoint(0.41869) * i;
            this.conversionTable[i + 1792] = -ToFixedPoint(0.08131) * i;
        }
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int[] table = this.conversionTable;
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + this.sourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                byte red = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte blue = source[sourceIndex++];

                destination[destinationIndex++] = (byte)((table[red] + table[green + 256] + table[blue + 512]) >> 16);
                // For gray input the Cb weights cancel (32768 − 11059 − 21709 = 0), as do the Cr
                // weights (32768 − 27439 − 5329 = 0), so both chroma bytes come out as 128.
                destination[destinationIndex++] = (byte)((table[red + 768] + table[green + 1024] + table[blue + 1280]) >> 16);
                destination[destinationIndex++] = (byte)((table[red + 1280] + table[green + 1536] + table[blue + 1792]) >> 16);
            }
        }
    }

    /// <summary>
    /// Rounds to 16.16 fixed point, so 0.299 becomes 19595.
    /// </summary>
    private static int ToFixedPoint(double value)
    {
        return (int)(value * 65536d + 0.5);
    }
}

internal sealed class GrayToYuvConverter : PixelConverter2
{
    public GrayToYuvConverter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        // Converts width pixels of each of the height rows, one pixel per two source bytes.
        for (int row = 0; row < height; row++)
        {
            var dstIndex = row * destinationStride + destinationOffset;
            var i = sourceOffset + this.sourceStride * row;
            for (int column = 0; column < width; column++, i += 2)
            {
                destination[dstIndex] = source[i];

                // 128 is the neutral chroma value, so the output is gray with Y equal to the first
                // source byte; the second source byte is not read.
                destination[dstIndex + 1] = 128;
                destination[dstIndex + 2] = 128;

                dstIndex += 3;
            }
        }
    }
}

internal sealed partial class NearestColorIndexPacker : BitPackedConverter
{
    public NearestColorIndexPacker()
    {
    }

    /// <summary>
    /// Each pixel's index is shifted to pixelBitShift within pendingByte, and the shift then drops
    /// by outputBitsPerPixel. The byte is stored once the shift goes negative or the row's last
    /// pixel is reached, and the shift restarts at unusedBits. Indices above maxValue are replaced
    /// by quality.
    /// </summary>
    protected override void ConvertBits(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int bitShift)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + this.sourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            int pixelBitShift = bitShift;
            for (int column = 0; column < width; column++)
            {
                int sourceIndex = column * this.bytesPerSample + rowStart;
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                int color = (source[sourceIndex] << 24) | (red << 16) | (green << 8) | blue;
                int colorIndex = this.paletteMap.GetNearestColorIndex(color);
                if (colorIndex > this.maxValue)
                {
                    colorIndex = this.quality;
                }

                // Example with 4-bit output and bitShift 4: the first pixel lands in the high
                // nibble and the second at shift 0. The shift then becomes −4, and the byte is
                // written.
                byte bits = (byte)(colorIndex << pixelBitShift);
                this.pendingByte |= bits;
                pixelBitShift -= this.outputBitsPerPixel;
                if (pixelBitShift < 0 || column + 1 == width)
                {
                    pixelBitShift = this.unusedBits;
                    destination[destinationIndex++] = this.pendingByte;
                    this.pendingByte = 0;
                }
            }
        }
    }
}

internal sealed partial class IndexedBitPacker : IndexedDitherProcessor
{
    public IndexedBitPacker()
    {
    }

    /// <summary>
    /// Merges sourceBytesPerOutputByte lookupTable bytes into one output byte, shifting the k-th
    /// byte right by shiftStep × k. With an 8-bit source and 4-bit output the table holds each
    /// index in the high nibble, so part 0 keeps it there and part 1 moves it to the low nibble.
    /// </summary>
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceBits = width * this.targetBitsPerPixel;
        int lastByte = (sourceBitOffset + sourceBits - 1) / 8;
        int firstByte = sourceBitOffset / 8;
        int byteCount = lastByte - firstByte + 1;
        int sourceBytesPerOutputByte = this.targetBitsPerPixel / this.outputBitsPerPixel;
        int bitsPerGroup = sourceBytesPerOutputByte * 8;
        int shiftStep = 8 / sourceBytesPerOutputByte;
        // startPart is the slice's position within its group. A bit offset of 8 in a 16-bit group
        // gives part 1, which completes the byte an earlier call left in pendingByte.
        int startPart = sourceBitOffset % bitsPerGroup / 8;
        // endsRow is true when the slice's last byte is the last byte of a row ending at
        // area.Right, in which case a half-filled trailing byte must be written now.
        int lastRowByte = (this.area.Right * this.targetBitsPerPixel - 1) / 8;
        bool endsRow = lastByte == lastRowByte;

        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + this.sourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            int part = startPart;

            for (int i = 0; i < byteCount; i++)
            {
                byte value = source[sourceIndex++];
                byte bits = (byte)(this.lookupTable[value] >> (shiftStep * part));
                this.pendingByte |= bits;
                part++;
                if (part == sourceBytesPerOutputByte)
                {
                    part = 0;
                    destination[destinationIndex++] = this.pendingByte;
                    this.pendingByte = 0;
                }
            }

            // A partial byte is flushed when this slice ends the image row or another row follows.
            // Otherwise it stays in pendingByte for the next call.
            if ((endsRow || row < height - 1) && part > 0)
            {
                destination[destinationIndex] = this.pendingByte;
                this.pendingByte = 0;
            }
        }
    }
}

/// <summary>
/// Reads one 4-byte float per pixel in the machine's byte order through BitConverter.ToSingle and
/// divides it by 255. The value, clamped to at most 1 and scaled to 255, goes to the fourth byte.
/// Whatever lies above that clamp, relative to the remaining range, fills the first three bytes.
/// </summary>
internal sealed class FloatToCmykConverter : PixelConverter2
{
    public FloatToCmykConverter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int j = 0; j < height; j++)
        {
            var srcOffset = sourceOffset + (this.sourceStride * j);
            var endInd = j * destinationStride + destinationOffset;

            for (int i = 0; i < width; i++)
            {
                int srcIndex = (i * 4) + srcOffset;
                var inputRed = (double)BitConverter.ToSingle(source, srcIndex) / 255;

                // clamp very large value of our 'red' to maximum allowed 1.0
                var outputRed = Math.Min(1.0, inputRed);

                // A clamped value within 0.001 of 1 would make 1 − outputRed nearly zero. That
                // case sets the first three bytes to 0 instead of dividing.
                if (Math.Abs(outputRed - 1.0) < 0.001)
                {
                    inputRed = 0;
                }
                else
                {
                    // Example: a float of 127.5 gives 0.5, so the fourth byte is 127 and the first
                    // three are (0.5 − 0.5) / (1 − 0.5) = 0.
                    inputRed = (inputRed - outputRed) / (1 - outputRed);
                }

                var result = (byte)Math.Max(0, Math.Min(255, 255 * inputRed));
                destination[endInd++] = result;
                destination[endInd++] = result;
                destination[endInd++] = result;
                destination[endInd++] = (byte)Math.Max(0, Math.Min(255, 255 * outputRed));
            }
        }
    }
}
