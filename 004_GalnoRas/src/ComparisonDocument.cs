/*
 * Wraps one loaded word-processing document so it can be compared with one or more others, and
 * gathers its page sizes, bookmarks, variables and built-in and custom properties up front. The
 * public constructor opens the document through the chained private constructor, detects its save
 * format, then fills the member lists that the comparison methods later mark as inserted,
 * modified, not modified or deleted. Compare runs the content comparison on a pair, adds author
 * notes to changed elements, and attaches the marked member lists to the result. CompareMany runs
 * Compare for each target and then merges the pairwise results into one.
 */
using GalnoRas.Comparison.Interfaces;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using GalnoRas.Comparison.Localization;
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Properties;

/// <summary>
/// Both the content nodes, through the base list, and the side lists below come from the same
/// document, so a target passed to Compare or CompareMany must also be a ComparisonDocument or the
/// casts there throw.
/// </summary>
internal sealed class ComparisonDocument : ComparisonNodeList, IComparisonCollection, IChangeGroup, IStyledChange, System.Collections.IEnumerable, IDocumentInfo
{
    /// <summary>
    /// Detected once in the constructor and passed to every result built here, so output keeps the
    /// input's format.
    /// </summary>
    private readonly SaveFormat format;
    /// <summary>
    /// Replaced by a trimmed copy in KeepFirstTwoPages, so later reads see the trimmed document.
    /// </summary>
    private ZenbeMex.Document words_doc;
    private FileType fileType;
    private int pageCount;
    private long size;
    private List<PageInfo> pagesInfo;
    /// <summary>
    /// Byte length of the input stream; it feeds both Size and the megabyte sums in Compare and
    /// CompareMany.
    /// </summary>
    private readonly long _inputFileIDLength;
    /// <summary>
    /// These four lists are filled once at construction, and their items get their change kind set
    /// in place by AggregateDocumentMembers.
    /// </summary>
    private readonly List<IChangeTypeHolder> bookmarks = new List<IChangeTypeHolder>();
    private readonly List<IChangeTypeHolder> variables = new List<IChangeTypeHolder>();
    private readonly List<IChangeTypeHolder> builtInDocumentProperties = new List<IChangeTypeHolder>();
    private readonly List<IChangeTypeHolder> customDocumentProperties = new List<IChangeTypeHolder>();

