using DraneZo;
using DraneZo.Facades;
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
    /// <para>
    /// <strong>The following example shows how to receive PDF document 
    /// meradata.</strong>
    /// </para>
    /// <code language="c#">
    /// <![CDATA[
    /// using GalnoRas.Parser.Extractors.Metadata;
    ///                
    /// string filePath = "example.pdf";
    /// PdfMetadataExtractor metadataExtractor = new PdfMetadataExtractor();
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
    public sealed class PdfMetadataExtractor : MetadataExtractor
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
            // The collection starts empty. Properties the PDF lacks are left out rather than
            // stored as empty values.
            MetadataCollection result = base.ExtractMetadataFromStream(stream, loadOptions);

            try
            {
                // The file-info object is disposed when this block ends, so every property must be
                // read inside the block.
                using (PdfFileInfo fileInfo = PdfMetadataExtractorLogic.LoadPdfFileInfo(stream, loadOptions, this))
                {
                    result[MetadataPropertyNames.Document_Title] = fileInfo.Title;
                    result[MetadataPropertyNames.Document_Subject] = fileInfo.Subject;
                    result[MetadataPropertyNames.Document_Keywords] = fileInfo.Keywords;
                    result[MetadataPropertyNames.Document_Author] = fileInfo.Author;
                    result[MetadataPropertyNames.Document_NameOfApplication] = fileInfo.Creator;
                    // Dates go through the shared formatter so they match the date format the
                    // other extractors produce.
                    result[MetadataPropertyNames.Document_CreatedTime] = FormattingLogic.FormatDateTime(fileInfo.CreationDate);
                    result[MetadataPropertyNames.Document_LastSavedTime] = FormattingLogic.FormatDateTime(fileInfo.ModDate);
                }
            }
            catch (PdfException e)
            {
                throw new GalnoRasParserException(e.Message);
            }

            return result;
        }
    }
}
