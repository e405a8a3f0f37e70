using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Container for storing paragraphs properties.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class ParagraphProperties : StructuredElementProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParagraphProperties"/> class.
        /// </summary>
        /// <param name="style"><see cref="ParagraphStyle"/></param>
        public ParagraphProperties(ParagraphStyle style)
            : base(StructuredElementType.Paragraph)
        {
            // The style is stored as given; null is not rejected.
            this.Style = style;
        }
        /// <summary>
        /// Gets <see cref="ParagraphStyle"/>
        /// </summary>
        public ParagraphStyle Style { get; private set; }
    }
}