    private ComparisonDocument(ZenbeMex.Document document) : base(document)
    {
        try
        {
            this.words_doc = document;
        }
        catch (Exception e)
        {
            LoggerHub.LogError(e.Message, e);
            throw;
        }

        // The null check runs after the base call, so a document that could not be opened ends
        // here with a localized error.
        if (document == null)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // An unsupported current culture falls back to en-US so the message can still be
            // localized.
            if (!SupportedLocales.IsLocaleSupported(culture))
            {
                LoggerHub.LogWarning("current culture is not supported, set default culture");
                culture = new CultureInfo("en-US");
            }
            Localizer loc = new Localizer();
            throw new System.ArgumentException(loc.Localize("INCORRECT.PASSWORD", culture));
        }
    }

    /// <summary>
    /// The chained constructor opens the document before this body runs, so words_doc is already
    /// set when PageCount is read.
    /// </summary>
    internal ComparisonDocument(GalnoRas.Comparison.Document document) : this(DocumentLoader12.OpenDocument(document))
    {
        // Format must be known before GetFileType, which only switches on this field.
        this.format = GetSaveFormat(document.Stream, document.Password);
        this._inputFileIDLength = document.Stream.Length;
        this.PageCount = words_doc.PageCount;
        this.FileType = this.GetFileType();
        Size = _inputFileIDLength;
        // The list must exist before CreatePageInfo, which adds to it.
        PagesInfo = new List<PageInfo>();

        CreateBookmarks();
        CreateVariables();
        CreateBuiltInDocumentProperties();
        CreateCustomDocumentProperties();
        CreatePageInfo();
    }

    public FileType FileType
    {
        get { return this.fileType; }
        set { this.fileType = value; }
    }

    public int PageCount
    {
        get { return this.pageCount; }
        set { this.pageCount = value; }
    }

    public long Size
    {
        get { return this.size; }
        set { this.size = value; }
    }

    public List<PageInfo> PagesInfo
    {
        get { return this.pagesInfo; }
        set { this.pagesInfo = value; }
    }

    /// <summary>
    /// Copies the author, last saver, company and created, saved and printed times from the
    /// built-in properties; Compare and CompareMany use it when the clone metadata type is Source
    /// or Target.
    /// </summary>
    public FileAuthorMetadata BuildAuthorMetadata()
    {
        FileAuthorMetadata info = new FileAuthorMetadata();
        info.Author = this.words_doc.BuiltInDocumentProperties.Author;
        info.LastSaveBy = this.words_doc.BuiltInDocumentProperties.LastSavedBy;
        info.Company = this.words_doc.BuiltInDocumentProperties.Company;
        info.CreationTime(this.words_doc.BuiltInDocumentProperties.CreatedTime);
        info.ModificationTime(this.words_doc.BuiltInDocumentProperties.LastSavedTime);
        info.LastPrintTime(this.words_doc.BuiltInDocumentProperties.LastPrinted);
        return info;
    }

    /// <summary>
    /// Page numbers are 1-based and sizes are cast to int, so a width of 595.3 points is stored as
    /// 595.
    /// </summary>
    private void CreatePageInfo()
    {
        for (int pageIndex = 0; pageIndex < this.PageCount; pageIndex++)
        {
            ZenbeMex.Rendering.PageInfo pageInfo = words_doc.GetPageInfo(pageIndex);
            PagesInfo.Add(new PageInfo(pageIndex + 1, (int)pageInfo.WidthInPoints, (int)pageInfo.HeightInPoints));
        }
    }

    private void CreateBookmarks()
    {
        Bookmark bookmark;
        foreach (Bookmark tempLoopVar_bookmark in words_doc.Range.Bookmarks)
        {
            bookmark = tempLoopVar_bookmark;
            // A bookmark named "_GoBack" is left out, so it never shows up as inserted or deleted.
            if (bookmark.Name.Equals("_GoBack"))
            {
                continue;
            }

            this.bookmarks.Add(new BookmarkChange(bookmark));
        }
    }

    private void CreateVariables()
    {
        foreach (KeyValuePair<string, string> variable in words_doc.Variables)
        {
            this.variables.Add(new ChangeKey(variable));
        }
    }

    private void CreateBuiltInDocumentProperties()
    {
        foreach (DocumentProperty documentProperty in words_doc.BuiltInDocumentProperties)
        {
            this.builtInDocumentProperties.Add(new DocumentPropertyItem(documentProperty));
        }
    }

    private void CreateCustomDocumentProperties()
    {
        foreach (DocumentProperty documentProperty in words_doc.CustomDocumentProperties)
        {
            this.customDocumentProperties.Add(new DocumentPropertyItem(documentProperty));
        }
    }

    /// <summary>
    /// Documents with two pages or fewer are left as they are.
    /// </summary>
    internal void KeepFirstTwoPages()
    {
        if (words_doc.PageCount <= 2)
        {
            return;
        }

        // The collector is made before the layout update and handed to the extractor, which needs
        // layout data to map pages to nodes.
        LayoutCollector collector = new LayoutCollector(words_doc);
        words_doc.UpdatePageLayout();
        SectionExtractor extractor = new SectionExtractor(collector);
        words_doc = extractor.CloneSections(1, 2);

        // kind of hack to set base document body content
        // as a sum of all sections content
        if (words_doc.Sections.Count > 1)
        {
            // Only the second section's body children are copied, each as a deep clone, before
            // that section is removed.
            NodeCollection nodesOfSecondSection = words_doc.Sections[1].Body.GetChildNodes(NodeType.Any, false);
            for (int index = 0; index < nodesOfSecondSection.Count; index++)
            {
                words_doc.Sections[0].Body.AppendChild(nodesOfSecondSection[index].Clone(true));
            }

            words_doc.Sections[1].Remove();
        }
    }

    public long GetStreamLength()
    {
        return _inputFileIDLength;
    }

    /// <summary>
    /// With the trial flag false, both documents are trimmed before anything else; this changes the
    /// source and the target in place.
    /// </summary>
    public IComparisonResult Compare(IComparisonCollection targetDoc, CompareOptions compareOptions, SaveOptions saveOptions)
    {
        if (!GalnoRas.Comparison.License.IsTrialLicense)
        {
            this.KeepFirstTwoPages();
            ((ComparisonDocument)targetDoc).KeepFirstTwoPages();
        }

        if (GalnoRas.Comparison.License.IsLicenseExpired)
        {
            // Sizes are summed in bytes and divided by 1024 × 1024; for example 3,145,728 +
            // 1,048,576 bytes gives 4.0.
            double mb = (_inputFileIDLength + targetDoc.GetStreamLength()) / 1048576d;
            GalnoRas.Comparison.Metered.RecordConsumptionQuantity(mb);
            GalnoRas.Comparison.Metered.RecordConsumptionUnits(mb);
            RuntimeBridge.GetInstance().Refresh();
        }

        // Character ranges are taken from both documents' metadata joined together, source first.
        compareOptions.SetCharRangesFromText(GetMetadata() + ((IStyledChange)targetDoc).GetMetadata());

        // Source and Target take author data from that document; any other value uses the metadata
        // given in the save options.
        MetadataType metadataType = saveOptions.CloneMetadataType;
        switch (metadataType)
        {
            case MetadataType.Source:
                compareOptions.SetAuthorMetadata(this.BuildAuthorMetadata());
                break;
            case MetadataType.Target:
                compareOptions.SetAuthorMetadata(targetDoc.BuildAuthorMetadata());
                break;
            default:
                compareOptions.SetAuthorMetadata(saveOptions.FileAuthorMetadata);
                break;
        }

        LoggerHub.LogTrace("Start comparing documents.");
        ComponentComparer3 processor = new ComponentComparer3();
        // Each side is passed as a one-item array, so this is a single pairwise content
        // comparison.
        List<IStyledChange> processingFiles = processor.CompareComponents(new IStyledChange[] { this }, new IStyledChange[] { (IStyledChange)targetDoc }, compareOptions, new ComparisonSettings());

        LoggerHub.LogTrace("End comparing documents.");
        // The target's last saver is the name put on changed elements.
        AddComments(processingFiles, targetDoc.GetAuthorName());

        WordDocumentComparer processingResult = new WordDocumentComparer(compareOptions, processingFiles, format);
        // Load settings are created only when some member comparison is on; later branches create
        // them if the bookmark branch did not.
        if (compareOptions.CompareBookmarks)
        {
            ItemCollections info = new ItemCollections();
            info.SetPrimaryItems(AggregateDocumentMembers(bookmarks, ((ComparisonDocument)targetDoc).bookmarks));
            processingResult.SetLoadSettings(info);
        }

        if (compareOptions.CompareVariableProperty)
        {
            if (processingResult.GetLoadSettings() == null)
            {
                processingResult.SetLoadSettings(new ItemCollections());
            }

            processingResult.GetLoadSettings().SetSecondaryItems(AggregateDocumentMembers(variables, ((ComparisonDocument)targetDoc).variables));
        }

        if (compareOptions.CompareDocumentProperty)
        {
            if (processingResult.GetLoadSettings() == null)
            {
                processingResult.SetLoadSettings(new ItemCollections());
            }

            processingResult.GetLoadSettings().SetTertiaryItems(AggregateDocumentMembers(builtInDocumentProperties, ((ComparisonDocument)targetDoc).builtInDocumentProperties));
            processingResult.GetLoadSettings().SetQuaternaryItems(AggregateDocumentMembers(customDocumentProperties, ((ComparisonDocument)targetDoc).customDocumentProperties));
        }
        return processingResult;
    }

    /// <summary>
    /// Uses targetDocs[0] for Target metadata, so an empty list throws there when that mode is
    /// chosen.
    /// </summary>
    public IComparisonResult CompareMany(List<IComparisonCollection> targetDocs, CompareOptions compareOptions, SaveOptions saveOptions)
    {
        double size = 0;
        if (GalnoRas.Comparison.License.IsLicenseExpired)
        {
            // All target lengths are summed first, so the recorded megabytes cover the source plus
            // every target.
            for (int i = 0; i < targetDocs.Count; i++)
            {
                size += targetDocs[i].GetStreamLength();
            }
            double mb = (_inputFileIDLength + size) / 1048576d;
            GalnoRas.Comparison.Metered.RecordConsumptionQuantity(mb);
            GalnoRas.Comparison.Metered.RecordConsumptionUnits(mb);
            RuntimeBridge.GetInstance().Refresh();
        }

        MetadataType metadataType = saveOptions.CloneMetadataType;
        switch (metadataType)
        {
            case MetadataType.Source:
                compareOptions.SetAuthorMetadata(this.BuildAuthorMetadata());
                break;
            case MetadataType.Target:
                compareOptions.SetAuthorMetadata(targetDocs[0].BuildAuthorMetadata());
                break;
            default:
                compareOptions.SetAuthorMetadata(saveOptions.FileAuthorMetadata);
                break;
        }

        List<WordDocumentComparer> processingResults = new List<WordDocumentComparer>();

        // Each target is compared with the source one by one, and every result must be a
        // WordDocumentComparer, since GetPrimaryItems is called on it below.
        for (int i = 0; i < targetDocs.Count; i++)
        {
            compareOptions.SetCharRangesFromText(GetMetadata() + ((IStyledChange)targetDocs[i]).GetMetadata());

            processingResults.Add(Compare(targetDocs[i], compareOptions, saveOptions) as WordDocumentComparer);
        }

        List<List<IStyledChange>> processingFiles = new List<List<IStyledChange>>();

        for (int i = 0; i < processingResults.Count; i++)
        {
            processingFiles.Add(processingResults[i].GetPrimaryItems());
        }

        string msg = "comparing " + targetDocs.Count.ToString() + " documents";
        LoggerHub.LogTrace(msg);

        DocumentComparer2 comparator = new DocumentComparer2();
        // Word separators are turned on before the merged result is built from all the pairwise
        // sets.
        compareOptions.SetWordSeparatorsEnabled(true);
        List<IStyledChange> resultComparison = comparator.CompareDocumentSets(processingFiles.ToArray());
        WordDocumentComparer result = new WordDocumentComparer(compareOptions, resultComparison, format);

        if (compareOptions.CompareBookmarks)
        {
            // Each target's member list is kept as its own inner list so the multi-target
            // aggregation can test each target on its own.
            List<List<IChangeTypeHolder>> bookmarks = new List<List<IChangeTypeHolder>>();
            foreach (IComparisonCollection document in targetDocs)
            {
                bookmarks.Add(((ComparisonDocument)document).bookmarks);
            }

            ItemCollections info = new ItemCollections();
            info.SetPrimaryItems(AggregateDocumentMembers(this.bookmarks, bookmarks));
            result.SetLoadSettings(info);
        }

        if (compareOptions.CompareVariableProperty)
        {
            if (result.GetLoadSettings() == null)
            {
                result.SetLoadSettings(new ItemCollections());
            }

            List<List<IChangeTypeHolder>> variables = new List<List<IChangeTypeHolder>>();
            foreach (IComparisonCollection document in targetDocs)
            {
                variables.Add(((ComparisonDocument)document).variables);
            }

            result.GetLoadSettings().SetSecondaryItems(AggregateDocumentMembers(this.variables, variables));
        }

        if (compareOptions.CompareDocumentProperty)
        {
            if (result.GetLoadSettings() == null)
            {
                result.SetLoadSettings(new ItemCollections());
            }

            List<List<IChangeTypeHolder>> documentProperty = new List<List<IChangeTypeHolder>>();
            foreach (IComparisonCollection document in targetDocs)
            {
                documentProperty.Add(((ComparisonDocument)document).builtInDocumentProperties);
            }

            List<List<IChangeTypeHolder>> customDocumentProperty = new List<List<IChangeTypeHolder>>();
            foreach (IComparisonCollection document in targetDocs)
            {
                customDocumentProperty.Add(((ComparisonDocument)document).customDocumentProperties);
            }

            result.GetLoadSettings().SetTertiaryItems(AggregateDocumentMembers(builtInDocumentProperties, documentProperty));
            result.GetLoadSettings().SetQuaternaryItems(AggregateDocumentMembers(customDocumentProperties, customDocumentProperty));
        }

        LoggerHub.LogTrace("documents were compared.");
        return result;
    }

    /// <summary>
    /// Marks target members found in the source by EqualsOther as NotModified when Equals also
    /// holds and Modified when not; the rest are Inserted, and source members with no match are
    /// Deleted. For source {A, B} and target {A', C}, where A' only matches A by EqualsOther, the
    /// result is [A' Modified, C Inserted, B Deleted].
    /// </summary>
    private static List<IChangeTypeHolder> AggregateDocumentMembers(List<IChangeTypeHolder> sourceMembers, List<IChangeTypeHolder> targetMembers)
    {
        // mark members as inserted or modified
        List<IChangeTypeHolder> deletedMembers = new List<IChangeTypeHolder>();
        foreach (IChangeTypeHolder targetMember in targetMembers)
        {
            IChangeTypeHolder sourceMember = sourceMembers.Find(member => member.EqualsOther(targetMember));
            if (sourceMember != null)
            {
                // The kind is set on the stored member objects themselves, so a later aggregation
                // over the same lists sets it again.
                targetMember.SetChangeKind(targetMember.Equals(sourceMember) ? ChangeType.NotModified : ChangeType.Modified);
            }
            else
            {
                targetMember.SetChangeKind(ChangeType.Inserted);
            }

            deletedMembers.Add(targetMember);
        }

        // mark members as deleted
        foreach (IChangeTypeHolder sourceMember in sourceMembers)
        {
            if (!targetMembers.Exists(member => member.EqualsOther(sourceMember)))
            {
                sourceMember.SetChangeKind(ChangeType.Deleted);
                deletedMembers.Add(sourceMember);
            }
        }

        return deletedMembers;
    }

    /// <summary>
    /// Each target list is marked against the source in turn and all of them are added, so one
    /// source member can have several entries in the result.
    /// </summary>
    private static List<IChangeTypeHolder> AggregateDocumentMembers(List<IChangeTypeHolder> sourceMembers, List<List<IChangeTypeHolder>> targetMembers)
    {
        List<IChangeTypeHolder> aggregatedMembers = new List<IChangeTypeHolder>();

        foreach (List<IChangeTypeHolder> members in targetMembers)
        {
            // mark members as inserted or modified
            foreach (IChangeTypeHolder targetMember in members)
            {
                IChangeTypeHolder sourceMember = sourceMembers.Find(member => member.EqualsOther(targetMember));
                if (sourceMember != null)
                {
                    targetMember.SetChangeKind(targetMember.Equals(sourceMember) ? ChangeType.NotModified : ChangeType.Modified);
                }
                else
                {
                    targetMember.SetChangeKind(ChangeType.Inserted);
                }

                aggregatedMembers.Add(targetMember);
            }
        }

        // mark members as deleted
        foreach (IChangeTypeHolder sourceMember in sourceMembers)
        {
            // A source member is marked Deleted if any one target lacks it; for targets [[A], [A,
            // B]], B is missing from the first, so the source B is added as Deleted after the
            // targets' A, A and B.
            if (targetMembers.Exists(members => !members.Exists(member => member.EqualsOther(sourceMember))))
            {
                sourceMember.SetChangeKind(ChangeType.Deleted);
                aggregatedMembers.Add(sourceMember);
            }
        }

        return aggregatedMembers;
    }

    /// <summary>
    /// Only null triggers the fallback text; an empty name is returned as it is.
    /// </summary>
    public string GetAuthorName()
    {
        if (this.words_doc.BuiltInDocumentProperties.LastSavedBy == null)
        {
            return "Authors does not exist.";
        }

        return this.words_doc.BuiltInDocumentProperties.LastSavedBy;
    }

    /// <summary>
    /// Wraps each section in document order, so the array index matches the section index.
    /// </summary>
    [SpecialName]
    public ComparableBreak[] GetSections()
    {
        List<ComparableBreak> sections = new List<ComparableBreak>();
        for (int i = 0; i < words_doc.Sections.Count; i++)
        {
            sections.Add(new SectionWrapper(words_doc.Sections[i]));
        }

        return sections.ToArray();
    }

    /// <summary>
    /// Walks the change tree depth-first; every node must be a StyleChangeItem because of the
    /// casts, and children are visited even when their parent was not noted.
    /// </summary>
    private void AddComments(IList<IStyledChange> files, string authorName)
    {
        for (var i = 0; i < files.Count; i++)
        {
            if (files[i].ChangeKind() != ChangeType.NotModified || files[i].StyleChanges().Length != 0)
            {
                AddCommentToElement(files[i], authorName);
            }

            // The child collection is cast to IList<IStyledChange>, so recursion depends on it
            // being that type.
            if (((StyleChangeItem)files[i]).Children().Count > 0)
            {
                AddComments((IList<IStyledChange>)((StyleChangeItem)files[i]).Children(), authorName);
            }
        }
    }

    /// <summary>
    /// Inserted is checked first, so an inserted element with style changes still gets only the Key
    /// call.
    /// </summary>
    private static void AddCommentToElement(IStyledChange element, string authorName)
    {
        if (element.ChangeKind() == ChangeType.Inserted)
        {
            ((StyleChangeItem)element).Key(authorName);
        }
        else if (element.ChangeKind() == ChangeType.Deleted || element.StyleChanges().Length != 0)
        {
            ((StyleChangeItem)element).Children(new List<string> { authorName });
        }
    }

    /// <summary>
    /// Converts the detected format to SaveFormat by its name; detection errors or a name with no
    /// matching SaveFormat member fall back to Doc.
    /// </summary>
    private static SaveFormat GetSaveFormat(Stream stream, string password)
    {
        FileFormatDetector detector = new FileFormatDetector();
        try
        {
            var type = typeof(SaveFormat);
            DocumentFormat2 format = detector.DetectWithPassword(new StreamSource(stream), password);
            SaveFormat saveFormat = (SaveFormat)Enum.Parse(type, format.ToString());
            return saveFormat;
        }
        catch
        {
            // Return DOC format by default
            return SaveFormat.Doc;
        }
    }

    /// <summary>
    /// Formats without a case here map to UNKNOWN.
    /// </summary>
    private FileType GetFileType()
    {
        switch (this.format)
        {
            case SaveFormat.Doc:
                return FileType.DOC;
            case SaveFormat.Docx:
                return FileType.DOCX;
            case SaveFormat.Dot:
                return FileType.DOT;
            case SaveFormat.Docm:
                return FileType.DOCM;
            case SaveFormat.Dotm:
                return FileType.DOTM;
            case SaveFormat.Dotx:
                return FileType.DOTX;
            default:
                return FileType.UNKNOWN;
        }
    }

    /// <summary>
    /// Same page list as CreatePageInfo but for any document; page info is fetched twice per page,
    /// once for width and once for height.
    /// </summary>
    public static List<PageInfo> BuildPagesInfo(ZenbeMex.Document document)
    {
        List<PageInfo> pagesInfo = new List<PageInfo>();
        for (int pageIndex = 0; pageIndex < document.PageCount; pageIndex++)
        {
            PageInfo pgInfo = new PageInfo(pageIndex + 1, (int)document.GetPageInfo(pageIndex).WidthInPoints, (int)document.GetPageInfo(pageIndex).HeightInPoints);
            pagesInfo.Add(pgInfo);
        }

        return pagesInfo;
    }
}
