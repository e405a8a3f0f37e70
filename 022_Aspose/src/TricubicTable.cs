/// <summary>
/// Color lookup table with four inputs, interpolated between the sixteen surrounding grid points.
/// </summary>
internal sealed class TricubicTable : ColorLookupTable
{
    public TricubicTable(byte first, byte second, byte third, byte fourth) : base(first, second, third, fourth)
    {
    }

    /// <summary>
    /// Fills the offsets of the sixteen corners of one grid cell. Bit 0 of a corner number steps x
    /// by abam·aban³, bit 1 steps y by abam·aban², bit 2 steps z by abam·aban, and bit 3 steps w by
    /// abam. Each offset is the sum of the steps for its set bits. With aban 3 and abam 3 the steps
    /// are 81, 27, 9 and 3, so corner 13 (bits 0, 2, 3) is 93.
    /// </summary>
    public override void ComputeOffsets()
    {
        cornerOffsets = new int[16];
        cornerOffsets[0] = 0;
        cornerOffsets[1] = abam * aban * aban * aban;
        cornerOffsets[2] = abam * aban * aban;
        cornerOffsets[3] = cornerOffsets[2] + cornerOffsets[1];
        cornerOffsets[4] = abam * aban;
        cornerOffsets[5] = cornerOffsets[4] + cornerOffsets[1];
        cornerOffsets[6] = cornerOffsets[4] + cornerOffsets[2];
        cornerOffsets[7] = cornerOffsets[4] + cornerOffsets[3];
        cornerOffsets[8] = abam;
        cornerOffsets[9] = cornerOffsets[8] + cornerOffsets[1];
        cornerOffsets[10] = cornerOffsets[8] + cornerOffsets[2];
        cornerOffsets[11] = cornerOffsets[8] + cornerOffsets[3];
        cornerOffsets[12] = cornerOffsets[8] + cornerOffsets[4];
        cornerOffsets[13] = cornerOffsets[8] + cornerOffsets[5];
        cornerOffsets[14] = cornerOffsets[8] + cornerOffsets[6];
        cornerOffsets[15] = cornerOffsets[8] + cornerOffsets[7];
    }

    /// <summary>
    /// Reads four inputs from values[0..3] and overwrites values[0..abam-1] with the interpolated
    /// channels. The array must therefore hold at least four entries and at least abam entries.
    /// </summary>
    public override void Interpolate(float[] values)
    {
        byte maxX = (byte)(aban - 1);
        byte maxY = (byte)(aban - 1);
        byte maxZ = (byte)(aban - 1);
        byte maxW = (byte)(aban - 1);
        float x = ColorMath3.inr(values[0]) * maxX;
        float y = ColorMath3.inr(values[1]) * maxY;
        float z = ColorMath3.inr(values[2]) * maxZ;
        float w = ColorMath3.inr(values[3]) * maxW;
        // The integer part picks the grid cell and the rest is the fraction within it; a scaled
        // value of 1.5 gives index 1 and fraction 0.5.
        int ix = (int)x;
        int iy = (int)y;
        int iz = (int)z;
        int iw = (int)w;
        float fx = x - ix;
        float fy = y - iy;
        float fz = z - iz;
        float fw = w - iw;
        ColorLookupTable.AdjustIndex(maxX, ref ix, ref fx);
        ColorLookupTable.AdjustIndex(maxY, ref iy, ref fy);
        ColorLookupTable.AdjustIndex(maxZ, ref iz, ref fz);
        ColorLookupTable.AdjustIndex(maxW, ref iw, ref fw);
        float gw = 1f - fw;
        float gz = 1f - fz;
        float gy = 1f - fy;
        float gx = 1f - fx;
        // Offset of the cell's lowest corner, built from the strides ComputeOffsets stored, so
        // ComputeOffsets must have run first.
        int baseIndex = ix * cornerOffsets[1] + iy * cornerOffsets[2] + iz * cornerOffsets[4] + iw * cornerOffsets[8];

        // Corner k weights each axis by its fraction when the matching bit of k is set, and by one
        // minus it otherwise. The sixteen weights sum to 1; with every fraction at 0.5, each
        // weight is 1/16.
        float[] weights = new float[16];
        weights[0] = gw * gz * gy * gx;
        weights[1] = gw * gz * gy * fx;
        weights[2] = gw * gz * fy * gx;
        weights[3] = gw * gz * fy * fx;
        weights[4] = gw * fz * gy * gx;
        weights[5] = gw * fz * gy * fx;
        weights[6] = gw * fz * fy * gx;
        weights[7] = gw * fz * fy * fx;
        weights[8] = fw * gz * gy * gx;
        weights[9] = fw * gz * gy * fx;
        weights[10] = fw * gz * fy * gx;
        weights[11] = fw * gz * fy * fx;
        weights[12] = fw * fz * gy * gx;
        weights[13] = fw * fz * gy * fx;
        weights[14] = fw * fz * fy * gx;
        weights[15] = fw * fz * fy * fx;

        // For each of the abam channels, the table value at each corner's offset plus the channel
        // number is weighted, and the sum passes through ColorMath3.inr before it is stored.
        for (int channel = 0; channel < abam; channel++)
        {
            float sum = 0f;
            for (int corner = 0; corner < 16; corner++)
            {
                sum += abap[baseIndex + cornerOffsets[corner] + channel] * weights[corner];
            }

            values[channel] = ColorMath3.inr(sum);
        }
    }
}
