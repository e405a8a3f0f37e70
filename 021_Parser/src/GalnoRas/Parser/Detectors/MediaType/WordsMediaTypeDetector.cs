using ZenbeMex;
using System.IO;
using System.Collections.Generic;
using GalnoRas.Parser.Data;

namespace GalnoRas.Parser.Detectors.MediaType
{
    /// <summary>
    /// Media type detector for MS Word documents.
    /// </summary>
    public sealed class WordsMediaTypeDetector : MediaTypeDetector
    {
        /// <summary>
        /// Keys include the leading dot and are matched case-insensitively, so ".DOCX" finds the
        /// same entry as ".docx".
        /// </summary>
        private static readonly Dictionary<string, string> extToMediaType = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase)
        {
            { ".doc" , MediaType.msDoc },
            { ".dot" , MediaType.msDoc },
            { ".docx", MediaType.wordprocessingml_document },
            { ".docm", MediaType.macroEnabled12 },
            { ".dotx", MediaType.wordprocessingml_template },
            { ".dotm", MediaType.templateMacroEnabled12 },
            { ".htm" , MediaType.html },
            { ".html" , MediaType.html },
            { ".mht", MediaType.mht },
            { ".mhtml", MediaType.mht },
            { ".txt" , MediaType.text },
            { ".text" , MediaType.text },
            { ".odt" , MediaType.opendocument_text },
            { ".ott" , MediaType.opendocument_text_template },
            { ".rtf" , MediaType.rtf }
        };

        /// <summary>
        /// Several load formats share one media type, so it cannot be inverted. For example, Doc
        /// and Dot both give msDoc, and FlatOpc and Docx both give the wordprocessingml media type.
        /// </summary>
        private static readonly Dictionary<LoadFormat, string> formatToMediaType = new Dictionary<LoadFormat, string>()
        {
            { LoadFormat.Doc, MediaType.msDoc },
            { LoadFormat.Dot, MediaType.msDoc },
            { LoadFormat.FlatOpc, MediaType.wordprocessingml_document },
            { LoadFormat.Docx, MediaType.wordprocessingml_document },
            { LoadFormat.Docm, MediaType.macroEnabled12 },
            { LoadFormat.Dotx, MediaType.wordprocessingml_template },
            { LoadFormat.Dotm, MediaType.templateMacroEnabled12 },
            { LoadFormat.Html, MediaType.html },
            { LoadFormat.Mhtml, MediaType.mht },
            { LoadFormat.Text, MediaType.text },
            { LoadFormat.Odt, MediaType.opendocument_text },
            { LoadFormat.Ott, MediaType.opendocument_text_template },
            { LoadFormat.Rtf, MediaType.rtf }
        };

        /// <summary>
        /// Detects the media type of specified document stream using ZenbeMex API detector.
        /// If stream's media type cannot be detected, <see langword="null"/> is returned.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <param name="loadOptions">The options specifying how to load document.</param>
        /// <returns>Document's media type.</returns>
        /// <exception cref="GalnoRasParserException">Thrown when parser's error takes place.</exception>
        protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
        {
            // Library failures are rethrown as this component's exceptions before any password
            // handling starts.
            FileFormatInfo info = DetectFileFormat(stream);
            // Only an encrypted Docx takes the password path. Other encrypted formats fall through
            // to the format lookup below.
            bool isEncrypted = info.IsEncrypted && info.LoadFormat == LoadFormat.Docx;
            // Either a password provider or a non-empty password counts as a password being given.
            // An empty password string alone does not.
            bool passSet = loadOptions != null && (loadOptions.PasswordProvider != null || !string.IsNullOrEmpty(loadOptions.Password));
            
            if (isEncrypted && passSet)
            {
                // The stream position after the password search is whatever that search leaves.
                // Callers that read the stream again must not assume it is back at the start.
                bool found = OfficeCryptoDetector.FindPassword(stream, loadOptions, this);
                if (!found)
                {
                    return null;
                }

                // A successful password search always reports the Docx media type, even though the
                // format library could not inspect the encrypted content.
                return MediaType.wordprocessingml_document;
            }

            // An encrypted Docx with no password is reported as undetected rather than thrown as
            // protected.
            if (isEncrypted)
            {
                return null;
            }

            // Formats the library detects but that are missing from the table, such as unknown or
            // unlisted formats, give null so that other detectors can try.
            return !formatToMediaType.ContainsKey(info.LoadFormat) ? 
                null : formatToMediaType[info.LoadFormat];
        }

        /// <summary>
        /// Detects the media type of the document with the specified extension.
        /// If file's media type cannot be detected, <see langword="null"/> is returned.
        /// </summary>
        /// <param name="ext">Document extension, dot included.</param>
        /// <returns>Document's media type.</returns>
        protected override string DetectByExt(string ext)
        {
            // The table ignores case. The caller must pass the extension in the same dotted form
            // as the keys.
            if (!extToMediaType.ContainsKey(ext))
            {
                return null;
            }

            return extToMediaType[ext];
        }

        /// <summary>
        /// Checks whether the specified media type is supported by ZenbeMex API.
        /// </summary>
        /// <param name="mediaType">Media type.</param>
        /// <returns><see langword="true"/> if media type is supported and <see langword="false"/> otherwise.</returns>
        protected override bool CheckMediaType(string mediaType)
        {
            // Checks against the format table's values, not the extension table's. The two tables
            // currently map to the same set of media types.
            return formatToMediaType.ContainsValue(mediaType);
        }

        /// <summary>
        /// Detects [FileFormatInfo] described in ZenbeMex.
        /// </summary>
        /// <param name="stream">Stream of document.</param>
        /// <returns>[FileFormatInfo] described in ZenbeMex.</returns>
        /// <exception cref="GalnoRasParserException">Thrown when parser's error takes place.</exception>
        /// <exception cref="UnsupportedDocumentFormatException">Thrown when document format is not supported.</exception>
        /// <exception cref="InvalidPasswordException">Thrown when password is incorrect.</exception>
        private static FileFormatInfo DetectFileFormat(Stream stream)
        {
            FileFormatInfo fileFormatInfo;
            try
            {
                 // The library reads from the stream's current position and may move it.
                 fileFormatInfo = FileFormatUtil.DetectFileFormat(stream);
            }
            catch (ZenbeMex.FileCorruptedException e)
            {
                // Only the message is kept. The original exception and its stack are not attached
                // as an inner exception.
                throw new GalnoRasParserException(e.Message);
            }
            catch (ZenbeMex.UnsupportedFileFormatException)
            {
                // Unsupported formats become a parameterless exception, so the library's message
                // is lost.
                throw new UnsupportedDocumentFormatException();
            }
            catch (ZenbeMex.IncorrectPasswordException e)
            {
                throw new InvalidPasswordException(e.Message);

            }

            return fileFormatInfo;
        }
    }
}
