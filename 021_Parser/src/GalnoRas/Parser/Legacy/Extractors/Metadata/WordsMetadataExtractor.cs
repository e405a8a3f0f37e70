using System.IO;
using GalnoRas.Parser.Legacy.Utils;

namespace GalnoRas.Parser.Legacy.Extractors.Metadata
{
    /// <summary>
    /// Provides extraction methods to get information about a word processing documents.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class WordsMetadataExtractor : MetadataExtractor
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
            MetadataCollection result = base.ExtractMetadataFromStream(stream, loadOptions);
            // The handler is passed this extractor along with the stream and options.
            Inner.Handlers.WordsHandler handler = new Inner.Handlers.WordsHandler(stream, loadOptions, this);

            result[PARSER_TITLE_ATTRIBUTE] = handler.DocumentAdapter.Title;
            result[PARSER_SUBJECT_ATTRIBUTE] = handler.DocumentAdapter.Subject;
            result[PARSER_KEYWORDS_ATTRIBUTE] = handler.DocumentAdapter.Keywords;
            result[PARSER_COMMENTS_ATTRIBUTE] = handler.DocumentAdapter.Comments;
            result[PARSER_CONTENTSTATUS_ATTRIBUTE] = handler.DocumentAdapter.ContentStatus;
            result[PARSER_CATEGORY_ATTRIBUTE] = handler.DocumentAdapter.Category;
            result[PARSER_COMPANYNAME_ATTRIBUTE] = handler.DocumentAdapter.Company;
            result[PARSER_MANAGER_ATTRIBUTE] = handler.DocumentAdapter.Manager;
            result[PARSER_AUTHOR_ATTRIBUTE] = handler.DocumentAdapter.Author;
            result[PARSER_LASTSAVEDBY_ATTRIBUTE] = handler.DocumentAdapter.LastSavedBy;
            result[PARSER_HYPERLINKBASE_ATTRIBUTE] = handler.DocumentAdapter.HyperlinkBase;
            result[PARSER_CREATORNAME_ATTRIBUTE] = handler.DocumentAdapter.NameOfApplication;
            result[PARSER_PRODUCTVERSION_ATTRIBUTE] = XConvert.ToString(handler.DocumentAdapter.Version);
            result[PARSER_TEMPLATE_ATTRIBUTE] = handler.DocumentAdapter.Template;
            result[PARSER_CREATIONDATE_ATTRIBUTE] = XConvert.ToString(handler.DocumentAdapter.CreatedTime);
            result[PARSER_LASTMODIFIEDDATE_ATTRIBUTE] = XConvert.ToString(handler.DocumentAdapter.LastSavedTime);
            result[PARSER_LASTPRINTEDDATE_ATTRIBUTE] = XConvert.ToString(handler.DocumentAdapter.LastPrinted);
            result[PARSER_REVISIONNUMBER_ATTRIBUTE] = XConvert.ToString(handler.DocumentAdapter.RevisionNumber);
            // TotalEditingTime is stored as the adapter gives it, with no minute rounding as in
            // the slides extractor.
            result[PARSER_TOTALEDITTIME_ATTRIBUTE] = XConvert.ToString(handler.DocumentAdapter.TotalEditingTime);

            return result;
        }
    }
}
