using System;
using System.IO;
using GalnoRas.Parser.Internal;
using GalnoRas.Parser.Legacy.Detectors.MediaType;
using GalnoRas.Parser.Legacy.Options;

namespace GalnoRas.Parser.Legacy.Preview
{
    /// <summary>
    /// Factory methods for preview handlers.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public static class PreviewFactory
    {
        /// <summary>
        /// Loads the preview handler.
        /// </summary>
        /// <remarks>It's user responsibility to close the container and other related streams.</remarks>
        /// <param name="stream">Input stream.</param>
        /// <returns>Returns loaded <see cref="PreviewHandler">Preview</see> instance.</returns>
        public static PreviewHandler Load(Stream stream)
        {
            // The caller owns the stream, so the handler will not dispose it.
            return Load(stream, false, null);
        }

        /// <summary>
        /// Loads the preview handler into the specified stream with the specified load options.
        /// </summary>
        /// <param name="stream">Input stream.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <returns>Returns loaded <see cref="PreviewHandler">Preview</see> instance.</returns>
        public static PreviewHandler Load(Stream stream, LoadOptions loadOptions)
        {
            return Load(stream, false, loadOptions);
        }

        /// <summary>
        /// Loads the preview handler.
        /// </summary>
        /// <param name="filePath">Input file.</param>
        /// <returns>Returns loaded <see cref="PreviewHandler">Preview</see> instance.</returns>
        public static PreviewHandler Load(string filePath)
        {
            return Load(filePath, null);
        }

        /// <summary>
        /// Loads the preview handler into the specified file with the specified load options.
        /// </summary>
        /// <param name="filePath">Input file.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <returns>Returns loaded <see cref="PreviewHandler">Preview</see> instance.</returns>
        public static PreviewHandler Load(string filePath, LoadOptions loadOptions)
        {
            // The handler created below takes ownership of this stream and closes it on Dispose.
            FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                return Load(stream, true, loadOptions);
            }
            catch
            {
                // If no handler was created, nothing else holds the stream, so it is closed here
                // before the exception is rethrown.
                stream.Dispose();
                throw;
            }
        }

        private static PreviewHandler Load(Stream stream, bool disposeStream, LoadOptions loadOptions)
        {
            DocumentType? documentType = GetDocumentType(stream, loadOptions);

            // When no type can be found, the document is handled as an email.
            if (!documentType.HasValue)
            {
                return new EmlPreviewHandler(stream, disposeStream);
            }

            try
            {
                switch (documentType.Value)
                {
                    case DocumentType.WordProcessing:
                        return new WordPreviewHandler(stream, disposeStream, loadOptions);
                    case DocumentType.Spreadsheet:
                        return new CellPreviewHandler(stream, disposeStream, loadOptions);
                    case DocumentType.Presentation:
                        return new SlidePreviewHandler(stream, disposeStream, loadOptions);
                    case DocumentType.Pdf:
                        return new PdfPreviewHandler(stream, disposeStream, loadOptions);
                    case DocumentType.Email:
                    // Email and any type without a handler of its own use the email handler, which
                    // does not receive the load options.
                    default:
                        return new EmlPreviewHandler(stream, disposeStream);
                }
            }
            catch (InvalidPasswordException)
            {
                // A password is asked for only when a provider is set and no password was
                // supplied. Once a non-empty password is in use, a second failure is rethrown
                // rather than prompting again.
                if (loadOptions != null &&
                    loadOptions.PasswordProvider != null &&
                    string.IsNullOrEmpty(loadOptions.Password))
                {
                    PasswordRequest request = new PasswordRequest();
                    loadOptions.PasswordProvider.OnPasswordRequest(null, request);
                    if (request.Cancel || string.IsNullOrEmpty(request.Password))
                    {
                        // Plain throw keeps the original exception and its stack trace.
                        throw;
                    }
                    // The caller's options are cloned so that the password entered by the user is
                    // never written back to them.
                    LoadOptions loadOptionsCopy = loadOptions.Clone();
                    loadOptionsCopy.Password = request.Password;
                    // The type found on the first attempt is pinned on the copy, so the retry does
                    // not detect the type from the stream again.
                    loadOptionsCopy.DocumentType = documentType;
                    return Load(stream, disposeStream, loadOptionsCopy);
                }
                else
                {
                    throw;
                }
            }
        }

        private static DocumentType? GetDocumentType(Stream stream, LoadOptions loadOptions)
        {
            // A DocumentType set in the options always wins; no detection is done.
            DocumentType? result = loadOptions != null ? loadOptions.DocumentType : null;

            string mediaType = loadOptions == null ? null : loadOptions.MediaType;
            // Detection reads the stream only when the caller gave neither a type nor a media
            // type. A media type that was supplied is trusted as given.
            if ((!result.HasValue) && (mediaType == null))
            {
                mediaType = CompositeMediaTypeDetector.Default.Detect(stream);
            }

            // An empty media type leaves the result null, which the caller handles as an email.
            if (!result.HasValue && !string.IsNullOrEmpty(mediaType))
            {
                result = ContainerFactory.GetDocumentType(mediaType);
            }

            return result;
        }
    }
}
