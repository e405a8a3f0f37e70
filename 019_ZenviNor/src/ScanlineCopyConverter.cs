/// <summary>
/// Copies scanlines of packed pixels from source to destination as raw bytes. It uses one block
/// copy when the region covers whole back-to-back rows, and a copy per row otherwise.
/// </summary>
internal sealed class ScanlineCopyConverter : PixelRowWriter
{
    private bool isContiguous;

    protected override void OnConfigured()
    {
        // True when a row's byte count equals the source stride, so the rows lie back to back.
        isContiguous = RowByteCount == TargetStride;
    }

    protected override void ConvertScanlines(byte[] source, int sourceOffset, int startBit, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int y;
        // These are the byte indices of the first and last bits covered. For example, startBit 4,
        // width 3 and 8 bits per pixel cover bits 4 to 27, which are bytes 0 to 3.
        int lastByte = (startBit + width * BitsPerPixel - 1) / 8;
        int firstOffset = startBit / 8;
        // A single copy needs more than one row, a start at byte 0 and an end at LastTargetByte.
        if (isContiguous && (height > 1 && firstOffset == 0) && (lastByte == LastTargetByte))
        {
            System.Buffer.BlockCopy(source, sourceOffset, destination, destinationOffset, destinationStride * height);
        }
        else
        {
            // Each row copies the span from its first to its last touched byte, and source and
            // destination advance by their own strides.
            int regionPitch = lastByte - firstOffset + 1;
            int sourceStride;
            int destinationIndex = destinationOffset;
            for (y = 0, sourceStride = sourceOffset; y < height; y++, destinationIndex += destinationStride, sourceStride += TargetStride)
            {
                System.Buffer.BlockCopy(source, sourceStride, destination, destinationIndex, regionPitch);
            }
        }
    }
}
