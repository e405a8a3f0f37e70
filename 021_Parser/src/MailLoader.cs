/*
 * Loads a stream as an Aspose.Email MAPI message, mail message or PST storage, after rewinding it
 * and choosing load options from the detected file format. The two message loaders share the same
 * steps: rewind, detect options (which rewinds again), turn on signature removal, then load from
 * StreamHelpers.NormalizeStream. In both, any AsposeException becomes a GalnoRasParserException
 * that carries its message. The remaining helpers flatten address collections into lowercased,
 * semicolon-separated strings and detect a stream's format.
 */
using Aspose.Email.Mapi;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using System;
using System.IO;
using AEL = Aspose.Email;

/// <summary>
/// Provides access to a source file as to email messages.
/// </summary>
internal static class MailLoader
{
    #region MapiMessage

    public static MapiMessage LoadMapiMessage(Stream stream, LoadOptions loadOptions)
    {
        AEL.LoadOptions options;
        try
        {
            // The stream must be seekable: its position is reset here and again inside
            // DetectLoadOptions so loading starts at byte 0.
            stream.Position = 0L;
            var aselLoadOptions = DetectLoadOptions(stream, loadOptions);
            options = aselLoadOptions;
            options.RemoveSignature = true;
            Singleton<KeyedResourceReader>.GetInstance().CompareEncoded<AEL.LoadOptions>(options, true, string.Empty);
            return MapiMessage.Load(StreamHelpers.NormalizeStream(stream), options);
        }
        catch (AEL.AsposeException exception)
        {
            // Only the message text is carried over; the Aspose exception itself is not attached
            // as an inner exception.
            throw new GalnoRasParserException(exception.Message);
        }
    }

    #endregion

    #region MailMessage

    public static AEL.MailMessage LoadMailMessage(Stream stream, LoadOptions loadOptions)
    {
        AEL.LoadOptions options;
        try
        {
            stream.Position = 0L;
            var aselLoadOptions = DetectLoadOptions(stream, loadOptions);
            options = aselLoadOptions;
            options.RemoveSignature = true;
            Singleton<KeyedResourceReader>.GetInstance().CompareEncoded<AEL.LoadOptions>(options, true, string.Empty);
            return AEL.MailMessage.Load(StreamHelpers.NormalizeStream(stream), options);
        }
        catch (AEL.AsposeException exception)
        {
            throw new GalnoRasParserException(exception.Message);
        }
    }
    #endregion

    #region Pst

    /// <summary>
    /// Unlike the message loaders, no format detection or exception wrapping is done here, so
    /// Aspose exceptions reach the caller unchanged.
    /// </summary>
    public static AEL.Storage.Pst.PersonalStorage LoadPersonalStorage(Stream stream)
    {
        stream.Position = 0L;
        return AEL.Storage.Pst.PersonalStorage.FromStream(StreamHelpers.NormalizeStream(stream));
    }

    #endregion

    #region Common

    public static AEL.LoadOptions DetectLoadOptions(Stream stream, LoadOptions loadOptions)
    {
        var fileFormatInfo = AEL.Tools.FileFormatUtil.DetectFileFormat(StreamHelpers.NormalizeStream(stream));
        // Detection reads from the stream, so it is rewound before the caller loads from it.
        stream.Position = 0L;
        switch (fileFormatInfo.FileFormatType)
        {
            case AEL.FileFormatType.Eml:
            // TNEF input shares the EML options; any format other than EML, TNEF, EMLX or MSG is
            // rejected.
            case AEL.FileFormatType.Tnef:
                return new AEL.EmlLoadOptions();
            case AEL.FileFormatType.Emlx:
                return new AEL.EmlxLoadOptions();
            case AEL.FileFormatType.Msg:
                return new AEL.MsgLoadOptions();
            default:
                throw new UnsupportedDocumentFormatException();
        }
    }

    public static string NormalizeAddress(AEL.MailAddress mailAddress)
    {
        // A null address object yields null; the address is lowercased with the invariant culture.
        return mailAddress?.Address.ToLowerInvariant();
    }

    public static string JoinAddresses(AEL.MailAddressCollection mailAddresses)
    {
        if (mailAddresses == null || mailAddresses.Count == 0)
            return string.Empty;

        // Each entry is normalized in turn; string.Join treats a null entry as empty, which gives
        // adjacent separators.
        var Addresses = new string[mailAddresses.Count];
        for (int i = 0; i < Addresses.Length; i++)
            Addresses[i] = NormalizeAddress(mailAddresses[i]);

        return string.Join(";", Addresses);
    }

    public static string JoinRecipients(MapiRecipientCollection mapiRecipients, MapiRecipientType recipientType)
    {
        if (mapiRecipients == null || mapiRecipients.Count == 0)
            return string.Empty;

        System.Text.StringBuilder allAddresses = new System.Text.StringBuilder();
        for (int i = 0; i < mapiRecipients.Count; i++)
        {
            MapiRecipient mapiRecipient = mapiRecipients[i];
            if (mapiRecipient.RecipientType != recipientType)
                continue;
            string address = mapiRecipient.EmailAddress;
            if (string.IsNullOrEmpty(address))
                continue;
            if (allAddresses.Length > 0)
                allAddresses.Append(';');
            allAddresses.Append(address.ToLowerInvariant());
        }

        return allAddresses.ToString();
    }

    public static AEL.FileFormatInfo DetectFormat(Stream stream)
    {
        try
        {
            stream.Position = 0L;
            AEL.FileFormatInfo fileFormatInfo = AEL.Tools.FileFormatUtil.DetectFileFormat(StreamHelpers.NormalizeStream(stream));
            return fileFormatInfo;
        }
        catch (AEL.AsposeException)
        {
            throw new GalnoRasParserException();
        }
    }

    #endregion
}
