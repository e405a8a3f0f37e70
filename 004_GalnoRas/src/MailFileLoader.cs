/*
 * Loads mail messages and personal storage files from a stream through Aspose.Email, and flattens
 * addresses into lowercase, semicolon-separated strings. LoadMapiMessage, LoadPersonalStorage and
 * DetectFileFormat set the stream position to 0 before reading, so a stream that was already read
 * can be passed in. Message loading first detects the file format, then picks format-specific load
 * options from it. Only EML, EMLX and MSG are accepted, and Aspose failures during message loading
 * are turned into parser exceptions.
 */
using System.IO;
using System.Text;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Tools;
using Aspose.Email.Storage.Pst;
using MapiMessage = Aspose.Email.Mapi.MapiMessage;
using GalnoRas.Parser.Exceptions;

static class MailFileLoader
{
    #region Public methods

    public static MapiMessage LoadMapiMessage(Stream stream, GalnoRas.Parser.Options.LoadOptions options)
    {
        try
        {
            // GetLoadOptions does not reset the position before it detects the format, so this
            // reset makes detection start at the first byte.
            stream.Position = 0;
            Aspose.Email.LoadOptions asposeLoadOptions = GetLoadOptions(stream, options);
            // This is set on whichever format-specific options object came back, so it applies to
            // EML, EMLX and MSG alike.
            asposeLoadOptions.RemoveSignature = true;
            return MapiMessage.Load(PassThroughStreams.ReturnStream(stream), asposeLoadOptions);
        }
        catch (AsposeException e)
        {
            // Only the message text is carried over; the Aspose exception is not attached as an
            // inner exception.
            throw new GalnoRasParserException(e.Message);
        }
    }

    public static PersonalStorage LoadPersonalStorage(Stream stream)
    {
        stream.Position = 0;
        return PersonalStorage.FromStream(PassThroughStreams.ReturnStream(stream));
    }

    public static Aspose.Email.LoadOptions GetLoadOptions(Stream stream, GalnoRas.Parser.Options.LoadOptions options)
    {
        FileFormatInfo info = FileFormatUtil.DetectFileFormat(PassThroughStreams.ReturnStream(stream));
        // The position is reset after detection so that the load that follows reads from the first
        // byte again.
        stream.Position = 0;
        switch (info.FileFormatType)
        {
            case FileFormatType.Eml:
                return new EmlLoadOptions();
            case FileFormatType.Emlx:
                return new EmlxLoadOptions();
            case FileFormatType.Msg:
                return new MsgLoadOptions();
            default:
                throw new UnsupportedDocumentFormatException();
        }
    }

    public static string NormalizeAddress(MailAddress address)
    {
        // Lowercasing uses the invariant culture, so the address normalizes the same under every culture.
        return address is null ? null : address.Address.ToLowerInvariant();
    }

    public static string JoinAddresses(MailAddressCollection addresses)
    {
        if (addresses is null || addresses.Count == 0)
            return string.Empty;

        string[] array = new string[addresses.Count];
        for (int i = 0; i < array.Length; i++)
            array[i] = NormalizeAddress(addresses[i]);
        return string.Join(";", array);
    }

    public static string JoinRecipientsOfType(MapiRecipientCollection recipients, MapiRecipientType recipientType)
    {
        if (recipients is null || recipients.Count == 0)
            return string.Empty;

        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < recipients.Count; i++)
        {
            MapiRecipient recipient = recipients[i];
            if (recipient.RecipientType == recipientType)
            {
                if (!string.IsNullOrEmpty(recipient.EmailAddress))
                {
                    if (builder.Length > 0)
                        builder.Append(';');
                    builder.Append(recipient.EmailAddress.ToLowerInvariant());
                }
            }
        }
        return builder.ToString();
    }

    public static Aspose.Email.FileFormatInfo DetectFileFormat(Stream stream)
    {
        try
        {
            // Any AsposeException is replaced by a GalnoRasParserException that does not carry
            // its message.
            stream.Position = 0;
            return FileFormatUtil.DetectFileFormat(PassThroughStreams.ReturnStream(stream));
        }
        catch (AsposeException)
        {
            throw new GalnoRasParserException();
        }
    }

    #endregion
}
