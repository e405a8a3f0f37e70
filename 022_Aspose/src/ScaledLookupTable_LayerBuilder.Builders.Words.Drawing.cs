/// <summary>
/// Precomputes, for a window of 2 × radius + 1 taps, each tap's weight times every byte value
/// 0–255, and keeps the sum of the weights in Total. A tap at distance d from the centre weighs
/// (radius − d + 1)²; e.g. radius 1 gives weights 1, 4, 1 and Total 6, and radius 2 gives 1, 4, 9,
/// 4, 1 and Total 19. The constructor replaces Radius's initial value of 1.
/// </summary>
internal sealed class ScaledLookupTable
{
    public readonly int[,] Table;
    public readonly int Total;
    public readonly int Radius = 1;

    public ScaledLookupTable(int radius, int[,] table, int sum)
    {
        Radius = radius;
        Table = table;
        Total = sum;
    }

    public static ScaledLookupTable Create(int radius)
    {
        int sum;
        int[,] t = BuildTable(radius, out sum);
        return new ScaledLookupTable(radius, t, sum);
    }

    private static int[,] BuildTable(int radius, out int sum)
    {
        int[] weights;
        int i, length, left, offset;
        int[,] table;
        int doubleRadius;
        doubleRadius = radius * 2 + 1;
        weights = new int[doubleRadius];
        table = new int[doubleRadius, 256];
        sum = 0;
        for (offset = 1; offset <= radius; offset++)
        {
            left = radius - offset;
            length = radius + offset;
            weights[length] = weights[left] = (left + 1) * (left + 1);
            sum = sum + (weights[length] + weights[left]);
            for (i = 0; i < 256; i++)
            {
                table[length, i] = table[left, i] = weights[length] * i;
            }
        }

        weights[radius] = (radius + 1) * (radius + 1);
        sum = sum + weights[radius];
        for (offset = 0; offset < 256; offset++)
        {
            table[radius, offset] = weights[radius] * offset;
        }

        return table;
    }
}
