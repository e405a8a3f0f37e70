/*
 * Holds a colour lookup table over three inputs and maps input values to output channels by
 * trilinear interpolation. Read takes a small header from a BinaryStreamReader6 and then LoadTable
 * fills floatTable with fractions. ComputeOffsets must run before Interpolate, because Interpolate
 * indexes the table through offsets. Interpolate works in place: it reads values[0..2] and
 * overwrites the first channels entries with the results.
 */
using System;

internal class ColorLut
{
    protected byte[] padding;
    protected byte dimensions;
    protected byte channels;
    protected byte gridPoints;
    protected byte precision;
    protected float[] floatTable;
    protected int[] offsets;

    public ColorLut(byte dimensions, byte channels, byte gridPoints, byte precision)
    {
        padding = null;
        this.dimensions = dimensions;
        this.channels = channels;
        this.gridPoints = gridPoints;
        this.precision = precision;
        floatTable = null;
        offsets = null;
    }

    public static ColorLut Create(byte dimensions, byte channels, byte gridPoints, byte precision)
    {
        return ValueFactory.Create(dimensions, channels, gridPoints, precision);
    }

    public void Read(BinaryStreamReader6 reader)
    {
        // Sixteen grid counts are read, but only the first is kept, so every dimension shares one
        // grid size. With the precision byte and three padding bytes, this header takes 20 bytes.
        byte[] gridPointCounts = reader.ReadBytes(16);
        precision = reader.ReadByte();
        padding = reader.ReadBytes(3);
        gridPoints = gridPointCounts[0];
        LoadTable(reader);
    }

    public void LoadTable(BinaryStreamReader6 reader)
    {
        // The entry count is gridPoints^dimensions × channels; for example, 17 points, 3
        // dimensions and 3 channels give 14739 floats. A precision other than 1 or 2 leaves
        // floatTable as it was.
        int count = (int)Math.Pow(gridPoints, dimensions) * channels;
        switch (precision)
        {
            case 1:
                floatTable = reader.ReadByteFractions(count);
                break;
            case 2:
                floatTable = reader.ReadUInt16Fractions(count);
                break;
        }
    }

    /// <summary>
    /// Channels are innermost, and x varies slowest. offsets[1], [2] and [4] are the strides for
    /// one step in x, y and z, and the other slots are their sums: one per cube corner, in the same
    /// order as the weights in Interpolate.
    /// </summary>
    public virtual void ComputeOffsets()
    {
        offsets = new int[8];
        offsets[0] = 0;
        offsets[1] = channels * gridPoints * gridPoints;
        offsets[2] = channels * gridPoints;
        offsets[3] = offsets[1] + offsets[2];
        offsets[4] = channels;
        offsets[5] = offsets[4] + offsets[1];
        offsets[6] = offsets[4] + offsets[2];
        offsets[7] = offsets[6] + offsets[1];
    }

    public virtual void Interpolate(float[] values)
    {
        for (int i = 0; i < dimensions; i++)
        {
            values[i] = ColorMath2.Clamp01(values[i]);
        }

        byte maxIndex = (byte)(gridPoints - 1);
        float scaledX = values[0] * maxIndex;
        float scaledY = values[1] * maxIndex;
        float scaledZ = values[2] * maxIndex;

        int x = (int)scaledX;
        int y = (int)scaledY;
        int z = (int)scaledZ;

        float fx = scaledX - x;
        float fy = scaledY - y;
        float fz = scaledZ - z;

        // With 17 grid points, an input of 1.0 scales to index 16, the last point. Moving to cell
        // 15 with fraction 1 keeps the +1 corner inside the table and still gives point 16 full
        // weight.
        ComputeCell(maxIndex, ref x, ref fx);
        ComputeCell(maxIndex, ref y, ref fy);
        ComputeCell(maxIndex, ref z, ref fz);

        float gz = 1f - fz;
        float gy = 1f - fy;
        float gx = 1f - fx;

        int baseIndex = x * offsets[1] + y * offsets[2] + z * offsets[4];

        float[] weights = new float[8];
        weights[0] = gz * gy * gx;
        weights[1] = gz * gy * fx;
        weights[2] = gz * fy * gx;
        weights[3] = gz * fy * fx;
        weights[4] = fz * gy * gx;
        weights[5] = fz * gy * fx;
        weights[6] = fz * fy * gx;
        weights[7] = fz * fy * fx;

        for (int channel = 0; channel < channels; channel++)
        {
            double sum = 0d;
            for (int corner = 0; corner < 8; corner++)
            {
                // The eight corner values are summed in double, each weighted by its product of
                // fractions; the eight weights add up to 1.
                sum += floatTable[baseIndex + offsets[corner] + channel] * weights[corner];
            }
            values[channel] = ColorMath2.Clamp01((float)sum);
        }
    }

    protected static void ComputeCell(byte maxIndex, ref int index, ref float fraction)
    {
        if (index == maxIndex)
        {
            index = index - 1;
            fraction = 1f;
        }
    }
}
