using System;
using System.Collections.Generic;
using System.IO;
using ZenbeMex;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    /// <summary>
    /// Words media type detector
    /// </summary>
#if NET_35 || NET_40
    public sealed class WordsMediaTypeDetector : MediaTypeDetector
#else
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class WordsMediaTypeDetector : MediaTypeDetector
#endif
    {
        private static readonly Dictionary<string, string> Extensions = GetExtensions();
        private static readonly Dictionary<LoadFormat, string> MediaTypes = GetMediaTypes();

        protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
        {
            var info = GetFileFormatInfo(stream);
            bool encrypted = info.IsEncrypted && info.LoadFormat == LoadFormat.Docx;
            bool passwordProvided = loadOptions != null && (loadOptions.PasswordProvider != null || !string.IsNullOrEmpty(loadOptions.Password));
            if (encrypted && passwordProvided)
            {
                return WordsPasswordValidator.CheckPassword(stream, loadOptions, this) ? "application/vnd.openxmlformats-officedocument.wordprocessingml.document" : null;
            }
            if (encrypted)
            {
                return null;
            }
            return !MediaTypes.ContainsKey(info.LoadFormat) ? null : MediaTypes[info.LoadFormat];
        }
        
        protected override string DetectByExt(string ext)
        {
            return !Extensions.ContainsKey(ext) ? null : Extensions[ext];
        }

        protected override bool CheckMediaType(string mediaType)
        {
            return MediaTypes.ContainsValue(mediaType);
        }

        private static Dictionary<string, string> GetExtensions()
        {
            return new Dictionary<string, string>
            {
                {"doc", "application/msword"},
                {"dot", "application/msword"},
                {"docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document"},
                {"docm", "application/vnd.ms-word.document.macroEnabled.12"},
                {"dotx", "application/vnd.openxmlformats-officedocument.wordprocessingml.template"},
                {"dotm", "application/vnd.ms-word.template.macroEnabled.12"},
                {"html", "text/html"},
                {"htm", "text/html"},
                {"xhtml", "text/html"},
                {"mht", "message/rfc822"},
                {"mhtml", "message/rfc822"},
                {"txt", "text/plain"},
                {"text", "text/plain"},
                {"odt", "application/vnd.oasis.opendocument.text"},
                {"ott", "application/vnd.oasis.opendocument.text-template"},
                {"rtf", "application/rtf"}
            };
        }

        private static Dictionary<LoadFormat, string> GetMediaTypes()
        {
            return new Dictionary<LoadFormat, string>
            {
                {LoadFormat.Doc, "application/msword"},
                {LoadFormat.Dot, "application/msword"},
                {LoadFormat.FlatOpc, "application/vnd.openxmlformats-officedocument.wordprocessingml.document"},
                {LoadFormat.Docx, "application/vnd.openxmlformats-officedocument.wordprocessingml.document"},
                {LoadFormat.Docm, "application/vnd.ms-word.document.macroEnabled.12"},
                {LoadFormat.Dotx, "application/vnd.openxmlformats-officedocument.wordprocessingml.template"},
                {LoadFormat.Dotm, "application/vnd.ms-word.template.macroEnabled.12"},
                {LoadFormat.Html, "text/html"},
                {LoadFormat.Mhtml, "message/rfc822"},
                {LoadFormat.Text, "text/plain"},
                {LoadFormat.Odt, "application/vnd.oasis.opendocument.text"},
                {LoadFormat.Ott, "application/vnd.oasis.opendocument.text-template"},
                {LoadFormat.Rtf, "application/rtf"},
                {LoadFormat.WordML, "application/vnd.openxmlformats-officedocument.wordprocessingml.document"}
            };
        }

        private static FileFormatInfo GetFileFormatInfo(Stream stream)
        {
            FileFormatInfo formatInfo;
            try
            {
                formatInfo = FileFormatUtil.DetectFileFormat(stream);
            }
            catch (FileCorruptedException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
            catch (UnsupportedFileFormatException)
            {
                throw new UnsupportedDocumentFormatException();
            }
            catch (IncorrectPasswordException ex)
            {
                throw new InvalidPasswordException(ex.Message);
            }
            return formatInfo;
        }
    }
}
