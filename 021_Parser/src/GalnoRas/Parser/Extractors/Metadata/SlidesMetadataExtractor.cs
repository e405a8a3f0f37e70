using Aspose.Slides;
using GalnoRas.Parser.Extractors.Metadata.Logics;
using System;
using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Parser.Extractors.Metadata
{
    /// <summary>
    /// Represents meradata extractor.
    /// </summary>    
    /// <example>
    /// <para><strong>The following example shows how to receive 
    /// Slides document 
    /// meradata.</strong></para>
    /// <code language="c#">
    /// <![CDATA[
    /// using GalnoRas.Parser.Extractors.Metadata;
    ///               
    /// string filePath = "example.pptx";
    /// SlidesMetadataExtractor metadataExtractor = new SlidesMetadataExtractor();
    ///                
    /// MetadataCollection metadata = metadataExtractor.ExtractMetadata(filePath);
    /// if (metadata != null && metadata.IsEmpty == false)
    /// {
    ///    foreach (KeyValuePair<string, string> metadataItem in metadata)
    ///       Console.WriteLine("Metadata Item: {0}, {1}", metadataItem.Key, metadataItem.Value);
    /// }
    /// ]]>
    /// </code>
    /// </example> 
    public sealed class SlidesMetadataExtractor : MetadataExtractor
    {
        /// <summary>
        /// Extracts all metadata from document.
        /// </summary>
        /// 
        /// <param name="stream">File stream.</param>
        /// <param name="loadOptions">File load options.</param>
        /// <exception cref="ArgumentNullException">
        /// The parameter is null.
        /// </exception>  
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
            // The collection starts empty. Null or empty property values leave their keys absent.
            MetadataCollection result = base.ExtractMetadataFromStream(stream, loadOptions);

            // The loader is disposed at the end of the block, so all properties are copied out
            // before then.
            using (SlidesLoader loader = new SlidesLoader(stream, loadOptions, this))
            {
                IDocumentProperties documentProperties = loader.LoadDocumentProperties();

                result[MetadataPropertyNames.Document_Title] = documentProperties.Title;
                result[MetadataPropertyNames.Document_Subject] = documentProperties.Subject;
                result[MetadataPropertyNames.Document_Keywords] = documentProperties.Keywords;
                result[MetadataPropertyNames.Document_Comments] = documentProperties.Comments;
                result[MetadataPropertyNames.Document_ContentStatus] = documentProperties.ContentStatus;
                result[MetadataPropertyNames.Document_Category] = documentProperties.Category;
                result[MetadataPropertyNames.Document_Company] = documentProperties.Company;
                result[MetadataPropertyNames.Document_Manager] = documentProperties.Manager;
                result[MetadataPropertyNames.Document_Author] = documentProperties.Author;
                result[MetadataPropertyNames.Document_LastSavedBy] = documentProperties.LastSavedBy;
                result[MetadataPropertyNames.Document_HyperlinkBase] = documentProperties.HyperlinkBase;
                result[MetadataPropertyNames.Document_NameOfApplication] = documentProperties.NameOfApplication;
                // The version is stored as its string form, not passed through the date formatter.
                result[MetadataPropertyNames.Document_AppVersion] = documentProperties.AppVersion.ToString();

                // Times and counts use the shared formatter so all extractors produce the same
                // format.
                result[MetadataPropertyNames.Document_CreatedTime] = FormattingLogic.FormatDateTime(documentProperties.CreatedTime);
                result[MetadataPropertyNames.Document_LastSavedTime] = FormattingLogic.FormatDateTime(documentProperties.LastSavedTime);
                result[MetadataPropertyNames.Document_LastPrinted] = FormattingLogic.FormatDateTime(documentProperties.LastPrinted);
                result[MetadataPropertyNames.Document_RevisionNumber] = FormattingLogic.FormatDateTime(documentProperties.RevisionNumber);
                // Editing time is rounded up to whole minutes. For example, 90 seconds is 1.5
                // minutes and is stored as 2.
                result[MetadataPropertyNames.Document_TotalEditingTime] = FormattingLogic.FormatDateTime((int)Math.Ceiling(documentProperties.TotalEditingTime.TotalMinutes)); // minutes
            }

            return result;
        }
    }
}
