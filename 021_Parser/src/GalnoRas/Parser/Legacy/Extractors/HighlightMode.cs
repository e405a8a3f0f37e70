using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Highlight extracting mode for <see cref="HighlightOptions"/>. It determines the rules how much text to extract
    /// and concatenate (<see cref="HighlightOptions.Mode"/>);
    /// </summary>
    [System.Obsolete("This enum is obsolete and will be available till January 2020 (v20.1)")]
    public enum HighlightMode
    {
        /// <summary>
        /// Extract the text with the given size of
        /// <see cref="HighlightOptions.BeforeHighlightFixedWidth"/> and
        /// <see cref="HighlightOptions.AfterHighlightFixedWidth"/>.
        /// </summary>
        FixedWidth,

        /// <summary>
        /// Extract words count defined in <see cref="HighlightOptions.BeforeHighlightWordCountLimit"/>
        /// and <see cref="HighlightOptions.AfterHighlightWordCountLimit"/>.
        /// </summary>
        WordsCount,

        /// <summary>
        /// Extract the whole text line.
        /// </summary>
        Line,

        /// <summary>
        /// Extract the text line, cut to the given maximum length.
        /// </summary>
        LineLength
    }
}
