using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Common;

namespace GalnoRas.Parser.Extractors.Metadata
{
    /// <summary>
    /// Provides methods for metadata extraction from documents. May extract
    /// metadata for documents with internal structure, e.g. attachments in email messages.
    /// </summary>
    public abstract class ComplexMetadataExtractor : MetadataExtractor
    {
        /// <summary>
        /// Extracts the complex metadata.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <returns>Enumerator for extracted metadata containers.</returns>
        public IEnumerator<MetadataCollection> ExtractComplexMetadata(Stream stream)
        {
            return this.ExtractComplexMetadata(stream, null);
        }

        /// <summary>
        /// Extracts the complex metadata.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <param name="loadOptions">Load options passed to the document loader.</param>
        /// <returns>
        /// Enumerator for extracted metadata containers.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="stream"/> parameter is null.</exception>
        /// <exception cref="InvalidPasswordException">Document with corresponding metadata properties is password-protected. Use <see cref="LoadOptions" /> parameter of this method to provide password.</exception>
        /// <exception cref="DocumentNotSupportedException">The document type provided is not supported.</exception>
        /// <exception cref="IOException">The file cannot be read due to its corruption.</exception>
        /// <exception cref="Exception">Unexpected error occured while processing the document.</exception>
        public IEnumerator<MetadataCollection> ExtractComplexMetadata(Stream stream, LoadOptions loadOptions)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            stream.Position = 0;
            try
            {
                var enumerator = this.ExtractComplexMetadataFromStream(stream, loadOptions);
                return enumerator;
            }
            catch (Exception e)
            {
                if (loadOptions != null)
                {
                    if (loadOptions.NotificationReceiver != null)
                        loadOptions.NotificationReceiver.ProcessMessage(NotificationMessage.CreateErrorMessage(e.Message, e));
                }
                throw;
            }
            finally
            {
                stream.Position = 0;
            }
        }

        /// <summary>
        /// Extracts the complex metadata.
        /// </summary>
        /// <param name="fileName">Document file name.</param>
        /// <returns>Enumerator for extracted metadata containers.</returns>
        public IEnumerator<MetadataCollection> ExtractComplexMetadata(string fileName)
        {
            return this.ExtractComplexMetadata(fileName, null);
        }

        /// <summary>
        /// Extracts the complex metadata.
        /// </summary>
        /// <param name="fileName">Document file name.</param>
        /// <param name="loadOptions">Load options passed to the document loader.</param>
        /// <returns>
        /// Enumerator for extracted metadata containers.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="fileName"/> parameter is null.</exception>
        /// <exception cref="InvalidPasswordException">Document with corresponding metadata properties is password-protected. Use <see cref="LoadOptions" /> parameter of this method to provide password.</exception>
        /// <exception cref="DocumentNotSupportedException">The document type provided is not supported.</exception>
        /// <exception cref="IOException">The file cannot be read due to its corruption.</exception>
        /// <exception cref="Exception">Unexpected error occured while processing the document.</exception>
        public IEnumerator<MetadataCollection> ExtractComplexMetadata(string fileName, LoadOptions loadOptions)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            
            using (var stream = System.IO.File.OpenRead(fileName))
            {
                return this.ExtractComplexMetadata(stream, loadOptions);
            }
        }

        /// <summary>
        /// Extracts the complex metadata from the document.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <param name="loadOptions">Load options passed to the document loader.</param>
        /// <returns>Enumerator for extracted metadata containers.</returns>
        protected abstract IEnumerator<MetadataCollection> ExtractComplexMetadataFromStream(Stream stream, LoadOptions loadOptions);
    }
}
