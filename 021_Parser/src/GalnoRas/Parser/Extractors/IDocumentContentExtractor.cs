namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Defines functionality of structured content extraction
    /// </summary>
    public interface IDocumentContentExtractor
    {
        /// <summary>
        /// Gets the structured content of the document
        /// </summary>
        DocumentContent DocumentContent { get; }
    }
}
