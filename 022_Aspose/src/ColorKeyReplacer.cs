using Aspose.PSD;

/// <summary>
/// Replaces pixels equal to the merge value, and fully zero pixels, with the given color before
/// passing the array to the wrapped loader.
/// </summary>
internal sealed class ColorKeyReplacer : IPartialArgb32PixelLoader, IOffsetConverter
{
    private readonly int psdColor;
    private readonly IPartialArgb32PixelLoader loader;
    private readonly int merge;

    internal ColorKeyReplacer(int merg, int color, IPartialArgb32PixelLoader loadee)
    {
        this.merge = merg;
        this.psdColor = color;
        this.loader = loadee;
    }

    /// <summary>
    /// Process the specified area.
    /// </summary>
    /// <param name="area">The area.</param>
    /// <param name="argb32Pixels">The ARGB32 pixels.</param>
    /// <param name="startPoint">The start point.</param>
    /// <param name="endPoint">The end point.</param>
    public void Process(Rectangle area, int[] argb32Pixels, Point startPoint, Point endPoint)
    {
        // The whole array is scanned, whatever the area size, and it is changed in place, so the
        // caller sees the replaced values.
        for (int pos = 0; pos < argb32Pixels.Length; ++pos)
        {
            if (argb32Pixels[pos] == this.merge)
                argb32Pixels[pos] = this.psdColor;
            else if (argb32Pixels[pos] == 0)
                argb32Pixels[pos] = this.psdColor;
        }

        this.loader.Process(area, argb32Pixels, startPoint, endPoint);
    }

    /// <summary>
    /// Gets the offset reported by the wrapped loader.
    /// </summary>
    public long ToOffset(long token)
    {
        // Returns 0 when the wrapped loader does not convert offsets.
        long stats = 0;

        var statsSource = this.loader as IOffsetConverter;
        if (statsSource != null)
        {
            stats += statsSource.ToOffset(token);
        }

        return stats;
    }
}
