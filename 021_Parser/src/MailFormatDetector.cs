/*
 * Recognises mail formats by letting the mail library detect a stream's format and translating the
 * result into the parser's own file types. The constructor registers names and extensions in the
 * base class lookups and builds the map from library formats to file types. GetFileInfo rewinds
 * the stream, detects its format, and reports unknown when the format is unmapped or when an EML
 * message's sender display name matches an excluded marker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Options;
using FileInfo = GalnoRas.Parser.Options.FileInfo;
using LoadOptions = GalnoRas.Parser.Options.LoadOptions;
using FileFormatType = Aspose.Email.FileFormatType;
using FileFormatInfo = Aspose.Email.FileFormatInfo;
using MailMessage = Aspose.Email.MailMessage;

internal sealed class MailFormatDetector : FileSignatureDetector
{
    /// <summary>
    /// Holds only five formats; any other detected format gives UnknownFileInfo.
    /// </summary>
    private readonly Dictionary<FileFormatType, FileType> _extMap;

    public MailFormatDetector()
    {
        FileTypesByName[ResourceStrings.azv(844076576)] = FileType.MSG;
        FileTypesByName[ResourceStrings.azv(844076739)] = FileType.EML;
        FileTypesByName[ResourceStrings.azv(844076798)] = FileType.PST;
        FileTypesByName[ResourceStrings.azv(844076677)] = FileType.OST;

        FileTypesByExtension[ResourceStrings.azv(844076704)] = FileType.MSG;
        FileTypesByExtension[ResourceStrings.azv(844076373)] = FileType.EML;
        FileTypesByExtension[ResourceStrings.azv(844076382)] = FileType.EMLX;
        FileTypesByExtension[ResourceStrings.azv(844076354)] = FileType.PST;
        FileTypesByExtension[ResourceStrings.azv(844076407)] = FileType.OST;

        _extMap = new Dictionary<FileFormatType, FileType>()
        {
            {FileFormatType.Msg, FileType.MSG },
            {FileFormatType.Eml, FileType.EML },
            {FileFormatType.Emlx, FileType.EMLX },
            { FileFormatType.Pst, FileType.PST },
            { FileFormatType.Ost, FileType.OST },
        };
    }

    public override FileInfo GetFileInfo(Stream stream, LoadOptions loadOptions)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings.azv(844076408));
        }

        // Rewinds so detection starts at the first byte; setting Position throws
        // NotSupportedException on a stream that cannot seek.
        stream.Position = 0L;
        FileFormatInfo formatInfo = MailLoader.DetectFormat(stream);
        // Short-circuit evaluation means the sender check runs only for mapped formats.
        if (!_extMap.ContainsKey(formatInfo.FileFormatType) || HasExcludedSender(stream, formatInfo))
        {
            return UnknownFileInfo;
        }

        // The size is the whole stream length and the third argument is always false.
        return new FileInfo(_extMap[formatInfo.FileFormatType], stream.Length, false);
    }

    private static bool HasExcludedSender(Stream stream, FileFormatInfo formatInfo)
    {
        if (formatInfo.FileFormatType != FileFormatType.Eml)
        {
            return false;
        }

        // Only EML messages are loaded, and the message is disposed before returning.
        using (MailMessage message = MailLoader.LoadMailMessage(stream, null))
        {
            // A message with no sender gives an empty display name.
            string displayName = message.From != null ? message.From.DisplayName : string.Empty;
            // The first marker is matched case-sensitively and keeps the file even when the name
            // also holds either excluded marker; those two are matched without regard to case.
            if (displayName.Contains(ResourceStrings.azv(844076397)))
            {
                return false;
            }

            return displayName.IndexOf(ResourceStrings.azv(844076309), StringComparison.InvariantCultureIgnoreCase) > -1
                || displayName.IndexOf(ResourceStrings.azv(844076301), StringComparison.InvariantCultureIgnoreCase) > -1;
        }
    }
}
