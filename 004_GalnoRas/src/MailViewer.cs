/*
 * Presents an mbox mailbox as a viewable document whose attachments are its messages. LoadDocument
 * parses the stream into an MboxMessageReader and builds the MailStorageRenderer from it, and
 * ViewDocument stores the options that CreateQueryOptions turns into a query. Item counts, page
 * counts and the message list come through that renderer, so loading must precede CreateViewInfo
 * and GetAttachments, and the options must be set before any query is built. Messages are named by
 * MessageId or by position, and LoadStream rebuilds the same names to find the message to save.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

internal sealed class MailViewer : DocumentLoader7<MboxMessageReader>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MailStorageOptions _options;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MailStorageRenderer _renderer;

    private MailStorageOptions GetOptions()
    {
        return _options;
    }

    private void SetOptions(MailStorageOptions options)
    {
        _options = options;
    }

    public MailStorageRenderer GetViewContext()
    {
        return _renderer;
    }

    private void SetRenderer(MailStorageRenderer renderer)
    {
        _renderer = renderer;
    }

    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        List<Page> pages = CreatePages();
        IndexRange query = CreateQueryOptions();
        int itemCount = GetViewContext().GetItemCount(query, cancellationToken);
        return new MboxViewInfo(FileType(), pages, itemCount);
    }

    public IndexRange CreateQueryOptions()
    {
        var query = new IndexRange();
        // Copies MaxItems, AddressFilter and TextFilter from the stored options onto the query;
        // until ViewDocument has run, GetOptions returns null and these lines throw.
        query.Priority = GetOptions().MaxItems;
        query.Title(GetOptions().AddressFilter);
        query.Label(GetOptions().TextFilter);
        return query;
    }

    public override void ViewDocument(BaseViewOptions viewOptions)
    {
        SetOptions(viewOptions.MailStorageOptions);
    }

    protected override int CountPages()
    {
        // When IsLoaded() is true the count is fixed at 1; otherwise the renderer counts pages for
        // the current query.
        if (IsLoaded())
        {
            return 1;
        }
        IndexRange query = CreateQueryOptions();
        return GetViewContext().GetPageCount(query);
    }

    private List<Page> CreatePages()
    {
        var pages = new List<Page>();
        // PageCount() is called on every loop test, numbering starts at 1, and every page gets the
        // same fixed size of 612 by 792.
        for (int number = 1; number <= PageCount(); number++)
        {
            pages.Add(new Page(number, true, 612, 792));
        }
        return pages;
    }

    public override List<Attachment> GetAttachments(CancellationToken cancellationToken)
    {
        var attachments = new List<Attachment>();
        GetLogger().Trace("Reading messages.");
        int index = 1;
        // One buffer is reused for all messages: each message is saved as MSG only to measure its
        // size, then the buffer is truncated to zero for the next one.
        var buffer = new MemoryStream();
        foreach (Aspose.Email.MailMessage message in GetViewContext().GetAllMessages())
        {
            CancellationHelper.ThrowIfCancelled(cancellationToken, GetLogger());
            // A message without a MessageId is named by its 1-based position, e.g. a third message
            // with no id becomes "msg-3"; index counts every message, with or without an id.
            string id = string.IsNullOrEmpty(message.MessageId) ? "msg-" + index.ToString() : message.MessageId;
            string fileName = id + GalnoRas.Viewer.FileType.MSG.Extension;
            message.Save(buffer, Aspose.Email.SaveOptions.DefaultMsg);
            var attachment = new Attachment(id, fileName, fileName, GalnoRas.Viewer.FileType.MSG, buffer.Length);
            attachments.Add(attachment);
            buffer.SetLength(0L);
            index++;
        }
        buffer.Dispose();
        return attachments;
    }

    protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken)
    {
        try
        {
            // When this check holds, an empty reader over Stream.Null is set and loading returns
            // without creating a renderer.
            if (UnitScale.Points.Validate() && (((150 << 18 | 14) ^ 5) & NativeInvoker.InvokeInt(typeof(LoadOptions).FullName)) << 2 != 4194348)
            {
                SetDocument(new MboxMessageReader(Stream.Null, null));
                return;
            }
            // The reader is built from the document stream together with the license state, and
            // the renderer needs the loaded reader and the load options.
            SetDocument(MboxLoader.LoadMbox(GetDocumentStream(), LicenseLoader2.HasBaseLicense(), LicenseLoader2.GetLicenseName()));
            SetRenderer(new MailStorageRenderer(GetDocument(), loadOptions, GetLogger()));
        }
        catch (Aspose.Email.AsposeException)
        {
            // Parse errors from the email library surface as a viewer exception with the
            // corrupted-file message; other exceptions pass through unchanged.
            throw new GalnoRasViewerException(ErrorMessages.FileCorrupted());
        }
    }

    public override OptionalString LoadStream(string attachmentName, Stream destination, CancellationToken cancellationToken)
    {
        GetLogger().Trace("Saving attachment " + attachmentName);
        CancellationHelper.ThrowIfCancelled(cancellationToken, GetLogger());
        int index = 1;
        // Messages come from the reader itself with the same naming as GetAttachments, so names
        // only match if both enumerations give the same order. The first match is saved as MSG,
        // and an empty result means success.
        foreach (Aspose.Email.MailMessage message in GetDocument().ReadMessages())
        {
            CancellationHelper.ThrowIfCancelled(cancellationToken, GetLogger());
            string id = string.IsNullOrEmpty(message.MessageId) ? "msg-" + index.ToString() : message.MessageId;
            if (id == attachmentName)
            {
                message.Save(destination, Aspose.Email.SaveOptions.DefaultMsg);
                return OptionalString.Empty();
            }
            index++;
        }
        // When no message matches, the not-found message is returned instead of throwing.
        return OptionalString.Of(ErrorMessages.AttachmentNotFound(attachmentName));
    }
}
