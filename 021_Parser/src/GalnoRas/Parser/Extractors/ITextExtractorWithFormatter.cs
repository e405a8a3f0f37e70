using GalnoRas.Parser.Formatters;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Defines functionality for text extractors with formatter support
    /// </summary>
    public interface ITextExtractorWithFormatter
    {
        /// <summary>
        /// Gets or sets the document formatter.
        /// </summary>
        DocumentFormatter DocumentFormatter { get; set; }
    }
}
