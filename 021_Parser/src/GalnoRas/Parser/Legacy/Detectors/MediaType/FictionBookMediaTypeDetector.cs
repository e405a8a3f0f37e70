/*
 * Recognises FB2 files: content detection defers to MediaFictionBookDetector.IsFictionBook, only
 * the .FB2 extension matches, and only the FB2 media type is supported, so other input gives null
 * or false.
 */
using System.IO;
using System;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class FictionBookMediaTypeDetector : MediaTypeDetector
    {
        protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
        {
            return MediaFictionBookDetector.IsFictionBook(stream) ? MediaTypeNames.Fb2.FB2 : null;
        }

        protected override string DetectByExt(string ext)
        {
            return (ext == ".FB2") ? MediaTypeNames.Fb2.FB2 : null;
        }

        protected override bool CheckMediaType(string mediaType)
        {
            return mediaType == MediaTypeNames.Fb2.FB2;
        }
    }
}
