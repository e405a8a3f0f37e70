namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Structured extractor provides a module that can extract document structure.
    /// It inlcudes styles and paragraphs, images, tables, plain text and other document elements.
    /// </summary>
    [System.Obsolete("This interface is obsolete and will be available till January 2020 (v20.1)")]
    public interface IStructuredExtractor
    {
        /// <summary>
        /// Extract structure of a document and return result by callback handler. Allows to specify handler.
        /// </summary>
        /// <param name="handler">Structure handler.</param>
        void ExtractStructured(StructuredHandler handler);
    }
}
