/*
 * Recognises the ONE media type by trying to open the stream as an Aspose.Note Document, and
 * otherwise by the .ONE extension.
 */
using System;
using System.IO;
using Aspose.Note;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class NoteMediaTypeDetector : MediaTypeDetector
    {
        protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
        {
            string mediaType;
            try
            {
                new Document(stream);
                mediaType = MediaTypeNames.Note.ONE;
            }
            catch (IncorrectPasswordException)
            {
                // A password error still shows the stream is in this format, so it also gives ONE.
                mediaType = MediaTypeNames.Note.ONE;
            }
            catch (UnsupportedFileFormatException)
            {
                // An unsupported format gives null; any other exception is not caught and reaches
                // the caller.
                mediaType = null;
            }

            return mediaType;
        }

        protected override string DetectByExt(string ext)
        {
            return (ext == ".ONE") ? MediaTypeNames.Note.ONE : null;
        }

        protected override bool CheckMediaType(string mediaType)
        {
            return mediaType == MediaTypeNames.Note.ONE;
        }
    }
}
