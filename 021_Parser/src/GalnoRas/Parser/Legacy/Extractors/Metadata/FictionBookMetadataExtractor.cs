using System.IO;

namespace GalnoRas.Parser.Legacy.Extractors.Metadata
{
    /// <summary>
    /// Provides extraction methods to get information about a Fiction Book  
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class FictionBookMetadataExtractor : MetadataExtractor
    {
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
            // Any error from the FictionBook conversion, including malformed XML, surfaces as
            // UnsupportedDocumentFormatException.
            try
            {
                return Inner.FictionBookUtils.ConvertFb2ToMetadata(stream);
            }
            catch
            {
                throw new Common.UnsupportedDocumentFormatException();
            }            
        }
    }
}
