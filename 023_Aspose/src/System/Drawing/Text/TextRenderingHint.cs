namespace System.Drawing.Text
{
    /// <summary>Specifies the quality of text rendering.</summary>
    public enum TextRenderingHint
    {
        /// <summary>
        /// SystemDefault is zero so an unset hint defers to the system setting.
        /// </summary>
        SystemDefault = 0,

        SingleBitPerPixelGridFit = 1,

        SingleBitPerPixel = 2,

        AntiAliasGridFit = 3,

        AntiAlias = 4,

        ClearTypeGridFit = 5
    }
}
