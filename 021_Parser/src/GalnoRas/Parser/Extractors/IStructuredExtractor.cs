namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Defines functionality of structured extraction
    /// </summary>
    public interface IStructuredExtractor
    {
        /// <summary>
        /// Extracts structured text from the entire document or from the certain page.
        /// </summary>
        /// <param name="handler">The handler.</param>
        void ExtractStructured(StructuredHandler handler);
    }
}
