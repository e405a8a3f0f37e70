using System;
using System.IO;
using Aspose.Slides;
using GalnoRas.Parser.Legacy.Utils;

namespace GalnoRas.Parser.Legacy.Extractors.Metadata
{
    /// <summary>
    /// Provides extraction methods to get information about a slide documents.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class SlidesMetadataExtractor : MetadataExtractor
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

            // Disposing the handler ends access to the presentation, so the properties are copied
            // into the result inside this block.
            using (Inner.Handlers.SlidesHandler handler = new Inner.Handlers.SlidesHandler(stream, loadOptions, this))
            {
                IDocumentProperties properties = handler.ExtractDocumentProperties();
                result[PARSER_TITLE_ATTRIBUTE] = properties.Title;
                result[PARSER_SUBJECT_ATTRIBUTE] = properties.Subject;
                result[PARSER_KEYWORDS_ATTRIBUTE] = properties.Keywords;
                result[PARSER_COMMENTS_ATTRIBUTE] = properties.Comments;
                result[PARSER_CONTENTSTATUS_ATTRIBUTE] = properties.ContentStatus;
                result[PARSER_CATEGORY_ATTRIBUTE] = properties.Category;
                result[PARSER_COMPANYNAME_ATTRIBUTE] = properties.Company;
                result[PARSER_MANAGER_ATTRIBUTE] = properties.Manager;
                result[PARSER_AUTHOR_ATTRIBUTE] = properties.Author;
                result[PARSER_LASTSAVEDBY_ATTRIBUTE] = properties.LastSavedBy;
                result[PARSER_HYPERLINKBASE_ATTRIBUTE] = properties.HyperlinkBase;
                result[PARSER_CREATORNAME_ATTRIBUTE] = properties.NameOfApplication;
                // AppVersion is converted with ToString directly and is not routed through
                // XConvert like the other non-string values.
                result[PARSER_PRODUCTVERSION_ATTRIBUTE] = properties.AppVersion.ToString();
                result[PARSER_CREATIONDATE_ATTRIBUTE] = XConvert.ToString(properties.CreatedTime);
                result[PARSER_LASTMODIFIEDDATE_ATTRIBUTE] = XConvert.ToString(properties.LastSavedTime);
                result[PARSER_LASTPRINTEDDATE_ATTRIBUTE] = XConvert.ToString(properties.LastPrinted);
                result[PARSER_REVISIONNUMBER_ATTRIBUTE] = XConvert.ToString(properties.RevisionNumber);
                // Total editing time is rounded up to whole minutes, for example 90 seconds is 1.5
                // minutes and is stored as 2.
                result[PARSER_TOTALEDITTIME_ATTRIBUTE] = XConvert.ToString((int)Math.Ceiling(properties.TotalEditingTime.TotalMinutes));
            }

            return result;
        }       
    }
}
