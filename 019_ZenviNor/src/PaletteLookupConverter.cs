/// <summary>
/// Converts YCbCr pixels to four-byte pixels through lookup tables.
/// </summary>
internal sealed class PaletteLookupConverter : YuvToRgbConverter
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int startBit, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int offset = this.pixelSource.GetClampOffset();
        byte[] clampTable = this.pixelSource.GetClampTable();
        // Walks width by height pixels; source rows step by DestStride from the source offset,
        // destination rows by the destination stride from its offset.
        for (int y = 0; y < height; y++)
        {
            int sourceRow = sourceOffset + DestStride * y;
            int targetIndex = destinationOffset + y * destinationStride;
            for (int x = 0; x < width; x++)
            {
                int sourceIndex = sourceRow + x * 3;
                short luma = source[sourceIndex];
                short cb = source[sourceIndex + 1];
                short cr = source[sourceIndex + 2];
                // The clamp table, indexed from the offset, keeps luma plus the chroma term inside
                // 0..255 without branches.
                destination[targetIndex++] = clampTable[offset + luma + this.crToRed[cr]];
                // The green terms are summed, then shifted right 16 bits, so they are treated as
                // 16.16 fixed-point values.
                destination[targetIndex++] = clampTable[offset + luma + IntMath2.ShiftRight(this.cbToGreen[cb] + this.crToGreen[cr], 16)];
                destination[targetIndex++] = clampTable[offset + luma + this.cbToBlue[cb]];
                destination[targetIndex++] = 255;
            }
        }
    }
}
