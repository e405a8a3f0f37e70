using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Extractors.Metadata.Logics;

namespace GalnoRas.Parser.Extractors.Metadata
{
    /// <summary>
    /// Represents Epub meradata extractor.
    /// </summary>  
    public sealed class EpubMetadataExtractor : ComplexMetadataExtractor
    {
        /// <summary>
        /// Extracts complex metadata from stream. Only for internal use by GalnoRas components.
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
        /// <returns>Complex Document metadata.</returns> 
        protected override IEnumerator<MetadataCollection> ExtractComplexMetadataFromStream(Stream stream, LoadOptions loadOptions)
        {
            // Any failure while the enumerator is being built is reported as
            // UnsupportedDocumentFormatException, including errors raised for other reasons.
            // Errors raised later, while the returned enumerator is walked, are not caught here.
            try
            {
                // The complex metadata is read in full before the enumerator is created. The
                // enumerator only walks the result that was already read.
                return new EpubMetadataEnumerator(EpubMetadataExtractorLogic.ExtractComplexMetadata(stream));
            }
            catch
            {
                throw new UnsupportedDocumentFormatException();
            }
        }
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
            // Every exception from the EPUB logic becomes UnsupportedDocumentFormatException, so
            // callers never see the original exception type.
            try
            {
                return EpubMetadataExtractorLogic.ExtractMetadata(stream);
            }
            catch
            {
                throw new UnsupportedDocumentFormatException();
            }
        }
    }
}
