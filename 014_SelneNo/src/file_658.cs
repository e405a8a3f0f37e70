internal sealed partial class PackedBitRowCopier : PixelConverter2
{
    public PackedBitRowCopier()
    {
    }

    /// <summary>
    /// copyMode is set when the bytes a row occupies equal the source stride, meaning rows follow
    /// one another with no padding.
    /// </summary>
    protected override void OnInitialized()
    {
        this.copyMode = this.rowBytes == this.sourceStride;
    }

    /// <summary>
    /// Copies packed rows byte for byte without shifting bits; sourceBitOffset only decides which
    /// bytes are covered. Example: 1-bit pixels at offset 3 with width 10 span bytes 0 and 1, so 2
    /// bytes per row are copied.
    /// </summary>
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int lastByte = (sourceBitOffset + width * this.targetBitsPerPixel - 1) / 8;
        int firstByte = sourceBitOffset / 8;
        // A single block copy of destinationStride × height bytes is used only when rows are
        // contiguous, there is more than one row, and the slice runs from byte 0 to
        // lastSourceByte.
        if (this.copyMode && height > 1 && firstByte == 0 && lastByte == this.lastSourceByte)
        {
            System.Buffer.BlockCopy(source, sourceOffset, destination, destinationOffset, destinationStride * height);
            return;
        }

        int copyCount = lastByte - firstByte + 1;

        int sourceRow = sourceOffset;
        for (int row = 0; row < height; row++)
        {
            // Otherwise each row is copied separately, with the source stepping by sourceStride
            // and the destination by destinationStride.
            System.Buffer.BlockCopy(source, sourceRow, destination, row * destinationStride + destinationOffset, copyCount);
            sourceRow += this.sourceStride;
        }
    }
}

/// <summary>
/// Applies 5-5-5 packing to 3-byte pixels, with the first byte in the low 5 bits and the third byte
/// in bits 10-14. Each pixel is written low byte first.
/// </summary>
internal sealed class Rgb24ToRgb555Converter2 : PixelConverter2
{
    private const double ChannelStep = 8.225806451612904;

    public Rgb24ToRgb555Converter2()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + this.sourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                int sourceIndex = column * 3 + rowStart;
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex];

                // Each channel is scaled from [0,255] to [0,31].
                int packed = (31 & (int)(first / ChannelStep + 0.5))
                             | ((31 & (int)(second / ChannelStep + 0.5)) << 5)
                             | ((31 & (int)(third / ChannelStep + 0.5)) << 10);
                // Example: bytes 255, 0 and 128 give 31 | 0 | (16 << 10) = 0x401F, written as 0x1F
                // followed by 0x40.
                destination[destinationIndex++] = (byte)packed;
                destination[destinationIndex++] = (byte)((packed & 0xff00) >> 8);
            }
        }
    }
}
