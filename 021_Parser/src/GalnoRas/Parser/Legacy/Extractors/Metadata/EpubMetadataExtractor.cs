using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Parser.Legacy.Extractors.Metadata
{
    /// <summary>
    /// Provides extraction methods to get information about epub documents.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class EpubMetadataExtractor : ComplexMetadataExtractor
    {
        /// <summary>
        /// Extracts heterogeneous (complex) metadata from a specified <paramref name="stream"/>.
        /// </summary>
        /// <param name="stream">File stream.</param>
        /// <param name="loadOptions"><see cref="LoadOptions"/></param>
        /// <returns>Heterogeneous (complex) metadata</returns>
        /// <exception cref="GalnoRasParserException">Base exception for all Parser exceptions.</exception>
        /// <exception cref="Common.UnsupportedDocumentFormatException">There is no parser for a document format.</exception>
        /// <exception cref="Common.IncorrectPasswordException">The document is password-protected and incorrect password was passed through the <paramref name="loadOptions"/> property.</exception> 
        protected override IEnumerator<MetadataCollection> ExtractComplexMetadataFromStream(Stream stream, LoadOptions loadOptions)
        {
            // Any failure while opening the package is reported as an unsupported format, so
            // callers never see the underlying parse error.
            try
            {
                // The content is copied into a memory stream, so the returned handler does not
                // read the caller's stream after this call.
                return new Internal.Handlers.EpubHandler(Inner.Aspose.AsposeUtil.CopyStreamToMemoryStream(stream));
            }
            catch
            {
                throw new Common.UnsupportedDocumentFormatException();
            }
        }

        /// <summary>
        /// Extracts metadata from a specified <paramref name="stream"/>.
        /// </summary>
        /// <param name="stream">File stream.</param>
        /// <param name="loadOptions"><see cref="LoadOptions"/></param>
        /// <returns>Metadata information</returns>
        /// <exception cref="Common.UnsupportedDocumentFormatException">There is no parser for a document format.</exception>
        /// <exception cref="Common.IncorrectPasswordException">The document is password-protected and incorrect password was passed through the <paramref name="loadOptions"/> property.</exception>
        /// <exception cref="System.IO.IOException">An I/O error occurred.</exception>
        /// <exception cref="GalnoRasParserException">Base exception for all Parser exceptions.</exception>
        /// <exception cref="System.Exception">Unknown exception.</exception> 
        protected override MetadataCollection ExtractMetadataFromStream(Stream stream, LoadOptions loadOptions)
        {
            // As with the complex path, every parse error is mapped to
            // UnsupportedDocumentFormatException.
            try {
                return Inner.PackagesUtil.EpubToMetadata(stream);
            }
            catch
            {
                throw new Common.UnsupportedDocumentFormatException();
            }
        }
    }
}
