using System;
/// <summary>
/// Creates lookup tables by their dimension count
/// </summary>
internal sealed class ColorFactory
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ColorFactory"/> class.
    /// </summary>
    public ColorFactory()
    {
    }

    /// <summary>
    /// Creates a lookup table for the specified dimension count.
    /// </summary>
    /// <param name="dimensions">The dimension count, 3 or 4.</param>
    /// <param name="outputChannels">The output channel count.</param>
    /// <param name="gridSize">The grid size.</param>
    /// <param name="precision">The precision.</param>
    /// <returns>The lookup table.</returns>
    public static Lut CreateColor(byte dimensions, byte outputChannels, byte gridSize, byte precision)
    {
        // Only 3 and 4 dimensions are supported; 4 gives the interpolating subclass, and any other
        // count throws.
        switch (dimensions)
        {
            case 3:
                return new Lut(dimensions, outputChannels, gridSize, precision);
            case 4:
                return new CubeLutInterpolator(dimensions, outputChannels, gridSize, precision);
            default:
                throw new NotSupportedException(StringTable.GetString(1522885924));
        }
    }
}
