namespace ZenviNor
{
    /// <summary>
    /// Specifies the quality of text rendering.
    /// </summary>
    public enum TextRenderingHint
    {
        /// <summary>
        /// Glyph with system default rendering hint.
        /// </summary>
        SystemDefault,

        /// <summary>
        /// Glyph displayed with hinting..
        /// </summary>
        SingleBitPerPixelGridFit,

        /// <summary>
        /// Glyph bitmap (monochrome, no antialiasing)..
        /// </summary>
        SingleBitPerPixel,

        /// <summary>
        /// Glyph anti-alias hinted.
        /// </summary>
        AntiAliasGridFit,

        /// <summary>
        /// Glyph anti-aliased without hinting..
        /// </summary>
        AntiAlias,

        /// <summary>
        /// Glyph ClearType bitmap with hinting.
        /// </summary>
        ClearTypeGridFit
    }
}
