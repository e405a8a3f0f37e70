/// <summary>
/// Stores a byte segment for each border side. Top and bottom each have three slots indexed by a
/// BorderSide3 value, while left and right have one slot each. The spacings are kept as integers
/// and divided by the scale when read.
/// </summary>
internal sealed class BorderSegments
{
    private readonly int thickness;
    private readonly int scale;
    private readonly int horizontalSpace;
    private readonly int verticalSpace;
    private readonly byte[][] topSegments;
    private byte[] rightSegment;
    private readonly byte[][] bottomSegments;
    private byte[] leftSegment;
    internal BorderSegments(int d, int e, int x, int y)
    {
        thickness = d;
        scale = e;
        horizontalSpace = x;
        verticalSpace = y;
        // Only three slots exist, so a BorderSide3 value outside 0 to 2 throws
        // IndexOutOfRangeException when used with Top or Bottom.
        topSegments = new byte[3][];
        bottomSegments = new byte[3][];
    }
    internal int GetThickness()
    {
        return thickness;
    }
    internal float GetHorizontalSpace()
    {
        // For example, horizontalSpace 30 and scale 20 give 1.5f. Because this is float division,
        // a scale of zero gives infinity or NaN rather than an exception.
        return (float)horizontalSpace / (float)scale;
    }
    internal float GetVerticalSpace()
    {
        return (float)verticalSpace / (float)scale;
    }
    /// <summary>
    /// The side argument is ignored for Left and Right. Any other border type throws.
    /// </summary>
    internal void SetSegment(ZenbeMex.BorderType d, BorderSide3 e, byte[] x)
    {
        switch (d)
        {
            case ZenbeMex.BorderType.Top:
                topSegments[(int)e] = x;
                break;
            case ZenbeMex.BorderType.Bottom:
                bottomSegments[(int)e] = x;
                break;
            case ZenbeMex.BorderType.Left:
                leftSegment = x;
                break;
            case ZenbeMex.BorderType.Right:
                rightSegment = x;
                break;
            default:
                throw new System.ArgumentOutOfRangeException(StringTable.cgza(1246910636));
        }
    }
    /// <summary>
    /// An unfilled slot returns null. An unsupported border type returns an empty array here,
    /// whereas SetSegment throws for it.
    /// </summary>
    internal byte[] GetSegment(ZenbeMex.BorderType d, BorderSide3 e)
    {
        switch (d)
        {
            case ZenbeMex.BorderType.Top:
                return topSegments[(int)e];
            case ZenbeMex.BorderType.Bottom:
                return bottomSegments[(int)e];
            case ZenbeMex.BorderType.Left:
                return leftSegment;
            case ZenbeMex.BorderType.Right:
                return rightSegment;
            default:
                return new byte[0];
        }
    }
}
