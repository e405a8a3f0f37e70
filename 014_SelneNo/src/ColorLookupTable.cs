/*
 * Recolors packed 32-bit pixels through a three-dimensional color table using trilinear
 * interpolation. The constructor checks the cube size and table length, then fills nine 256-entry
 * arrays, one set per channel, holding each input byte's lower and upper grid position and its
 * fraction between them. MapColor reads those arrays to find the eight surrounding table entries
 * and blend them, so mapping a pixel does no division or clamping of its own. Remap and
 * RemapInPlace split the pixel array into contiguous ranges and run MapColor on them in parallel.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

internal sealed class ColorLookupTable
{
    /// <summary>
    /// Indexed by input blue byte 0–255: the distance, from 0 up to but not including 1, of that
    /// level past its lower blue grid plane.
    /// </summary>
    private readonly float[] blueFractions;

    /// <summary>
    /// Blue grid plane already multiplied by size*size, so it can be added straight into a flat
    /// table index.
    /// </summary>
    private readonly int[] blueLowOffsets;

    private readonly int[] blueHighOffsets;

    private readonly float[] greenFractions;

    /// <summary>
    /// Green grid row already multiplied by size.
    /// </summary>
    private readonly int[] greenLowOffsets;

    private readonly int[] greenHighOffsets;

    private readonly float[] redFractions;

    /// <summary>
    /// Red positions are not scaled, because red is the fastest-varying axis of the flat table.
    /// </summary>
    private readonly int[] redLowIndices;

    private readonly int[] redHighIndices;

    private readonly string tableName;

    private readonly int tableSize;

    private readonly Vector32 minimumColor;

    private readonly Vector32 maximumColor;

    /// <summary>
    /// The caller's array itself, not a copy, so later changes to it affect every lookup.
    /// </summary>
    private readonly Vector32[] entries;

    public ColorLookupTable(int size, Vector32[] table, Vector32 minimum, Vector32 maximum, string name)
    {
        // A size of 1 would make scale zero and leave no cell to interpolate across.
        if (size <= 1)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312910133));
        }

        if (table == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312910024));
        }

        // checked makes a cube too large for int throw OverflowException instead of wrapping to a
        // wrong count.
        int count = checked(size * size * size);
        if (table.Length != count)
        {
            throw new ArgumentException($"{StringDecoder.DecodeString(312910047)}{count}{StringDecoder.DecodeString(312909415)}{table.Length}{StringDecoder.DecodeString(312690100)}", StringDecoder.DecodeString(312910068));
        }

        tableSize = size;
        entries = table;
        minimumColor = minimum;
        maximumColor = maximum;
        tableName = name;
        redLowIndices = new int[256];
        redHighIndices = new int[256];
        greenLowOffsets = new int[256];
        greenHighOffsets = new int[256];
        blueLowOffsets = new int[256];
        blueHighOffsets = new int[256];
        redFractions = new float[256];
        greenFractions = new float[256];
        blueFractions = new float[256];
        int scale = size - 1;
        int stride = size * size;
        // Each iteration writes only slot index of each array, so the parallel iterations never
        // touch the same element.
        Parallel.For(0, 256, index =>
        {
            float level = index / 255f;
            // The level is clamped to the channel's minimum–maximum range and stretched onto grid
            // coordinates 0..scale. For example, with size 17, bounds 0 and 1 and index 128:
            // 128/255 ≈ 0.502, times 16 ≈ 8.03.
            float red = Normalize(level, minimumColor.GetX(), maximumColor.GetX()) * scale;
            float green = Normalize(level, minimumColor.GetY(), maximumColor.GetY()) * scale;
            float blue = Normalize(level, minimumColor.GetZ(), maximumColor.GetZ()) * scale;
            // Coordinates are never negative, so the int cast acts as a floor. In the example
            // redLow is 8 and the fraction is about 0.03.
            int redLow = (int)red;
            int greenLow = (int)green;
            int blueLow = (int)blue;
            // At the top edge (index 255 with maximum 1 gives 16 = scale) the upper neighbour
            // stays on the last plane, so lookups stay inside the table. The fraction there is 0.
            int redHigh = redLow < scale ? redLow + 1 : redLow;
            int greenHigh = greenLow < scale ? greenLow + 1 : greenLow;
            int blueHigh = blueLow < scale ? blueLow + 1 : blueLow;
            greenLow *= size;
            greenHigh *= size;
            // With size 17 the stride is 289, so blue plane 8 becomes offset 2312.
            blueLow *= stride;
            blueHigh *= stride;
            redLowIndices[index] = redLow;
            redHighIndices[index] = redHigh;
            greenLowOffsets[index] = greenLow;
            greenHighOffsets[index] = greenHigh;
            blueLowOffsets[index] = blueLow;
            blueHighOffsets[index] = blueHigh;
            redFractions[index] = red - (int)red;
            greenFractions[index] = green - (int)green;
            blueFractions[index] = blue - (int)blue;
        });
    }

    public string GetName()
    {
        return tableName;
    }

    public int GetSize()
    {
        return tableSize;
    }

    public Vector32 GetMinimumColor()
    {
        return minimumColor;
    }

    public Vector32 GetMaximumColor()
    {
        return maximumColor;
    }

    public Vector32[] GetTable()
    {
        return entries;
    }

    public int GetTableLength()
    {
        return GetTable().Length;
    }

    public Vector32 GetTableEntry(int index)
    {
        if (index < 0 || index >= GetTable().Length)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312909963));
        }

        return GetTable()[index];
    }

    public Vector32 GetEntryAt(int x, int y, int z)
    {
        if (x < 0 || x >= GetSize())
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312909982));
        }

        if (y < 0 || y >= GetSize())
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312909973));
        }

        if (z < 0 || z >= GetSize())
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312909992));
        }

        // x is red, y is green and z is blue, in the same layout the constructor's offsets assume.
        int index = x + y * GetSize() + z * GetSize() * GetSize();
        return GetTable()[index];
    }

    /// <summary>
    /// Returns a new array and leaves the input unchanged.
    /// </summary>
    public int[] Remap(int[] colors)
    {
        if (colors == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312910015));
        }

        var result = new int[colors.Length];
        RemapInto(colors, result);
        return result;
    }

    public void RemapInPlace(int[] colors)
    {
        if (colors == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312910002));
        }

        RemapInto(colors, colors);
    }

    public int MapColor(int color)
    {
        // Shift binds tighter than &, so each mask takes one byte. The top byte is treated as
        // alpha and carried over unchanged at the end.
        int red = color >> 16 & 255;
        int green = color >> 8 & 255;
        int blue = color & 255;
        int redLow = redLowIndices[red];
        int redHigh = redHighIndices[red];
        int greenLow = greenLowOffsets[green];
        int greenHigh = greenHighOffsets[green];
        int blueLow = blueLowOffsets[blue];
        int blueHigh = blueHighOffsets[blue];
        // The eight corners of the grid cell that holds the color. The digits give the red, green
        // and blue choice, low (0) or high (1).
        int index000 = redLow + greenLow + blueLow;
        int index100 = redHigh + greenLow + blueLow;
        int index010 = redLow + greenHigh + blueLow;
        int index110 = redHigh + greenHigh + blueLow;
        int index001 = redLow + greenLow + blueHigh;
        int index101 = redHigh + greenLow + blueHigh;
        int index011 = redLow + greenHigh + blueHigh;
        int index111 = redHigh + greenHigh + blueHigh;
        float redWeight = redFractions[red];
        float greenWeight = greenFractions[green];
        float blueWeight = blueFractions[blue];
        Vector32 c000 = GetTable()[index000];
        Vector32 c100 = GetTable()[index100];
        Vector32 c010 = GetTable()[index010];
        Vector32 c110 = GetTable()[index110];
        Vector32 c001 = GetTable()[index001];
        Vector32 c101 = GetTable()[index101];
        Vector32 c011 = GetTable()[index011];
        Vector32 c111 = GetTable()[index111];
        // Interpolates along red on each of the four cell edges first, then along green, then
        // along blue.
        float x00 = c000.GetX() + (c100.GetX() - c000.GetX()) * redWeight;
        float x10 = c010.GetX() + (c110.GetX() - c010.GetX()) * redWeight;
        float x01 = c001.GetX() + (c101.GetX() - c001.GetX()) * redWeight;
        float x11 = c011.GetX() + (c111.GetX() - c011.GetX()) * redWeight;
        float x0 = x00 + (x10 - x00) * greenWeight;
        float x1 = x01 + (x11 - x01) * greenWeight;
        float y00 = c000.GetY() + (c100.GetY() - c000.GetY()) * redWeight;
        float y10 = c010.GetY() + (c110.GetY() - c010.GetY()) * redWeight;
        float y01 = c001.GetY() + (c101.GetY() - c001.GetY()) * redWeight;
        float y11 = c011.GetY() + (c111.GetY() - c011.GetY()) * redWeight;
        float y0 = y00 + (y10 - y00) * greenWeight;
        float y1 = y01 + (y11 - y01) * greenWeight;
        float z00 = c000.GetZ() + (c100.GetZ() - c000.GetZ()) * redWeight;
        float z10 = c010.GetZ() + (c110.GetZ() - c010.GetZ()) * redWeight;
        float z01 = c001.GetZ() + (c101.GetZ() - c001.GetZ()) * redWeight;
        float z11 = c011.GetZ() + (c111.GetZ() - c011.GetZ()) * redWeight;
        float z0 = z00 + (z10 - z00) * greenWeight;
        float z1 = z01 + (z11 - z01) * greenWeight;
        // The table components are taken as 0–1 intensities. ToByte clamps them and scales them to
        // 0–255.
        int outRed = ToByte(x0 + (x1 - x0) * blueWeight);
        int outGreen = ToByte(y0 + (y1 - y0) * blueWeight);
        int outBlue = ToByte(z0 + (z1 - z0) * blueWeight);
        return color & unchecked((int)0xFF000000) | (outRed << 16) | (outGreen << 8) | outBlue;
    }

    private void RemapInto(int[] source, int[] destination)
    {
        int length = source.Length;
        // Without this check an empty array would give a chunkCount of 0 and the division below
        // would fail.
        if (length == 0)
        {
            return;
        }

        // For example, length 10 on 4 processors gives chunkSize 2 and remainder 2. The chunks
        // cover [0,3), [3,6), [6,8) and [8,10), because the first remainder chunks each take one
        // extra element.
        int chunkCount = Math.Min(Environment.ProcessorCount, length);
        int chunkSize = length / chunkCount;
        int remainder = length % chunkCount;
        Parallel.For(0, chunkCount, chunk =>
        {
            int start = chunk * chunkSize + Math.Min(chunk, remainder);
            int end = start + chunkSize + (chunk < remainder ? 1 : 0);
            for (int i = start; i < end; i++)
            {
                // Each index is read and then written by the same iteration, so passing the same
                // array as source and destination is fine.
                destination[i] = MapColor(source[i]);
            }
        });
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static float Normalize(float value, float minimum, float maximum)
    {
        // When the bounds are equal, one of these two tests always returns, so the division never
        // runs on a zero range.
        if (value <= minimum)
        {
            return 0;
        }

        if (value >= maximum)
        {
            return 1;
        }

        return (value - minimum) / (maximum - minimum);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int ToByte(float value)
    {
        if (value <= 0)
        {
            return 0;
        }

        if (value >= 1)
        {
            return 255;
        }

        // Adding 0.5 before truncating rounds to the nearest value. For example, 0.5 gives 127.5 +
        // 0.5, which becomes 128.
        int result = (int)(value * 255 + 0.5F);
        return result;
    }
}
