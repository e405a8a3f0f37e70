using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Parser.Legacy.Extractors.Metadata
{
    /// <summary> 
    /// Provides extraction methods to get information about heterogeneous (complex) metadata  
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public abstract class ComplexMetadataExtractor : MetadataExtractor
    {
        /// <summary>
        /// Extracts heterogeneous (complex) metadata from a specified <paramref name="stream"/>.
        /// </summary>
        /// <param name="stream">File stream.</param>
        /// <param name="loadOptions"><see cref="LoadOptions"/></param>
        /// <returns>Heterogeneous (complex) metadata</returns>
        protected abstract IEnumerator<MetadataCollection> ExtractComplexMetadataFromStream(Stream stream, LoadOptions loadOptions);

        /// <summary>
        /// Extracts heterogeneous (complex) metadata from a specified <paramref name="stream"/>.
        /// </summary>
        /// <param name="stream">File stream.</param>
        /// <returns>Heterogeneous (complex) metadata</returns>
        /// <exception cref="Common.UnsupportedDocumentFormatException">There is no parser for a document format.</exception>
        /// <exception cref="Common.IncorrectPasswordException">The document is password-protected and incorrect password was passed through the <paramref name="stream"/> property.</exception>
        /// <exception cref="GalnoRasParserException">Base exception for all Parser exceptions.</exception>
        /// <exception cref="System.IO.IOException">An I/O error occurred.</exception>
        /// <exception cref="System.Exception">Unknown exception.</exception>
        public IEnumerator<MetadataCollection> ExtractComplexMetadata(Stream stream)
        {
            // Passing null load options means no notification receiver is called if extraction
            // fails.
            return ExtractComplexMetadata(stream, null);
        }
        /// <summary>
        /// Extracts heterogeneous (complex) metadata from a specified <paramref name="stream"/>.
        /// </summary>
        /// <param name="stream">File stream.</param>
        /// <param name="loadOptions"><see cref="LoadOptions"/></param>
        /// <returns>Heterogeneous (complex) metadata</returns>
        /// <exception cref="Common.UnsupportedDocumentFormatException">There is no parser for a document format.</exception>
        /// <exception cref="Common.IncorrectPasswordException">The document is password-protected and incorrect password was passed through the <paramref name="stream"/> property.</exception>
        /// <exception cref="GalnoRasParserException">Base exception for all Parser exceptions.</exception>
        /// <exception cref="System.IO.IOException">An I/O error occurred.</exception>
        /// <exception cref="System.Exception">Unknown exception.</exception>
        public IEnumerator<MetadataCollection> ExtractComplexMetadata(Stream stream, LoadOptions loadOptions)
        {
            // Validates the stream before any position or length access, so a null stream fails
            // with a clear argument error.
            if (stream == null)
                throw new System.ArgumentNullException(nameof(stream));

            // Streams that cannot report length or set position are rejected here, because the
            // code below assigns Position directly.
            if (!ParserSettings.IsStreamSupportsGetLengthAndPositionSet(stream))
                GetSettings().LogExceptionAndThrow(Common.ExceptionMessages.StreamNotFullSupportPositionAndLength, ExceptionThreatSeverityLevel.NotifyUser);

            // Rewinds so the format-specific extractor always starts reading at the first byte,
            // whatever the caller read before.
            stream.Position = 0;
            try
            {
                // Subclasses do the real work, and the returned enumerator may read its data
                // later, outside this try block.
                return ExtractComplexMetadataFromStream(stream, loadOptions);
            }
            catch (System.Exception ex)
            {
                // Both the options and their receiver may be null; the error is reported only when
                // a receiver is present and is then rethrown unchanged.
                if (loadOptions != null)
                    if (loadOptions.NotificationReceiver != null) loadOptions.NotificationReceiver.ProcessMessage(NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }
            finally
            {
                // Rewinds again on success and on failure, so the caller's stream is left at the
                // start either way.
                stream.Position = 0;
            }
        }
        /// <summary>
        /// Extracts heterogeneous (complex) metadata from a file specified by name.
        /// </summary>
        /// <param name="fileName">File name with extension.</param>
        /// <returns>Heterogeneous (complex) metadata</returns>
        /// <exception cref="GalnoRasParserException">Base exception for all Parser exceptions.</exception>
        /// <exception cref="Common.UnsupportedDocumentFormatException">There is no parser for a document format.</exception>
        /// <exception cref="Common.IncorrectPasswordException">The document is password-protected and incorrect password was passed through the <see cref="GalnoRas.Parser.Legacy.Extractors.LoadOptions.Password"/> property.</exception>
        /// <exception cref="System.ArgumentNullException">The fileName is null.</exception>
        /// <exception cref="System.NotSupportedException">Data is read in a format that is not supported.</exception>
        /// <exception cref="System.IO.IOException">An I/O error occurred.</exception>
        /// <exception cref="System.Exception">Unknown exception.</exception>
        public IEnumerator<MetadataCollection> ExtractComplexMetadata(string fileName)
        {
            return ExtractComplexMetadata(fileName, null);
        }
        /// <summary>
        /// Extracts heterogeneous (complex) metadata from a file specified by name.
        /// </summary>
        /// <param name="fileName">File name with extension.</param>
        /// <param name="loadOptions"><see cref="GalnoRas.Parser.Legacy.Extractors.LoadOptions"/></param>
        /// <returns>Heterogeneous (complex) metadata</returns>
        /// <exception cref="Common.UnsupportedDocumentFormatException">There is no parser for a document format.</exception>
        /// <exception cref="Common.IncorrectPasswordException">The document is password-protected and incorrect password was passed through the <paramref name="loadOptions"/> property.</exception>
        /// <exception cref="System.ArgumentNullException">The fileName is null.</exception>
        /// <exception cref="GalnoRasParserException">Base exception for all Parser exceptions.</exception>
        /// <exception cref="System.NotSupportedException">Data is read in a format that is not supported.</exception>
        /// <exception cref="System.IO.IOException">An I/O error occurred.</exception>
        /// <exception cref="System.Exception">	Unknown exception.</exception>  
        public IEnumerator<MetadataCollection> ExtractComplexMetadata(string fileName, LoadOptions loadOptions)
        {
            // The null check comes before File.OpenRead so a null name produces
            // ArgumentNullException naming the parameter.
            if (fileName == null)
                throw new System.ArgumentNullException(nameof(fileName));

            // The file stream is disposed when this method returns, so the enumerator must not
            // depend on reading the file stream after the call.
            using (FileStream stream = File.OpenRead(fileName))
                return ExtractComplexMetadata(stream, loadOptions);
        }
    }
}
