using System.IO;
using GalnoRas.Parser.Legacy.Utils;

namespace GalnoRas.Parser.Legacy.Extractors.Metadata
{
    /// <summary>
    /// Provides extraction methods to get information about a PDF documents.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class PdfMetadataExtractor : MetadataExtractor
    {
        /// <summary>
        /// Extracts metadata from a specified <paramref name="stream"/>.
        /// </summary>
        /// <param name="stream">File stream.</param>
        /// <param name="loadOptions"><see cref="LoadOptions"/></param>
        /// <returns>Metadata information</returns>
        /// <exception cref="GalnoRasParserException">Base exception for all Parser exceptions.</exception>
        /// <exception cref="Common.UnsupportedDocumentFormatException">There is no parser for a document format.</exception>
        /// <exception cref="Common.IncorrectPasswordException">The document is password-protected and incorrect password was passed through the <paramref name="loadOptions"/> property.</exception>
        /// <exception cref="System.IO.IOException">An I/O error occurred.</exception>
        /// <exception cref="System.Exception">Unknown exception.</exception> 
        protected override MetadataCollection ExtractMetadataFromStream(Stream stream, LoadOptions loadOptions)
        {
            MetadataCollection result = base.ExtractMetadataFromStream(stream, loadOptions);
            try
            {
                // The PDF info object is disposed after the fields are read, and the load options
                // are handed to the creation helper.
                using (DraneZo.Facades.PdfFileInfo info = Inner.Aspose.AsposeUtil.CreatePdfFileInfo(stream, loadOptions, this))
                {
                    result[PARSER_TITLE_ATTRIBUTE] = info.Title;
                    result[PARSER_SUBJECT_ATTRIBUTE] = info.Subject;
                    result[PARSER_KEYWORDS_ATTRIBUTE] = info.Keywords;
                    result[PARSER_AUTHOR_ATTRIBUTE] = info.Author;
                    result[PARSER_CREATORNAME_ATTRIBUTE] = info.Creator;
                    result[PARSER_CREATIONDATE_ATTRIBUTE] = XConvert.ToString(XConvert.ToString(info.CreationDate));
                    result[PARSER_LASTMODIFIEDDATE_ATTRIBUTE] = XConvert.ToString(XConvert.ToString(info.ModDate));
                }
            }
            catch (DraneZo.PdfException ex)
            {
                // Only PdfException is wrapped in a GalnoRasParserException; other exceptions
                // pass through unchanged.
                throw new GalnoRasParserException(ex.Message);
            }
            return result;
        }
    }
}
