/*
 * Identifies a stream's file type and limits the answer to MHTML, HTML, XHTML, XML and MD.
 * GetFileInfo rejects a null stream and then calls DetectFileType. DetectFileType asks
 * FileTypeDetector through a NonClosingStream wrapper, turns TXT into MD when the load options
 * request the Markup format, and maps any other type to Unknown. Unknown returns the shared
 * UnknownFileInfo; otherwise a new FileInfo carries the type, stream.Length and false.
 */
using System;
using System.Diagnostics.CodeAnalysis;

internal sealed class StreamFileTypeDetector : FileSignatureDetector
{
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public override GalnoRas.Parser.Options.FileInfo GetFileInfo(System.IO.Stream stream, GalnoRas.Parser.Options.LoadOptions loadOptions)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings.azv(844077209));
        }

        // Identify file type
        GalnoRas.Parser.Options.FileType fileType = DetectFileType(stream, loadOptions);
        if (fileType == GalnoRas.Parser.Options.FileType.Unknown)
        {
            return UnknownFileInfo;
        }

        // Create file info
        return new GalnoRas.Parser.Options.FileInfo(fileType, stream.Length, false);
    }

    private static GalnoRas.Parser.Options.FileType DetectFileType(System.IO.Stream stream, GalnoRas.Parser.Options.LoadOptions loadOptions)
    {
        GalnoRas.Parser.Options.FileType fileType = GalnoRas.Parser.Options.FileType.Unknown;
        GalnoRas.Parser.Options.FileType[] allowedFileTypes = new GalnoRas.Parser.Options.FileType[] { GalnoRas.Parser.Options.FileType.MHTML, GalnoRas.Parser.Options.FileType.HTML, GalnoRas.Parser.Options.FileType.XHTML, GalnoRas.Parser.Options.FileType.XML, GalnoRas.Parser.Options.FileType.MD };

        GalnoRas.Parser.Options.FileType fileTypeByHtml = new FileTypeDetector().GetFileInfo(new NonClosingStream(stream, true), loadOptions).FileType;
        fileType = fileTypeByHtml;

        // Check is this document markdown
        if (fileType == GalnoRas.Parser.Options.FileType.TXT && loadOptions != null && loadOptions.FileFormat == GalnoRas.Parser.Options.FileFormat.Markup)
        {
            fileType = GalnoRas.Parser.Options.FileType.MD;
        }

        // Any type outside the five, including a TXT left unconverted, ends as Unknown. For
        // example, TXT without the Markup format gives Unknown, and with it gives MD.
        if (Array.IndexOf(allowedFileTypes, fileType) == -1)
        {
            fileType = GalnoRas.Parser.Options.FileType.Unknown;
        }

        return fileType;
    }
}
