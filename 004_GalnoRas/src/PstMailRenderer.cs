/*
 * Reads a personal storage file's mail folders and renders them as HTML, or converts that HTML
 * into images or PDF pages. The constructor gathers a flat list of top-level folders and picks a
 * current folder. WriteHtml emits either a navigable folder tree or one folder's messages.
 * CountPages, SaveAsDocument, SaveAsJpeg and SaveAsPdf first build a cached list of page slices
 * (folder id, start offset, message count), then render the slice they index. The hideBodies flag
 * is switched on only while an image is produced, and it changes how bodies and addresses are
 * written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Tools.Search;
using ZenbeMex;
using ZenbeMex.Loading;
using ZenbeMex.Saving;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;

/// <summary>
/// Renders a personal storage file to html, images and pdf.
/// </summary>
internal sealed class PstMailRenderer
{
    #region Private Fields
    /// <summary>
    /// Deepest nesting level reached by the recursive tree rendering. RenderFolder(options) reads
    /// it after the tree is built to emit one padding rule per level. It only grows and is never
    /// reset between calls.
    /// </summary>
    private int maxLevel = 0;
    /// <summary>
    /// True only while SaveAsDocument or SaveAsJpeg runs, since both reset it in finally. While
    /// set, bodies show preview text, addresses carry no mailto links, and long To lists are cut to
    /// 100 characters.
    /// </summary>
    private bool hideBodies;
    private readonly GalnoRas.Viewer.Options.LoadOptions loadOptions;
    private readonly ILogger logger;

    /// <summary>
    /// Supplies folders, folder lookups by id and full message extraction; it is passed in and not
    /// disposed here.
    /// </summary>
    private readonly PersonalStorage personalStorage;
    /// <summary>
    /// Folder marked as selected in the tree page: the predefined Inbox if found, otherwise an
    /// Inbox found among root subfolders, otherwise the first collected folder.
    /// </summary>
    private FolderInfo currentFolder;

    /// <summary>
    /// Top-level folders in collection order: predefined folders, then unmatched mail folders under
    /// the root, then search-query folders.
    /// </summary>
    private List<FolderInfo> folders;
    /// <summary>
    /// Page slices, null until BuildPages first runs. Once built they are reused by every later
    /// call, whatever options that call passes.
    /// </summary>
    private List<PageSlice> allFolders;


    /// <summary>
    /// Folder path separators; both backslash and slash split a path.
    /// </summary>
    private readonly char[] splinter = new char[] { '\\', '/' };

    //html page template
    private static readonly string template = "<!doctype html><html lang='en'  class='gdv-html'><head><meta charset = 'utf-8'><meta name='viewport' content='width=device-width, initial-scale=1, shrink-to-fit=no'><title></title><style>{0}</style>{1}</head><body class='gdv-body'>{2}<div class='gdv-left-panel'>{3}</div></body></html>";
    /// <summary>
    /// Placeholders: {0} CSS, {1} watermark markup, {2} page content.
    /// </summary>
    private static readonly string templateMessage = "<!doctype html><html lang='en' class='gdv-html'><head><meta charset = 'utf-8'><meta name='viewport' content='width=device-width, initial-scale=1, shrink-to-fit=no'><title></title><style>{0}</style></head><body class='gdv-body'>{1}<div class='gdv-content'>{2}</div></body></html>";
    /// <summary>
    /// Placeholders: {0} sender, {1} subject, {2} body or preview, {3} message entry id (used as a
    /// CSS class), {4} recipients.
    /// </summary>
    private static readonly string messageTemplate = "<div class='gdv-message {3}'> <span class='gdv-message-from'>From: {0} </span> <span class='gdv-message-to'>To: {4} </span> <span class='gdv-message-subject'>Subject: {1} </span><div class='gdv-message-content'> {2} </div></div>";
    /// <summary>
    /// Placeholders {2} and {3} are the message and folder entry ids. They form the paragraph id
    /// 'info{2}' and are passed to the showMessage click handler.
    /// </summary>
    private static readonly string messageInfoTemplate = "<p class='gdv-message-info' id='info{2}' onclick=\"showMessage('{2}','{3}')\"> <span class='gdv-message-from'>From  : {0} </span> <span class='gdv-message-subject'>Subject: {1} </span><br></p>";
    /// <summary>
    /// Placeholder {0} receives the license name, shown in red and absolutely positioned above the
    /// content.
    /// </summary>
    private static readonly string watermarkTemplate = "<div style=\"color:red;font-size:10pt;font-family:Arial;position:absolute;z-index:1;\">{0}</div>";
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="PstMailRenderer" /> class.
    /// </summary>
    /// <param name="personalStorage">The personal storage.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <param name="logger">The logger.</param>
    public PstMailRenderer(PersonalStorage personalStorage, GalnoRas.Viewer.Options.LoadOptions loadOptions, ILogger logger)
    {
        this.loadOptions = loadOptions;
        this.logger = logger;
        this.personalStorage = personalStorage;
        // Runs last because folder discovery reads personalStorage, which must already be
        // assigned.
        this.Init();
    }

    /// <summary>
    /// True if message bodies are replaced by their preview text and addresses are rendered without links.
    /// </summary>
    public bool ShouldHideBodies()
    {
        return this.hideBodies;
    }

    /// <summary>
    /// Sets whether message bodies are replaced by their preview text.
    /// </summary>
    /// <param name="value">The value.</param>
    internal void SetHideBodies(bool value)
    {
        this.hideBodies = value;
    }

    /// <summary>
    /// Clamps a page size into 1..5 for positive input. Zero means no limit was given and yields 5;
    /// 3 stays 3; 12 becomes 5. Values below 5, negatives included, come back unchanged.
    /// </summary>
    private int checkPage(int page)
    {
        if (page == 0)
        {
            return 5;
        }
        if (page < 5)
        {
            return page;
        }
        return 5;
    }

    /// <summary>
    /// Gets the folders.
    /// </summary>
    /// <returns>The folders.</returns>
    public List<FolderInfo> GetFolders()
    {
        return this.folders;
    }

    /// <summary>
    /// Sets the folders.
    /// </summary>
    /// <param name="value">The folders.</param>
    public void SetFolders(List<FolderInfo> value)
    {
        this.folders = value;
    }

    /// <summary>
    /// Builds the pages list.
    /// </summary>
    /// <param name="options">Render options</param>
    /// <returns>Pages count</returns>
    public int CountPages(RenderOptions options)
    {
        // Has no effect if pages were already built, so the count reflects the first options used.
        this.BuildPages(options);
        return this.allFolders.Count;
    }

    /// <summary>
    /// Collects the folders and selects the current one.
    /// </summary>
    private void Init()
    {
        // Replaces any earlier list, so the three discovery steps below start from empty.
        this.SetFolders(new List<FolderInfo>());

        // The order matters. Predefined folders come first so Inbox is chosen from them; root
        // folders are then deduplicated against them; search folders are appended last without
        // deduplication.
        this.ProcessCommonFolders();
        this.ProcessFolders();
        this.ProcessSearchFolders();
        // Falls back to the first folder when no Inbox was found; the folder stays null if nothing
        // was collected.
        if (this.currentFolder == null)
        {
            if (this.GetFolders().Count > 0)
            {
                this.currentFolder = this.GetFolders()[0];
            }
        }
    }

    /// <summary>
    /// Processes the common folders.
    /// </summary>
    private void ProcessCommonFolders()
    {
        // Asks the storage for every value of the predefined folder enumeration; values with no
        // matching folder return null and are skipped.
        foreach (var value in Enum.GetValues(typeof(StandardIpmFolder)))
        {
            StandardIpmFolder standartIpmFolder = (StandardIpmFolder)value;
            FolderInfo folder = this.personalStorage.GetPredefinedFolder(standartIpmFolder);
            if (folder != null)
            {
                this.GetFolders().Add(folder);
            }
            // Assigned even when the Inbox lookup returned null, which leaves currentFolder null
            // for the fallback steps.
            if (standartIpmFolder == StandardIpmFolder.Inbox)
            {
                this.currentFolder = folder;
            }
        }
    }

    /// <summary>
    /// Processes the folders.
    /// </summary>
    private void ProcessFolders()
    {
        var subFolders = this.personalStorage.RootFolder.GetSubFolders();
        foreach (var folderInfo in subFolders)
        {
            // Only folders whose container class is exactly "IPF.Note" (mail folders) are
            // considered.
            if (folderInfo.ContainerClass != "IPF.Note")
            {
                continue;
            }
            // Skips a folder whose display name is already in the list, so a predefined folder is
            // not added twice.
            if (SequenceExtensions.AnyMatch(this.GetFolders(), d => d.DisplayName == folderInfo.DisplayName) == false)
            {
                this.GetFolders().Add(folderInfo);

                // Reached only when no predefined Inbox was found.
                if (this.currentFolder == null && folderInfo.DisplayName == "Inbox")
                {
                    this.currentFolder = folderInfo;
                }
            }
        }
    }

    /// <summary>
    /// Processes the search folders.
    /// </summary>
    private void ProcessSearchFolders()
    {
        var builder = new PersonalStorageQueryBuilder();
        var rootFolders = this.personalStorage.RootFolder.GetSubFolders();

        // Needs at least two root subfolders; the IPM_SUBTREE lookup is made under the second one
        // (index 1).
        if (rootFolders.Count > 1)
        {
            builder.OnlyFoldersCreatedByUser.Equals(true);
            var subFolder = rootFolders[1].GetSubFolder("IPM_SUBTREE");
            if (subFolder != null)
            {
                // Each folder returned by the query is appended as is, even if an equal name is
                // already listed.
                foreach (var searchFolders in subFolder.GetSubFolders(builder.GetQuery()))
                {
                    this.GetFolders().Add(searchFolders);
                }
            }
        }
    }

    /// <summary>
    /// Gets the folder by its path.
    /// </summary>
    /// <param name="folderName">The folder path.</param>
    public FolderInfo FindFolderByPath(string folderName)
    {
        // A null or empty path throws before any lookup.
        if (string.IsNullOrEmpty(folderName))
        {
            throw new InvalidOperationException("OutlookOptions.FolderName property is empty. Please ensure that the value provided for the option.");
        }
        // Each segment names one level, for example "Inbox/Projects" gives "Inbox" then
        // "Projects".
        var fields = folderName.Split(splinter);
        FolderInfo folder = null;
        // The first segment is matched against the top-level list by exact, case-sensitive display
        // name. Later segments are resolved as subfolders of the previous match. For
        // "Inbox\Projects" with no Projects under Inbox, the error says 'Projects' does not exist
        // in 'Inbox'.
        for (int i = 0; i < fields.Length; i++)
        {
            var prevFolderName = string.Empty;
            if (i == 0)
            {
                prevFolderName = "Root";
                foreach (var item in this.GetFolders())
                {
                    if (item.DisplayName.Equals(fields[i]))
                    {
                        folder = item;
                        break;
                    }
                }
            }
            else if (folder != null)
            {
                prevFolderName = folder.DisplayName;
                folder = folder.GetSubFolder(fields[i]);
            }
            if (folder == null)
            {
                throw new GalnoRasViewerException($"The folder with the name '{fields[i]}' does not exist in '{prevFolderName}'.");
            }
        }
        return folder;
    }

    /// <summary>
    /// Builds the pages for the specified options.
    /// </summary>
    /// <param name="options">The options.</param>
    public void BuildPages(RenderOptions options)
    {
        // Slices are built once per instance; a second call returns without looking at its
        // options.
        if (this.allFolders == null)
        {
            this.allFolders = new List<PageSlice>();
            // Outlook options restrict paging to the one named folder without recursion. An empty
            // folder there still yields one slice.
            if (options.IsOutlookOptions())
            {
                var currentFolder = this.FindFolderByPath(options.GetFolderName());
                this.allFolders.AddRange(this.GetFolderPages(currentFolder, options, false));
                return;
            }

            // Without Outlook options, every top-level folder and all its descendants are paged,
            // and empty folders get no slice.
            foreach (var folder in this.GetFolders())
            {
                this.allFolders.AddRange(this.GetFolderPages(folder, options, true));
            }
        }
    }

    /// <summary>
    /// Writes the html page.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="options">The options.</param>
    public void WriteHtml(Stream stream, RenderOptions options)
    {
        // Builds the whole page as one string before encoding it to UTF-8.
        string builder = this.RenderOutlookPages(options);
        byte[] bytes = TextFormats.Utf8.GetBytes(builder);

        stream.Write(bytes, 0, bytes.Length);
        // Rewinds to the start of the stream so the caller can read the page at once; the stream
        // must be seekable.
        stream.Position = 0;
    }

    private string RenderOutlookPages(RenderOptions options)
    {
        string content;
        // Outlook options render one folder's messages; otherwise the full folder tree with its
        // navigation script is rendered.
        if (options.IsOutlookOptions())
        {
            content = this.RenderMessages(options);
        }
        else
        {
            content = this.RenderFolder(options);
        }
        return content;
    }

    /// <summary>
    /// Renders the folder.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <returns></returns>
    private string RenderFolder(RenderOptions options)
    {
        int i;
        var firstFolder = string.Empty;
        var firstMessage = string.Empty;
        // Empty when a base license is present.
        string watermark = this.RenderWatermarkLink();

        // Folder and first-message ids stay empty when no current folder exists, and the script
        // section is then omitted.
        if (this.currentFolder != null)
        {
            firstFolder = currentFolder.EntryIdString;
            firstMessage = this.GetFirstMessageId(options);
        }

        // ID_STRING gets an "r" prefix so it matches the radio inputs, whose ids are 'r' plus the
        // folder entry id.
        string messageGroup = this.currentFolder == null ?
            string.Empty :
            OutlookSaverResources.ScriptSectionTemplate()
            .Replace("ID_STRING", "r" + this.currentFolder.EntryIdString)
            .Replace("FIRST_MESSAGE_ID", firstMessage)
            .Replace("FIRST_FOLDER_ID", firstFolder);

        StringBuilder folderBuilder = new StringBuilder();
        // Each top-level folder is rendered recursively from level 0. Only the current folder is
        // passed as selected.
        foreach (var folder in this.GetFolders())
        {
            folderBuilder.Append(this.RenderFolder(folder, options, 0, folder.Equals(this.currentFolder)));
        }
        // Level rules must be appended after the folder loop, because the recursion is what raises
        // maxLevel. With maxLevel 2 this adds .level0 at 0px, .level1 at 10px and .level2 at 20px.
        StringBuilder styleBuilder = new StringBuilder(this.RenderOutlookCss(options, false));
        for (i = 0; i <= maxLevel; i++)
        {
            styleBuilder.AppendFormat(".level{0} {{padding-left: {1}px;}} ", i, i * 10);
        }
        // Fills {0} styles, {1} script section, {2} watermark and {3} the folder tree placed in
        // the left panel.
        return string.Format(template, styleBuilder, messageGroup, watermark, folderBuilder);
    }

    /// <summary>
    /// Expects currentFolder to be non-null. It applies the search query when search is enabled and
    /// returns an empty string if no message matches.
    /// </summary>
    private string GetFirstMessageId(RenderOptions options)
    {
        string firstMessageId = string.Empty;
        MessageInfoCollection messages = null;
        if (options.IsSearchEnabled())
        {
            MailQuery query = this.CreateSearchQuery(options.GetSearchFor(), options.GetSearchIn());
            messages = this.currentFolder.GetContents(query);
        }
        else
        {
            messages = this.currentFolder.GetContents();
        }

        if (messages.Count > 0)
        {
            firstMessageId = messages[0].EntryIdString;
        }
        return firstMessageId;
    }

    /// <summary>
    /// Renders the messages.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <returns></returns>
    private string RenderMessages(RenderOptions options)
    {
        string watermark = this.RenderWatermarkLink();
        FolderInfo folder = this.FindFolderByPath(options.GetFolderName());
        // Starts from the folder's total count and is replaced by the match count when search is
        // enabled.
        int folderCount = folder.ContentCount;
        if (options.IsSearchEnabled())
        {
            MailQuery query = this.CreateSearchQuery(options.GetSearchFor(), options.GetSearchIn());
            folderCount = folder.GetContents(query).Count;
        }

        // A max of 0 or one above the count means all messages. With 40 messages, max 10 gives 10
        // and max 0 gives 40.
        int pageCount = options.GetMaxMessages() == 0 || options.GetMaxMessages() > folderCount ? folderCount : options.GetMaxMessages();
        // Rendered as one run starting at offset 0 with pageCount messages.
        string folderContent = this.RenderFolder(folder, options, 0, pageCount);

        return string.Format(templateMessage, this.RenderOutlookCss(options, false), watermark, folderContent);
    }

    /// <summary>
    /// Saves the page as a document of the requested image format.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="options">The options.</param>
    public void SaveAsDocument(Stream stream, RenderOptions options)
    {
        // Set before the slices are built and the page rendered, so the image gets preview text
        // and plain addresses. The finally block clears it even if saving throws.
        this.SetHideBodies(true);
        this.BuildPages(options);
        // Renders the single slice selected by the zero-based page index.
        string content = this.RenderFolderPage(options);
        // Holds the HTML bytes the document is loaded from; it is disposed once saving ends.
        MemoryStream source = new MemoryStream();

        try
        {
            Document document = this.CreateDocument(content, source);
            // Bmp and Jpeg map directly; any other image format is saved as Png.
            SaveFormat saveFormat = this.ToSaveFormat(options.GetImageFormat());
            document.Save(stream, saveFormat);
        }
        finally
        {
            source.Dispose();
            this.SetHideBodies(false);
        }
    }


    /// <summary>
    /// Saves the page as jpeg.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="options">The options.</param>
    public void SaveAsJpeg(Stream stream, RenderOptions options)
    {
        this.SetHideBodies(true);
        this.BuildPages(options);
        string content = RenderFolderPage(options);
        MemoryStream source = new MemoryStream();

        try
        {
            Document document = CreateDocument(content, source);
            ImageSaveOptions saveOptions = new ImageSaveOptions(SaveFormat.Jpeg);
            // The quality from the options is cast to int before it is handed to the save options.
            saveOptions.JpegQuality = (int)options.GetJpegQuality();

            document.Save(stream, saveOptions);
        }
        finally
        {
            source.Dispose();
            this.SetHideBodies(false);
        }
    }

    /// <summary>
    /// Creates the document.
    /// </summary>
    /// <param name="content">The content.</param>
    /// <param name="source">The source.</param>
    /// <returns></returns>
    private Document CreateDocument(string content, MemoryStream source)
    {
        byte[] contentAsBytes = TextFormats.Utf8.GetBytes(content);
        // The HTML is written as UTF-8 and the stream is rewound so the loader reads from the
        // first byte.
        source.Write(contentAsBytes, 0, contentAsBytes.Length);
        source.Position = 0;
        // Loads the bytes as HTML, and resource requests made during the load go through a
        // callback built from the viewer load options and logger.
        LoadOptions loadOptions = new LoadOptions()
        {
            LoadFormat = LoadFormat.Html,
            ResourceLoadingCallback = ResourceLoaderFactory2.Create(this.loadOptions, this.logger)
        };

        return WordDocumentLoader.LoadDocumentWithOptions(source, loadOptions);
    }

    /// <summary>
    /// Renders the folder page.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <returns></returns>
    private string RenderFolderPage(RenderOptions options)
    {
        string content = string.Empty;

        string watermark = RenderWatermarkLink();

        // Throws if the page index is outside the slices built by BuildPages.
        PageSlice folderPage = this.allFolders[options.GetPageIndex()];
        // The slice stores only the folder entry id, so the folder is looked up again in the
        // storage.
        FolderInfo folder = this.personalStorage.GetFolderById(folderPage.GetFolderId());
        content += this.RenderFolder(folder, options, folderPage.GetPageNumber(), folderPage.GetMailsCount());


        return string.Format(templateMessage, this.RenderOutlookCss(options, false), watermark, content);

    }

    /// <summary>
    /// Saves the requested pages as pdf.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="options">The options.</param>
    public void SaveAsPdf(Stream stream, RenderOptions options)
    {
        this.BuildPages(options);
        using (DraneZo.Document document = PdfViewHandler.CreateDocument())
        {
            // Page numbers are one-based and become zero-based slice indexes. Each page is
            // rendered to its own PDF, its pages are added, and that document is disposed
            // afterwards.
            foreach (int pageNumber in options.GetPageNumbers())
            {
                using (DraneZo.Document page = this.GetPdf(options, pageNumber - 1))
                {
                    document.Pages.Add(page.Pages);
                }
            }
            document.Save(stream);
        }
    }

    /// <summary>
    /// Renders the contents of the folder messages.
    /// </summary>
    /// <param name="folder">The folder.</param>
    /// <param name="options">The options.</param>
    /// <returns></returns>
    private string RenderFolderContent(FolderInfo folder, RenderOptions options)
    {
        StringBuilder builder = new StringBuilder();
        // The id 'content' plus the entry id pairs this body section with the list section that
        // uses the bare entry id.
        builder.Append(string.Format("<section description='{1}' class='gdv-messages-content' id='content{0}'>", folder.EntryIdString, WebUtility.HtmlEncode(folder.DisplayName)));

        int folderCount;
        if (options.IsSearchEnabled())
        {
            MailQuery query = this.CreateSearchQuery(options.GetSearchFor(), options.GetSearchIn());
            folderCount = folder.GetContents(query).Count;
        }
        else
        {
            folderCount = folder.ContentCount;
        }

        // When no message matches, the section stays empty apart from its tags.
        if (folderCount > 0)
        {
            MessageInfoCollection messages;
            if (options.IsSearchEnabled())
            {
                MailQuery query = this.CreateSearchQuery(options.GetSearchFor(), options.GetSearchIn());
                messages = folder.GetContents(query);
            }
            else
            {
                messages = folder.GetContents();
            }

            // Trims to the max message count, where 0 means no limit. With 30 messages and max 10,
            // RemoveRange(10, 20) keeps the first 10.
            if (options.GetMaxMessages() != 0 && messages.Count > options.GetMaxMessages())
            {
                var count = messages.Count - options.GetMaxMessages();
                messages.RemoveRange(options.GetMaxMessages(), count);
            }
            builder.Append(this.RenderFolderMessages(messages));
        }
        builder.Append("</section>");
        return builder.ToString();
    }

    private string RenderFolderMessages(MessageInfoCollection messages)
    {
        StringBuilder builder = new StringBuilder();
        foreach (var messageInfo in messages)
        {
            // The encoded preview is the default body, used when extraction fails or bodies are
            // hidden.
            string content = WebUtility.HtmlEncode(GetContent(messageInfo));
            string from = string.Empty;
            string to = WebUtility.HtmlEncode(messageInfo.DisplayTo);
            // A failed extraction is swallowed, so the message still renders with its preview, its
            // DisplayTo recipients and an empty sender.
            try
            {
                MapiMessage message = this.personalStorage.ExtractMessage(messageInfo);
                // The body HTML is encoded into the srcdoc attribute so its quotes cannot end the
                // attribute early. The empty sandbox attribute applies the browser's full sandbox
                // restrictions to the frame.
                content = this.ShouldHideBodies() ? content : "<iframe sandbox style='width:100%;border:0' srcdoc='" + WebUtility.HtmlEncode(message.BodyHtml) + "'></iframe>";
                // Replaces the plain DisplayTo text with the recipient list built from the
                // extracted message.
                to = this.RetrieveAddress(message);
                from = this.GetFromAddress(message);
            }
            catch
            {
            }
            builder.Append(string.Format(messageTemplate, from, WebUtility.HtmlEncode(messageInfo.Subject), content, messageInfo.EntryIdString, to));
        }

        return builder.ToString();
    }

    private static string GetContent(MessageInfo messageInfo)
    {
        string content = string.Empty;

        try
        {
            // Reads one property by its numeric tag. A missing property or any exception leaves
            // the content empty.
            var property = messageInfo.Properties[1712914463L];
            if (property != null)
            {
                content = property.ToString();
            }
        }
        catch { }

        return content;
    }

    /// <summary>
    /// Renders the folder.
    /// </summary>
    /// <param name="folder">The folder.</param>
    /// <param name="options">The options.</param>
    /// <param name="level">The level.</param>
    /// <param name="isSelected">if set to <c>true</c> [is selected].</param>
    /// <returns></returns>
    private string RenderFolder(FolderInfo folder, RenderOptions options, int level, bool isSelected)
    {
        StringBuilder sb = new StringBuilder();

        // The message list is placed inside the folder's div, between the radio input and its
        // label.
        string messageList = this.RenderFolderMessages(folder, options);

        // Folders with children get an arrow marker and never the checked attribute. Only a
        // childless folder can render as selected.
        if (folder.HasSubFolders)
        {
            // Uses the overload that ignores search, so the click handler gets the folder's first
            // message even when search would exclude it.
            string firstMessageId = GetFirstMessageId(folder);
            sb.Append(string.Format("<div class='gdv-folder level{1}'><input class='gdv-input' onclick='onFolderClick(\"{0}\", \"{4}\")' type=radio id='r{0}' name='folders'>{3}<label class='gdv-label' for='r{0}'><div class='gdv-arrow'></div>&nbsp;&nbsp;&nbsp;{2}</label></div>", folder.EntryIdString, level, WebUtility.HtmlEncode(folder.DisplayName), messageList, firstMessageId));
            sb.Append(this.RenderFolderContent(folder, options));
            // Children are rendered one level deeper, and maxLevel grows to cover them.
            level++;
            if (this.maxLevel < level)
            {
                this.maxLevel = level;
            }
            foreach (var subFolder in folder.GetSubFolders())
            {
                // Subfolders are never marked selected.
                sb.Append(RenderFolder(subFolder, options, level, false));
            }
        }
        else
        {
            string firstMessageId = GetFirstMessageId(folder);
            sb.Append(string.Format("<div class='gdv-folder level{1}'><input class='gdv-input' type=radio id='r{0}' onclick='onFolderClick(\"{0}\",\"{5}\")' name='folders' {4}>{3}<label class='gdv-label' for='r{0}'>&nbsp;&nbsp;&nbsp;{2}</label></div>", folder.EntryIdString, level, WebUtility.HtmlEncode(folder.DisplayName), messageList, (isSelected ? "checked" : string.Empty), firstMessageId));
            sb.Append(this.RenderFolderContent(folder, options));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Ignores any search and returns the entry id of the folder's first message, or an empty
    /// string if the folder has none.
    /// </summary>
    private static string GetFirstMessageId(FolderInfo folder)
    {
        string firstMessageId = string.Empty;

        if (folder.ContentCount > 0)
        {
            firstMessageId = folder.GetContents()[0].EntryIdString;
        }

        return firstMessageId;
    }

    private string RenderFolderMessages(FolderInfo folder, RenderOptions options)
    {
        StringBuilder builder = new StringBuilder();
        // The folder entry id serves as both the class and the id, which the click handlers use to
        // find the list.
        builder.Append(string.Format("<section class='gdv-messages-list {0}' id='{0}'>", folder.EntryIdString));

        int folderCount;
        if (options.IsSearchEnabled())
        {
            MailQuery query = this.CreateSearchQuery(options.GetSearchFor(), options.GetSearchIn());
            folderCount = folder.GetContents(query).Count;
        }
        else
        {
            folderCount = folder.ContentCount;
        }

        if (folderCount > 0)
        {
            MessageInfoCollection messages;
            if (options.IsSearchEnabled())
            {
                MailQuery query = this.CreateSearchQuery(options.GetSearchFor(), options.GetSearchIn());
                messages = folder.GetContents(query);
            }
            else
            {
                messages = folder.GetContents();
            }

            // Same trimming as for the body section, so the list and the bodies show the same
            // messages.
            if (options.GetMaxMessages() != 0 && messages.Count > options.GetMaxMessages())
            {
                var count = messages.Count - options.GetMaxMessages();
                messages.RemoveRange(options.GetMaxMessages(), count);
            }
            builder.Append(this.RenderMessageInfos(messages, folder.EntryIdString));
        }
        else
        {
            // Shown when no message matches, including when search filters every message out.
            builder.Append(OutlookSaverResources.EmptyFolderTemplate());
        }
        builder.Append("</section>");
        return builder.ToString();
    }

    private string RenderMessageInfos(MessageInfoCollection messages, string folderId)
    {
        StringBuilder builder = new StringBuilder();
        foreach (MessageInfo messageInfo in messages)
        {
            // Unlike the body rendering, extraction here has no catch, so a failure stops the
            // whole render.
            MapiMessage message = this.personalStorage.ExtractMessage(messageInfo);
            builder.Append(string.Format(messageInfoTemplate, this.GetFromAddress(message), WebUtility.HtmlEncode(messageInfo.Subject), messageInfo.EntryIdString, folderId));
        }

        return builder.ToString();
    }

    /// <summary>
    /// Renders the folder messages.
    /// </summary>
    /// <param name="folder">The folder.</param>
    /// <param name="options">The options.</param>
    /// <param name="pageNumber">The page number.</param>
    /// <param name="messageCount">The message count.</param>
    /// <returns></returns>
    private string RenderFolder(FolderInfo folder, RenderOptions options, int pageNumber, int messageCount)
    {
        StringBuilder builder = new StringBuilder();
        // Heads the page with the folder path, minus the storage's top-level prefixes.
        string folderName = RetrieveFullPath(folder);
        builder.Append(string.Format("<div><h1>{0}</h1></div>", WebUtility.HtmlEncode(folderName)));

        // The start offset is compared with the folder's total count, not the search count. A
        // slice starting past the end renders only the heading.
        if (folder.ContentCount > pageNumber)
        {
            // A count of 0 becomes a page of 5 through checkPage.
            if (messageCount == 0)
            {
                messageCount = this.checkPage(messageCount);
            }
            MessageInfoCollection messages = this.GetMailsCollection(folder, options, pageNumber, messageCount);

            foreach (MessageInfo messageInfo in messages)
            {
                string content = WebUtility.HtmlEncode(GetContent(messageInfo));
                string from = string.Empty;
                string to = WebUtility.HtmlEncode(messageInfo.DisplayTo);
                try
                {
                    MapiMessage message = this.personalStorage.ExtractMessage(messageInfo);
                    // When bodies are shown, the raw body HTML is inserted into the page without
                    // encoding.
                    content = this.ShouldHideBodies() ? content : message.BodyHtml;
                    to = this.RetrieveAddress(message);
                    from = this.GetFromAddress(message);
                }
                catch { }
                // Only in hidden mode is a long list cut. A 130-character To list keeps its first
                // 100 characters followed by "...".
                if (this.ShouldHideBodies() && to.Length > 100)
                {
                    to = to.Substring(0, 100) + "...";
                }
                builder.Append(string.Format("<p class='gdv-message'><span class='gdv-message-from'>From: {0} </span><br><span class='gdv-message-to'>To: {1} </span><br> <span class='gdv-message-subject'>Subject: {2} </span><br><span class='gdv-message-content'>Message: {3}</span> </p>", from, to, WebUtility.HtmlEncode(messageInfo.Subject), content));
            }
        }

        return builder.ToString();
    }

    /// <summary>
    /// Gets MessageInfoCollection.
    /// </summary>
    /// <param name="folder">The folder.</param>
    /// <param name="options">The options.</param>
    /// <param name="pageNumber">The page number.</param>
    /// <param name="messageCount">The message count.</param>
    /// <returns></returns>
    private MessageInfoCollection GetMailsCollection(FolderInfo folder, RenderOptions options, int pageNumber, int messageCount)
    {

        // With search, the full match list is fetched and then cut with GetRange. Without it, the
        // storage is asked for the range directly. Either way, offset 10 with count 5 gives
        // messages 10 to 14.
        MessageInfoCollection collection;
        if (options.IsSearchEnabled())
        {
            MailQuery query = this.CreateSearchQuery(options.GetSearchFor(), options.GetSearchIn());
            var mailCollection = folder.GetContents(query).GetRange(pageNumber, messageCount);
            collection = new MessageInfoCollection();
            collection.AddRange(mailCollection);
        }
        else
        {
            collection = folder.GetContents(pageNumber, messageCount);
        }
        return collection;
    }

    /// <summary>
    /// Drops everything up to and including "IPM_SUBTREE\" when more than one character follows it.
    /// For "X\IPM_SUBTREE\Inbox\Work" the marker starts at 2 and ends at 14, leaving "Inbox\Work".
    /// The two named top-folder prefixes are then removed wherever they occur.
    /// </summary>
    private static string RetrieveFullPath(FolderInfo folder)
    {
        var path = folder.RetrieveFullPath();
        if (!string.IsNullOrEmpty(path))
        {
            string refName = "IPM_SUBTREE\\";
            int firstIndex = path.IndexOf(refName);
            int lastIndex = firstIndex + refName.Length;
            if (firstIndex != -1 && lastIndex < (path.Length - 1))
            {
                path = path.Substring(lastIndex);
            }
            path = path.Replace("Top of Personal Folders\\", string.Empty);
            path = path.Replace("Top of Outlook data file\\", string.Empty);

        }
        return path;
    }

    /// <summary>
    /// Converts the image format to the document save format.
    /// </summary>
    /// <param name="saveFormat">The image format.</param>
    /// <returns></returns>
    private SaveFormat ToSaveFormat(Image2DFormat saveFormat)
    {
        // Bmp and Jpeg have direct matches; every other value falls back to Png.
        if (saveFormat.Equals(Image2DFormat.Bmp))
        {
            return ZenbeMex.SaveFormat.Bmp;
        }
        else if (saveFormat.Equals(Image2DFormat.Jpeg))
        {
            return ZenbeMex.SaveFormat.Jpeg;
        }
        return ZenbeMex.SaveFormat.Png;
    }

    /// <summary>
    /// Gets the pdf.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <param name="page">The page.</param>
    /// <returns></returns>
    private DraneZo.Document GetPdf(RenderOptions options, int page)
    {
        string content = string.Empty;

        // With no slices, an empty string is converted.
        if (this.allFolders.Count > 0)
        {
            content = string.Empty;
            string watermark = this.RenderWatermarkLink();

            // The page index must be inside the slice list, or the indexer throws.
            var folderPage = this.allFolders[page];
            FolderInfo folder = this.personalStorage.GetFolderById(folderPage.GetFolderId());
            content += this.RenderFolder(folder, options, folderPage.GetPageNumber(), folderPage.GetMailsCount());
            // Passes true for hiddenScroll, so the extra scrolling CSS is never added to PDF
            // pages. Bodies are not hidden here unless the caller set the flag.
            content = string.Format(templateMessage, this.RenderOutlookCss(options, true), watermark, content);
        }

        MemoryStream source = new MemoryStream();
        MemoryStream result = new MemoryStream();
        try
        {
            byte[] contentAsBytes = TextFormats.Utf8.GetBytes(content);
            // The HTML goes into result and the converted PDF into source. Only result is disposed
            // here, because the returned document is loaded from source.
            result.Write(contentAsBytes, 0, contentAsBytes.Length);
            result.Position = 0;
            LoadOptions loadOptions = new LoadOptions()
            {
                LoadFormat = LoadFormat.Html,
                ResourceLoadingCallback = ResourceLoaderFactory2.Create(this.loadOptions, this.logger)
            };

            Document document = WordDocumentLoader.LoadDocumentSimple(result, loadOptions);
            // Only the first section's left and right margins are set, both to 50.
            document.FirstSection.PageSetup.LeftMargin = 50;
            document.FirstSection.PageSetup.RightMargin = 50;
            document.Save(source, SaveFormat.Pdf);
        }
        finally
        {
            result.Dispose();
        }

        return PdfViewHandler.LoadDocumentNoPassword(source);
    }

    /// <summary>
    /// Gets the folder pages.
    /// </summary>
    /// <param name="folder">The folder.</param>
    /// <param name="options">The options.</param>
    /// <param name="full">if set to <c>true</c> [full].</param>
    /// <returns></returns>
    private List<PageSlice> GetFolderPages(FolderInfo folder, RenderOptions options, bool full)
    {
        List<PageSlice> pages = new List<PageSlice>();

        // A folder's own pages come first, followed by those of its descendants in child order.
        if (this.GetEmailsCount(folder, options) > 0)
        {
            this.AddFolderPages(pages, folder, options);
        }
        else
        {
            // In single-folder mode, an empty folder still yields one slice at offset 0, so a page
            // exists for it.
            if (!full)
            {
                PageSlice page = new PageSlice(folder.EntryIdString, 0);
                pages.Add(page);
            }
        }

        // Recursion happens only in full mode.
        if (folder.HasSubFolders & full)
        {
            foreach (var subFolder in folder.GetSubFolders())
            {
                pages.AddRange(GetFolderPages(subFolder, options, full));
            }
        }
        return pages;
    }

    /// <summary>
    /// Adds the folder pages.
    /// </summary>
    /// <param name="folderPages">The folder pages.</param>
    /// <param name="folder">The folder.</param>
    /// <param name="options">The options.</param>
    /// <exception cref="ArgumentNullException">folderPages</exception>
    private void AddFolderPages(List<PageSlice> folderPages, FolderInfo folder, RenderOptions options)
    {
        if (folderPages == null)
        {
            throw new ArgumentNullException(nameof(folderPages));
        }

        // The page size is the max message count clamped into 1..5, or 5 when no max is set.
        var pageCount = checkPage(options.GetMaxMessages());
        int emailsCount = this.GetEmailsCount(folder, options);
        // The total is capped by the max when the max is positive and smaller than the count.
        int mailsCount = options.GetMaxMessages() > 0 && options.GetMaxMessages() < (emailsCount) ? options.GetMaxMessages() : emailsCount;
        int page = 0;
        // With 12 emails and no max, this gives slices (0,5), (5,5), (10,2). With 12 emails and
        // max 8 it gives (0,5), (5,3). The last slice holds the remainder.
        while (page < mailsCount)
        {
            if ((page + pageCount) > mailsCount)
            {
                int mailCount = (mailsCount - page);
                folderPages.Add(new PageSlice(folder.EntryIdString, page, mailCount));
            }
            else
            {
                folderPages.Add(new PageSlice(folder.EntryIdString, page, pageCount));
            }
            page += pageCount;
        }
    }

    /// <summary>
    /// Gets the count of email in the folder.
    /// </summary>
    /// <param name="folder">The folder.</param>
    /// <param name="options">The options.</param>
    private int GetEmailsCount(FolderInfo folder, RenderOptions options)
    {
        // Counts search matches when search is enabled, otherwise the folder's total.
        if (options.IsSearchEnabled())
        {
            MailQuery query = this.CreateSearchQuery(options.GetSearchFor(), options.GetSearchIn());
            return folder.GetContents(query).Count;
        }

        return folder.ContentCount;
    }


    /// <summary>
    /// Creates the search query.
    /// </summary>
    /// <param name="forSearch">For search.</param>
    /// <param name="inSearch">In search.</param>
    private MailQuery CreateSearchQuery(string forSearch, string inSearch)
    {
        var builder = new MailQueryBuilder();

        // A non-empty search term adds a subject-or-body contains condition.
        if (!string.IsNullOrEmpty(forSearch))
        {
            builder.Or(builder.Subject.Contains(forSearch), builder.Body.Contains(forSearch));
        }
        // A non-empty term adds a To-or-From contains condition; with both terms empty, no
        // condition is added.
        if (!string.IsNullOrEmpty(inSearch))
        {
            builder.Or(builder.To.Contains(inSearch), builder.From.Contains(inSearch));
        }
        return builder.GetQuery();
    }

    /// <summary>
    /// Renders the watermark link.
    /// </summary>
    /// <returns></returns>
    private string RenderWatermarkLink()
    {
        if (LicenseLoader2.HasBaseLicense())
        {
            return string.Empty;
        }
        return string.Format(watermarkTemplate, LicenseLoader2.GetLicenseName());
    }

    /// <summary>
    /// Renders the css.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <param name="hiddenScroll">if set to <c>true</c> [hidden scroll].</param>
    /// <returns></returns>
    private string RenderOutlookCss(RenderOptions options, bool hiddenScroll)
    {
        StringBuilder css = new StringBuilder(OutlookSaverResources.Styles());
        // The extra rules apply only to the folder tree page: no Outlook options, bodies not
        // hidden, and scroll not requested hidden. They hide the body scrollbar and restack the
        // address and subject spans.
        if (options.IsOutlookOptions() == false
            && this.ShouldHideBodies() == false
            && hiddenScroll == false)
        {
            css.Append(".gdv-body::-webkit-scrollbar{display:none;}.gdv-body { overflow: hidden; } ");
            css.Append(".gdv-message-subject { display:inline-block; }");
            css.Append(".gdv-message-to, .gdv-message-from { display:block; }");
        }
        return css.ToString();
    }

    /// <summary>
    /// Adds the link.
    /// </summary>
    /// <param name="address">The address.</param>
    /// <param name="displayName">Display name</param>
    /// <returns></returns>
    private string ConvertRecipientToLink(string address, string displayName)
    {
        // The display name is preferred and the address is used when it is missing. The text is
        // encoded either way.
        string result = WebUtility.HtmlEncode(string.IsNullOrEmpty(displayName) ? address : displayName);

        if (this.ShouldHideBodies())
        {
            return result;
        }
        // The address is encoded for the href attribute; in hidden mode only the plain text is
        // returned.
        return string.Format("<a href='mailto:{0}'>{1}</a>", WebUtility.HtmlEncode(address), result);
    }

    /// <summary>
    /// Retrieves the name of the address.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <returns></returns>
    private string GetFromAddress(MapiMessage message)
    {
        // Built from the sender's address and name, so it is a mailto link unless bodies are
        // hidden.
        string from = this.ConvertRecipientToLink(message.SenderEmailAddress, message.SenderName);
        return from;
    }

    /// <summary>
    /// Retrieves the name of the addresses.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <returns></returns>
    private string RetrieveAddress(MapiMessage message)
    {
        MapiRecipientCollection collection = message.Recipients;
        List<string> builder = new List<string>();

        foreach (var item in collection)
        {
            string formName = this.ConvertRecipientToLink(item.EmailAddress, item.DisplayName);
            builder.Add(formName);
        }

        // Recipients are joined with ";" and no space; a message without recipients yields an
        // empty string.
        return string.Join(";", builder.ToArray());
    }
}
