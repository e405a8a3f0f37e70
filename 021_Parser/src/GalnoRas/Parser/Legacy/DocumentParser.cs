using System;
using System.IO;
using GalnoRas.Parser.Legacy.Extractors;
using GalnoRas.Parser.Legacy.Extractors.Templates;

namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// Provides parsing of document data by templates.
    /// </summary>
#if NET_35 || NET_40
    public sealed class DocumentParser
#else
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class DocumentParser
#endif
    {
        private readonly ExtractorFactory extractorFactory = new ExtractorFactory();

        public static readonly DocumentParser Default = new DocumentParser();

        /// <summary>
        /// Parses document data by specified template
        /// </summary>
        /// <param name="fileName">The name of document to parse</param>
        /// <param name="documentTemplate">The template</param>
        /// <returns>Parsed document data</returns>
        public DocumentData ParseByTemplate(string fileName, DocumentTemplate documentTemplate)
        {
            if(fileName == null)
                throw new ArgumentNullException("fileName");
            using (var stream = File.OpenRead(fileName))
                return ParseByTemplate(stream, documentTemplate, null);
        }
        /// <summary>
        /// Parses document data by specified template 
        /// </summary>
        /// <param name="fileName">The name of document to parse</param>
        /// <param name="documentTemplate">The template</param>
        /// <param name="loadOptions">The laod options.</param>
        /// <returns>Parsed document data</returns>
        public DocumentData ParseByTemplate(string fileName, DocumentTemplate documentTemplate, LoadOptions loadOptions)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            using (var stream = File.OpenRead(fileName))
                return ParseByTemplate(stream, documentTemplate, loadOptions);
        }
        /// <summary>
        /// Parses document data by specified template
        /// </summary>
        /// <param name="stream">The stream with document to parse</param>
        /// <param name="documentTemplate">The template</param>
        /// <returns>Parsed document data</returns>
        public DocumentData ParseByTemplate(Stream stream, DocumentTemplate documentTemplate)
        {
            return ParseByTemplate(stream, documentTemplate, null);
        }
        /// <summary>
        /// Parses document data by specified template
        /// </summary>
        /// <param name="stream">The stream with document to parse</param>
        /// <param name="documentTemplate">The template</param>
        /// <param name="loadOptions">The laod options.</param>
        /// <returns>Parsed document data</returns>
        public DocumentData ParseByTemplate(Stream stream, DocumentTemplate documentTemplate, LoadOptions loadOptions)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            try
            {
                if (documentTemplate == null)
                    throw new ArgumentNullException("documentTemplate");
                var extractor = extractorFactory.CreateTextExtractor(stream, loadOptions) as IDocumentContentExtractor;
                if (extractor == null)
                    throw new NotSupportedException("The document format is not supported.");
                var documentContent = extractor.DocumentContent;
                var dataExtractor = new TemplateDataExtractor(documentTemplate, documentContent);
                return dataExtractor.Extract();
            }
            finally
            {
                if (stream != null)
                    stream.Dispose();
            }
        }
    }
}
