using ZenbeMex;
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
    /// Word Processing document 
    /// meradata.</strong></para>
    /// <code language="c#">
    /// <![CDATA[
    /// using GalnoRas.Parser.Extractors.Metadata;
    ///                
    /// string filePath = "example.doc";
    /// WordsMetadataExtractor metadataExtractor = new WordsMetadataExtractor();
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
    public sealed class WordsMetadataExtractor : MetadataExtractor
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

            // The loader is kept only for this call. Every value below is read from its built-in
            // document properties.
            WordsLoader loader = new WordsLoader(stream, loadOptions, this);

            result[MetadataPropertyNames.Document_Title] = loader.BuiltInDocumentProperties.Title;
            result[MetadataPropertyNames.Document_Subject] = loader.BuiltInDocumentProperties.Subject;
            result[MetadataPropertyNames.Document_Keywords] = loader.BuiltInDocumentProperties.Keywords;
            result[MetadataPropertyNames.Document_Comments] = loader.BuiltInDocumentProperties.Comments;
            result[MetadataPropertyNames.Document_ContentStatus] = loader.BuiltInDocumentProperties.ContentStatus;
            result[MetadataPropertyNames.Document_Category] = loader.BuiltInDocumentProperties.Category;
            result[MetadataPropertyNames.Document_Company] = loader.BuiltInDocumentProperties.Company;
            result[MetadataPropertyNames.Document_Manager] = loader.BuiltInDocumentProperties.Manager;
            result[MetadataPropertyNames.Document_Author] = loader.BuiltInDocumentProperties.Author;
            result[MetadataPropertyNames.Document_LastSavedBy] = loader.BuiltInDocumentProperties.LastSavedBy;
            result[MetadataPropertyNames.Document_HyperlinkBase] = loader.BuiltInDocumentProperties.HyperlinkBase;
            result[MetadataPropertyNames.Document_NameOfApplication] = loader.BuiltInDocumentProperties.NameOfApplication;
            // The version is numeric, so it goes through the shared formatter instead of being
            // assigned directly.
            result[MetadataPropertyNames.Document_AppVersion] = FormattingLogic.FormatDateTime(loader.BuiltInDocumentProperties.Version);
            result[MetadataPropertyNames.Document_Template] = loader.BuiltInDocumentProperties.Template;

            // Dates, counts and editing time all use the shared formatter so their output matches
            // the other extractors.
            result[MetadataPropertyNames.Document_CreatedTime] = FormattingLogic.FormatDateTime(loader.BuiltInDocumentProperties.CreatedTime);
            result[MetadataPropertyNames.Document_LastSavedTime] = FormattingLogic.FormatDateTime(loader.BuiltInDocumentProperties.LastSavedTime);
            result[MetadataPropertyNames.Document_LastPrinted] = FormattingLogic.FormatDateTime(loader.BuiltInDocumentProperties.LastPrinted);
            result[MetadataPropertyNames.Document_RevisionNumber] = FormattingLogic.FormatDateTime(loader.BuiltInDocumentProperties.RevisionNumber);
            result[MetadataPropertyNames.Document_TotalEditingTime] = FormattingLogic.FormatDateTime(loader.BuiltInDocumentProperties.TotalEditingTime);

            return result;
        }
    }
}
