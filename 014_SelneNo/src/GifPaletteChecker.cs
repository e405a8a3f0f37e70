using SelneNo.FileFormats.Gif;

[Api]
internal static class GifPaletteChecker
{
    #region Methods
    /// <summary>
    /// Classifies the GIF image by the presence of its palette
    /// </summary>
    /// <param name="image">GIF image to check</param>
    /// <returns>
    ///   <see cref="GifColorType.Indexed" /> if the GIF image has a palette; otherwise, <see cref="GifColorType.Direct" />.
    /// </returns>
    [Api]
    public static GifColorType ClassifyPalette(GifImage image)
    {
        return image.Palette == null ? GifColorType.Direct : GifColorType.Indexed;
    }

    /// <summary>
    /// Determines whether the specified status is <see cref="GifColorType.Indexed" />
    /// </summary>
    /// <param name="status">The status.</param>
    /// <returns>
    ///   <c>true</c> if the specified status is <see cref="GifColorType.Indexed" />; otherwise, <c>false</c>.
    /// </returns>
    [Api]
    public static bool IsNoPalette(GifColorType status)
    {
        return status == GifColorType.Indexed;
    }
    #endregion
}
