/*
 * Recognises OneNote files by trying to load the stream with the given options and reading the
 * outcome. A successful load gives ONE, flagged as protected only when the options carry a
 * password. A wrong-password failure gives ONE flagged as protected, other parser exceptions give
 * unknown, and any other exception propagates.
 */
using System;
using System.IO;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using FileInfo = GalnoRas.Parser.Options.FileInfo;

internal sealed class OneNoteFormatDetector : FileSignatureDetector
{
    public override FileInfo GetFileInfo(Stream stream, LoadOptions loadOptions)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings.azv(844078858));
        }

        try
        {
            // The document is loaded only to probe the stream and is not kept.
            NoteDocumentLoader.LoadDocument(stream, loadOptions);
            return new FileInfo(FileType.ONE, stream.Length, loadOptions != null && !string.IsNullOrEmpty(loadOptions.Password));
        }
        catch (InvalidPasswordException)
        {
            return new FileInfo(FileType.ONE, stream.Length, true);
        }
        catch (GalnoRasParserException)
        {
            return UnknownFileInfo;
        }
    }
}
