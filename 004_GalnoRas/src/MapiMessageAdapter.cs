/*
 * Adapts an Aspose MapiMessage to the hooks of MessageConverterBase, so the shared conversion
 * logic can read and rewrite the message's attachments, body, recipients and subject. Attachment
 * bytes go out as streams and come back through WriteContent, which also keeps the stored
 * attachment size in step. The RTF-to-HTML path swaps each \objattph placeholder for a unique
 * token, converts the text, then restores the placeholders and deletes or duplicates attachments
 * to match how often each token survived. Recipients are removed by overwriting their slots with
 * one shared placeholder recipient, which ValidateRecipients strips out after the base pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Email;
using Aspose.Email.Mapi;
using BodyContentType = Aspose.Email.Mapi.BodyContentType;
using MessageAttachment = Aspose.Email.Mapi.MapiAttachment;
using MessageRecipient = Aspose.Email.Mapi.MapiRecipient;

internal sealed partial class MapiMessageBodyConverter : MessageConverterBase
{
    /// <summary>
    /// Type given to the placeholder recipient built by RecycleRecipient; it is not one of the TO,
    /// CC or BCC types.
    /// </summary>
    private const MapiRecipientType UnspecifiedRecipientType = unchecked((MapiRecipientType)(-1));

    private readonly MapiMessage _message;
    /// <summary>
    /// Created on first use and never reset, so every overwritten slot holds this same instance and
    /// can be found by reference.
    /// </summary>
    private MessageRecipient _recycleRecipient;

    internal MapiMessageBodyConverter(MapiMessage message, DocumentAssemblyContext context)
        : base(context)
    {
        _message = message;
    }

    #region MessageConverterBase implementation

    /// <summary>
    /// Matches the literal RTF control word \objattph; the \b stops it matching a longer control
    /// word that starts the same way.
    /// </summary>
    private static readonly Regex _PlaceholderTagRegex = new Regex(@"\\objattph\b", RegexOptions.Compiled);
    /// <summary>
    /// Shared zero-length array, used as a never-null fallback for data and as empty property
    /// content.
    /// </summary>
    private static readonly byte[] _emptyByteArray = new byte[0];

    protected override bool SetHeaderValue(string contentId, string contentLocationUrl)
    {
        return ConvertEmbeddedItems(_message.Attachments, contentId, contentLocationUrl);
    }

    protected override object ReadResource(string name)
    {
        return FindMatchingItem(_message.Attachments, name);
    }

    protected override string GetContentLocation(object attachment)
    {
        return GetAttachmentContentId((MessageAttachment)attachment);
    }

    [MarkerAttribute2(false)]
    protected override StreamSource4 OpenContentStream(object attachment)
    {
        return new StreamSource4(new MemoryStream(GetByteData((MessageAttachment)attachment)));
    }

    private static byte[] GetByteData(MessageAttachment attachment)
    {
        // Plain file attachments keep their bytes in BinaryData, OLE attachments in ObjectData; a
        // missing source gives an empty array, never null.
        var result = attachment.BinaryData;
        if (result != null)
            return result;
        var objectProperty = attachment.ObjectData;
        if (objectProperty != null)
            if (objectProperty.Data != null)
                return objectProperty.Data;
        return _emptyByteArray;
    }

    protected override void WriteContent(object attachment, MemoryStream stream)
    {
        SetByteData((MessageAttachment)attachment, stream.ToArray());
    }

    private static void SetByteData(MessageAttachment attachment, byte[] data)
    {
        // The data is swapped first; the size property is then shifted by the difference instead
        // of being recomputed. Example: size 1500, old data 1000 bytes, new data 1200 bytes gives
        // 1700.
        var oldData = GetByteDataAndUpdateSize(attachment, data);
        var attachmentSize = attachment.Properties[MapiPropertyTag.PR_ATTACH_SIZE];
        if (attachmentSize == null)
            return;
        var size = attachmentSize.GetInt32();
        // A missing or zero size property is left as it is.
        if (size == 0)
            return;
        var newSize = size - oldData.Length + data.Length;
        attachment.SetProperty(MapiProperty.CreateMapiPropertyFromLong(MapiPropertyTag.PR_ATTACH_SIZE, newSize));
    }

    /// <summary>
    /// Replaces the attachment's bytes and returns the old ones; an attachment with neither binary
    /// nor OLE data throws.
    /// </summary>
    private static byte[] GetByteDataAndUpdateSize(MessageAttachment attachment, byte[] data)
    {
        // Normal file attachment
        var result = attachment.BinaryData;
        if (result != null)
        {
            attachment.BinaryData = data;
            return result;
        }

        // OLE attachment
        var objectProperty = attachment.ObjectData;
        result = objectProperty == null ? null : objectProperty.Data;
        if (result != null)
        {
            SetByteData(objectProperty, data);
            return result;
        }

        throw new InvalidOperationException();
    }

    private static void SetByteData(MapiObjectProperty objectProperty, byte[] data)
    {
        // The new bytes are parsed as a package, and each existing OLE property is refilled from
        // the package stream with the same name.
        var objectData = new DocumentPackage2(new MemoryStream(data));
        // Properties are snapshotted into a list first, so the loop does not enumerate the live
        // collection while entries are written back by tag.
        var oleProperties = new ArrayList(objectProperty.Properties.Count);
        foreach (MapiProperty property in objectProperty.Properties.Values) oleProperties.Add(property);
        foreach (MapiProperty property in oleProperties)
        {
            var name = property.Name;
            MemoryStream oleData = null;
            if (name != null)
                oleData = objectData.akig()[name] as MemoryStream;
            // An unnamed property, or a name with no matching stream in the package, means the OLE
            // object cannot be rebuilt.
            if (oleData == null)
                throw new InvalidOperationException(
                    "The email message contains an invalid or not supported OLE object.");
            var f = new MapiProperty(name, property.Tag, 6L, oleData.ToArray());
            MarkupDetector.brsj(objectProperty.Properties, f.Tag, f);
        }
    }

    #endregion

    #region Body

    protected override FlaggedText __n944b3e62288474dba261fffa()
    {
        return DocumentConverter3.rgc(_message.Body, BodyFormat.PlainText, GetConverterContext());
    }

    protected override FlaggedText __n944b3e62288474dba261fffa(string inlinedAttachmentContentId)
    {
        // Every linked resource of the converted mail has a matching attachment in the message; it
        // is removed here, and the lookup throws if no content id matches.
        var mailMessage = _message.ToMailMessage(new MailConversionOptions());
        foreach (LinkedResource resource in mailMessage.LinkedResources)
            _message.Attachments.RemoveAt(FindAttachmentIndexByContentId(resource.ContentId));
        FlaggedValue<MailMessage> converted = RoundTripThroughMht(mailMessage, inlinedAttachmentContentId);
        mailMessage = converted.GetItem();
        var conversionOptions = new MapiConversionOptions(_message.MessageFormat);
        var message = MapiMessage.FromMailMessage(mailMessage, conversionOptions);
        // Taking index 0 until the list is empty moves the round-tripped attachments into the
        // original message in their original order.
        while (message.Attachments.Count != 0)
        {
            var attachment = message.Attachments[0];
            message.Attachments.RemoveAt(0);
            _message.Attachments.Add(attachment);
        }
        // Only the HTML text is returned; the message's own body is not changed here.
        return new FlaggedText(converted.GetFlag(), message.BodyHtml);
    }

    private int FindAttachmentIndexByContentId(string attachmentContentId)
    {
        for (var i = 0; i < _message.Attachments.Count; i++)
            if (GetAttachmentContentId(_message.Attachments[i]) == attachmentContentId)
                return i;

        throw new InvalidOperationException();
    }

    private static string GetAttachmentContentId(MessageAttachment attachment)
    {
        return attachment.TryGetPropertyString(MapiPropertyTag.PR_ATTACH_CONTENT_ID);
    }

    protected override FlaggedText CreateHtmlBody()
    {
        string body;

        // Filled in document order with one token per \objattph placeholder, then passed to
        // BuildBody.
        var contentIds = new ArrayList();

        body = SubstituteObjectAttachmentTags(contentIds);

        var rtfSource = new StreamSource4(new MemoryStream(MailMessageConverter.Ascii.GetBytes(body)));
        var stream = new MemoryStream();
        var output = new StreamWrapper(stream);
        // The RTF text is encoded and decoded with the same Ascii encoding on both sides of the
        // conversion.
        var result = DocumentConverter2.TryConvertText(rtfSource, output, GetConverterContext(),
            ConversionFlags.Rtf, null);
        body = MailMessageConverter.Ascii.GetString(stream.ToArray());

        if (contentIds.Count > 0)
            body = BuildBody(body, contentIds);

        // The stored HTML property is dropped once the new HTML body has been produced.
        _message.RemoveProperty(MapiPropertyTag.PR_HTML);

        return new FlaggedText(result, body);
    }

    private string SubstituteObjectAttachmentTags(ArrayList contentIds)
    {
        var body = _message.BodyRtf;
        var matches = _PlaceholderTagRegex.Matches(body);
        if (matches.Count == 0)
            return body;
        var sb = new StringBuilder(body);
        // Matches are replaced from last to first, so earlier match indexes stay valid while text
        // of another length is inserted; inserting each token at position 0 leaves the list in
        // document order.
        for (var i = matches.Count - 1; i >= 0; i--)
        {
            var match = matches[i];
            const string randomValue = "_";
            var guid = Guid.NewGuid();
            // Token is an underscore, 32 hex digits and an underscore, 34 characters in all.
            var cid = randomValue + guid.ToString("N") + "_";
            ReplaceTagInStringBuilder(sb, match.Index, match.Length, cid);
            contentIds.Insert(0, cid);
        }

        return sb.ToString();
    }

    private string BuildBody(string body, ArrayList contentIds)
    {
        // Token i is paired with the i-th non-hidden attachment in sorted order; tokens beyond the
        // attachment count are still restored but affect no attachment.
        var attachments = GetMenttionedAttachments();
        var sb = new StringBuilder(body);
        for (var i = 0; i < contentIds.Count; i++)
        {
            var count = ReplaceStringInStringBuilder(sb, (string)contentIds[i], @"\objattph");
            if (i >= attachments.Count)
                continue;
            var attachment = (MessageAttachment)attachments[i];
            // The number of surviving copies decides the attachment's fate: one keeps it, none
            // removes it, and three, for example, add two copies after it.
            switch (count)
            {
                case 1:
                    continue;
                case 0:
                    _message.Attachments.Remove(attachment);
                    break;
                default:
                    ReplaceAttachment(attachment, count - 1);
                    break;
            }
        }

        return sb.ToString();
    }

    private ArrayList GetMenttionedAttachments()
    {
        var result = new ArrayList();
        MessageAttachment it;
        foreach (MessageAttachment tempVar in _message.Attachments)
        {
            it = tempVar;
            if (!IsMenttionedAttachment(it))
                continue;
            result.Add(it);
        }
        result.Sort(AttachmentComparer.Default);
        return result;
    }

    private static bool IsMenttionedAttachment(MessageAttachment item)
    {
        // An attachment counts unless the hidden property exists and is true.
        var hiddenProperty = item.Properties[MapiPropertyTag.PR_ATTACHMENT_HIDDEN];
        if (hiddenProperty != null)
            if (hiddenProperty.GetBoolean())
                return false;
        return true;
    }

    private void ReplaceAttachment(MessageAttachment attachment, int copyCount)
    {
        var index = _message.Attachments.IndexOf(attachment);
        // Each copy goes to index + 1, pushing earlier copies further back, so all copies end up
        // directly after the original.
        for (var i = 0; i < copyCount; i++)
            CopyAttachment(index);
    }

    private void CopyAttachment(int index)
    {
        var attachments = _message.Attachments;
        var nonCopiedAttachment = attachments[index];
        // Adding through the collection gives a new attachment object, which is then refilled from
        // the original, taken off the end and reinserted after the original.
        attachments.Add("1", _emptyByteArray);
        var copyAttachment = attachments[attachments.Count - 1];
        copyAttachment.SetProperty(MapiProperty.CreateMapiPropertyFromBytes(MapiPropertyTag.PR_ATTACH_LONG_FILENAME,
            _emptyByteArray));
        // The attachment number is not carried over to the copy.
        long tag = MapiPropertyTag.PR_ATTACH_NUM;
        CopyProperties(nonCopiedAttachment.Properties, copyAttachment.Properties, tag);
        CopyProperties(nonCopiedAttachment.SubStorages, copyAttachment.SubStorages, tag);
        CopyProperties(nonCopiedAttachment.PropertyStream.Properties, copyAttachment.PropertyStream.Properties,
            tag);
        attachments.RemoveAt(attachments.Count - 1);
        attachments.Insert(index + 1, copyAttachment);
    }

    private static void CopyProperties(MapiPropertyCollection nonCopiedProperties,
        MapiPropertyCollection copyProperties, long skipTag)
    {
        // The target set is cleared first, so it ends up holding exactly the source's entries
        // minus the skipped tag.
        copyProperties.Clear();
        MapiProperty property;
        foreach (MapiProperty it in nonCopiedProperties.Values)
        {
            property = it;
            if (property.Tag == skipTag)
                continue;
            copyProperties.Add(property.Tag, property);
        }
    }

    private static int ReplaceStringInStringBuilder(StringBuilder sb, string source, string target)
    {
        var result = 0;
        // Scans start positions from the end so replacements of another length never shift
        // unscanned text. After a match the scan jumps back a full token length, so overlapping
        // matches are not counted. If the text is shorter than the token the loop never runs and 0
        // is returned.
        for (var i = sb.Length - source.Length; i >= 0;)
            if (StringMatches(sb, i, source))
            {
                ReplaceTagInStringBuilder(sb, i, source.Length, target);
                result++;
                i -= source.Length;
            }
            else
            {
                i--;
            }

        return result;
    }

    private static void ReplaceTagInStringBuilder(StringBuilder sb, int index, int length, string text)
    {
        sb.Remove(index, length);
        sb.Insert(index, text);
    }

    private static bool StringMatches(StringBuilder sb, int index, string text)
    {
        // Guards reads past the end of the builder.
        if (index + text.Length > sb.Length)
            return false;
        for (var i = 0; i < text.Length; i++)
            if (sb[index + i] != text[i])
                return false;

        return true;
    }

    protected override bool ValidateBodyContent(string text, BodyContentType type)
    {
        _message.SetBodyContent(text, type);
        return true;
    }

    protected override bool ValidateBodyProperties()
    {
        // Both rules are always evaluated, even if the first fails; the result is true only if
        // both pass.
        var isValid = ValidateAddress(new HeaderRule(_message));
        if (!ValidateAddress(new RecipientRule(_message)))
            isValid = false;
        return isValid;
    }

    protected override bool ValidateRecipients()
    {
        var removeAlternativeViews = base.ValidateRecipients();

        // Iterates backwards so removing a slot does not shift slots not yet checked.
        if (_recycleRecipient != null)
            for (var i = _message.Recipients.Count - 1; i >= 0; i--)
                if (_message.Recipients[i] == _recycleRecipient)
                    _message.Recipients.RemoveAt(i);

        return removeAlternativeViews;
    }

    protected override bool ValidateRecipientType(MapiRecipientType recipientType)
    {
        var result = base.ValidateRecipientType(recipientType);
        // When any recipient of this type exists, its display name is reassigned and no empty
        // display property is written.
        foreach (MessageRecipient recipient in _message.Recipients)
        {
            if (recipient.RecipientType != recipientType)
                continue;
            recipient.DisplayName = recipient.DisplayName;
            return result;
        }

        // Throws for types other than TO, CC and BCC.
        var tag = GetRecipientDisplayNameTag(recipientType);
        if (!_message.Properties.ContainsKey(tag))
            tag = tag ^ 30L | 31L;
        _message.SetProperty(MapiProperty.CreateMapiPropertyFromBytes(tag, _emptyByteArray));
        return result;
    }

    #endregion

    #region Recipients

    private static long GetRecipientDisplayNameTag(MapiRecipientType recipientType)
    {
        switch (recipientType)
        {
            case MapiRecipientType.MAPI_TO:
                return MapiPropertyTag.PR_DISPLAY_TO;
            case MapiRecipientType.MAPI_CC:
                return MapiPropertyTag.PR_DISPLAY_CC;
            case MapiRecipientType.MAPI_BCC:
                return MapiPropertyTag.PR_DISPLAY_BCC;
            default:
                throw new ArgumentOutOfRangeException(nameof(recipientType));
        }
    }

    protected override int GetRecipientCount(MapiRecipientType recipientType)
    {
        // Returns the count of all recipients regardless of type; callers filter with
        // HasRecipientAt.
        return _message.Recipients.Count;
    }

    protected override bool HasRecipientAt(MapiRecipientType recipientType, int index)
    {
        return _message.Recipients[index].RecipientType == recipientType;
    }

    protected override string GetRecipientDisplayName(MapiRecipientType recipientType, int index)
    {
        return _message.Recipients[index].EmailAddress;
    }

    protected override string GetRecipientAddress(MapiRecipientType recipientType, int index)
    {
        return _message.Recipients[index].DisplayName;
    }

    protected override void SetRecipientAddress(MapiRecipientType recipientType, int index, string displayName)
    {
        _message.Recipients[index].DisplayName = displayName;
    }

    /// <summary>
    /// Moves the recipient to the end of the list; a type that differs from the one requested
    /// throws.
    /// </summary>
    protected override void ResolveRecipient(MapiRecipientType recipientType, int index)
    {
        var recipient = _message.Recipients[index];
        if (recipient.RecipientType != recipientType)
            throw new InvalidOperationException();
        _message.Recipients.RemoveAt(index);
        _message.Recipients.Add(recipient);
    }

    protected override void SetRecipientMailAddress(MapiRecipientType recipientType, MailAddress recipient)
    {
        // Recipients added here always get the SMTP address type.
        _message.Recipients.Add(recipient.Address, "SMTP", recipient.DisplayName, recipientType);
    }

    protected override void __n944b3e62288474dba261fffa(MapiRecipientType recipientType, int index)
    {
        // Overwrites the slot instead of removing it, so indexes of the other recipients stay put
        // until ValidateRecipients strips the placeholders.
        _message.Recipients[index] = RecycleRecipient();
    }

    private MessageRecipient RecycleRecipient()
    {
        if (_recycleRecipient == null)
        {
            // Created through the collection's Add to obtain a recipient object, then detached at
            // once so it is not left in the message.
            _message.Recipients.Add(string.Empty, string.Empty, string.Empty, UnspecifiedRecipientType);
            var index = _message.Recipients.Count - 1;
            _recycleRecipient = _message.Recipients[index];
            _message.Recipients.RemoveAt(index);
        }

        return _recycleRecipient;
    }

    #endregion

    #region Message properties

    protected override BodyContentType GetBodyContentType()
    {
        return _message.BodyType;
    }

    protected override string GetBodyText()
    {
        return _message.BodyHtml;
    }

    /// <summary>
    /// The message subject is what this converter exposes and sets as the body location.
    /// </summary>
    protected override string GetBodyLocation()
    {
        return _message.Subject;
    }

    protected override void SetBodyLocation(string value)
    {
        _message.Subject = value;
    }

    #endregion

    private sealed partial class AttachmentComparer : IComparer
    {
        /// <summary>
        /// Shared instance used by GetMenttionedAttachments to sort the non-hidden attachments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly IComparer Default = new AttachmentComparer();
    }

    private sealed partial class RecipientRule : MessageConverterBase.IAddressHolder
    {
        /// <summary>
        /// Message whose recipients this rule exposes to the base class's address validation, run
        /// alongside HeaderRule.
        /// </summary>
        private readonly MapiMessage _message;

        internal RecipientRule(MapiMessage message)
        {
            _message = message;
        }
    }

    private sealed partial class HeaderRule : MessageConverterBase.IAddressHolder
    {
        /// <summary>
        /// Message this rule exposes to the base class's address validation, run before
        /// RecipientRule.
        /// </summary>
        private readonly MapiMessage _message;

        internal HeaderRule(MapiMessage message)
        {
            _message = message;
        }
    }
}

/// <summary>
/// Interprets integer values through the base interpreter, backed by a fixed table of two labels.
/// </summary>
internal sealed class RatingLabels : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Holds labels only for 0 and 1.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> _labels = new Dictionary<int, string>
    {
        { 0, "Evaluative" },
        { 1, "Average" }
    };
}
