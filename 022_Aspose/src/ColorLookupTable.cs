/// <summary>
/// Holds a grid table that maps three inputs to outputChannels outputs by trilinear interpolation.
/// Read or ReadValues fills the flat table, then ComputeOffsets must build the corner offsets
/// before Interpolate can run. The first input varies slowest and the output channel fastest, so
/// entry (x, y, z, c) sits at ((x*gridPoints + y)*gridPoints + z)*outputChannels + c.
/// </summary>
internal class ColorLookupTable
{
    protected byte[] reserved;

    protected byte inputChannels;
    protected byte outputChannels;
    protected byte gridPoints;
    protected byte precision;

    protected float[] table;
    protected int[] cornerOffsets;

    public ColorLookupTable(byte inputChannels, byte outputChannels, byte gridPoints, byte precision)
    {
        reserved = null;

        this.inputChannels = inputChannels;
        this.outputChannels = outputChannels;
        this.gridPoints = gridPoints;
        this.precision = precision;

        table = null;
        cornerOffsets = null;
    }

    public static ColorLookupTable Create(byte inputChannels, byte outputChannels, byte gridPoints, byte precision)
    {
        return ctx.wtl(inputChannels, outputChannels, gridPoints, precision);
    }

    public void Read(BigEndianReader3 reader)
    {
        // Sixteen grid sizes are read but only the first is kept, so every axis gets the same
        // gridPoints.
        byte[] gridSizes = reader.ReadBytes(16);
        precision = reader.ReadByte();
        reserved = reader.ReadBytes(3);
        gridPoints = gridSizes[0];

        ReadValues(reader);
    }

    public void ReadValues(BigEndianReader3 reader)
    {
        // For example, 17 points, 3 inputs and 4 outputs give 4913 * 4 = 19652 entries.
        int count = (int)System.Math.Pow(gridPoints, inputChannels) * outputChannels;

        // Any precision other than 1 or 2 leaves table unchanged.
        switch (precision)
        {
            case 1:
                table = reader.ReadNormalizedBytes(count);
                break;
            case 2:
                table = reader.ReadNormalizedUInt16s(count);
                break;
        }
    }

    public virtual void ComputeOffsets()
    {
        #region Init look up entries

        cornerOffsets = new int[8];

        // Bit 0 of the corner number steps x, bit 1 steps y and bit 2 steps z, matching the weight
        // order in Interpolate.
        cornerOffsets[0x0] = 0;
        cornerOffsets[0x1] = outputChannels * gridPoints * gridPoints;
        cornerOffsets[0x2] = outputChannels * gridPoints;
        cornerOffsets[0x3] = cornerOffsets[1] + cornerOffsets[2];
        cornerOffsets[0x4] = outputChannels;
        cornerOffsets[0x5] = cornerOffsets[4] + cornerOffsets[1];
        cornerOffsets[0x6] = cornerOffsets[4] + cornerOffsets[2];
        cornerOffsets[0x7] = cornerOffsets[6] + cornerOffsets[1];

        #endregion
    }

    /// <summary>
    /// Works in place: values[0..2] locate the cell and values[0..outputChannels-1] receive the
    /// results.
    /// </summary>
    public virtual void Interpolate(float[] values)
    {
        for (int i = 0; i < inputChannels; i++)
        {
            values[i] = ColorMath3.inr(values[i]);
        }

        float fractionX,
              fractionY,
              fractionZ;
        int channel,
            corner;
        float restZ,
              restY,
              restX;
        double sum;
        byte maxX = (byte)(gridPoints - 1);
        byte maxY = (byte)(gridPoints - 1);
        byte maxZ = (byte)(gridPoints - 1);
        // With gridPoints 17, an input of 0.3 scales to 4.8, giving index 4 and fraction 0.8.
        float scaledX = values[0] * maxX;
        float scaledY = values[1] * maxY;
        float scaledZ = values[2] * maxZ;
        int indexX = (int)(scaledX);
        int indexY = (int)(scaledY);
        int indexZ = (int)(scaledZ);
        fractionX = scaledX - indexX;
        fractionY = scaledY - indexY;
        fractionZ = scaledZ - indexZ;
        // An input of exactly 1 lands on the last grid point, where the upper corner would fall
        // past the table; AdjustIndex turns index 16 into 15 with fraction 1.
        AdjustIndex(maxX, ref indexX, ref fractionX);
        AdjustIndex(maxY, ref indexY, ref fractionY);
        AdjustIndex(maxZ, ref indexZ, ref fractionZ);
        restZ = 1f - fractionZ;
        restY = 1f - fractionY;
        restX = 1f - fractionX;
        int baseOffset = indexX * cornerOffsets[1] + indexY * cornerOffsets[2] + indexZ * cornerOffsets[4];

        float[] weights = new float[8];

        // Each weight takes fraction for the upper corner or rest for the lower on every axis, so
        // the eight weights sum to 1.
        weights[0] = restZ * restY * restX;
        weights[1] = restZ * restY * fractionX;
        weights[2] = restZ * fractionY * restX;
        weights[3] = restZ * fractionY * fractionX;
        weights[4] = fractionZ * restY * restX;
        weights[5] = fractionZ * restY * fractionX;
        weights[6] = fractionZ * fractionY * restX;
        weights[7] = fractionZ * fractionY * fractionX;

        for (channel = 0; channel < outputChannels; channel++)
        {
            sum = 0;

            for (corner = 0; corner < 8; corner++)
            {
                sum += table[baseOffset + cornerOffsets[corner] + channel] * weights[corner];
            }

            values[channel] = ColorMath3.inr((float)sum);
        }
    }

    protected static void AdjustIndex(byte maxIndex, ref int index, ref float fraction)
    {
        if (index == maxIndex)
        {
            index--;
            fraction = 1;
        }
    }
}
