using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Email;
using Aspose.Email.Tools;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    /// <summary>
    /// Personal storage media type detector
    /// </summary>
#if NET_35 || NET_40
    public sealed class PersonalStorageMediaTypeDetector : MediaTypeDetector
#else
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class PersonalStorageMediaTypeDetector : MediaTypeDetector
#endif
    {
        private static readonly Dictionary<string, string> Extensions = GetExtensions();
        private static readonly Dictionary<FileFormatType, string> MediaTypes = GetMediaTypes();
        
        protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
        {
            var formatInfo = GetFileFormatInfo(stream);
            return !MediaTypes.ContainsKey(formatInfo.FileFormatType) ? null : MediaTypes[formatInfo.FileFormatType];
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
                {"msg", "application/vnd.ms-outlook"},
                {"pst", "application/vnd.ms-outlook-pst"}
            };
        }

        private static Dictionary<FileFormatType, string> GetMediaTypes()
        {
            return new Dictionary<FileFormatType, string>
            {
                {FileFormatType.Msg, "application/vnd.ms-outlook"},
                {FileFormatType.Pst, "application/vnd.ms-outlook-pst"}
            };
        }

        private static FileFormatInfo GetFileFormatInfo(Stream stream)
        {
            FileFormatInfo formatInfo;
            try
            {
                formatInfo = FileFormatUtil.DetectFileFormat(stream);
            }
            catch (AsposeException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
            return formatInfo;
        }
    }
}
