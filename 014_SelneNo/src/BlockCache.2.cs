/// <summary>
/// The hatch pattern image cache.
/// </summary>
internal sealed class BlockCache
{
    /// <summary>
    /// The hatch pattern bits.
    /// </summary>
    private static readonly byte[] patternData;

    private static readonly System.Collections.Hashtable cache = new System.Collections.Hashtable();

    private static readonly object syncRoot = new object();

    /// <summary>
    /// Prevents a default instance of the <see cref="BlockCache" /> class from being created.
    /// </summary>
    private BlockCache()
    {
    }

    /// <summary>
    /// Initializes static members of the <see cref="BlockCache" /> class.
    /// </summary>
    static BlockCache()
    {
        using (var stream = PlatformHelper.OpenManifestResource("aim_ico_mask.dat"))
        {
            patternData = new byte[stream.Length];
            stream.Read(patternData, 0, patternData.Length);
        }
    }

    /// <summary>
    /// Gets the pattern image.
    /// </summary>
    /// <param name="mask">The hatch brush.</param>
    /// <returns>The pattern image.</returns>
    public static byte[] GetCachedBlock(HatchBrush2 mask)
    {
        var key = GetCacheKey(mask);
        byte[] mask2;
        lock (syncRoot)
        {
            mask2 = (byte[])cache[key];
        }

        if (mask2 == null)
        {
            lock (syncRoot)
            {
                mask2 = (byte[])cache[key];
                if (mask2 == null)
                {
                    mask2 = GenerateImage(mask);
                    cache[key] = mask2;
                }
            }
        }

        return mask2;
    }

    /// <summary>
    /// Generates a pattern image.
    /// </summary>
    /// <param name="mask">The hatch brush.</param>
    /// <returns>The generated pattern image.</returns>
    private static byte[] GenerateImage(HatchBrush2 mask)
    {
        byte[] maskbits = new byte[8];
        System.Array.Copy(patternData, (int)mask.GetHatchStyle() * 8, maskbits, 0, 8);

        using (var image = new ImageWrapper(8, 8))
        {
            for (var row = 0; row < 8; row++)
            {
                for (var column = 0; column < 8; column++)
                {
                    var color = (maskbits[row] & (0x80 >> column)) > 0 ? mask.GetForeBrush() : mask.GetBackBrush();
                    image.SetPixel(column, 7 - row, color);
                }
            }

            var stream = new System.IO.MemoryStream();

            image.Save(stream, ContentKind.Bmp);
            return GeneralUtils.ReadAllBytes(stream);
        }
    }

    /// <summary>
    /// Generates a cache key.
    /// </summary>
    /// <param name="mask">The hatch brush.</param>
    /// <returns>The cache key.</returns>
    private static string GetCacheKey(HatchBrush2 mask)
    {
        return string.Format(
            "{0}_{1}_{2}",
            mask.GetHatchStyle(),
            mask.GetBackBrush().ToArgb(),
            mask.GetForeBrush().ToArgb());
    }
}
