namespace System.Drawing.Imaging
{
    /// <summary>Specifies the unit of measure for a metafile.</summary>
    public enum MetafileFrameUnit
    {
        /// <summary>
        /// Values start at 2 and must match the native unit codes; do not renumber.
        /// </summary>
        Pixel = 2,

        Point = 3,

        Inch = 4,

        Document = 5,

        Millimeter = 6,

        GdiCompatible = 7
    }
}
