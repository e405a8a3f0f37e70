using System;
using System.IO;
using GalnoRas.Parser.Legacy.Utils;

namespace GalnoRas.Parser.Legacy.Extractors.Metadata
{
    /// <summary>
    /// Provides extraction methods to get metadata.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public partial class MetadataExtractor
    {
        #region Fields
        private readonly ParserSettings Settings;
        #endregion
        #region Ctors
        /// <summary>
        /// Initializes a new instance of the MetadataExtractor class.
        /// </summary>
        protected MetadataExtractor()
        {
            // Each extractor owns its own settings instance, created with the flag set to false.
            Settings = new ParserSettings(false);
        }
        #endregion
        #region Internal

        /// <summary>
        /// Gets the settings.
        /// </summary>
        internal ParserSettings GetSettings()
        {
            return Settings;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Extracts metadata from a specified <paramref name="stream"/>.
        /// </summary>
        /// <param name="stream">File stream extractMetadata.</param>
        /// <returns>Metadata information</returns>
        /// <exception cref="GalnoRasParserException">Base exception for all Parser exceptions.</exception>
        /// <exception cref="Common.UnsupportedDocumentFormatException">There is no parser for a document format.</exception>
        /// <exception cref="Common.IncorrectPasswordException">The document is password-protected and incorrect password was passed through the <paramref name="stream"/> property.</exception>
        /// <exception cref="System.IO.IOException">An I/O error occurred.</exception>
        /// <exception cref="System.Exception">Unknown exception.</exception>    
        public MetadataCollection ExtractMetadata(Stream stream)
        {
            return ExtractMetadata(stream, null);
        }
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
        public MetadataCollection ExtractMetadata(Stream stream, LoadOptions loadOptions)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));
            // Streams without length or settable position are rejected before the password check,
            // which reads the stream.
            if (!ParserSettings.IsStreamSupportsGetLengthAndPositionSet(stream)) GetSettings().LogExceptionAndThrow(Common.ExceptionMessages.StreamNotFullSupportPositionAndLength, ExceptionThreatSeverityLevel.NotifyUser);
            // Checks if the file password protected
            bool fileAccess = Inner.Util.CheckFileAccessStream(stream, true);
            // Password-protected input that cannot be opened is rejected before any
            // format-specific parsing starts.
            if (!fileAccess) throw new GalnoRasParserException(Common.ExceptionMessages.IncorrectPasswordException);

            // Make sure that position is 0 for extracting metadata from the beginning (syncronous stream)
            stream.Position = 0;

            MetadataCollection result;
            try
            {
                // Subclass extraction runs from position 0; any exception is reported to the
                // receiver and then rethrown.
                result = ExtractMetadataFromStream(stream, loadOptions);
            }
            catch (Exception ex)
            {
                // The receiver is notified only when both the options and their receiver are
                // non-null.
                if (loadOptions != null) if(loadOptions.NotificationReceiver!=null)loadOptions.NotificationReceiver.ProcessMessage(NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }
            finally
            {
                // Leaves the caller's stream rewound whether extraction succeeded or failed.
                stream.Position = 0;
            }
            return result;
        }
        /// <summary>
        /// Extracts metadata from a file specified by name.
        /// </summary>
        /// <param name="fileName">File name with extension.</param>
        /// <returns>Metadata information</returns>
        /// <exception cref="GalnoRasParserException">Base exception for all Parser exceptions.</exception>
        /// <exception cref="Common.UnsupportedDocumentFormatException">There is no parser for a document format.</exception>
        /// <exception cref="Common.IncorrectPasswordException">The document is password-protected and incorrect password was passed through the <see cref="LoadOptions.Password"/> property.</exception>
        /// <exception cref="System.ArgumentNullException">The fileName is null.</exception>
        /// <exception cref="System.NotSupportedException">Data is read in a format that is not supported.</exception>
        /// <exception cref="System.IO.IOException">An I/O error occurred.</exception>
        /// <exception cref="System.Exception">Unknown exception.</exception>
        public MetadataCollection ExtractMetadata(string fileName)
        {
            return ExtractMetadata(fileName, null);
        }
        /// <summary>
        /// Extracts metadata from a file specified by name.
        /// </summary>
        /// <param name="fileName">File name with extension.</param>
        /// <param name="loadOptions"><see cref="LoadOptions"/></param>
        /// <returns>Metadata information</returns>
        /// <exception cref="Common.UnsupportedDocumentFormatException">There is no parser for a document format.</exception>
        /// <exception cref="Common.IncorrectPasswordException">The document is password-protected and incorrect password was passed through the <paramref name="loadOptions"/> property.</exception>
        /// <exception cref="System.ArgumentNullException">The fileName is null.</exception>
        /// <exception cref="GalnoRasParserException">Base exception for all Parser exceptions.</exception>
        /// <exception cref="System.NotSupportedException">Data is read in a format that is not supported.</exception>
        /// <exception cref="System.IO.IOException">An I/O error occurred.</exception>
        /// <exception cref="System.Exception">	Unknown exception.</exception>  
        public MetadataCollection ExtractMetadata(string fileName, LoadOptions loadOptions)
        {
            if (fileName == null) throw new ArgumentNullException(nameof(fileName));
            // The stream is opened read-only and disposed before the result is returned; the
            // returned collection holds only strings.
            using (FileStream stream = File.OpenRead(fileName))
                return ExtractMetadata(stream, loadOptions);
        }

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
        protected virtual MetadataCollection ExtractMetadataFromStream(Stream stream, LoadOptions loadOptions)
        {
            // The base implementation returns an empty collection that subclasses fill.
            return new MetadataCollection();
        }
        #endregion
    }
}
