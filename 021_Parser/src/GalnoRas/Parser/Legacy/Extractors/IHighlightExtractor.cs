using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Highlight extractor interface.
    /// </summary>
    /// <remarks>
    /// A highlight is a slice of plain text which generally contain a searched word (or phrase).
    /// It uses to view the text search results in some common and convinient way.
    /// </remarks>
    [System.Obsolete("This interface is obsolete and will be available till January 2020 (v20.1)")]
    public interface IHighlightExtractor
    {
        /// <summary>
        /// Extracts highlights for the given keywords.
        /// </summary>
        /// <param name="highlightOptions">Highlight generation parameters <see cref="HighlightOptions"/>.</param>
        /// <returns>Returns a list of highlights. If a keyword is not found the highlight with the same index
        /// will be contain empty text.</returns>
        /// <remarks>
        /// The extraction mode <see cref="HighlightMode"/> determines the algorithm for choosing the proper slice
        /// of text which contains the searched keywords.
        /// </remarks>
        IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions);
    }
}
