/*
 * Exposes a mail message, loaded as a MapiMessage from the document's stream, as a parsed
 * document: plain text, formatted text, metadata, and attachments as container items and image
 * areas. The message and the attachment container are loaded on first use and cached in fields,
 * and DisposeResources releases both and clears them. Formatted text and the element enumeration
 * are built from the message's HTML body, while plain text comes from GetBodyText. Requests for a
 * specific page return null, so only whole-document text is served.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Aspose.Email.Mapi;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

internal sealed class EmailDocument2 : DocumentParserBase
{
    /// <summary>
    /// Feature names are matched by exact, case-sensitive comparison, and any name not listed
    /// yields false.
    /// </summary>
    public override bool SupportsFeature(string text)
    {
        switch (text)
        {
            case "Images":
            case "FormattedText":
            case "Structure":
            case "Text":
            case "Metadata":
            case "Container":
            case "Search":
            case "Highlight":
                return true;
            default:
                return false;
        }
    }

    public override TextReader GetText(int? pageIndex, TextOptions options)
    {
        // Any page index, including 0, gives null rather than an empty reader; only a null index
        // returns text.
        if (pageIndex != null)
        {
            return null;
        }
        string body = GetBodyText();
        // A null body becomes an empty reader, so a whole-document request never returns null.
        return new StringReader(body == null ? string.Empty : body);
    }

    public override TextReader GetFormattedText(int? pageIndex, FormattedTextOptions options)
    {
        if (pageIndex != null)
        {
            return null;
        }
        // The temporary HTML document wraps the HTML body and is disposed when this block exits,
        // right after its formatted-text reader is returned.
        using (HtmlParserDocument htmlDocument = new HtmlParserDocument(new ParserInput(AreaFilter.bmup(GetMessage().BodyHtml), FileType.HTML), new ParserContext(null, null, null, null)))
        {
            return htmlDocument.GetFormattedText(null, options);
        }
    }

    public override IEnumerable<ContainerItem> GetContainers()
    {
        return GetAttachments().GetItems();
    }

    public override IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, PageAreaOptions options)
    {
        // Image areas come from the attachment items, not from the body, and the page index and
        // options are not used.
        return AreaFilter.bmuq(GetContainers());
    }

    public override IEnumerable<MetadataItem> GetMetadata()
    {
        List<MetadataItem> metadata = new List<MetadataItem>();
        MapiMessage mapiMessage = GetMessage();
        metadata.Add(new MetadataItem("subject", mapiMessage.Subject));
        metadata.Add(new MetadataItem("email-sender", mapiMessage.SenderEmailAddress));
        // The field is already set by the GetMessage call above, so reading it directly here does
        // not see null.
        metadata.Add(new MetadataItem("email-to", MailFileLoader.JoinRecipientsOfType(message.Recipients, MapiRecipientType.MAPI_TO)));
        metadata.Add(new MetadataItem("email-cc", MailFileLoader.JoinRecipientsOfType(message.Recipients, MapiRecipientType.MAPI_CC)));
        return metadata;
    }

    protected override void DisposeResources(bool disposing)
    {
        if (disposing)
        {
            // Each field is set to null after disposal, so a repeated call does not dispose the
            // same object twice.
            if (message != null)
            {
                message.Dispose();
                message = null;
            }
            if (attachments != null)
            {
                attachments.Dispose();
                attachments = null;
            }
        }
        base.DisposeResources(disposing);
    }

    protected override IChangeSession __ne64f21babd7bf89c377766e7()
    {
        return new DocumentElementEnumerator(DocumentLoader2.aewn(AreaFilter.bmup(GetMessage().BodyHtml), null));
    }

    private string GetBodyText()
    {
        MapiMessage mapiMessage = GetMessage();
        // A non-null Body is preferred over any conversion, whatever the body type says.
        if (mapiMessage.Body != null)
        {
            return mapiMessage.Body;
        }
        BodyContentType bodyType;
        // With Body null, HTML bodies are converted from BodyHtml and RTF bodies from BodyRtf,
        // each through AreaFilter.bmup and DocumentLoader2.aewl; any other type returns Body,
        // which is null at this point.
        switch ((bodyType = mapiMessage.BodyType))
        {
            case BodyContentType.Html:
                break;
            default:
                if (bodyType != BodyContentType.Rtf)
                {
                    return mapiMessage.Body;
                }
                return DocumentLoader2.aewl(AreaFilter.bmup(mapiMessage.BodyRtf));
        }
        return DocumentLoader2.aewl(AreaFilter.bmup(mapiMessage.BodyHtml));
    }

    private MapiMessage GetMessage()
    {
        if (message == null)
        {
            // The stream is opened and parsed only once, with the current load options; later
            // calls reuse the cached message.
            message = MailFileLoader.LoadMapiMessage(GetDocument().OpenStream(), GetLoadOptions());
        }
        return message;
    }

    private AttachmentContainer GetAttachments()
    {
        if (attachments == null)
        {
            // The container is built from the message, so this call loads the message first if
            // needed.
            attachments = new AttachmentContainer(GetMessage(), __n21d72a0e6cb6ceca3930f233());
        }
        return attachments;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MapiMessage message;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AttachmentContainer attachments;
}
