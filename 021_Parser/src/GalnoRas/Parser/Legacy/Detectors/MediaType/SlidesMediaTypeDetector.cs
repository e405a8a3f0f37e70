using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Slides;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    /// <summary>
    /// Slides media type detector
    /// </summary>
#if NET_35 || NET_40
    public sealed class SlidesMediaTypeDetector : MediaTypeDetector
#else
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class SlidesMediaTypeDetector : MediaTypeDetector
#endif
    {
        private static readonly Dictionary<string, string> Extensions = GetExtensions();
        private static readonly Dictionary<LoadFormat, string> MediaTypes = GetMediaTypes();

        protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
        {
            IPresentationInfo info;
            bool encrypted;
            bool passwordProvided;
            try
            {
                info = GetPresentationInfo(stream);
                encrypted = info.IsEncrypted && info.LoadFormat == LoadFormat.Pptx;
                passwordProvided = loadOptions != null && (loadOptions.PasswordProvider != null || !string.IsNullOrEmpty(loadOptions.Password));
                if (encrypted && passwordProvided)
                {
                    return SlidesPasswordValidator.CheckPassword(stream, loadOptions, this) ? "application/vnd.openxmlformats-officedocument.presentationml.presentation" : null;
                }
                if (encrypted)
                {
                    return null;
                }
                return !MediaTypes.ContainsKey(info.LoadFormat) ? null : MediaTypes[info.LoadFormat];
            }
            catch (OdpException)
            {
                return null;
            }
            catch (OOXMLException)
            {
                return null;
            }
            catch (PptException)
            {
                return null;
            }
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
                {"odp", "application/vnd.oasis.opendocument.presentation"},
                {"otp", "application/vnd.oasis.opendocument.presentation"},
                {"pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation"},
                {"ppsx", "application/vnd.openxmlformats-officedocument.presentationml.slideshow"},
                {"potx", "application/vnd.openxmlformats-officedocument.presentationml.template"},
                {"pptm", "application/vnd.ms-powerpoint.presentation.macroEnabled.12"},
                {"ppsm", "application/vnd.ms-powerpoint.slideshow.macroEnabled.12"},
                {"potm", "application/vnd.ms-powerpoint.template.macroEnabled.12"},
                {"pot", "application/vnd.ms-powerpoint.template"},
                {"ppt", "application/vnd.ms-powerpoint"},
                {"pps", "application/vnd.ms-powerpoint"}
            };
        }

        private static Dictionary<LoadFormat, string> GetMediaTypes()
        {
            return new Dictionary<LoadFormat, string>
            {
                {LoadFormat.Odp, "application/vnd.oasis.opendocument.presentation"},
                {LoadFormat.Pptx, "application/vnd.openxmlformats-officedocument.presentationml.presentation"},
                {LoadFormat.Ppsx, "application/vnd.openxmlformats-officedocument.presentationml.slideshow"},
                {LoadFormat.Potx, "application/vnd.openxmlformats-officedocument.presentationml.template"},
                {LoadFormat.Pptm, "application/vnd.ms-powerpoint.presentation.macroEnabled.12"},
                {LoadFormat.Ppsm, "application/vnd.ms-powerpoint.slideshow.macroEnabled.12"},
                {LoadFormat.Potm, "application/vnd.ms-powerpoint.template.macroEnabled.12"},
                {LoadFormat.Pot, "application/vnd.ms-powerpoint.template"},
                {LoadFormat.Ppt, "application/vnd.ms-powerpoint"},
                {LoadFormat.Pps, "application/vnd.ms-powerpoint"}
            };
        }

        private static IPresentationInfo GetPresentationInfo(Stream stream)
        {
            return PresentationFactory.Instance.GetPresentationInfo(stream);
        }
    }
}
