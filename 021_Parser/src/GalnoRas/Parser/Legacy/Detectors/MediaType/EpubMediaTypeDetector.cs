/*
 * Recognises EPUB files: content detection defers to MediaEpubDetector.IsEpub, only the .EPUB
 * extension matches, and only the EPUB media type is supported, so other input gives null or
 * false.
 */
using System.IO;
using System;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class EpubMediaTypeDetector : MediaTypeDetector
    {
        protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
        {
            return MediaEpubDetector.IsEpub(stream) ? MediaTypeNames.Epub.EPUB : null;
        }

        protected override string DetectByExt(string ext)
        {
            return (ext == ".EPUB") ? MediaTypeNames.Epub.EPUB : null;
        }

        protected override bool CheckMediaType(string mediaType)
        {
            return mediaType == MediaTypeNames.Epub.EPUB;
        }
    }
}
