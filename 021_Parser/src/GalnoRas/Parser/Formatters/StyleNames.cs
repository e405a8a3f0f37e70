namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// Style names
    /// </summary>
    public static class StyleNames
    {
        /// <summary>
        /// Heading prefix
        /// </summary>
        public const string Heading = "H";

        /// <summary>
        /// Style name for Heading 1
        /// </summary>
        public const string Heading1 = Heading + "1";

        /// <summary>
        /// Style name for Heading 2
        /// </summary>
        public const string Heading2 = Heading + "2";

        /// <summary>
        /// Style name for Heading 3
        /// </summary>
        public const string Heading3 = Heading + "3";

        /// <summary>
        /// Style name for Heading 4
        /// </summary>
        public const string Heading4 = Heading + "4";

        /// <summary>
        /// Style name for Heading 5
        /// </summary>
        public const string Heading5 = Heading + "5";

        /// <summary>
        /// Style name for Heading 6
        /// </summary>
        public const string Heading6 = Heading + "6";
    }
}
