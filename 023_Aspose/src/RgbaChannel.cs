/// <summary>
/// Interpolates four input values through a four-dimensional lookup table by blending the 16
/// corners of the surrounding grid cell for every output channel. BuildOffsets must run before
/// Interpolate, which reads the corner offsets it stores in b along with the table in B, and the
/// results overwrite the input array in place.
/// </summary>
internal sealed class RgbaChannel : RgbChannel
{
    public RgbaChannel(byte first, byte second, byte third, byte fourth)
      : base(first, second, third, fourth)
    {
        this.m = new float[16];
    }

    public override void BuildOffsets()
    {
        // Bit 0 of a corner index adds the first input's step c*t*t*t, bit 1 adds c*t*t, bit 2
        // adds c*t and bit 3 adds c. With t = 17 and c = 3 the steps are 14739, 867, 51 and 3, so
        // corner 15 lies 15660 entries past corner 0.
        int[] offsets = new int[16];
        offsets[0] = 0;
        offsets[1] = (int)this.c * (int)this.t * (int)this.t * (int)this.t;
        offsets[2] = (int)this.c * (int)this.t * (int)this.t;
        offsets[3] = offsets[2] + offsets[1];
        offsets[4] = (int)this.c * (int)this.t;
        offsets[5] = offsets[4] + offsets[1];
        offsets[6] = offsets[4] + offsets[2];
        offsets[7] = offsets[4] + offsets[3];
        offsets[8] = (int)this.c;
        offsets[9] = offsets[8] + offsets[1];
        offsets[10] = offsets[8] + offsets[2];
        offsets[11] = offsets[8] + offsets[3];
        offsets[12] = offsets[8] + offsets[4];
        offsets[13] = offsets[8] + offsets[5];
        offsets[14] = offsets[8] + offsets[6];
        offsets[15] = offsets[8] + offsets[7];
        this.b = offsets;
    }

    public override void Interpolate(float[] values)
    {
        byte maxX = (byte)((int)this.t - 1);
        byte maxY = (byte)((int)this.t - 1);
        byte maxZ = (byte)((int)this.t - 1);
        byte maxW = (byte)((int)this.t - 1);
        // Each input goes through CurveMath.v and is scaled by t - 1, so the integer part picks a
        // cell and the remainder is the position inside it; with t = 17, a result of 0.5 gives
        // 8.0, which is cell 8 with fraction 0.
        float scaledX = CurveMath.v(values[0]) * (float)maxX;
        float scaledY = CurveMath.v(values[1]) * (float)maxY;
        float scaledZ = CurveMath.v(values[2]) * (float)maxZ;
        float scaledW = CurveMath.v(values[3]) * (float)maxW;
        int cellX = (int)scaledX;
        int cellY = (int)scaledY;
        int cellZ = (int)scaledZ;
        int cellW = (int)scaledW;
        float fractionX = scaledX - (float)cellX;
        float fractionY = scaledY - (float)cellY;
        float fractionZ = scaledZ - (float)cellZ;
        float fractionW = scaledW - (float)cellW;
        int indexX = 0;
        float weightX;
        RgbChannel.d(maxX, cellX, fractionX, out indexX, out weightX);
        int indexY = 0;
        float weightY;
        RgbChannel.d(maxY, cellY, fractionY, out indexY, out weightY);
        int indexZ = 0;
        float weightZ;
        RgbChannel.d(maxZ, cellZ, fractionZ, out indexZ, out weightZ);
        int indexW = 0;
        float weightW;
        RgbChannel.d(maxW, cellW, fractionW, out indexW, out weightW);
        float inverseW = 1f - weightW;
        float inverseZ = 1f - weightZ;
        float inverseY = 1f - weightY;
        float inverseX = 1f - weightX;
        int[] offsets = this.b;
        // Table position of corner 0, built from the indices that RgbChannel.d returns; every
        // other corner adds offsets[corner] to it.
        int baseIndex = indexX * offsets[1] + indexY * offsets[2] + indexZ * offsets[4] + indexW * offsets[8];
        // The weight order follows the corner bits, with weightX used when bit 0 is set and
        // inverseX otherwise, up to the fourth input on bit 3. Because each axis contributes
        // either w or 1 - w, the 16 weights sum to 1.
        float[] weights = new float[16]
        {
            inverseW * inverseZ * inverseY * inverseX,
            inverseW * inverseZ * inverseY * weightX,
            inverseW * inverseZ * weightY * inverseX,
            inverseW * inverseZ * weightY * weightX,
            inverseW * weightZ * inverseY * inverseX,
            inverseW * weightZ * inverseY * weightX,
            inverseW * weightZ * weightY * inverseX,
            inverseW * weightZ * weightY * weightX,
            weightW * inverseZ * inverseY * inverseX,
            weightW * inverseZ * inverseY * weightX,
            weightW * inverseZ * weightY * inverseX,
            weightW * inverseZ * weightY * weightX,
            weightW * weightZ * inverseY * inverseX,
            weightW * weightZ * inverseY * weightX,
            weightW * weightZ * weightY * inverseX,
            weightW * weightZ * weightY * weightX
        };
        float[] table = this.B;
        // Only the first c entries are written, so values needs at least max(4, c) elements; all
        // four inputs were read above, so overwriting them here does not change the result.
        for (int channel = 0; channel < (int)this.c; ++channel)
        {
            float sum = 0.0f;
            for (int corner = 0; corner < 16; ++corner)
                sum += table[baseIndex + offsets[corner] + channel] * weights[corner];
            values[channel] = CurveMath.v(sum);
        }
    }
}
