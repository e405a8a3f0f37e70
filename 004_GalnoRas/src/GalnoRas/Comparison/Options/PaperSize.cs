using System;

namespace GalnoRas.Comparison.Options
{
    /// <summary>
    /// Specifies the standard paper size.
    /// </summary>
    public enum PaperSize
    {
        /// <summary>
        /// The default.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The A0.
        /// </summary>
        A0 = 1,

        /// <summary>
        /// The A1.
        /// </summary>
        A1 = 2,

        /// <summary>
        /// The A2.
        /// </summary>
        A2 = 3,

        /// <summary>
        /// The A3.
        /// </summary>
        A3 = 4,

        /// <summary>
        /// The A4.
        /// </summary>
        A4 = 5,

        /// <summary>
        /// The A5.
        /// </summary>
        A5 = 6,

        /// <summary>
        /// The A6.
        /// </summary>
        A6 = 7,

        /// <summary>
        /// The A7.
        /// </summary>
        A7 = 8,

        /// <summary>
        /// The A8.
        /// </summary>
        A8 = 9,
    }
}
