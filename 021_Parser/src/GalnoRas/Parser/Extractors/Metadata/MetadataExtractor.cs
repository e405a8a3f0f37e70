using System;
using System.IO;

namespace GalnoRas.Parser.Extractors.Metadata
{
    /// <summary>
    /// Represents meradata extractor.
    /// </summary>  
    public class MetadataExtractor
    {
        /// <summary>
        /// Extracts all metadata from document.
        /// </summary>
        /// 
        /// <param name="stream">File stream.</param>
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
        public MetadataCollection ExtractMetadata(Stream stream)
        {
            return this.ExtractMetadata(stream, null);
        }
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
        public MetadataCollection ExtractMetadata(Stream stream, LoadOptions loadOptions)
        {
            // A null stream is rejected here, before any subclass sees it.
            if (stream == null)
                throw new ArgumentNullException("stream");
            // A stream that cannot seek is rejected because the position is rewound both before
            // and after extraction.
            if (!stream.CanRead || !stream.CanSeek)
                throw new GalnoRasParserException("Invalid stream instance");
            
            // Extraction always starts from the beginning of the stream, whatever position the
            // caller left it at.
            stream.Position = 0;
            try
            {
                return this.ExtractMetadataFromStream(stream, loadOptions);
            }
            catch (Exception e)
            {
                // The error is passed to the notification receiver only when load options and a
                // receiver are both given. It is rethrown either way.
                if (loadOptions != null)
                {
                    if (loadOptions.NotificationReceiver != null)
                        loadOptions.NotificationReceiver.ProcessMessage(NotificationMessage.CreateErrorMessage(e.Message, e));
                }
                // A bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }
            finally
            {
                // The position is rewound even after a failure, so the caller's earlier position
                // is never restored.
                stream.Position = 0;
            }
        }
        /// <summary>
        /// Extracts all metadata from document.
        /// </summary>
        /// 
        /// <param name="fileName">File path.</param>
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
        /// <remarks>
        /// Filename extension is used to detect file format automatically.
        /// </remarks> 
        public MetadataCollection ExtractMetadata(string fileName)
        {
            return this.ExtractMetadata(fileName, null);
        }
        /// <summary>
        /// Extracts all metadata from document.
        /// </summary>
        /// 
        /// <param name="fileName">File path.</param>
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
        /// <remarks>
        /// If load options are specified the file format is checked.
        /// <para>Filename extension is used to detect file format automatically.</para>
        /// </remarks>  
        public MetadataCollection ExtractMetadata(string fileName, LoadOptions loadOptions)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");

            // The file is opened read-only and closed when extraction ends. A missing file raises
            // the usual File.OpenRead exceptions before any parsing starts.
            using (FileStream stream = File.OpenRead(fileName))
            {
                return this.ExtractMetadata(stream, loadOptions);
            }
        }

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
        protected virtual MetadataCollection ExtractMetadataFromStream(Stream stream, LoadOptions loadOptions)
        {
            // The base extractor returns an empty collection. Subclasses call this to get a fresh
            // collection and then fill it.
            return new MetadataCollection();
        }
    }
}
