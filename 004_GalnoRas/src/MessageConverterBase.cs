/*
 * Converts the parts of an email message through a subclass per message kind; the two static entry
 * points wrap a MapiMessage or MailMessage and run ConvertMessage. That method reads the body type
 * and sets a header from any Word HTML OLE link. It then converts the body by type and checks the
 * body content, body location, body properties and the To, Cc and Bcc recipients, ANDing their
 * flags without stopping at a failure. Recipients of one type are joined with a fixed separator
 * token into one string, converted as text, then written back by matching addresses or slot by
 * slot. As IObjectSerializer it resolves "cid:" references through ReadResource and writes item
 * streams back through WriteContent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using Aspose.Email;
using Aspose.Email.Mapi;

abstract class MessageConverterBase : IObjectSerializer
{
    /// <summary>
    /// Conversion context shared by every DocumentConverter call here and handed to subclasses
    /// through GetConverterContext.
    /// </summary>
    readonly DocumentAssemblyContext context;

    /// <summary>
    /// Receives the body text, which is null unless the body is HTML. It also gets a content id
    /// that is non-null only for Word HTML whose OLE link data is non-empty and passes the "cid:"
    /// check. A false result marks the whole conversion as failed.
    /// </summary>
    [MarkerAttribute2(true)]
    protected abstract bool SetHeaderValue(string bodyText, string contentId);

    protected abstract object ReadResource(string contentId);

    protected abstract string GetContentLocation(object item);

    /// <summary>
    /// Called for every item passed to ConvertEmbeddedItems, before its location is compared, and
    /// by the IObjectSerializer stream overload.
    /// </summary>
    protected abstract StreamSource4 OpenContentStream(object item);

    /// <summary>
    /// Stores converted bytes back on an item; callers pass a MemoryStream that already holds the
    /// whole output.
    /// </summary>
    [MarkerAttribute2(true)]
    protected abstract void WriteContent(object item, MemoryStream content);

    [MarkerAttribute2(true)]
    protected abstract FlaggedText ConvertTextBody();

    [MarkerAttribute2(true)]
    protected abstract FlaggedText ConvertWordHtmlBody(string bodyText);

    [MarkerAttribute2(true)]
    protected abstract FlaggedText CreateHtmlBody();

    [MarkerAttribute2(true)]
    protected abstract bool ValidateBodyContent(string bodyText, BodyContentType bodyType);

    [MarkerAttribute2(true)]
    protected abstract bool ValidateBodyProperties();

    /// <summary>
    /// Recipients are addressed per type by index, and an index below GetRecipientCount may still
    /// be empty, so every loop here checks HasRecipientAt before reading.
    /// </summary>
    protected abstract int GetRecipientCount(MapiRecipientType recipientType);

    protected abstract bool HasRecipientAt(MapiRecipientType recipientType, int index);

    protected abstract string GetRecipientDisplayName(MapiRecipientType recipientType, int index);

    protected abstract string GetRecipientAddress(MapiRecipientType recipientType, int index);

    protected abstract void SetRecipientAddress(MapiRecipientType recipientType, int index, string address);

    protected abstract void RemoveRecipient(MapiRecipientType recipientType, int index);

    protected abstract void ResolveRecipient(MapiRecipientType recipientType, int index);

    protected abstract void SetRecipientMailAddress(MapiRecipientType recipientType, MailAddress address);

    protected abstract BodyContentType GetBodyContentType();

    protected abstract string GetBodyText();

    protected abstract string GetBodyLocation();

    protected abstract void SetBodyLocation(string location);

    protected MessageConverterBase(DocumentAssemblyContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// Each entry point wraps its message in the matching subclass and returns the combined success
    /// of all conversion steps.
    /// </summary>
    internal static bool ConvertMapiMessage(MapiMessage mapiMessage, DocumentAssemblyContext context)
    {
        return ConvertMessage(new MapiMessageBodyConverter(mapiMessage, context));
    }

    internal static bool ConvertMailMessage(MailMessage mailMessage, FileFormatType fileFormatType, DocumentAssemblyContext context)
    {
        return ConvertMessage(new MailMessageAdapter(mailMessage, fileFormatType, context));
    }

    static bool ConvertMessage(MessageConverterBase converter)
    {
        return converter.ConvertMessage();
    }

    /// <summary>
    /// Runs the steps in a fixed order and does not stop at a failed one: a failure only clears
    /// success, so later steps still rewrite their parts of the message.
    /// </summary>
    bool ConvertMessage()
    {
        var bodyType = GetBodyContentType();
        bool isHtmlBody = bodyType == BodyContentType.Html;
        // Only an HTML body's text is read; the Text and Rtf paths are handed null and fetch their
        // own content.
        string bodyText = isHtmlBody ? GetBodyText() : null;
        // The && keeps IsWordDocument from being called with the null text of a non-HTML body.
        bool isWordDocument = isHtmlBody && WordHtmlOleProcessor.IsWordDocument(bodyText);

        // Runs before the body is converted, so SetHeaderValue sees the original body text.
        bool success = UpdateOleLink(bodyText, isWordDocument);

        FlaggedText stream = this.ConvertBody(bodyType, bodyText, isWordDocument);

        if (!stream.GetFlag())
        {
            success = false;
        }

        if (!ValidateBodyContent(stream.GetText(), bodyType))
        {
            success = false;
        }

        if (!this.ConvertBodyLocation())
        {
            success = false;
        }

        if (!ValidateBodyProperties())
        {
            success = false;
        }

        if (!ValidateRecipients())
        {
            success = false;
        }

        return success;
    }

    private bool UpdateOleLink(string bodyText, bool isWordDocument)
    {
        string oleLinkData = isWordDocument ? WordHtmlOleProcessor.GetOleLinkData(bodyText) : null;
        // contentId stays null when the body is not Word HTML, when the link data is null or
        // empty, or when GetContentId rejects it.
        string contentId = !string.IsNullOrEmpty(oleLinkData) ? GetContentId(oleLinkData) : null;
        return SetHeaderValue(bodyText, contentId);
    }

    /// <summary>
    /// Converts each item in place and returns false if any converted item reported failure, while
    /// still processing the rest. An item whose content location matches bodyLocation goes through
    /// WordHtmlOleProcessor.RewriteEmbeddedObjects with this instance as serializer. Every other
    /// item goes through DocumentConverter3.rgc, and so does every item when bodyLocation is null
    /// or empty.
    /// </summary>
    protected bool ConvertEmbeddedItems(IEnumerable items, string name, string bodyLocation)
    {
        object current = default(object);
        bool success = true;

        foreach (var item in items)
        {
            current = item;
            var stream = OpenContentStream(current);

            if (string.IsNullOrEmpty(bodyLocation) || !LocationsMatch(bodyLocation, GetContentLocation(current)))
            {
                MemoryStream memoryStream = new MemoryStream();
                var output = new StreamWrapper(memoryStream);
                // A null result leaves the item untouched and does not affect success; otherwise
                // the buffer is written back even when the flag reports failure.
                var result = DocumentConverter3.rgc(stream, output, context);
                if (result != null)
                {
                    WriteContent(current, memoryStream);
                    if (!result.GetFlag())
                    {
                        success = false;
                    }
                }
                continue;
            }

            // A null result skips the item without changing success.
            var imageMemoryStream = WordHtmlOleProcessor.RewriteEmbeddedObjects(stream.GetUnderlyingStream(), context, name, this);
            if (imageMemoryStream == null)
            {
                continue;
            }

            WriteContent(current, imageMemoryStream.GetItem());
            if (!imageMemoryStream.GetFlag())
            {
                success = false;
            }
        }

        return success;
    }

    object IObjectSerializer.__nd7568daf73f04d8c79ff95a8(string reference)
    {
        return ResolveContentReference(reference);
    }

    /// <summary>
    /// References that fail the "cid:" check give null without calling ReadResource.
    /// </summary>
    object ResolveContentReference(string reference)
    {
        string entryId = GetContentId(reference);
        if (entryId == null)
        {
            return null;
        }

        var entry = ReadResource(entryId);
        return entry;
    }

    /// <summary>
    /// Returns null when TextUtilities.EqualsIgnoreCaseFast rejects the reference against "cid:";
    /// otherwise it returns the reference without its first four characters, the length of "cid:".
    /// </summary>
    static string GetContentId(string reference)
    {
        if (!TextUtilities.EqualsIgnoreCaseFast(reference, "cid:"))
        {
            return null;
        }

        string cid = reference.Substring(4);
        return cid;
    }

    /// <summary>
    /// Returns the first item whose content location matches by LocationsMatch, or null when none
    /// does or items is empty.
    /// </summary>
    protected object FindMatchingItem(IEnumerable items, string location)
    {
        object current = null;

        foreach (var item in items)
        {
            current = item;
            if (LocationsMatch(location, GetContentLocation(current)))
            {
                return current;
            }
        }

        return null;
    }

    static bool LocationsMatch(string first, string second)
    {
        return TextUtilities.EqualsCaseSensitive(first, second);
    }

    StreamSource4 IObjectSerializer.__nd7568daf73f04d8c79ff95a8(object item)
    {
        var result = OpenContentStream(item);
        return result;
    }

    void IObjectSerializer.__nd7568daf73f04d8c79ff95a8(object item, StreamSource4 source)
    {
    }

    /// <summary>
    /// Hands out a fresh in-memory buffer; the write-back overload below casts the base stream to
    /// MemoryStream, so it needs wrappers built around a MemoryStream like this one.
    /// </summary>
    [MarkerAttribute2(false)]
    StreamWrapper IObjectSerializer.__ncfbb75f6050f4e215a9a490c(object item)
    {
        var stream = new MemoryStream();
        var wrapper = new StreamWrapper(stream);
        return wrapper;
    }

    void IObjectSerializer.__nd7568daf73f04d8c79ff95a8(object item, StreamWrapper output)
    {
        var stream = (MemoryStream)output.GetBaseStream();
        WriteContent(item, stream);
    }

    /// <summary>
    /// Text and Rtf bodies go to the subclass and HTML to ConvertHtmlBody. Any other
    /// BodyContentType throws, so a new body type needs a case here.
    /// </summary>
    private FlaggedText ConvertBody(BodyContentType bodyType, string bodyText, bool isWordDocument)
    {
        switch (bodyType)
        {
            case BodyContentType.Text:
                {
                    var textBody = ConvertTextBody();
                    return textBody;
                }
            case BodyContentType.Html:
                var htmlBody = this.ConvertHtmlBody(bodyText, isWordDocument);
                return htmlBody;
            case BodyContentType.Rtf:
                return CreateHtmlBody();
        }

        throw new ArgumentOutOfRangeException("bodyType");
    }

    /// <summary>
    /// Word HTML is left to the subclass; any other HTML is converted by DocumentConverter3.rgc as
    /// BodyFormat.Html.
    /// </summary>
    private FlaggedText ConvertHtmlBody(string bodyText, bool isWordDocument)
    {
        if (isWordDocument)
        {
            return ConvertWordHtmlBody(bodyText);
        }

        var converted = DocumentConverter3.rgc(bodyText, BodyFormat.Html, context);
        return converted;
    }

    /// <summary>
    /// Saves the message as MHT, converts that stream with ConversionFlags.Mhtml and the given
    /// subject, and loads the output back as a new MailMessage. The returned flag is the
    /// TryConvertText result, and the reloaded message is returned even when that flag is false.
    /// </summary>
    protected FlaggedValue<MailMessage> RoundTripThroughMht(MailMessage mailMessage, string subject)
    {
        MhtSaveOptions options = new MhtSaveOptions
        {
            MhtFormatOptions = MhtFormatOptions.None
        };
        MemoryStream inputMemoryStream = new MemoryStream();

        mailMessage.Save(new StreamWrapper(inputMemoryStream).GetStream(), options);

        // Save leaves the position at the end; rewinding lets the converter read the saved MHT
        // from its start.
        inputMemoryStream.Position = 0;
        MemoryStream outputMemoryStream = new MemoryStream();

        StreamSource4 inputStream = new StreamSource4(inputMemoryStream);
        var output = new StreamWrapper(outputMemoryStream);
        var successful = DocumentConverter2.TryConvertText(inputStream, output, context, ConversionFlags.Mhtml, subject);
        // The same rewind, for the converted output before it is loaded back.
        outputMemoryStream.Position = 0;

        var resultMessage = MailMessageConverter.LoadMailMessage(new StreamSource4(outputMemoryStream), FileFormatType.Mht, context.GetUserData());
        var resultDocument = new FlaggedValue<MailMessage>(successful, resultMessage);
        return resultDocument;
    }

    /// <summary>
    /// A null or empty body location counts as success without conversion; the location is written
    /// back only when the converted text differs.
    /// </summary>
    private bool ConvertBodyLocation()
    {
        var from = GetBodyLocation();
        var result = ConvertText(from);
        if (result == null)
        {
            return true;
        }

        if (result.GetText() != from)
        {
            SetBodyLocation(result.GetText());
        }

        return result.GetFlag();
    }

    /// <summary>
    /// Unchanged text returns its flag without a write. Changed text that converted successfully is
    /// parsed as an address list and only its first address is kept. An empty MailAddress is used
    /// when that text is empty or yields no address. On failure the converted text becomes the
    /// second constructor argument beside an empty first one.
    /// </summary>
    protected bool ValidateAddress(IAddressHolder addressHolder)
    {
        var bodyString = addressHolder.GetAddress();
        var result = ConvertText(bodyString);
        if (result == null)
        {
            return true;
        }

        if (result.GetText() == bodyString)
        {
            return result.GetFlag();
        }

        MailAddress mailAddress = null;
        if (result.GetFlag())
        {
            if (!string.IsNullOrEmpty(result.GetText()))
            {
                var addresses = (MailAddressCollection)result.GetText();
                if (addresses.Count != 0)
                {
                    mailAddress = addresses[0];
                }
            }

            mailAddress = mailAddress ?? new MailAddress(string.Empty, true);
        }
        else
        {
            mailAddress = new MailAddress(string.Empty, result.GetText(), true);
        }

        addressHolder.SetAddress(mailAddress);
        return result.GetFlag();
    }

    /// <summary>
    /// Returns null for null or empty input, which every caller treats as success with nothing to
    /// write back.
    /// </summary>
    private FlaggedText ConvertText(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return null;
        }

        string text = value;
        var result = DocumentConverter3.rgc(text, BodyFormat.Text, context);
        return result;
    }

    /// <summary>
    /// All three recipient types are checked even after a failure, so each list still gets
    /// rewritten.
    /// </summary>
    protected virtual bool ValidateRecipients()
    {
        bool success = ValidateRecipientType(MapiRecipientType.MAPI_TO);

        if (!ValidateRecipientType(MapiRecipientType.MAPI_CC))
        {
            success = false;
        }

        if (!ValidateRecipientType(MapiRecipientType.MAPI_BCC))
        {
            success = false;
        }

        return success;
    }

    /// <summary>
    /// Joins the recipients of one type, converts them as text and writes back only on change. A
    /// successful conversion is reconciled address by address in UpdateRecipients, and a failed one
    /// is copied back slot by slot in ReplaceRecipients.
    /// </summary>
    protected virtual bool ValidateRecipientType(MapiRecipientType recipientType)
    {
        string recipients = this.BuildRecipientList(recipientType);
        var result = ConvertText(recipients);
        if (result == null)
        {
            return true;
        }

        if (result.GetText() == recipients)
        {
            return result.GetFlag();
        }

        if (result.GetFlag())
        {
            this.UpdateRecipients(recipientType, result.GetText());
        }
        else
        {
            this.ReplaceRecipients(recipientType, result.GetText());
        }

        return result.GetFlag();
    }

    /// <summary>
    /// Joins the present recipients with the separator token between them, using each one's address
    /// or else its display name. Example: slots 0 and 2 hold a and c while slot 1 is empty, giving
    /// a, token, c. isFirst turns true after the first append, so no token leads the string.
    /// </summary>
    private string BuildRecipientList(MapiRecipientType recipientType)
    {
        StringBuilder recipientsBuilder = new StringBuilder();
        int recipientCount = GetRecipientCount(recipientType);
        bool isFirst = false;

        for (int i = 0; i < recipientCount; i++)
        {
            if (HasRecipientAt(recipientType, i))
            {
                if (isFirst)
                {
                    recipientsBuilder.Append("{A3C3951D-2D2B-4CB7-E713-A4CAF7653926}");
                }

                recipientsBuilder.Append(this.GetRecipientText(recipientType, i));
                isFirst = true;
            }
        }

        return recipientsBuilder.ToString();
    }

    /// <summary>
    /// Parses each piece as addresses. Every address with a non-empty OriginalAddressString is
    /// looked up among existing recipients by address, then by display name. A match is resolved
    /// and recipientCount drops by one, so later searches and the final removal only see indices
    /// below it. An address without a match goes to SetRecipientMailAddress. Empty pieces are
    /// skipped because the splitter yields them for an empty string or a trailing token.
    /// </summary>
    private void UpdateRecipients(MapiRecipientType recipientType, string recipients)
    {
        string addressString = default(string);
        int recipientCount = GetRecipientCount(recipientType);

        if (!string.IsNullOrEmpty(recipients))
        {
            foreach (string v in new SeparatedStringEnumerator(recipients))
            {
                addressString = v;
                if (string.IsNullOrEmpty(addressString))
                {
                    continue;
                }

                var addresses = (MailAddressCollection)addressString;
                foreach (MailAddress address in addresses)
                {
                    if (!string.IsNullOrEmpty(address.OriginalAddressString))
                    {
                        int j = -1;
                        var addressValue = address.Address;
                        if (!string.IsNullOrEmpty(addressValue))
                        {
                            j = this.FindRecipient(recipientType, addressValue, false, recipientCount);
                        }

                        if (j == -1)
                        {
                            addressValue = address.DisplayName;
                            if (!string.IsNullOrEmpty(addressValue))
                            {
                                j = this.FindRecipient(recipientType, addressValue, true, recipientCount);
                            }
                        }

                        if (j != -1)
                        {
                            ResolveRecipient(recipientType, j);
                            recipientCount--;
                            continue;
                        }

                        SetRecipientMailAddress(recipientType, address);
                    }
                }
            }
        }

        // Removes every present recipient below recipientCount, counting down so each removal is
        // above every index still to be visited.
        for (int i = recipientCount - 1; i >= 0; i--)
        {
            if (HasRecipientAt(recipientType, i))
            {
                RemoveRecipient(recipientType, i);
            }
        }
    }

    /// <summary>
    /// Returns the first present index below recipientCount whose display name or address, as
    /// chosen by matchDisplayName, equals value with ==; returns -1 when none does.
    /// </summary>
    private int FindRecipient(Aspose.Email.Mapi.MapiRecipientType recipientType, string value, bool matchDisplayName, int recipientCount)
    {
        for (int recipient = 0; recipient < recipientCount; recipient++)
        {
            if (HasRecipientAt(recipientType, recipient))
            {
                string n = matchDisplayName ? GetRecipientDisplayName(recipientType, recipient) : GetRecipientAddress(recipientType, recipient);
                if (n == value)
                {
                    return recipient;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Writes the nth piece to the nth present slot, skipping empty slots, and only where the piece
    /// differs from the slot's current text. Example: with slots 0 and 2 present and pieces x and
    /// y, x goes to slot 0 and y to slot 2.
    /// </summary>
    private void ReplaceRecipients(Aspose.Email.Mapi.MapiRecipientType recipientType, string recipients)
    {
        string recipient = default(string);
        int count = 0;

        using (IEnumerator<string> enmr = new SeparatedStringEnumerator(recipients).GetEnumerator())
        {
            while (enmr.MoveNext())
            {
                recipient = enmr.Current;

                while (!HasRecipientAt(recipientType, count))
                { 
                    count++;
                }

                if (this.GetRecipientText(recipientType, count) != recipient)
                {
                    SetRecipientAddress(recipientType, count, recipient);
                }

                count++;
            }
        }
    }

    /// <summary>
    /// Returns the address when non-empty, else the display name, else an empty string when the
    /// display name is null. BuildRecipientList and ReplaceRecipients both use this, so the texts
    /// they compare are built alike.
    /// </summary>
    private string GetRecipientText(Aspose.Email.Mapi.MapiRecipientType recipientType, int index)
    {
        string address = GetRecipientAddress(recipientType, index);
        if (!string.IsNullOrEmpty(address))
        {
            return address;
        }

        address = GetRecipientDisplayName(recipientType, index);
        if (address != null)
        {
            return address;
        }

        return string.Empty;
    }

    protected DocumentAssemblyContext GetConverterContext()
    {
        var result = context;
        return result;
    }

    /// <summary>
    /// Splits a string on the 38-character separator token that BuildRecipientList inserts. The
    /// object is its own enumerator: GetEnumerator resets and returns this, so a second enumeration
    /// restarts the shared position.
    /// </summary>
    sealed class SeparatedStringEnumerator : IEnumerable<string>, IEnumerable, IEnumerator<string>, IDisposable,
        IEnumerator
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        readonly string source;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        string current;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int position;
        internal SeparatedStringEnumerator(string recipients)
        {
            source = recipients;
            Reset();
        }

        public IEnumerator<string> GetEnumerator()
        {
            Reset();
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Example: "a", token, "b" (length 40) yields "a" with position 39, then "b" with position
        /// 78, then stops because 78 exceeds 40. An empty source yields one empty piece, and so
        /// does a trailing token, because position then equals Length and the search falls back to
        /// Length.
        /// </summary>
        public bool MoveNext()
        {
            if (position > source.Length)
            {
                return false;
            }

            int recipientIndex = source.IndexOf("{A3C3951D-2D2B-4CB7-E713-A4CAF7653926}", position);
            if (recipientIndex == -1)
            {
                recipientIndex = source.Length;
            }

            current = source.Substring(position, recipientIndex - position);
            // Skips past the token, whose length is 38; once no token remains this jumps beyond
            // Length and ends the enumeration.
            position = recipientIndex + 38;
            return true;
        }

        public void Reset()
        {
            current = null;
            position = 0;
        }

        public string Current
        {
            get
            {
                var value = current;
                return value;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }
    }

    /// <summary>
    /// Lets ValidateAddress read an address as text and store the parsed MailAddress back.
    /// </summary>
    internal interface IAddressHolder
    {
        void SetAddress(MailAddress address);
        string GetAddress();
    }
}

/// <summary>
/// Name table for the two int values: 0 is Normal and 1 is Reversed.
/// </summary>
sealed class ReadingOrderTable : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> valueNames = new Dictionary<int, string>
    {
        { 0, "Normal" },
        { 1, "Reversed" }
    };
}
