using System.Collections.Generic;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Defines functionality highlights extraction from searchable results
    /// </summary>
    public interface IHighlightExtractor
    {
        /// <summary>
        /// Extracts highlight results from the document.
        /// </summary>
        /// <param name="highlightOptions">HighlightOptions.</param>
        /// <returns>Returns list of highlights</returns>
        IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions);
    }
}
