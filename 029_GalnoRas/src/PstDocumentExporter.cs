/*
 * Turns a personal storage file into exported pages: an HTML folder tree with message lists, a
 * single-folder message page, raster images or a PDF. The constructor collects the top-level
 * folders once (predefined, then custom, then shared) and picks rootFolder. BuildSegments splits
 * each folder's messages into PageRange chunks cached in folderFilterFoldersNav; CountSegments,
 * the image exports and WritePdf index into that list, so it must exist first, and these methods
 * build it themselves. When pstPage.mpc() is true every message list is filtered by GetMailQuery,
 * and pstPage.iur() caps list and chunk sizes. isOnlyTextContents and maxDepthLevel are shared
 * state that later calls on the same instance keep.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using Aspose.Email.Storage.Pst;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using Document = ZenbeMex.Document;
using SaveFormat = ZenbeMex.SaveFormat;
using Aspose.Email.Mapi;
using Aspose.Email.Tools.Search;

#region "Pst Serializer"

internal sealed class PstDocumentExporter
{
    /// <summary>
    /// Separators for FindFolderByPath, so "Inbox/Work" and "Inbox\Work" split into the same two
    /// segments.
    /// </summary>
    readonly char[] chars = new char[2] { '\\', '/' };

    /// <summary>
    /// Deepest nesting reached by GetSubFoldersNavString; GetFolderHtmlString emits one collapse
    /// button per level from 0 to this value. It is never reset, so it keeps the largest value seen
    /// on this instance.
    /// </summary>
    private int maxDepthLevel;
    /// <summary>
    /// When true, message bodies stay as encoded plain text, addresses are not wrapped in mailto
    /// links and the extra stylesheets are left out. WriteWordDocument and WriteJpegImage set it
    /// and nothing here clears it.
    /// </summary>
    private bool isOnlyTextContents;

    readonly LoadOptions loadOptions;
    readonly ILogger logger;

    readonly PersonalStorage pst;

    /// <summary>
    /// Folder whose first message and entry id seed the initial message script and which gets the
    /// extra class marker in FolderTemplate; it can stay null, in which case no script is emitted.
    /// </summary>
    FolderInfo rootFolder;
    /// <summary>
    /// Top-level folders in the order InitPst found them; that order drives both the navigation
    /// markup and the segment order.
    /// </summary>
    List<FolderInfo> allFolders;
    /// <summary>
    /// Null until BuildSegments runs; after that it is reused as is, so options passed to later
    /// calls do not rebuild it.
    /// </summary>
    List<PageRange> folderFilterFoldersNav;

    #region ctor

    /// <summary>
    /// All folder discovery runs here, so the storage is read at construction rather than on first
    /// export.
    /// </summary>
    public PstDocumentExporter(PersonalStorage pst, LoadOptions loadOptions, ILogger logger)
    {
        this.loadOptions = loadOptions;
        this.logger = logger;
        this.pst = pst;

        // init fields
        InitPst();
    }

    #endregion

    #region html templates

    /// <summary>
    /// Placeholders: {0} styles plus collapse buttons, {1} message script, {2} instant-load markup,
    /// {3} folder list items. Any literal brace added to this markup would break string.Format.
    /// </summary>
    private static readonly string MainTemplate =
        @"<html><head>{0}</head>
            <body>{1}
            <div class=""container-fluid l-rui-listview rui-data-grid col-12""><div class=""row"">
                <div class=""col-6 col-lg-4"">{2}
                    <ul class=""rui-listview-content"">
                        {3}
                    </ul> 
            </div></div></div>
        </body></html>";

    private static readonly string MessagePageMainTemplate = StringResolver.cpo(678693064);

    /// <summary>
    /// Used for folders with subfolders: {0} entry id, {1} depth, {2} encoded name, {3} message
    /// list markup, {4} first message id. Subfolder markup is appended after it by the caller.
    /// </summary>
    private static readonly string FolderTemplateOfNested =
        @"<li class=""folder-item rui-menu-compact"" data-index=""{0}"" data-parentindex=""{1}"" data-subfolders=""True"">
                <div class=""row"">
                    <div class=""col-12 mr-0"">
                        <button class=""accordion-button"" type=""button"" onclick=""expandCollapseFolders(this)"">{2}</button>
                        <span class=""block-unread-messages"">{3}</span>
                    </div>
                </div>
            <div class=""accordion-content"">
            {4}
            </div>";

    /// <summary>
    /// Used for leaf folders: {4} is appended to the "hide" class (the root marker or empty), {5}
    /// receives the first message id.
    /// </summary>
    private static readonly string FolderTemplate =
        @"<li class=""folder-item rui-menu-compact"" data-index=""{0}"" data-parentindex=""{1}"" data-subfolders=""False"">
                <div class=""row"">
                    <div class=""col-12 mr-0"">
                        <button class=""accordion-button"" type=""button"" onclick=""expandCollapseFolders(this)"">{2}</button>
                        <span class=""block-unread-messages"">{3}</span>
                    </div>
                </div>
                <div class=""accordion-content hide{4}"">
                    {5}
                </div>
            </li> ";

    /// <summary>
    /// One message row per message: {0} entry id, {1} recipients, {2} sender, {3} encoded subject,
    /// {4} body; rows start hidden.
    /// </summary>
    private static readonly string MessagesTemplate =
        @"<div class=""rui-component rui-listview-col-row hide"" data-message-endpoint=""{0}"" data-message-info=""{1}"" onclick=""selectMessage(this)"">
                  <div class=""col-12 font-weight-bold"">{2}</div>
                  <div class=""rui-listview-cell-col col-12 text-truncate"">{3}</div>
                  <div class=""rui-listview-cell-col col-12 text-truncate smaller"">{4}</div>
              </div>";

    private static readonly string MessageFromFolderTemplate = StringResolver.cpo(678694533);

    private static readonly string InstantLoadTemplate = StringResolver.cpo(678704178);

    #endregion

    #region is only text contents

    public bool IsExportMode() => isOnlyTextContents;
    internal void SetExportMode(bool value) => isOnlyTextContents = value;

    #endregion
    #region get dynamic depth

    /// <summary>
    /// Chunk size for paging: 0 or anything 5 and above gives 5, values 1 to 4 pass through, so 0
    /// gives 5, 3 gives 3 and 12 gives 5.
    /// </summary>
    private int GetDynamicDepth(int value)
    {
        return value == 0 || value >= 5 ? 5 : value;
    }

    #endregion

    #region get all folders

    public List<FolderInfo> GetFolders() => allFolders;

    public void SetFolders(List<FolderInfo> value) => allFolders = value;
    
    #endregion
    #region get folders count

    /// <summary>
    /// Number of PageRange chunks, which is the page count that the image and PDF exports can
    /// address.
    /// </summary>
    public int CountSegments(ExportOptions pstPage)
    {
        BuildSegments(pstPage);

        return folderFilterFoldersNav.Count;
    }

    #endregion
    #region init pst

    /// <summary>
    /// Order matters: predefined folders go in first so a custom folder with the same display name
    /// is skipped, and the fallback root is only taken when neither earlier step set one.
    /// </summary>
    private void InitPst()
    {
        // init and fill root folder
        SetFolders(new List<FolderInfo>());
        
        // get all predefined folders (Inbox, Draft, Sent, etc.)
        InitPredefinedFolders();
        
        // get personal storage nested folders
        InitPersonalStorageNestedFolders();

        // create shared folders
        InitSharedFolders();

        // set rootFolder = first found folder
        if (rootFolder == null && GetFolders().Count > 0)
        {
            rootFolder = GetFolders()[0];
        }
    }

    #endregion
    #region get predefined folders

    /// <summary>
    /// Init all predefined folders: Calendar, Contacts, Inbox etc.
    /// </summary>
    private void InitPredefinedFolders()
    {
        // Walks every StandardIpmFolder value; types the storage lacks give null and are not
        // added.
        foreach (var ipmFolderType in (StandardIpmFolder[])Enum.GetValues(typeof(StandardIpmFolder)))
        {
            // get predefined folder
            FolderInfo predefinedFolder = pst.GetPredefinedFolder(ipmFolderType);
            // if predefined folder exists add it to the folders collection
            if (predefinedFolder != null)
            {
                GetFolders().Add(predefinedFolder);
            }
            // the first standard folder becomes the root folder
            if (ipmFolderType == StandardIpmFolder.Appointments)
            {
                // The Appointments result is stored even when it is null, which leaves the later
                // steps free to choose a root.
                rootFolder = predefinedFolder;
            }
        }
    }

    #endregion
    #region get nested folders

    /// <summary>
    /// Init user custom folders created by personal storage owner
    /// </summary>
    private void InitPersonalStorageNestedFolders()
    {
        // Only direct children of the storage root are examined, and a child is skipped when a
        // collected folder already has its display name.
        foreach (var folder in pst.RootFolder.GetSubFolders())
        {
            // filter user custom folders created by personal storage owner
            if (folder.ContainerClass == StringResolver.cpo(678694488) && !GetFolders().Exists(x => x.DisplayName == folder.DisplayName))
            {
                GetFolders().Add(folder);
                // if no root folder is set yet, the system folder becomes the root folder
                const string SYSTEM_FOLDER = "Dead Items";
                // "Dead Items" becomes the root only when no earlier step set one.
                if (rootFolder == null && folder.DisplayName == SYSTEM_FOLDER)
                {
                    rootFolder = folder;
                }
            }
        }
    }

    #endregion
    #region init shared folders

    /// <summary>
    /// Init all shared folders
    /// </summary>
    private void InitSharedFolders()
    {
        // Needs at least two root subfolders; it looks for "Top of Personal Folders" under the
        // second one and adds its matching children without the display-name check used for custom
        // folders.
        var builder = new PersonalStorageQueryBuilder();
        var subFolders = pst.RootFolder.GetSubFolders();
        if (subFolders.Count > 1)
        {
            builder.OnlyFoldersCreatedByUser.Equals(true);
            var parentFolder = subFolders[1].GetSubFolder("Top of Personal Folders");
            if (parentFolder != null)
            {
                foreach (var subFolder in parentFolder.GetSubFolders(builder.GetQuery()))
                {
                    GetFolders().Add(subFolder);
                }
            }
        }
    }

    #endregion
    #region get folder by path

    /// <summary>
    /// Get folder by its path
    /// </summary>
    /// <param name="entryId"></param>
    /// <returns></returns>
    public FolderInfo FindFolderByPath(string entryId)
    {
        // 1. not null.
        if (string.IsNullOrEmpty(entryId))
        {
            throw new InvalidOperationException("Folder path cannot be nul.");
        }
        // Each segment is matched exactly and case-sensitively; e.g. "Inbox/Projects" finds
        // "Inbox" among the collected top-level folders, then asks it for its "Projects"
        // subfolder.
        string[] pieces = entryId.Split(chars);

        FolderInfo folder = null;
        for (int i = 0; i < pieces.Length; i++)
        {
            string parent = string.Empty;
            
            if (i == 0)
            {
                // "root" is only used as the parent name in the error message for a missing first
                // segment.
                parent = "root";
                // 2.try to get predefined folders from all folders.
                foreach (FolderInfo predefined in GetFolders())
                {
                    if (predefined.DisplayName.Equals(pieces[i]))
                    {
                        folder = predefined;
                        break;
                    }
                }
            }
            else
            {
                // A null folder never reaches a later segment, because the check below throws on
                // the segment that failed.
                if (folder != null)
                {
                    parent = folder.DisplayName;
                    folder = folder.GetSubFolder(pieces[i]);
                }
            }
            
            // 3.throw exception.
            if (folder == null)
            {
                // Reports the missing segment and the folder it was looked up in.
                throw new GalnoRasViewerException(
                    string.Format("the folder {0} dose not exist in the folder {1}.", pieces[i], parent));
            }
        }

        // 4.return result to the caller.
        return folder;
    }
    
    #endregion
    #region build segments

    /// <summary>
    /// In single-folder mode (pstPage.moy() true) only the folder at pstPage.moz() is chunked,
    /// without descending, and an empty folder still gets one range starting at 0. Otherwise every
    /// top-level folder and its subtree is chunked and empty folders add no range.
    /// </summary>
    public void BuildSegments(ExportOptions pstPage)
    {
        if (folderFilterFoldersNav == null)
        {
            // initial string collection.
            folderFilterFoldersNav = new List<PageRange>();

            if (pstPage.moy())
            {
                FolderInfo folderInfo = FindFolderByPath(pstPage.moz());
                folderFilterFoldersNav.AddRange(GetSubFolders(folderInfo, pstPage, false));
            }
            else
            {
                // get all folders (predefined and custom)
                foreach (FolderInfo folder in GetFolders())
                {
                    folderFilterFoldersNav.AddRange(GetSubFolders(folder, pstPage, true));
                }
            }
        }
    }

    #endregion
    #region serialize to XHTML

    /// <summary>
    /// Writes at the stream's current position without truncating, then rewinds to 0 so the caller
    /// reads from the start.
    /// </summary>
    public void WriteHtml(Stream dataStream, ExportOptions pstPage)
    {
        // write to the stream
        var html = GetHtmlContent(pstPage);
        var bytes = TextEncodings.cln.GetBytes(html);
        dataStream.Write(bytes, 0, bytes.Length);

        // set the position in the stream
        dataStream.Position = 0;
    }
    #endregion

    #region get HTML content

    /// <summary>
    /// Get html content of the page
    /// </summary>
    /// <param name="pstPage"></param>
    /// <returns></returns>
    private string GetHtmlContent(ExportOptions pstPage)
    {
        string folderNav;

        // pstPage.moy() picks the single-folder message page; otherwise the full navigation tree
        // is built.
        if (pstPage.moy())
        {
            folderNav = GetFolderHtmlStringView(pstPage);
        }
        else
        {
            folderNav = GetFolderHtmlString(pstPage);
        }

        return folderNav;
    }
    #endregion
    #region get folder html

    /// <summary>
    /// Builds the navigation list before the collapse buttons because GetSubFoldersNavString raises
    /// maxDepthLevel; with a deepest level of 2 the loop emits buttons for nested-0, nested-1 and
    /// nested-2 labelled 0, 10 and 20.
    /// </summary>
    private string GetFolderHtmlString(ExportOptions pstPage)
    {
        string firstMessageId = string.Empty;
        string rootEntryId = string.Empty;
        string instantLoad = InstantLoad();

        if (rootFolder != null)
        {
            rootEntryId = rootFolder.EntryIdString;
            firstMessageId = GetMessageHtmlString(pstPage);
        }

        // The three placeholders in the script template are replaced with the root entry id (with
        // a prefix), the first message id and the root entry id again.
        string messageScript = rootFolder == null
            ? string.Empty
            : TemplateProvider.dcg()
                .Replace(StringResolver.cpo(678694265), StringResolver.cpo(678694217) + rootFolder.EntryIdString)
                .Replace(StringResolver.cpo(678694209), firstMessageId)
                .Replace(StringResolver.cpo(678694058), rootEntryId);

        // navigation string.
        StringBuilder navString = new StringBuilder();
        foreach (FolderInfo folder in GetFolders())
        {
            navString.Append(GetSubFoldersNavString(folder, pstPage, 0, folder.Equals(rootFolder)));
        }

        StringBuilder collapseElements = new StringBuilder(GetAllCSSStyle(pstPage, false));
        for (int i = 0; i <= maxDepthLevel; i++)
        {
            collapseElements.AppendFormat(@"<button class=""btn btn-primary collapse-elements"" type=""button"" data-toggle=""collapse"" data-target="".nested-{0}"" aria-expanded=""false"" aria-controls=""nested-{0}"">{1}</button>", i, i * 10);
        }

        return string.Format(MainTemplate, collapseElements, messageScript, instantLoad, navString);
    }

    #endregion

    #region get message html

    /// <summary>
    /// Returns the entry id of rootFolder's first message, filtered when pstPage.mpc() is true, or
    /// an empty string when nothing matches; callers only reach it with a non-null rootFolder.
    /// </summary>
    private string GetMessageHtmlString(ExportOptions pstPage)
    {
        MessageInfoCollection messages = null;
        string messageID = string.Empty;

        if (pstPage.mpc())
        {
            // get query
            MailQuery mailQuery = GetMailQuery(pstPage.mpb(), pstPage.mpd());
            messages = rootFolder.GetContents(mailQuery);
        }
        else
        {
            messages = rootFolder.GetContents();
        }
        if (messages.Count > 0)
        {
            messageID = messages[0].EntryIdString;
        }
        return messageID;
    }
    #endregion

    #region get folder html view

    /// <summary>
    /// A page size of 0 from pstPage.iur() means every message, using the filtered count when a
    /// query applies; e.g. 40 messages and iur 0 render messages 0 to 39, iur 10 renders 0 to 9.
    /// </summary>
    private string GetFolderHtmlStringView(ExportOptions pstPage)
    {
        string instantLoad = InstantLoad();

        // get the initial folder
        FolderInfo folderInfo = FindFolderByPath(pstPage.moz());
        int totalContentCount = folderInfo.ContentCount;
        if (pstPage.mpc())
        {
            // get query
            MailQuery mailQuery = GetMailQuery(pstPage.mpb(), pstPage.mpd());
            totalContentCount = folderInfo.GetContents(mailQuery).Count;
        }
        // search count
        int searchPageSize = pstPage.iur() == 0 ? totalContentCount : pstPage.iur();
        // folder String.
        string folderString = GetSubFoldersContentString(folderInfo, pstPage, 0, searchPageSize);

        return string.Format(MessagePageMainTemplate, GetAllCSSStyle(pstPage, false), instantLoad, folderString);
    }
    #endregion
    #region serialize to image

    /// <summary>
    /// Despite the name this saves an image in the format from pstPage.mox(); export mode is
    /// switched on first so bodies render as plain text. Only the segment at pstPage.ius() is
    /// rendered.
    /// </summary>
    public void WriteWordDocument(Stream dataStream, ExportOptions pstPage)
    {
        // set is only text contents
        SetExportMode(true);
        BuildSegments(pstPage);

        string html = GetPreViewersHtmlString(pstPage);

        using (var htmlStream = new MemoryStream())
        {
            Document document = LoadHtmlDocument(html, htmlStream);
            SaveFormat imageFormat = GetImageSaveFormat(pstPage.mox());
            document.Save(dataStream, imageFormat);
        }
    }

    public void WriteJpegImage(Stream dataStream, ExportOptions pstPage)
    {
        // set is only text contents
        SetExportMode(true);
        BuildSegments(pstPage);

        string html = GetPreViewersHtmlString(pstPage);

        using (var htmlStream = new MemoryStream())
        {
            Document document = LoadHtmlDocument(html, htmlStream);
            var saveOptions = new ZenbeMex.Saving.ImageSaveOptions(SaveFormat.Jpeg);
            // JPEG quality comes from pstPage.mpa(), cast to int.
            saveOptions.JpegQuality = (int)pstPage.mpa();
            document.Save(dataStream, saveOptions);
        }
    }

    /// <summary>
    /// Fills the caller's stream and rewinds it before loading; the caller disposes that stream
    /// when its using block ends, after the document has been saved.
    /// </summary>
    private Document LoadHtmlDocument(string html, MemoryStream stream)
    {
        byte[] htmlBytes = TextEncodings.cln.GetBytes(html);
        stream.Write(htmlBytes, 0, htmlBytes.Length);
        stream.Position = 0;

        // create load option
        ZenbeMex.Loading.LoadOptions loadOption = new ZenbeMex.Loading.LoadOptions();
        loadOption.LoadFormat = ZenbeMex.LoadFormat.Html;
        loadOption.ResourceLoadingCallback = ResourceLoaderFactory.daq(loadOptions, logger);

        return WordDocumentLoader.efm(stream, loadOption);
    }

    private string GetPreViewersHtmlString(ExportOptions pstPage)
    {
        string content = string.Empty;
        string instantLoad = InstantLoad();

        // pstPage.ius() indexes the cached segments directly, so it must lie between 0 and Count -
        // 1 or the list indexer throws.
        PageRange pageRange = folderFilterFoldersNav[pstPage.ius()];
        FolderInfo folderInfo = pst.GetFolderById(pageRange.eiq());
        // Each range supplies the folder entry id, the start index and the message count for this
        // page.
        content += GetSubFoldersContentString(folderInfo, pstPage, pageRange.lvf(), pageRange.eir());

        return string.Format(MessagePageMainTemplate, GetAllCSSStyle(pstPage, false), instantLoad, content);
    }
    
    #endregion
    #region serialize to PDF

    /// <summary>
    /// Page numbers from pstPage.mow() are 1-based, so page 1 reads segment 0; each page is
    /// rendered to its own PDF, its pages are appended to one combined document, and the combined
    /// document is saved once at the end.
    /// </summary>
    public void WritePdf(Stream dataStream, ExportOptions pstPage)
    {
        BuildSegments(pstPage);

        using (DraneZo.Document document = PdfFactory.mwe())
        {
            foreach (int pageNumber in pstPage.mow())
            {
                int index = pageNumber - 1;
                using (DraneZo.Document pageDocument = GetPreViewersHtmlContent(pstPage, index))
                {
                    document.Pages.Add(pageDocument.Pages);
                }
            }
            document.Save(dataStream);
        }
    }
    #endregion

    #region get image format type

    /// <summary>
    /// Bmp and Jpeg map directly; every other format, Png included, yields Png.
    /// </summary>
    private SaveFormat GetImageSaveFormat(Image2DFormat format)
    {
        if (format.Equals(Image2DFormat.Bmp))
        {
            return SaveFormat.Bmp;
        }
        if (format.Equals(Image2DFormat.Jpeg))
        {
            return SaveFormat.Jpeg;
        }
        return SaveFormat.Png;
    }

    #endregion

    /// <summary>
    /// With no segments the content stays empty and an empty HTML document is still converted.
    /// isPdf true keeps the extra stylesheets out, and the Word-loaded document gets 50-point side
    /// margins before being saved as PDF into htmlStream, which PdfFactory.kfu then receives.
    /// </summary>
    private DraneZo.Document GetPreViewersHtmlContent(ExportOptions pstPage, int i)
    {
        // initial strings.
        string content = string.Empty;

        PageRange userSerializer;
        
        // generate main content if there is some entry exists.
        if (folderFilterFoldersNav.Count > 0)
        {
            string navString = string.Empty;
            string instantLoad = InstantLoad();
            userSerializer = folderFilterFoldersNav[i];
            FolderInfo folderInfo = pst.GetFolderById(userSerializer.eiq());
            navString += GetSubFoldersContentString(folderInfo, pstPage, userSerializer.lvf(), userSerializer.eir());

            content = string.Format(MessagePageMainTemplate, GetAllCSSStyle(pstPage, true), instantLoad, navString);
        }

        MemoryStream htmlStream = new MemoryStream();
        MemoryStream docStream = new MemoryStream();
        try
        {
            // write html into memory stream.
            byte[] htmlBytes = TextEncodings.cln.GetBytes(content);
            docStream.Write(htmlBytes, 0, htmlBytes.Length);
            docStream.Position = 0;

            // create load option
            ZenbeMex.Loading.LoadOptions loadOption = new ZenbeMex.Loading.LoadOptions();
            loadOption.LoadFormat = ZenbeMex.LoadFormat.Html;
            loadOption.ResourceLoadingCallback = ResourceLoaderFactory.daq(loadOptions, logger);

            // execute and generate pdf stream.
            Document document = WordDocumentLoader.efn(docStream, loadOption);
            document.FirstSection.PageSetup.LeftMargin = 50;
            document.FirstSection.PageSetup.RightMargin = 50;
            document.Save(htmlStream, SaveFormat.Pdf);
        }
        finally
        {
            // Only the HTML input stream is disposed here; htmlStream is handed on to
            // PdfFactory.kfu.
            docStream.Dispose();
        }

        return PdfFactory.kfu(htmlStream);
    }

    /// <summary>
    /// Recursive: a folder at depthLevel emits its own markup and message rows, then its children
    /// at depthLevel + 1, so a top-level folder with one child raises maxDepthLevel to 1. Only
    /// top-level calls can pass true for isRootFolder, because the recursion always passes false.
    /// </summary>
    private string GetSubFoldersNavString(FolderInfo info, ExportOptions pstPage, int depthLevel, bool isRootFolder)
    {
        StringBuilder builder = new StringBuilder();
        string messagesString = GetFolderMessagesHtml(info, pstPage);

        if (info.HasSubFolders)
        {
            string firstMessageId = GetFirstMessageInfo(info);
            builder.Append(string.Format(FolderTemplateOfNested, info.EntryIdString, depthLevel, WebUtility.HtmlEncode(info.DisplayName), messagesString, firstMessageId));
            builder.Append(GetFoldersHTMLString(info, pstPage));

            depthLevel++;
            if (maxDepthLevel < depthLevel)
            {
                maxDepthLevel = depthLevel;
            }

            foreach (FolderInfo subFolder in info.GetSubFolders())
            {
                builder.Append(GetSubFoldersNavString(subFolder, pstPage, depthLevel, false));
            }
        }
        else
        {
            string firstMessageId = GetFirstMessageInfo(info);
            // The root marker goes into the accordion class so the root folder's content can be
            // styled differently; other folders get an empty string there.
            builder.Append(string.Format(FolderTemplate, info.EntryIdString, depthLevel, WebUtility.HtmlEncode(info.DisplayName), messagesString, isRootFolder ? StringResolver.cpo(678623186) : string.Empty, firstMessageId));
            builder.Append(GetFoldersHTMLString(info, pstPage));
        }
        return builder.ToString();
    }

    /// <summary>
    /// Uses the unfiltered contents, so the search query does not affect which message id is
    /// reported.
    /// </summary>
    private static string GetFirstMessageInfo(FolderInfo info)
    {
        string messageId = string.Empty;

        if (info.ContentCount > 0)
        {
            messageId = info.GetContents()[0].EntryIdString;
        }

        return messageId;
    }

    /// <summary>
    /// When pstPage.mpc() is true the query runs twice, once for the count and once for the list.
    /// The list is cut to pstPage.iur() entries: 12 messages with iur 5 gives RemoveRange(5, 7),
    /// leaving the first 5. An empty result gets the TemplateProvider.lqi() markup instead.
    /// </summary>
    private string GetFolderMessagesHtml(FolderInfo folderInfo, ExportOptions pstPage)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(string.Format(StringResolver.cpo(678691562), folderInfo.EntryIdString));

        MessageInfoCollection messages;
        int totalNumberOfMessages;
        if (pstPage.mpc())
        {
            MailQuery mailQuery = GetMailQuery(pstPage.mpb(), pstPage.mpd());
            totalNumberOfMessages = folderInfo.GetContents(mailQuery).Count;
        }
        else
        {
            totalNumberOfMessages = folderInfo.ContentCount;
        }

        if (totalNumberOfMessages > 0)
        {
            if (pstPage.mpc())
            {
                MailQuery mailQuery = GetMailQuery(pstPage.mpb(), pstPage.mpd());
                messages = folderInfo.GetContents(mailQuery);
            }
            else
            {
                messages = folderInfo.GetContents();
            }

            if (pstPage.iur() != 0 && messages.Count > pstPage.iur())
            {
                int removedCount = messages.Count - pstPage.iur();
                messages.RemoveRange(pstPage.iur(), removedCount);
            }
            builder.Append(GetMessagesFromFolder(messages, folderInfo.EntryIdString));
        }
        else
        {
            builder.Append(TemplateProvider.lqi());
        }
        // Closes the element opened by the formatted header above.
        builder.Append("</div>");
        return builder.ToString();
    }

    /// <summary>
    /// Each message is fully extracted to read its sender; there is no try/catch here, so an
    /// extraction failure propagates to the caller.
    /// </summary>
    private string GetMessagesFromFolder(MessageInfoCollection messages, string folderEntryId)
    {
        StringBuilder builder = new StringBuilder();
        foreach (MessageInfo message in messages)
        {
            MapiMessage mapiMessage = pst.ExtractMessage(message);
            builder.Append(string.Format(MessageFromFolderTemplate, GetMessageSender(mapiMessage), WebUtility.HtmlEncode(message.Subject), message.EntryIdString, folderEntryId));
        }
        return builder.ToString();
    }

    /// <summary>
    /// Ranges come out depth-first: a folder's own chunks precede those of its subfolders. An empty
    /// folder adds a single zero-start range only in single-folder mode, where bSubfolders is
    /// false.
    /// </summary>
    private List<PageRange> GetSubFolders(FolderInfo folderInfo, ExportOptions pstPage, bool bSubfolders)
    {
        // initial results.
        List<PageRange> collection = new List<PageRange>();

        // set messageInfo collection.
        if (GetMessageCount(folderInfo, pstPage) > 0)
        {
            GetSubFolders(collection, folderInfo, pstPage);
        }
        else if (!bSubfolders)
        {
            PageRange serializerInfo = new PageRange(folderInfo.EntryIdString, 0);
            collection.Add(serializerInfo);
        }

        // get subfolders
        if (folderInfo.HasSubFolders && bSubfolders)
        {
            foreach (FolderInfo subFolder in folderInfo.GetSubFolders())
            {
                collection.AddRange(GetSubFolders(subFolder, pstPage, bSubfolders));
            }
        }
        return collection;
    }

    private void GetSubFolders(List<PageRange> collection, FolderInfo folderInfo, ExportOptions pstPage)
    {
        if (collection == null)
        {
            throw new ArgumentNullException("collection object can't be null.");
        }

        // get pageSize filter
        int dynamicDepth = GetDynamicDepth(pstPage.iur());

        // get the total.
        int totalNumberOfMessages = GetMessageCount(folderInfo, pstPage);
        // pstPage.iur() caps both the chunk size and the total: with iur 0 and 12 messages the
        // ranges are (0,5), (5,5), (10,2); with iur 8 they are (0,5), (5,3); with iur 3 only
        // (0,3).
        int totalFilterSize = pstPage.iur() > 0 && pstPage.iur() < totalNumberOfMessages ? pstPage.iur() : totalNumberOfMessages;

        for (int i = 0; i < totalFilterSize; i += dynamicDepth)
        {
            // if the range is larger than the count.
            if (i + dynamicDepth > totalFilterSize)
            {
                int endingCount = totalFilterSize - i;
                collection.Add(new PageRange(folderInfo.EntryIdString, i, endingCount));
            }
            else
            {
                collection.Add(new PageRange(folderInfo.EntryIdString, i, dynamicDepth));
            }
        }
    }

    /// <summary>
    /// Filtered count when pstPage.mpc() is true, otherwise the folder's stored content count.
    /// </summary>
    private int GetMessageCount(FolderInfo folderInfo, ExportOptions pstPage)
    {
        if (pstPage.mpc())
        {
            MailQuery mailQuery = GetMailQuery(pstPage.mpb(), pstPage.mpd());
            return folderInfo.GetContents(mailQuery).Count;
        }
        return folderInfo.ContentCount;
    }

    /// <summary>
    /// Each non-empty input adds one condition: the search phrase in subject or body, and the query
    /// text in To or From.
    /// </summary>
    private MailQuery GetMailQuery(string searchPhrase, string query)
    {
        MailQueryBuilder builder = new MailQueryBuilder();
        if (!string.IsNullOrEmpty(searchPhrase))
        {
            builder.Or(builder.Subject.Contains(searchPhrase), builder.Body.Contains(searchPhrase));
        }
        if (!string.IsNullOrEmpty(query))
        {
            builder.Or(builder.To.Contains(query), builder.From.Contains(query));
        }
        return builder.GetQuery();
    }

    /// <summary>
    /// Empty when ExportSettings.mol() is true; otherwise the template is filled with
    /// ExportSettings.mom().
    /// </summary>
    private string InstantLoad()
    {
        if (ExportSettings.mol())
        {
            return string.Empty;
        }
        return string.Format(InstantLoadTemplate, ExportSettings.mom());
    }

    /// <summary>
    /// The base styles are always included; the three extra sheets are added only for the full
    /// navigation HTML, not in single-folder mode, export mode or PDF output.
    /// </summary>
    private string GetAllCSSStyle(ExportOptions pstPage, bool isPdf)
    {
        StringBuilder allStyleSheetNodes = new StringBuilder(TemplateProvider.dch());
        if (!pstPage.moy() && !IsExportMode() && !isPdf)
        {
            allStyleSheetNodes.Append(StringResolver.cpo(678691176));
            allStyleSheetNodes.Append(StringResolver.cpo(678691006));
            allStyleSheetNodes.Append(StringResolver.cpo(678691041));
        }
        return allStyleSheetNodes.ToString();
    }
    
    /// <summary>
    /// Same filtering and trimming as GetFolderMessagesHtml, but rows are built by GetMessagesInfo
    /// and an empty folder gets only the opening and closing markup.
    /// </summary>
    private string GetFoldersHTMLString(FolderInfo folderInfo, ExportOptions pstPage)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(string.Format(StringResolver.cpo(678694076), folderInfo.EntryIdString, WebUtility.HtmlEncode(folderInfo.DisplayName)));

        MessageInfoCollection messages;
        int totalNumberOfMessages;
        if (pstPage.mpc())
        {
            MailQuery mailQuery = GetMailQuery(pstPage.mpb(), pstPage.mpd());
            totalNumberOfMessages = folderInfo.GetContents(mailQuery).Count;
        }
        else
        {
            totalNumberOfMessages = folderInfo.ContentCount;
        }

        if (totalNumberOfMessages > 0)
        {
            if (pstPage.mpc())
            {
                MailQuery mailQuery = GetMailQuery(pstPage.mpb(), pstPage.mpd());
                messages = folderInfo.GetContents(mailQuery);
            }
            else
            {
                messages = folderInfo.GetContents();
            }

            if (pstPage.iur() != 0 && messages.Count > pstPage.iur())
            {
                int removedCount = messages.Count - pstPage.iur();
                messages.RemoveRange(pstPage.iur(), removedCount);
            }
            builder.Append(GetMessagesInfo(messages));
        }
        builder.Append("</div>");
        return builder.ToString();
    }
    
    /// <summary>
    /// The encoded plain-text body and DisplayTo are fallbacks; if extraction throws they stay in
    /// place and the sender stays empty. Outside export mode the body becomes the message's
    /// unencoded BodyHtml.
    /// </summary>
    private string GetMessagesInfo(MessageInfoCollection messages)
    {
        StringBuilder builder = new StringBuilder();
        foreach (MessageInfo message in messages)
        {
            string messageBodyText = WebUtility.HtmlEncode(GetBodyText(message));
            string sender = string.Empty;
            string displayTo = WebUtility.HtmlEncode(message.DisplayTo);
            try
            {
                MapiMessage mapiMessage = pst.ExtractMessage(message);
                messageBodyText = IsExportMode() ? messageBodyText : mapiMessage.BodyHtml;
                displayTo = GetFormattedMessageRecipients(mapiMessage);
                sender = GetMessageSender(mapiMessage);
            }
            catch
            {
                // Unsupported message type
            }
            builder.Append(string.Format(MessagesTemplate, message.EntryIdString, displayTo, sender, WebUtility.HtmlEncode(message.Subject), messageBodyText));
        }
        return builder.ToString();
    }

    private static string GetBodyText(MessageInfo messageInfo)
    {
        string bodyText = string.Empty;

        // Any failure reading the property leaves the body text empty rather than stopping the
        // export.
        try
        {
            var property = messageInfo.Properties[0x6619001FL];
            if (property != null)
            {
                bodyText = property.ToString();
            }
        }
        catch
        {
        }
        return bodyText;
    }

    /// <summary>
    /// range is the start index and rangeCount the number of messages; a count of 0 becomes 5
    /// through GetDynamicDepth. The start is checked against the unfiltered content count before
    /// fetching.
    /// </summary>
    private string GetSubFoldersContentString(FolderInfo info, ExportOptions pstPage, int range, int rangeCount)
    {
        StringBuilder builder = new StringBuilder();
        var folderText = GetFolderPath(info);
        builder.Append(string.Format(StringResolver.cpo(678691376), WebUtility.HtmlEncode(folderText)));

        if (info.ContentCount > range)
        {
            if (rangeCount == 0)
            {
                rangeCount = GetDynamicDepth(rangeCount);
            }
            MessageInfoCollection messages = GetMessages(info, pstPage, range, rangeCount);

            foreach (MessageInfo message in messages)
            {
                string messageBody = WebUtility.HtmlEncode(GetBodyText(message));
                string sender = string.Empty;
                string displayTo = WebUtility.HtmlEncode(message.DisplayTo);
                try
                {
                    MapiMessage mapiMessage = pst.ExtractMessage(message);
                    messageBody = IsExportMode() ? messageBody : mapiMessage.BodyHtml;
                    displayTo = GetFormattedMessageRecipients(mapiMessage);
                    sender = GetMessageSender(mapiMessage);
                }
                catch
                {
                    // Unsupported message type
                }
                // if the recipients text is longer than 100
                int maxLength = 100;
                // Cuts after the last closing anchor whose end lies within the first 100
                // characters, so no link is split; e.g. an anchor closing at index 80 gives cut 84
                // and "..." is appended. With none there, the first later anchor is used, and with
                // none at all the cut is at 100.
                if (displayTo.Length > maxLength)
                {
                    int cut = displayTo.LastIndexOf("</a>", maxLength - 1, StringComparison.Ordinal);
                    if (cut < 0)
                    {
                        cut = displayTo.IndexOf("</a>", StringComparison.Ordinal);
                    }
                    cut = cut < 0 ? maxLength : cut + 4;
                    // A cut at or past the end leaves the text unchanged.
                    if (cut < displayTo.Length)
                    {
                        displayTo = displayTo.Substring(0, cut) + "...";
                    }
                }
                builder.Append(string.Format(StringResolver.cpo(678691346), sender, displayTo, WebUtility.HtmlEncode(message.Subject), messageBody));
            }
        }
        return builder.ToString();
    }

    private MessageInfoCollection GetMessages(FolderInfo info, ExportOptions pstPage, int range, int rangeCount)
    {
        MessageInfoCollection messages;
        // With a query all matches are fetched and then sliced; the start is clamped to the match
        // count, so 7 matches with range 5 and count 5 give start 5 and 2 messages.
        if (pstPage.mpc())
        {
            MailQuery mailQuery = GetMailQuery(pstPage.mpb(), pstPage.mpd());
            MessageInfoCollection allMessages = info.GetContents(mailQuery);
            int start = Math.Min(range, allMessages.Count);
            List<MessageInfo> messageCollection = allMessages.GetRange(start, Math.Min(rangeCount, allMessages.Count - start));
            messages = new MessageInfoCollection();
            messages.AddRange(messageCollection);
        }
        else
        {
            // Without a query the library returns the requested range directly.
            messages = info.GetContents(range, rangeCount);
        }
        return messages;
    }

    /// <summary>
    /// Get folder path relative to the storage root.
    /// </summary>
    /// <param name="folder">PST FolderInfo</param>
    /// <returns>Folder path</returns>
    private static string GetFolderPath(FolderInfo folder)
    {
        // When the resolved prefix is found and not at the very end, everything up to and
        // including it is dropped, then two resolved substrings are removed; an empty or null path
        // is returned unchanged.
        var path = folder.RetrieveFullPath();
        if (!string.IsNullOrEmpty(path))
        {
            string prefix = StringResolver.cpo(678691277);
            int prefixIndex = path.IndexOf(prefix);
            int startIndex = prefixIndex + prefix.Length;
            if (startIndex != -1 && prefixIndex != -1 && startIndex < path.Length - 1)
            {
                path = path.Substring(startIndex);
            }
            path = path.Replace(StringResolver.cpo(678691282), string.Empty);
            path = path.Replace(StringResolver.cpo(678691123), string.Empty);
        }
        return path;
    }

    private string GetMessageSender(MapiMessage mapiMessage)
    {
        return GetDisplayEmail(mapiMessage.SenderEmailAddress, mapiMessage.SenderName);
    }

    /// <summary>
    /// Each recipient is formatted like the sender, and the results are joined with a resolved
    /// separator.
    /// </summary>
    private string GetFormattedMessageRecipients(MapiMessage mapiMessage)
    {
        List<string> recipients = new List<string>();
        foreach (MapiRecipient recipient in mapiMessage.Recipients)
        {
            string displayToName = GetDisplayEmail(recipient.EmailAddress, recipient.DisplayName);
            recipients.Add(displayToName);
        }
        return string.Join(StringResolver.cpo(678447783), recipients.ToArray());
    }

    /// <summary>
    /// The display name is preferred and the address is used when the name is empty; outside export
    /// mode the text is wrapped in a mailto link with the encoded address, in export mode only the
    /// encoded text is returned.
    /// </summary>
    private string GetDisplayEmail(string email, string name)
    {
        string a = WebUtility.HtmlEncode(string.IsNullOrEmpty(name) ? email : name);
        if (!IsExportMode())
        {
            return string.Format("<a href='mailto:{0}'>{1}</a>", WebUtility.HtmlEncode(email), a);
        }
        return a;
    }
}

#endregion
