namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Defines interface for text extractor with fast extraction support
    /// </summary>
    public interface IFastTextExtractor
    {
        /// <summary>
        /// Gets or sets the extract mode for text extraction
        /// </summary>
        ExtractMode ExtractMode { get; set; }
    }
}
