using System.IO;
using GalnoRas.Parser.Extractors.Metadata.Logics;

namespace GalnoRas.Parser.Extractors.Metadata
{
    /// <summary>
    /// Represents FictionBook meradata extractor.
    /// </summary>  
    public sealed class FictionBookMetadataExtractor : MetadataExtractor
    {
        /// <summary>
        /// Extracts metadata from stream. Only for internal use by GalnoRas components.
        /// </summary>
        /// 
        /// <param name="stream">File stream.</param>
        /// <param name="loadOptions">File load options.</param>
        /// <exception cref="UnsupportedDocumentFormatException">
        /// The document file format is not supported.
        /// </exception>
        /// <exception cref="NotMatchedFileTypeException">
        /// File type assigned with load options doesn't match the real file type.
        /// </exception>
        /// <exception cref="RestrictedDocumentException">
        /// The document is restricted.
        /// </exception>
        /// <exception cref="GalnoRasParserException">
        /// Other errors connected with Parser's logic.
        /// </exception>
        /// 
        /// <returns>Document metadata.</returns>
        protected override MetadataCollection ExtractMetadataFromStream(Stream stream, LoadOptions loadOptions)
        {
            try
            {
                // Any parse failure, whatever its cause, is surfaced as
                // UnsupportedDocumentFormatException. The original exception is not kept.
                return FictionBookMetadataExtractorLogic.ExtractMetadata(stream);
            }
            catch
            {
                throw new UnsupportedDocumentFormatException();
            }
        }
    }
}
