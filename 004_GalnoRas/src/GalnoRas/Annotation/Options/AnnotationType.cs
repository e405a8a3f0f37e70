using System;

namespace GalnoRas.Annotation.Options
{
    /// <summary>
    /// Types of annotations.
    /// </summary>
    [Serializable]
    [Flags]
    public enum AnnotationType
    {
        /// <summary>
        /// No annotations.
        /// </summary>
        None = 0,

        /// <summary>
        /// Area annotation.
        /// </summary>
        Area = 1 << 1,

        /// <summary>
        /// Arrow annotation.
        /// </summary>
        Arrow = 1 << 2,

        /// <summary>
        /// Distance annotation.
        /// </summary>
        Distance = 1 << 3,

        /// <summary>
        /// Ellipse annotation.
        /// </summary>
        Ellipse = 1 << 4,

        /// <summary>
        /// Link annotation.
        /// </summary>
        Link = 1 << 5,

        /// <summary>
        /// Point annotation.
        /// </summary>
        Point = 1 << 6,

        /// <summary>
        /// Polyline annotation.
        /// </summary>
        Polyline = 1 << 7,

        /// <summary>
        /// Redaction of resources
        /// </summary>
        ResourcesRedaction = 1 << 8,

        /// <summary>
        /// Text field.
        /// </summary>
        TextField = 1 << 9,

        /// <summary>
        /// Text highlight.
        /// </summary>
        TextHighlight = 1 << 10,

        /// <summary>
        /// Text redaction.
        /// </summary>
        TextRedaction = 1 << 11,

        /// <summary>
        /// Text replacement.
        /// </summary>
        TextReplacement = 1 << 12,

        /// <summary>
        /// Text strike out.
        /// </summary>
        TextStrikeout = 1 << 13,

        /// <summary>
        /// Text under line.
        /// </summary>
        TextUnderline = 1 << 14,

        /// <summary>
        /// Watermark annotation.
        /// </summary>
        Watermark = 1 << 15,

        /// <summary>
        /// Image annotation
        /// </summary>
        Image = 1 << 16,

        /// <summary>
        /// Dropdown annotation
        /// </summary>
        Dropdown = 1 << 17,

        /// <summary>
        /// Checkbox annotation
        /// </summary>
        Checkbox = (1 << 17) + (1 << 12),

        /// <summary>
        /// Button annotation
        /// </summary>
        Button = (1 << 17) + (1 << 13),

        /// <summary>
        /// TextSquiggly annotation.
        /// </summary>
        TextSquiggly = (1 << 13) + (1 << 10) + (1 << 8),

        /// <summary>
        /// Full text search.
        /// </summary>
        SearchText = (1 << 13) + (1 << 10) + (1 << 9) + (1 << 8),

        /// <summary>
        /// All annotations.
        /// </summary>
        All = ~(1 << 31)
    }
}
