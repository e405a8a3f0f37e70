using GalnoRas.Parser.Legacy.Formatters;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Text extractor with formatting provides a module that can extract text and format it with formatter.
    /// </summary>
    [System.Obsolete("This interface is obsolete and will be available till January 2020 (v20.1)")]
    public interface ITextExtractorWithFormatter
    {
        /// <summary>
        /// Gets or sets document formatter.
        /// </summary>
        DocumentFormatter DocumentFormatter { get; set; }
    }
}
