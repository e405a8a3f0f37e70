/*
 * Recognises message and mail-store files from the format Aspose.Email reports and from the
 * extension. MSG maps to one media type, while PST and OST both map to the PST type. Content
 * detection and CheckMediaType read mediaTypesMap, and DetectByExt reads extsMap; both maps are
 * built once when the class is first used.
 */
using Aspose.Email;
using Aspose.Email.Tools;
using System;
using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class EmailMediaTypeDetector : MediaTypeDetector
    {
        /// <summary>
        /// Keys are upper-case extensions with the leading period, matching what the base
        /// Detect(string) passes.
        /// </summary>
        private static readonly Dictionary<string, string> extsMap = CreateExtsMap();

        private static readonly Dictionary<FileFormatType, string> mediaTypesMap = CreateMediaTypesMap();

        protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
        {
            FileFormatInfo formatInfo = LoadFormatInfo(stream);
            // Any other FileFormatType gives null, so such a stream is left to later detectors.
            if (!mediaTypesMap.ContainsKey(formatInfo.FileFormatType))
            {
                return null;
            }

            return mediaTypesMap[formatInfo.FileFormatType];
        }

        protected override string DetectByExt(string ext)
        {
            if (!extsMap.ContainsKey(ext))
            {
                return null;
            }

            return extsMap[ext];
        }

        protected override bool CheckMediaType(string mediaType)
        {
            // Because PST and OST share a value, exactly two media types are supported: MSG and
            // PST.
            return mediaTypesMap.ContainsValue(mediaType);
        }

        private static Dictionary<string, string> CreateExtsMap()
        {
            return new Dictionary<string, string>
            {
                { ".MSG", MediaTypeNames.Email.Message.MSG },
                { ".PST", MediaTypeNames.Email.Message.PST },
                { ".OST", MediaTypeNames.Email.Message.PST },
            };
        }

        private static Dictionary<FileFormatType, string> CreateMediaTypesMap()
        {
            return new Dictionary<FileFormatType, string>
            {
                { FileFormatType.Msg, MediaTypeNames.Email.Message.MSG },
                { FileFormatType.Pst, MediaTypeNames.Email.Message.PST },
                { FileFormatType.Ost, MediaTypeNames.Email.Message.PST },
            };
        }

        private static FileFormatInfo LoadFormatInfo(Stream stream)
        {
            FileFormatInfo formatInfo;
            try
            {
                formatInfo = FileFormatUtil.DetectFileFormat(stream);
            }
            catch (AsposeException e)
            {
                // Aspose.Email errors are rethrown as GalnoRasParserException with only the
                // message kept.
                throw new GalnoRasParserException(e.Message);
            }
            return formatInfo;
        }
    }
}
