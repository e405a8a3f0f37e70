/*
 * Imports an EPUB archive into a document. Every archive entry is buffered in memory under a
 * lower-cased name, a fixed entry yields the package path, and the package is parsed into a
 * manifest whose spine lists the content files. LoadFiles reads each file as HTML through one
 * DocumentBuilder and marks the file's start with a per-file bookmark. UpdateLinks then walks the
 * inserted nodes, gives bookmarks archive-wide names and turns relative hyperlinks into internal
 * ones. Files reached only through those links load in later rounds. During loading the loader
 * acts as the document's resource callback, so resources come from the buffered entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Loading;
using ZenbeMex.Tables;

internal sealed class EpubLoader : IResourceLoadingCallback
{
    /// <summary>
    /// Paths already read; it keeps each file to a single load and tells whether the current file
    /// is the first.
    /// </summary>
    private readonly UniqueSet<string> loadedFiles;
    private string currentFilePath;
    private readonly DocumentBuilder builder;
    /// <summary>
    /// All archive entries, keyed by lower-cased name; GetEntry lower-cases its argument to match.
    /// </summary>
    private readonly Dictionary<string, MemoryStream> archiveEntries;
    private EpubManifestReader manifest;
    /// <summary>
    /// Bookmark starts that already carry their final name, both file bookmarks and renamed
    /// anchors; RenameBookmarks skips them so no name is mapped twice.
    /// </summary>
    private readonly UniqueSet<BookmarkStart> processedBookmarks;
    /// <summary>
    /// These name maps are shared by bookmark insertion and link rewriting. A link written before
    /// its target file loads therefore gets the same name that the target's bookmark receives
    /// later.
    /// </summary>
    private readonly Dictionary<string, string> fileBookmarkNames = new Dictionary<string, string>();
    private readonly Dictionary<string, string> anchorBookmarkNames = new Dictionary<string, string>();

    internal EpubLoader(Stream stream, Document document)
    {
        builder = new DocumentBuilder(document);
        loadedFiles = new UniqueSet<string>();
        processedBookmarks = new UniqueSet<BookmarkStart>();
        archiveEntries = new Dictionary<string, MemoryStream>();
        FileArchive archive = new FileArchive(stream);
        // Dictionary.Add throws if two entry names differ only in case, because keys are
        // lower-cased.
        foreach (EmbeddedPart part in archive.Entries())
        {
            archiveEntries.Add(part.GetName().ToLowerInvariant(), part.GetData());
        }
    }

    internal void LoadDocument()
    {
        string packagePath = ReadPackagePath();
        manifest = ReadManifest(packagePath);
        string baseUri = builder.Document.GetBaseUri();
        // The base URI and the resource callback are swapped only while files load, and finally
        // restores them even if reading throws.
        IResourceLoadingCallback savedCallback = builder.Document.ResourceLoadingCallback;
        try
        {
            // With an empty base URI and this callback, relative resource requests go to
            // ResourceLoading, which answers from the archive.
            builder.Document.SetBaseUri(string.Empty);
            builder.Document.ResourceLoadingCallback = this;
            LoadFiles(manifest.SpineItems());
        }
        finally
        {
            builder.Document.SetBaseUri(baseUri);
            builder.Document.ResourceLoadingCallback = savedCallback;
        }
        builder.Document.BackgroundShape = null;
        SetDocumentProperties();
    }

    private void LoadFiles(List<string> files)
    {
        // Only the spine can arrive empty, since the recursive call passes a list that is never
        // empty.
        if (files.Count == 0)
        {
            Warn(WarningType.UnexpectedContent, StringTable.Get(1247621287));
            return;
        }
        LinkOptions linkOptions = new LinkOptions(this, builder.Document.WarningCallback);
        List<string> loaded = new List<string>();
        List<Node> startNodes = new List<Node>();
        List<StringKeyedDictionary<BookmarkEnd>> bookmarkEnds = new List<StringKeyedDictionary<BookmarkEnd>>();
        // A file with no entry returns null and is left out of all three parallel lists, which
        // UpdateLinks indexes together.
        foreach (string file in files)
        {
            StringKeyedDictionary<BookmarkEnd> ends;
            Node start = LoadFile(file, linkOptions, out ends);
            if (start != null)
            {
                loaded.Add(file);
                startNodes.Add(start);
                bookmarkEnds.Add(ends);
            }
        }
        // Each round queues only linked files not yet loaded or queued, so the recursion stops
        // once a round finds none.
        List<string> linkedFiles = UpdateLinks(loaded, startNodes, bookmarkEnds);
        if (linkedFiles.Count > 0)
        {
            LoadFiles(linkedFiles);
        }
    }

    private Node LoadFile(string path, LinkOptions linkOptions, out StringKeyedDictionary<BookmarkEnd> bookmarkEnds)
    {
        bookmarkEnds = null;
        // Checked before the path is added, so only the very first file skips the separating
        // paragraph.
        bool isFirst = loadedFiles.Count() == 0;
        MemoryStream data = GetEntry(StringTable.Get(1247108831) + path);
        if (data == null)
        {
            Warn(WarningType.DataLoss, string.Format(StringTable.Get(1247621239), path));
            return null;
        }
        if (!isFirst)
        {
            builder.InsertParagraph();
        }
        loadedFiles.Add(path);
        // The paragraph and its earlier previous sibling are kept to detect what the reader
        // inserted before it.
        Paragraph paragraph = builder.CurrentParagraph;
        Node previous = paragraph.PreviousSibling;
        HtmlReaderSettings settings = new HtmlReaderSettings();
        // XHTML parsing is used for navigation items and for paths with either of two suffixes,
        // ignoring case.
        settings.IsXhtml = manifest.IsNavigationItem(path)
            || path.EndsWith(StringTable.Get(1247034363), StringComparison.OrdinalIgnoreCase)
            || path.EndsWith(StringTable.Get(1247621165), StringComparison.OrdinalIgnoreCase);
        // ResourceLoading resolves relative URIs against currentFilePath, so the path is set only
        // for this read and cleared in finally.
        currentFilePath = path;
        try
        {
            HtmlReader reader = new HtmlReader(settings, LoadFormat.Epub, linkOptions);
            reader.Read(data, (Encoding)null, builder, false);
            bookmarkEnds = reader.GetBookmarkEnds();
        }
        finally
        {
            currentFilePath = null;
        }
        // Moves to the last paragraph of the current section's body, so the next file is appended
        // after this one.
        builder.MoveTo(builder.CurrentParagraph.ParentSection.Body.LastParagraph);
        // If the reader detached the starting paragraph, a fresh paragraph takes its place as the
        // file's start, except for the first file.
        if (paragraph.ParentNode == null && !isFirst)
        {
            paragraph = builder.InsertParagraph();
        }
        Node start = paragraph;
        // When the reader put a table before the start paragraph, the table becomes the start node
        // and the bookmark goes into its first cell, so the file's range in UpdateLinks begins at
        // the table.
        if (paragraph.PreviousSibling != previous && paragraph.PreviousSibling != null && paragraph.PreviousSibling.NodeType == NodeType.Table)
        {
            Table table = (Table)paragraph.PreviousSibling;
            paragraph = table.FirstRow.FirstCell.FirstParagraph;
            start = table;
        }
        InsertFileBookmark(paragraph, path);
        return start;
    }

    private EpubManifestReader ReadManifest(string packagePath)
    {
        string basePath = packagePath;
        // For one fixed value of the package path the base path is empty; any other value serves
        // as its own base.
        if (basePath == StringTable.Get(1247084107))
        {
            basePath = string.Empty;
        }
        // FixXmlDeclaration passes null through, so this one check covers a missing entry.
        MemoryStream data = FixXmlDeclaration(GetEntry(StringTable.Get(1247108831) + packagePath));
        if (data == null)
        {
            throw new InvalidOperationException(StringTable.Get(1247621147) + packagePath + StringTable.Get(1247621121));
        }
        return new EpubManifestReader(new BoolParser(data), packagePath, basePath, builder.Document.WarningCallback);
    }

    public ResourceLoadingAction ResourceLoading(ResourceLoadingArgs args)
    {
        string path = PathCombiner.Resolve(currentFilePath, args.Uri);
        MemoryStream data = GetEntry(StringTable.Get(1247108831) + UrlHelper.Decode(path));
        if (data == null)
        {
            // A missing entry still answers UserProvided, with null data rather than another
            // action.
            args.SetData(null);
            return ResourceLoadingAction.UserProvided;
        }
        args.SetData(data.ToArray());
        return ResourceLoadingAction.UserProvided;
    }

    private string ReadPackagePath()
    {
        MemoryStream data = GetEntry(StringTable.Get(1247623155));
        if (data == null)
        {
            throw new InvalidOperationException(StringTable.Get(1247623133));
        }
        BoolParser reader = new BoolParser(data);
        if (!reader.ReadToFollowing(StringTable.Get(1247623087)))
        {
            throw new InvalidOperationException(StringTable.Get(1247623071));
        }
        string fullPath = null;
        string mediaType = null;
        // Scans matching elements in order; the first one whose lower-cased media type equals the
        // expected value ends the scan.
        while (reader.ReadToFollowing(StringTable.Get(1247622953)))
        {
            if (reader.LocalName() != StringTable.Get(1247623028))
            {
                throw new InvalidOperationException(StringTable.Get(1247623071));
            }
            while (reader.MoveToNextAttribute())
            {
                string attributeName = reader.LocalName();
                if (attributeName == StringTable.Get(1247623013))
                {
                    fullPath = reader.ReadValue();
                }
                else if (attributeName == StringTable.Get(1247621553))
                {
                    mediaType = reader.ReadValue().ToLowerInvariant();
                }
            }
            if (mediaType == StringTable.Get(1247622997))
            {
                break;
            }
        }
        // Throws unless a matching media type was found and the path is non-empty.
        if (!StringHelper.HasChars(fullPath) || mediaType != StringTable.Get(1247622997))
        {
            throw new InvalidOperationException(StringTable.Get(1247623071));
        }
        return fullPath;
    }

    private string GetFileBookmarkName(string path)
    {
        string name;
        if (!fileBookmarkNames.TryGetValue(path, out name))
        {
            // Names are a prefix plus a running count. The first distinct path gets 1, the second
            // gets 2, and a repeated path reuses its name.
            name = StringTable.Get(1247622937) + FormatHelper.FormatIntCurrent(fileBookmarkNames.Count + 1);
            fileBookmarkNames.Add(path, name);
        }
        return name;
    }

    private void InsertFileBookmark(Paragraph paragraph, string path)
    {
        string name = GetFileBookmarkName(path);
        BookmarkEnd end = new BookmarkEnd(builder.Document, name);
        // Inserting the end and then the start, each before the first child, leaves start then end
        // at the paragraph's beginning: an empty bookmark where the file begins.
        paragraph.InsertBefore(end, paragraph.FirstChild);
        BookmarkStart start = new BookmarkStart(builder.Document, name, 0);
        paragraph.InsertBefore(start, paragraph.FirstChild);
        // Recorded so RenameBookmarks leaves this name as it is.
        processedBookmarks.Add(start);
    }

    private List<string> UpdateLinks(List<string> files, List<Node> startNodes, List<StringKeyedDictionary<BookmarkEnd>> bookmarkEnds)
    {
        List<string> linkedFiles = new List<string>();
        for (int i = 0; i < files.Count; i++)
        {
            string file = files[i];
            Node node = startNodes[i];
            // A file's range runs from its start node up to the next file's start node; the last
            // file's range runs to the end of the document.
            Node next = i + 1 < startNodes.Count ? startNodes[i + 1] : null;
            while (node != null && node != next)
            {
                // Composite nodes are scanned whole for bookmarks and fields, so their descendants
                // are covered without visiting each one.
                if (node.IsComposite)
                {
                    BookmarkCollection bookmarks = new BookmarkCollection(node);
                    if (bookmarks.Count > 0)
                    {
                        RenameBookmarks(bookmarks, file, bookmarkEnds[i]);
                    }
                    FieldCollection fields = new FieldCollection(node);
                    if (fields.Count > 0)
                    {
                        UpdateHyperlinks(fields, file, linkedFiles);
                    }
                }
                // At the end of a section the walk moves to the first paragraph of the next
                // section, so a file spanning several sections is fully covered.
                if (node.NextSibling == null)
                {
                    Section section = (Section)node.GetAncestor(NodeType.Section);
                    if (section != null && section.NextSibling != null)
                    {
                        section = (Section)section.NextSibling;
                        node = section.Body.FirstParagraph;
                        continue;
                    }
                }
                node = node.NextSibling;
            }
        }
        return linkedFiles;
    }

    private void RenameBookmarks(BookmarkCollection bookmarks, string file, StringKeyedDictionary<BookmarkEnd> bookmarkEnds)
    {
        // Renaming happens only while the document's base URI is non-null and the file path is
        // longer than one character.
        if (builder.Document.GetBaseUri() != null && file.Length > 1)
        {
            foreach (Bookmark bookmark in bookmarks)
            {
                if (!processedBookmarks.Contains(bookmark.BookmarkStart))
                {
                    string name = GetAnchorBookmarkName(file.ToLowerInvariant(), bookmark.BookmarkStart.Name);
                    // The reader's end markers are renamed as well, so each start and end pair
                    // keeps a matching name.
                    if (bookmarkEnds.ContainsKey(bookmark.BookmarkStart.Name))
                    {
                        bookmarkEnds[bookmark.BookmarkStart.Name].Name = name;
                    }
                    bookmark.BookmarkStart.Name = name;
                    processedBookmarks.Add(bookmark.BookmarkStart);
                }
            }
        }
    }

    private void UpdateHyperlinks(FieldCollection fields, string file, List<string> linkedFiles)
    {
        HyperlinkField hyperlink;
        string path, target;
        foreach (Field field in fields)
        {
            if (field.Type == FieldType.FieldHyperlink)
            {
                // Only hyperlinks whose field code sits in a run straight after the field start
                // are rewritten.
                Run run = field.Start.NextNode as Run;
                if (run != null)
                {
                    hyperlink = HyperlinkField.ParseFieldCode(run.Text);
                    // A link with no address points to an anchor in the same file, so its
                    // sub-address goes through this file's anchor names.
                    if (!StringHelper.HasChars(hyperlink.GetAddress()))
                    {
                        hyperlink.SetSubAddress(GetAnchorBookmarkName(file.ToLowerInvariant(), hyperlink.GetSubAddress()));
                    }
                    else
                    {
                        // The address is lower-cased, normalized and decoded before it is tested
                        // as absolute; absolute links keep their address.
                        target = CharacterScripts.Normalize(hyperlink.GetAddress().ToLowerInvariant());
                        target = UrlHelper.Decode(target);
                        if (StringHelper.HasChars(target) && !UrlHelper.IsAbsolute(target))
                        {
                            path = PathCombiner.Combine(file, target);
                            string subAddress;
                            // Every relative link loses its address. Navigation and cover targets
                            // get an empty sub-address; others keep a bookmark sub-address.
                            if (manifest.IsNavigationItem(path) || manifest.IsCoverItem(path))
                            {
                                subAddress = string.Empty;
                            }
                            else
                            {
                                // A target is queued for the next round only if it exists in the
                                // archive, is neither loaded nor queued, and is longer than one
                                // character.
                                if (archiveEntries.ContainsKey(StringTable.Get(1247108831) + path) && !loadedFiles.Contains(path) && path.Length > 1 && !linkedFiles.Contains(path))
                                {
                                    linkedFiles.Add(path);
                                }
                                // A fragment maps to the anchor name for that path and fragment,
                                // the same name RenameBookmarks gives the target bookmark when the
                                // file loads. Without a fragment the link points at the file's own
                                // bookmark.
                                subAddress = StringHelper.HasChars(hyperlink.GetSubAddress())
                                    ? GetAnchorBookmarkName(path, hyperlink.GetSubAddress())
                                    : GetFileBookmarkName(path);
                            }
                            hyperlink.SetSubAddress(subAddress);
                            hyperlink.SetAddress(string.Empty);
                        }
                    }
                    // The field code is regenerated for every parsed hyperlink, including the ones
                    // left unchanged.
                    run.Text = hyperlink.ToFieldCode();
                }
            }
        }
    }

    private string GetAnchorBookmarkName(string file, string anchor)
    {
        // The key joins the file and the anchor with a separator, so the same anchor in two files
        // gets two names. Example: the first key seen gets the prefix plus 1, a second key gets
        // the prefix plus 2, and asking again for the first returns the prefix plus 1.
        string key = file + StringTable.Get(1247086518) + anchor;
        string name;
        if (!anchorBookmarkNames.TryGetValue(key, out name))
        {
            name = StringTable.Get(1247622922) + FormatHelper.FormatIntCurrent(anchorBookmarkNames.Count + 1);
            anchorBookmarkNames.Add(key, name);
        }
        return name;
    }

    private void SetDocumentProperties()
    {
        // Title goes to Title, creator to Author, language to Subject, identifier to Comments and
        // publisher to Company; an empty value leaves its property unchanged.
        if (StringHelper.HasChars(manifest.Title()))
        {
            builder.Document.BuiltInDocumentProperties.Title = manifest.Title();
        }
        if (StringHelper.HasChars(manifest.Creator()))
        {
            builder.Document.BuiltInDocumentProperties.Author = manifest.Creator();
        }
        if (StringHelper.HasChars(manifest.Language()))
        {
            builder.Document.BuiltInDocumentProperties.Subject = manifest.Language();
        }
        if (StringHelper.HasChars(manifest.Identifier()))
        {
            builder.Document.BuiltInDocumentProperties.Comments = manifest.Identifier();
        }
        if (StringHelper.HasChars(manifest.Publisher()))
        {
            builder.Document.BuiltInDocumentProperties.Company = manifest.Publisher();
        }
        // The rights value is parsed leniently as a date, and any result other than
        // DateTime.MinValue becomes CreatedTime.
        DateTime created = FormatHelper.ParseDateLenient(manifest.Rights());
        if (created != DateTime.MinValue)
        {
            builder.Document.BuiltInDocumentProperties.CreatedTime = created;
        }
    }

    private MemoryStream GetEntry(string path)
    {
        MemoryStream data;
        // Returns the stream instance stored in archiveEntries, or null when the entry is absent.
        archiveEntries.TryGetValue(path.ToLowerInvariant(), out data);
        return data;
    }

    private void Warn(WarningType type, string message)
    {
        // Without a warning callback, warnings are dropped.
        if (builder.Document.WarningCallback != null)
        {
            builder.Document.WarningCallback.Warning(new WarningInfo(type, WarningSource.Epub, message));
        }
    }

    private static MemoryStream FixXmlDeclaration(MemoryStream data)
    {
        if (data == null)
        {
            return null;
        }
        // The text is decoded as UTF-8 only to locate the declaration; the rewrite works on the
        // original bytes.
        byte[] bytes = data.ToArray();
        string text = Encoding.UTF8.GetString(bytes);
        int start = text.IndexOf(StringTable.Get(1247108886), StringComparison.Ordinal);
        if (start < 0)
        {
            return data;
        }
        int end = text.IndexOf(StringTable.Get(1247108866), StringComparison.Ordinal);
        // A missing end marker, or one that comes before the start, leaves the data unchanged.
        if (end < 0 || end < start)
        {
            return data;
        }
        string declaration = text.Substring(start, end - start);
        // A declaration containing either marker string is kept as it is.
        if (declaration.Contains(StringTable.Get(1247622911)) || declaration.Contains(StringTable.Get(1247622883)))
        {
            return data;
        }
        // Everything before index end + 2 is replaced by a fixed UTF-8 prefix, and the remaining
        // original bytes follow it. The unchanged paths return the input stream itself; only this
        // path builds a new one.
        ByteSink sink = new ByteSink(bytes.Length);
        sink.Write(Encoding.UTF8.GetBytes(StringTable.Get(1247622871)));
        for (int i = end + 2; i < bytes.Length; i++)
        {
            sink.Write(bytes[i]);
        }
        return new MemoryStream(sink.ToArray());
    }
}
