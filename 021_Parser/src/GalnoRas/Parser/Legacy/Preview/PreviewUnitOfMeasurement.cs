using System;

namespace GalnoRas.Parser.Legacy.Preview
{
    /// <summary>
    /// Unit of measurement of a preview image.
    /// </summary>
    [System.Obsolete("This enum is obsolete and will be available till January 2020 (v20.1)")]
    public enum PreviewUnitOfMeasurement
    {
        /// <summary>
        /// Pixels.
        /// </summary>
        Pixel,

        /// <summary>
        /// Points.
        /// </summary>
        Point
    }
}
