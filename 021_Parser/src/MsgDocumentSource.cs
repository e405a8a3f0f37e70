using System.Collections.Generic;
using System.IO;
using Aspose.Email.Mapi;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

/// <summary>
/// Represents the Outlook Message.
/// </summary>
internal sealed class MsgDocumentSource : DocumentBase
{
    private MapiMessage message;
    private AttachmentContainer2 attachments;

    /// <summary>
    /// Determines whether the specified format is supported.
    /// </summary>
    /// <param name="format">The format.</param>
    /// <returns>
    /// <value>
    /// <c>true</c> if the specified format is supported; otherwise, <c>false</c>.
    /// </value>
    /// </returns>
    public override bool IsValid(string format)
    {
        // Eight format identifiers map to this message reader.
        return format == ResourceStrings.azv(844098219)
            || format == ResourceStrings.azv(844098601)
            || format == ResourceStrings.azv(844098777)
            || format == ResourceStrings.azv(844098582)
            || format == ResourceStrings.azv(844098235)
            || format == ResourceStrings.azv(844097990)
            || format == ResourceStrings.azv(844098618)
            || format == ResourceStrings.azv(844075296);
    }

    /// <summary>
    /// Gets the text from the page under certain page number.
    /// </summary>
    /// <param name="pageNumber">The page number; <c>null</c> to get full text of the file.</param>
    /// <param name="options">The options.</param>
    /// <returns>The text reader.</returns>
    public override TextReader GetPageReader(int? pageNumber, FlagsState options)
    {
        // A message is treated as a single page. Any page-specific request returns null, and only
        // the full text is available.
        if (pageNumber.HasValue)
            return null;
        string bodyText = this.GetBodyText();
        // A missing body gives an empty reader rather than null.
        return new StringReader(bodyText == null ? "" : bodyText);
    }

    /// <summary>
    /// Gets HTML text from the page under certain page number.
    /// </summary>
    /// <param name="pageNumber">The page number; <c>null</c> to get full text of the file.</param>
    /// <param name="options">The options.</param>
    /// <returns>The text reader.</returns>
    public override TextReader GetPageTextReader(int? pageNumber, FormattedTextOptions2 options)
    {
        if (pageNumber.HasValue)
            return null;
        // The HTML body is passed through the Words-based reader, and the result is returned
        // before that reader is disposed.
        using (WordsDocumentReader reader = new WordsDocumentReader(new SourceInfo(DocumentUtilities.ToStringStream(this.GetMessage().BodyHtml), FileType.HTML), new ConversionContext(null, null, null, null)))
        {
            return reader.GetPageTextReader(null, options);
        }
    }

    /// <summary>
    /// Gets the container items.
    /// </summary>
    /// <returns>The container items.</returns>
    public override IEnumerable<ContainerItem> GetEncoding()
    {
        // The attachments are exposed as the container items of the message.
        return this.GetAttachments().Items();
    }

    /// <summary>
    /// Gets the image areas of the document.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    /// <param name="options">The options.</param>
    /// <returns>The enumerable list of image areas.</returns>
    public override IEnumerable<PageImageArea> GetImageAreas(int? pageNumber, PlacedBounds options)
    {
        return DocumentUtilities.GetBoundingRectangle(this.GetEncoding());
    }

    /// <summary>
    /// Gets the document meta data.
    /// </summary>
    /// <returns>The meta data.</returns>
    public override IEnumerable<MetadataItem> GetMetadata()
    {
        MapiMessage mapiMessage = this.GetMessage();
        List<MetadataItem> properties = new List<MetadataItem>();
        properties.Add(new MetadataItem(ResourceStrings.azv(844075550), mapiMessage.Subject));
        properties.Add(new MetadataItem(ResourceStrings.azv(844076322), mapiMessage.SenderEmailAddress));
        // This reads the field directly instead of calling GetMessage, so it relies on the
        // GetMessage call above to have loaded the message.
        string recipientsTo = MailLoader.JoinRecipients(this.message.Recipients, MapiRecipientType.MAPI_TO);
        properties.Add(new MetadataItem(ResourceStrings.azv(844076511), recipientsTo));
        string recipientsCc = MailLoader.JoinRecipients(this.message.Recipients, MapiRecipientType.MAPI_CC);
        properties.Add(new MetadataItem(ResourceStrings.azv(844076492), recipientsCc));
        return properties;
    }

    /// <summary>
    /// Releases the unmanaged resources used by this class and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected override void ReleaseResources(bool disposing)
    {
        // The message and the attachment container are both released and nulled, so repeated
        // disposal does nothing.
        if (disposing)
        {
            if (this.message != null)
            {
                this.message.Dispose();
                this.message = null;
            }
            if (this.attachments != null)
            {
                this.attachments.Dispose();
                this.attachments = null;
            }
        }

        base.ReleaseResources(disposing);
    }

    /// <summary>
    /// Gets the document structure built from the HTML body.
    /// </summary>
    /// <returns>The document structure.</returns>
    protected override ArchiveEntryBase GetStructure()
    {
        // The structure is built from the HTML body, not from the plain text or RTF body.
        return new DocumentElementEnumerator(DocumentFactory.etl(DocumentUtilities.ToStringStream(this.GetMessage().BodyHtml), (LoadOptions)null));
    }

    private string GetBodyText()
    {
        MapiMessage mapiMessage = this.GetMessage();
        // A plain-text body is preferred. Otherwise the text is extracted from the HTML or RTF
        // body, according to the body type.
        if (mapiMessage.Body != null)
            return mapiMessage.Body;
        switch (mapiMessage.BodyType)
        {
            case BodyContentType.Html:
                return DocumentFactory.api(DocumentUtilities.ToStringStream(mapiMessage.BodyHtml));
            case BodyContentType.Rtf:
                return DocumentFactory.api(DocumentUtilities.ToStringStream(mapiMessage.BodyRtf));
        }
        // For any other body type, the null body is returned, and callers must handle null.
        return mapiMessage.Body;
    }

    private MapiMessage GetMessage()
    {
        if (this.message == null)
        {
            // The message is loaded only on first use and then cached, and it is disposed in
            // ReleaseResources.
            this.message = MailLoader.LoadMapiMessage(this.GetSource().OpenStream(), GetLoadOptions());
        }
        return this.message;
    }

    private AttachmentContainer2 GetAttachments()
    {
        // The attachment container is built on the message, so it also forces the message to load.
        if (this.attachments == null)
            this.attachments = new AttachmentContainer2(this.GetMessage(), GetRoot());
        return this.attachments;
    }
}
