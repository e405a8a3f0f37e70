namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Paragraph style
    /// </summary>
    public enum ParagraphStyle
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Title
        /// </summary>
        Title,

        /// <summary>
        /// Heading style for level 1
        /// </summary>
        Heading1,

        /// <summary>
        /// Heading style for level 2
        /// </summary>
        Heading2,

        /// <summary>
        /// Heading style for level 3
        /// </summary>
        Heading3,

        /// <summary>
        /// Heading style for level 4
        /// </summary>
        Heading4,

        /// <summary>
        /// Heading style for level 5
        /// </summary>
        Heading5,

        /// <summary>
        /// Heading style for level 6
        /// </summary>
        Heading6,

        /// <summary>
        /// Paragraph style for body text
        /// </summary>
        Body
    }
}
