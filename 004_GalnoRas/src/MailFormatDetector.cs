/*
 * Recognises mail files. The constructor registers mail MIME types and extensions in the inherited
 * lookup tables. Detect sniffs the stream content with MailFileLoader and maps the detected format
 * to a FileType. It reports unknown for unmapped formats and for EML content whose From header
 * marks it as HTML saved by Outlook.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Email;
using Aspose.Email.Mapi;
using GalnoRas.Parser.Options;
using FileInfo = GalnoRas.Parser.Options.FileInfo;
using LoadOptions = GalnoRas.Parser.Options.LoadOptions;

internal sealed class MailFormatDetector : FileTypeDetector7
{
    /// <summary>
    /// Maps the loader's detected formats to this program's file types; any detected format missing
    /// here is reported as unknown.
    /// </summary>
    private readonly Dictionary<FileFormatType, FileType> aeym;

    public MailFormatDetector()
    {
        m_HandlersByMimeType["APPLICATION/VND.MS-OUTLOOK"] = FileType.MSG;
        m_HandlersByMimeType["MESSAGE/RFC822"] = FileType.EML;
        m_HandlersByMimeType["APPLICATION/VND.MS-OUTLOOK-PST"] = FileType.PST;
        m_HandlersByMimeType["APPLICATION/VND.MS-OUTLOOK-OST"] = FileType.OST;
        m_HandlersByExtension[".MSG"] = FileType.MSG;
        m_HandlersByExtension[".EML"] = FileType.EML;
        m_HandlersByExtension[".EMLX"] = FileType.EMLX;
        m_HandlersByExtension[".PST"] = FileType.PST;
        m_HandlersByExtension[".OST"] = FileType.OST;

        aeym = new Dictionary<FileFormatType, FileType>();
        aeym[FileFormatType.Msg] = FileType.MSG;
        aeym[FileFormatType.Eml] = FileType.EML;
        aeym[FileFormatType.Emlx] = FileType.EMLX;
        aeym[FileFormatType.Pst] = FileType.PST;
        aeym[FileFormatType.Ost] = FileType.OST;
    }

    public override FileInfo Detect(Stream stream, LoadOptions loadOptions)
    {
        if (stream == null)
        {
            throw new ArgumentNullException("document");
        }

        // Rewinds so detection reads from the start whatever the caller's position was, which
        // requires a seekable stream.
        stream.Position = 0;
        FileFormatInfo info = MailFileLoader.DetectFileFormat(stream);

        if (!aeym.ContainsKey(info.FileFormatType)
            || IsHTMLSavedByMSOutlook(stream, info))
        {
            return FileTypeDetector7.UnknownFileInfo;
        }

        return new FileInfo(aeym[info.FileFormatType], stream.Length, false);
    }

    private static bool IsHTMLSavedByMSOutlook(Stream stream, FileFormatInfo fileFormatInfo)
    {
        if (fileFormatInfo.FileFormatType != FileFormatType.Eml)
        {
            return false;
        }
        using (MapiMessage message = MailFileLoader.LoadMapiMessage(stream, null))
        {
            string from = message.Headers.Contains("From") ? message.Headers["From"] : string.Empty;
            // A From value with no '@' that contains "saved by" in any case, e.g. "Saved by X",
            // counts as a saved page; a missing From header becomes the empty string and so gives
            // false.
            bool isHTML = !from.Contains("@") && from.IndexOf("saved by", StringComparison.InvariantCultureIgnoreCase) > -1;
            return isHTML;
        }
    }
}
