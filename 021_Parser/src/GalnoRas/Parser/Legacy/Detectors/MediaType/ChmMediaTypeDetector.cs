/*
 * Recognises CHM files: content detection defers to MediaChmDetector.IsChm, only the .CHM
 * extension matches, and only the CHM media type is supported, so other input gives null or false.
 */
using System.IO;
using System;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class ChmMediaTypeDetector : MediaTypeDetector
    {
        protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
        {
            return MediaChmDetector.IsChm(stream) ? MediaTypeNames.Chm.CHM : null;
        }

        protected override string DetectByExt(string ext)
        {
            return (ext == ".CHM") ? MediaTypeNames.Chm.CHM : null;
        }

        protected override bool CheckMediaType(string mediaType)
        {
            return mediaType == MediaTypeNames.Chm.CHM;
        }
    }
}
