using System;
using System.Linq;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Typical paragraph styles. Useful for markup of paragraph structural hierarchy.
    /// </summary>
    [System.Obsolete("This enum is obsolete and will be available till January 2020 (v20.1)")]
    public enum ParagraphStyle
    {
        /// <summary>
        /// This style includes any other styles not enumerated here, or inherited from the base document.
        /// Use this style for regular text paragraphs.
        /// </summary>
        None,

        /// <summary>
        /// Document title
        /// </summary>
        Title,

        /// <summary>
        /// Heading1
        /// </summary>
        Heading1,

        /// <summary>
        /// Heading2
        /// </summary>
        Heading2,

        /// <summary>
        /// Heading3
        /// </summary>
        Heading3,

        /// <summary>
        /// Heading4
        /// </summary>
        Heading4,

        /// <summary>
        /// Heading5
        /// </summary>
        Heading5,

        /// <summary>
        /// Heading6
        /// </summary>
        Heading6,

        /// <summary>
        /// Body text.
        /// </summary>
        Body
    }
}
