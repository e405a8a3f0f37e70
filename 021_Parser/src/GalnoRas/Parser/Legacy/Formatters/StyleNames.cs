using System;

namespace GalnoRas.Parser.Legacy.Formatters
{
    /// <summary>
    /// Common style names.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public static class StyleNames
    {
        /// <summary>
        /// Heading
        /// </summary>
        public const string Heading = "H";

        /// <summary>
        /// Heading1
        /// </summary>
        public const string Heading1 = "H1";

        /// <summary>
        /// Heading2
        /// </summary>
        public const string Heading2 = "H2";

        /// <summary>
        /// Heading3
        /// </summary>
        public const string Heading3 = "H3";

        /// <summary>
        /// Heading4
        /// </summary>
        public const string Heading4 = "H4";

        /// <summary>
        /// Heading5
        /// </summary>
        public const string Heading5 = "H5";

        /// <summary>
        /// Heading6
        /// </summary>
        public const string Heading6 = "H6";
    }
}
