/*
 * Presents a PST mailbox as a viewable document. ViewDocument stores the Outlook view options, and
 * for PNG output it passes ExtractText to the renderer; those options then drive the query that
 * counts pages and the choice of which folder names are listed. CreateViewInfo builds one
 * fixed-size page per counted page and adds the folder names. GetAttachments exposes each message
 * of the whole storage as an .msg attachment keyed by its entry ID, and LoadStream writes a
 * message out again by that key.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;


internal sealed class OutlookViewHandler : DocumentLoader7<Aspose.Email.Storage.Pst.PersonalStorage>
{
    /// <summary>
    /// Only ViewDocument assigns this, and CreateQuery and GetFolderNames dereference it, so they
    /// fail with a null reference until ViewDocument has run.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GalnoRas.Viewer.Options.OutlookOptions outlookOptions;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PstMailRenderer storage;

    private GalnoRas.Viewer.Options.OutlookOptions GetOutlookOptions()
    {
        return outlookOptions;
    }

    private void SetOutlookOptions(GalnoRas.Viewer.Options.OutlookOptions opts)
    {
        outlookOptions = opts;
    }

    public PstMailRenderer GetStorage()
    {
        return storage;
    }

    private void SetStorage(PstMailRenderer value)
    {
        storage = value;
    }

    protected override void LoadDocument(GalnoRas.Viewer.Options.LoadOptions loadOptions, GalnoRas.Viewer.Options.BaseViewOptions viewOptions, CancellationToken cancellationToken)
    {
        // The invoker receives the handler, the load options, the view options and the token in
        // that order, along with the code stream from ResourceLoader5.
        object[] arguments = new object[4];
        arguments[0] = this;
        arguments[1] = loadOptions;
        arguments[2] = viewOptions;
        arguments[3] = cancellationToken;
        Invoker invoker = ResourceLoader5.GetInvoker();
        Stream code = ResourceLoader5.GetCodeStream();
        invoker.Invoke(code, "p77hIR@'K7", arguments);
    }

    protected override int GetPagesCount()
    {
        // Once IsLoaded reports true, the count is fixed at 1; otherwise the renderer counts pages
        // against a query built from the current Outlook options, so changing those options
        // changes the count.
        if (IsLoaded())
            return 1;
        RenderOptions query = CreateQuery();
        return GetStorage().CountPages(query);
    }

    /// <summary>
    /// With no folder set, this lists the display names of the storage's top-level folders; with a
    /// folder path set, it lists only the immediate subfolders of that folder, not the folder
    /// itself.
    /// </summary>
    private List<string> GetFolderNames(CancellationToken token)
    {
        List<string> dirs = new List<string>();
        if (string.IsNullOrEmpty(GetOutlookOptions().Folder))
        {
            foreach (Aspose.Email.Storage.Pst.FolderInfo folderInfo in GetStorage().GetFolders())
            {
                CancellationHelper.ThrowIfCancelled(token, GetLogger());
                dirs.Add(folderInfo.DisplayName);
            }
        }
        else
        {
            Aspose.Email.Storage.Pst.FolderInfo folderInfo = GetStorage().FindFolderByPath(GetOutlookOptions().Folder);
            foreach (Aspose.Email.Storage.Pst.FolderInfo subFolder in folderInfo.GetSubFolders())
            {
                CancellationHelper.ThrowIfCancelled(token, GetLogger());
                dirs.Add(subFolder.DisplayName);
            }
        }

        return dirs;
    }

    /// <summary>
    /// Returns parsing options that were set by user via view options
    /// </summary>
    /// <returns></returns>
    public RenderOptions CreateQuery()
    {
        // A new RenderOptions is built on each call, copying the folder, the per-folder item cap
        // and both filters, so the next query picks up any later option changes.
        RenderOptions parsingOptions = new RenderOptions();
        parsingOptions.SetFolder(GetOutlookOptions().Folder);
        parsingOptions.SetMaxItems(GetOutlookOptions().MaxItemsInFolder);
        parsingOptions.SetAddressFilter(GetOutlookOptions().AddressFilter);
        parsingOptions.SetTextFilter(GetOutlookOptions().TextFilter);
        return parsingOptions;
    }

    public override void ViewDocument(GalnoRas.Viewer.Options.BaseViewOptions view)
    {
        SetOutlookOptions(view.OutlookOptions);
        // For PNG output, ExtractText becomes the renderer's hide-bodies setting; other view types
        // leave that setting unchanged.
        if (view is GalnoRas.Viewer.Options.PngViewOptions)
        {
            GetStorage().SetHideBodies((view as GalnoRas.Viewer.Options.PngViewOptions).ExtractText);
        }
    }

    protected override GalnoRas.Viewer.Results.ViewInfo CreateViewInfo(CancellationToken token)
    {
        CancellationHelper.ThrowIfCancelled(token, GetLogger());
        // Pages are built before folder names, so a cancellation during folder listing discards
        // pages that were already built.
        List<GalnoRas.Viewer.Results.Page> pages = CreatePages(token);

        List<string> foldersPathes = GetFolderNames(token);

        return new GalnoRas.Viewer.Results.OutlookViewInfo(FileType(), pages, foldersPathes);
    }

    private List<GalnoRas.Viewer.Results.Page> CreatePages(CancellationToken token)
    {

        List<GalnoRas.Viewer.Results.Page> pages = new List<GalnoRas.Viewer.Results.Page>();

        for (int i = 1; i <= PageCount(); i++)
        {
            CancellationHelper.ThrowIfCancelled(token, GetLogger());
            // Pages are numbered from 1 to PageCount inclusive, each flagged true with a fixed
            // size of 612 by 792.
            pages.Add(new GalnoRas.Viewer.Results.Page(i, true, 612, 792));
        }

        return pages;
    }

    /// <summary>
    /// Loads attachments from opened document.
    /// </summary>
    /// <returns>Returns collection of attachments.</returns>
    public override List<GalnoRas.Viewer.Results.Attachment> GetAttachments(CancellationToken token)
    {
        List<GalnoRas.Viewer.Results.Attachment> attachments = new List<GalnoRas.Viewer.Results.Attachment>();
        GetLogger().Trace("Reading attachments.");
        CancellationHelper.ThrowIfCancelled(token, GetLogger());
        // Every top-level folder is walked regardless of the Folder view option, so the list
        // covers the whole storage.
        foreach (Aspose.Email.Storage.Pst.FolderInfo folderInfo in GetStorage().GetFolders())
        {
            CancellationHelper.ThrowIfCancelled(token, GetLogger());
            GetLogger().Trace("Reading attachments from folder " + folderInfo.DisplayName + ".");
            attachments.AddRange(CollectAttachments(folderInfo, ""));
        }
        return attachments;
    }

    private List<GalnoRas.Viewer.Results.Attachment> CollectAttachments(Aspose.Email.Storage.Pst.FolderInfo folder, string path)
    {
        List<GalnoRas.Viewer.Results.Attachment> attachments = new List<GalnoRas.Viewer.Results.Attachment>();
        int index;
        // Each level appends its display name in parentheses to the parent path, and message
        // numbering restarts at 0 in each folder. Example: a top-level Inbox with two messages and
        // a subfolder Sent gives (Inbox)0.msg, (Inbox)1.msg, then (Inbox)(Sent)0.msg.
        string folderPath = string.Format("{0}({1})", path, folder.DisplayName);
        index = 0;
        foreach (Aspose.Email.Storage.Pst.MessageInfo messageInfo in folder.GetContents())
        {
            string fileName = string.Format("{0}{1}.msg", folderPath, index);
            // The entry ID is the key that LoadStream later receives; the file name fills both
            // name slots, and the size is recorded as 0.
            GalnoRas.Viewer.Results.Attachment attachment = new GalnoRas.Viewer.Results.Attachment(messageInfo.EntryIdString, fileName, fileName, 0L);
            attachments.Add(attachment);
            index++;
        }

        if (folder.HasSubFolders)
        {
            foreach (Aspose.Email.Storage.Pst.FolderInfo subFolder in folder.GetSubFolders())
            {
                attachments.AddRange(CollectAttachments(subFolder, folderPath));
            }
        }
        return attachments;
    }

    /// <summary>
    /// Saves the file.
    /// </summary>
    /// <param name="entryId">Identifier of the message.</param>
    /// <param name="outputStream">Stream for writing.</param>
    /// <returns>Returns result of the operation.</returns>
    public override OptionalString LoadStream(string entryId, Stream outputStream, CancellationToken cancellationToken)
    {
        GetLogger().Trace("Saving file " + entryId);
        CancellationHelper.ThrowIfCancelled(cancellationToken, GetLogger());

        // The message comes from the loaded document rather than the renderer; a null result means
        // no message has that entry ID.
        Aspose.Email.Mapi.MapiMessage message = GetDocument().ExtractMessage(entryId);
        if (message != null)
        {
            CancellationHelper.ThrowIfCancelled(cancellationToken, GetLogger());

            // The message is saved as Unicode MSG. An empty result signals success, while a
            // missing message returns the not-found error text instead of throwing.
            message.Save(outputStream, Aspose.Email.SaveOptions.DefaultMsgUnicode);

            return OptionalString.Empty();
        }
        return OptionalString.Of(ErrorMessages.AttachmentNotFound(entryId));

    }
}
