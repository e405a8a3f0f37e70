using System.IO;

namespace GalnoRas.Parser.Legacy.Extractors.Metadata
{
    /// <summary>
    /// Provides extraction methods to get information about an email (i.e. EML files) documents.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class EmailMetadataExtractor : MetadataExtractor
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
            // Starts from the base collection, which is a new empty MetadataCollection, and adds
            // email fields to it.
            MetadataCollection result = base.ExtractMetadataFromStream(stream, loadOptions);
            // The handler is disposed once all fields are read, so every value is taken from it
            // inside this block.
            using (Internal.Handlers.EmailHandler handler = new Internal.Handlers.EmailHandler(stream, loadOptions))
            {
                result[PARSER_SUBJECT_ATTRIBUTE] = handler.ExtractFrom();
                result[PARSER_MESSAGETO_ATTRIBUTE] = handler.ExtractTo();
                result[PARSER_MESSAGECC_ATTRIBUTE] = handler.ExtractCC();
                // Empty or null recipient lists are not stored, because the collection indexer
                // removes keys whose value is null or empty.
                result[PARSER_MESSAGEBCC_ATTRIBUTE] = handler.ExtractBCC();               
            }
            return result;
        }
        
    }
}
