namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Represents paragraph properties.
    /// </summary>
    public sealed class ParagraphProperties : StructuredElementProperties
    {
        #region Class Constructor

        /// <summary>
        /// Initializes a new instance of the ParagraphProperties class.
        /// </summary>
        ///
        /// <param name="style">The style.</param>
        public ParagraphProperties(ParagraphStyle style)
            : base(StructuredElementType.Paragraph)
        {
            // The style is fixed at construction. The base class is always given the Paragraph
            // element type.
            this.Style = style;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the paragraph style.
        /// </summary>
        public ParagraphStyle Style { get; private set; }

        #endregion
    }
}
