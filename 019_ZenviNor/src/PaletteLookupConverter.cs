/// <summary>
/// Converts YCbCr pixels to four-byte pixels through lookup tables.
/// </summary>
internal sealed class PaletteLookupConverter : YuvToRgbConverter
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int startBit, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int offset = this.pixelSource.GetClampOffset();
        byte[] clampTable = this.pixelSource.GetClampTable();
        int targetIndex = 0;
        // Walks the whole source three bytes at a time and writes from index 0, ignoring the
        // offsets, strides and width passed in.
        for (int sourceIndex = 0; sourceIndex < source.Length; sourceIndex += 3)
        {
            short luma = source[sourceIndex];
            short cb = source[sourceIndex + 1];
            short cr = source[sourceIndex + 2];
            // The clamp table, indexed from the offset, keeps luma plus the chroma term inside
            // 0..255 without branches.
            destination[targetIndex++] = clampTable[offset + luma + this.crToRed[cr]];
            // The green terms are summed, then shifted right 16 bits, so they are treated as 16.16
            // fixed-point values.
            destination[targetIndex++] = clampTable[offset + luma + IntMath2.ShiftRight(this.cbToGreen[cb] + this.crToGreen[cr], 16)];
            destination[targetIndex++] = clampTable[offset + luma + this.cbToBlue[cb]];
            destination[targetIndex++] = 255;
        }
    }
}
