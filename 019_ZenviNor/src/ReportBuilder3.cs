/*
 * Builds a report inside a ResourceArchive as one main XML document plus linked side entries. The
 * constructor opens the main document; each page then runs BeginPage, any entry or level calls,
 * and WriteFileList, which closes the page. Finish closes the main document and adds the root,
 * table and level-table entries before the theme and layout passes. Queued labels, registered
 * keys, the level list, the page number and the map of limit files persist across pages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

internal class ReportBuilder3
{
    private XmlEmitter writer;
    private AttributeStore pageBuilder;
    private ExportSession session;
    /// <summary>
    /// Supplies the number formatted into each AddNumberedEntry key.
    /// </summary>
    private int entryCounter;
    /// <summary>
    /// Level of the last entry in levelEntries, which AppendEntry uses to cap how deep the next
    /// entry may go; it starts at 0.
    /// </summary>
    private int lastLevel;
    private ResourceArchive rootNode;
    private readonly List<string> pendingLabels = new List<string>();
    /// <summary>
    /// Holds every key already given bounds and is never cleared, so a key is registered once per
    /// report, not once per page.
    /// </summary>
    private readonly List<string> registeredKeys = new List<string>();
    /// <summary>
    /// Maps the text formed from a limit's X and Y to the entry name created for it, so equal
    /// limits reuse one entry.
    /// </summary>
    private readonly Hashtable levelFiles = new Hashtable();
    private readonly List<TagDescriptor> levelEntries = new List<TagDescriptor>();
    private int pageNumber = 1;
    /// <summary>
    /// Replaced by the first limits UpdateActiveLevel sees while it is still zero, then used by
    /// AddLevelEntry when the root entry is written.
    /// </summary>
    private FloatPoint initialLimits = FloatPoint.ancv;

    internal ReportBuilder3(ResourceArchive archive, ExportSession exportSession)
    {
        // The root node and session must be set before InitializeMainEntry, which adds to the
        // archive. Because it runs inside the constructor, overrides of GetBaseName or
        // GetSectionKey run before any subclass constructor body.
        this.SetRootNode(archive);
        this.session = exportSession;
        InitializeMainEntry();
    }

    internal AttributeStore GetPageBuilder()
    {
        return this.pageBuilder;
    }

    internal AuditRecord GetSessionInfo()
    {
        return this.session.GetOwner();
    }

    internal void SetSessionInfo(AuditRecord record)
    {
        this.session.SetOwner(record);
    }

    internal ScanState2 GetRowSet()
    {
        return this.session.GetContentType();
    }

    internal void SetRowSet(ScanState2 value)
    {
        this.session.SetContentType(value);
    }

    internal IList<NamedHandle> GetColumnList()
    {
        return this.session.GetEntries();
    }

    internal ResourceArchive GetRootNode()
    {
        return this.rootNode;
    }

    private void SetRootNode(ResourceArchive archive)
    {
        this.rootNode = archive;
    }

    protected ExportSession GetSession()
    {
        return this.session;
    }

    protected virtual string GetBaseName()
    {
        return ResourceStrings2.GetString(-922777047);
    }

    protected virtual string GetSectionKey()
    {
        return string.Format(ResourceStrings2.GetString(-922777083), this.GetBaseName());
    }

    protected virtual string GetPageTitle()
    {
        return string.Format(ResourceStrings2.GetString(-922777063), this.pageNumber);
    }

    protected virtual string GetPageNumberText()
    {
        return this.pageNumber.ToString();
    }

    protected string GetSessionLabel()
    {
        if (this.session != null)
        {
            return this.session.GetLabel();
        }
        return string.Empty;
    }

    protected void SetSessionLabel(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            if (this.session != null)
            {
                this.session.SetLabel(value);
                return;
            }
        }
    }

    internal virtual void Finish()
    {
        FileEntry kxn = this.GetRootNode().Items()[this.GetSectionKey()];
        foreach (DictionaryEntry dictionaryEntry in this.session.GetEncoderCache())
        {
            // Only cache keys whose font passes dwqi are recorded against the main entry.
            if (((GlyphMapper)dictionaryEntry.Value).GetFont().dwqi())
            {
                kxn.GetArchive().bfee(ResourceStrings2.GetString(-922776589), (string)dictionaryEntry.Key, false);
            }
        }
        // The main document, open since the constructor, is closed before the other entries are
        // added. Theme and layout run last so that they see every entry.
        this.writer.EndDocument();
        this.WriteRootEntry();
        this.WriteTableSection();
        this.WriteLevelTable();
        this.session.OnAfterLoad();
        this.ApplyTheme();
        this.ApplyLayout();
    }

    internal virtual void BeginPage(float width, float height)
    {
        // Opens the page element and leaves it open until WriteFileList closes it, so each
        // BeginPage needs exactly one WriteFileList after it.
        this.writer.WriteStartElement(ResourceStrings2.GetString(-923388390));
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923391387), this.GetPageTitle());
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923311213), width.ToString(CultureInfo.InvariantCulture));
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923311257), height.ToString(CultureInfo.InvariantCulture));
        // The session entry must be opened first, because CreatePageWriter writes into the
        // session's current entry.
        this.session.OpenEntry(this.GetPageTitle());
        this.pageBuilder = this.CreatePageWriter();
        this.pageBuilder.__ne82eeff505f4d39a7d06fbbb(this.GetPageNumberText(), width, height);
    }

    internal virtual void WriteFileList()
    {
        // The label list element is written only when labels are pending, so a page that
        // registered none gets no empty wrapper.
        if (this.pendingLabels != null && this.pendingLabels.Count > 0)
        {
            this.writer.WriteStartElement(ResourceStrings2.GetString(-922776652));
            foreach (string text in this.pendingLabels)
            {
                this.writer.WriteStartElement(ResourceStrings2.GetString(-922776682));
                this.writer.WriteAttribute(ResourceStrings2.GetString(-923398813), text);
                this.writer.WriteEndElement();
            }
            this.pendingLabels.Clear();
            this.writer.WriteEndElement();
        }
        // Closes the page element from BeginPage. Raising the page number afterwards gives the
        // next page a new title.
        this.writer.WriteEndElement();
        this.pageBuilder.CloseElements();
        this.IncrementPageNumber();
    }

    internal void AddRecordEntry(LayerReference record)
    {
        // Bounds are registered even when no level entry follows, and a repeated layer name yields
        // an empty description.
        string text = this.RegisterBounds(record.GetLayerName(), record.GetVisibility());
        // A row-set limit of 0 or less suppresses the level entry, and temporary records never add
        // one; otherwise the limit becomes the requested level.
        if (this.GetRowSet().GetLimit() > 0)
        {
            if (!record.IsTemporary())
            {
                this.AppendEntry(this.GetRowSet().GetLimit(), record.GetLayerName(), text);
            }
        }
    }

    internal void AddNumberedEntry(ModedLabel entry)
    {
        // Only entries whose index is below the row-set cursor count. The counter is read and then
        // advanced, so the first key is formatted with 0 and the next with 1.
        if (entry.GetIndex() < this.GetRowSet().GetCursor())
        {
            int num;
            string key = string.Format(CultureInfo.CurrentCulture, ResourceStrings2.GetString(-922776731), num = this.entryCounter);
            this.entryCounter = num + 1;
            string key2 = this.RegisterBounds(key, entry.GetMode());
            this.AppendEntry(entry.GetIndex() + 1, entry.GetLabel5(), key2);
        }
    }

    internal void AppendEntry(int layer, string layerName, string layerDescription)
    {
        // A level may rise by at most one over the previous entry: with lastLevel 1, a request for
        // 4 is stored as 2, while a request for 0 or 1 is kept.
        if (layer > this.lastLevel)
        {
            layer = this.lastLevel + 1;
        }
        TagDescriptor item = new TagDescriptor(layer, layerName, layerDescription);
        this.levelEntries.Add(item);
        this.lastLevel = layer;
    }

    internal void UpdateActiveLevel(FloatPoint limits)
    {
        // initialLimits is replaced only while it is still zero, so once a nonzero limit is
        // stored, later limits leave it alone.
        if (this.initialLimits.IsZero())
        {
            this.initialLimits = limits;
        }
        string text = string.Format(ResourceStrings2.GetString(-923346521), limits.GetX(), limits.GetY());
        string text2 = (string)this.levelFiles[text];
        // A new entry is created and its content written only the first time a given X and Y
        // appear. Its name is built from the current page number.
        if (text2 == null)
        {
            text2 = string.Format(ResourceStrings2.GetString(-922776717), this.GetPageNumberText(), this.GetBaseName());
            this.levelFiles[text] = text2;
            FileEntry kxn = new FileEntry(text2, ResourceStrings2.GetString(-922776751));
            this.GetRootNode().Items().fakg(kxn);
            ebq.bcav(new XmlEmitter(kxn.GetStream(), true), limits, true);
        }
        // Every call records the entry name against the session's current entry, whether the key
        // is new or not.
        this.session.GetCurrentEntry().GetArchive().bfee(ResourceStrings2.GetString(-922776817), text2, false);
    }

    protected virtual void IncrementPageNumber()
    {
        this.pageNumber++;
    }

    protected virtual AttributeStore CreatePageWriter()
    {
        return new AttributeStore(this.session, new AttributeWriter2(this.session.GetCurrentEntry().GetStream(), true), true);
    }

    protected virtual void ApplyLayout()
    {
        ManifestWriter3.Write(this.GetRootNode(), false);
    }

    protected virtual void ApplyTheme()
    {
        TreeReportWriter.WriteTree(this.GetRootNode(), false);
    }

    protected virtual void AddSummaryEntry(FileEntry kxn)
    {
        // Adds a separate entry, writes its content, then records its path on the given entry so
        // that the two are linked.
        FileEntry kxn2 = new FileEntry(ResourceStrings2.GetString(-922776380), ResourceStrings2.GetString(-922776751));
        this.GetRootNode().Items().fakg(kxn2);
        ebq.bcaw(new XmlEmitter(kxn2.GetStream(), true));
        kxn.GetArchive().bfee(ResourceStrings2.GetString(-922776817), kxn2.GetPath(), false);
    }

    protected virtual void AddLevelEntry(FileEntry kxn)
    {
        FileEntry kxn2 = new FileEntry(ResourceStrings2.GetString(-922776414), ResourceStrings2.GetString(-922776751));
        this.GetRootNode().Items().fakg(kxn2);
        // Follows the same pattern as AddSummaryEntry, but the content comes from initialLimits,
        // passed with false where UpdateActiveLevel passes true.
        ebq.bcav(new XmlEmitter(kxn2.GetStream(), true), this.initialLimits, false);
        kxn.GetArchive().bfee(ResourceStrings2.GetString(-922776817), kxn2.GetPath(), false);
    }

    protected virtual void WriteRootEntry()
    {
        FileEntry kxn = new FileEntry(ResourceStrings2.GetString(-923401505), ResourceStrings2.GetString(-923398237));
        this.GetRootNode().Items().fakg(kxn);
        XmlEmitter obj = new XmlEmitter(kxn.GetStream(), false);
        obj.StartDocument(ResourceStrings2.GetString(-923388290));
        obj.WriteAttribute(ResourceStrings2.GetString(-923396443), ResourceStrings2.GetString(-923388334));
        obj.WriteStartElement(ResourceStrings2.GetString(-923388314));
        // Forms the same name as the default GetSectionKey by formatting it directly, so an
        // override of GetSectionKey does not change it.
        obj.WriteAttribute(ResourceStrings2.GetString(-923391387), string.Format(ResourceStrings2.GetString(-922777083), this.GetBaseName()));
        obj.WriteEndElement();
        obj.EndDocument();
        this.GetRootNode().Root().bfee(ResourceStrings2.GetString(-923401632), ResourceStrings2.GetString(-923401505), false);
        this.AddLevelEntry(kxn);
    }

    protected virtual void WriteTableSection()
    {
        this.session.AddEntry(EntryKind2.atnh, ResourceStrings2.GetString(-922776441));
        FileEntry kxn = new FileEntry(ResourceStrings2.GetString(-922776532), ResourceStrings2.GetString(-923402084));
        this.GetRootNode().Items().fakg(kxn);
        // Every header field comes from the session's owner record, the same one that
        // GetSessionInfo returns.
        HeaderWriter5.WriteHeader(new XmlEmitter(kxn.GetStream(), false), this.session.GetOwner().GetKind(), this.session.GetOwner().GetOwner(), this.session.GetOwner().GetLabel(), this.session.GetOwner().GetComment(), this.session.GetOwner().GetSource(), this.session.GetOwner().GetTarget(), this.session.GetOwner().GetVersion(), this.session.GetOwner().GetCreatedAt(), this.session.GetOwner().GetUpdatedAt(), this.session.GetOwner().GetExpiresAt(), this.session.GetOwner().GetTag());
        this.GetRootNode().Root().bfee(ResourceStrings2.GetString(-923401820), ResourceStrings2.GetString(-922776532), false);
    }

    private string RegisterBounds(string key, Vector3D2 limits)
    {
        // On the first use of a key, the session supplies an indexed label, the bounds go to the
        // current page writer and the label is queued. A key seen before returns an empty string
        // and writes nothing.
        if (!this.registeredKeys.Contains(key))
        {
            string text = this.session.GetIndexedLabel(key);
            this.pageBuilder.WriteBounds(text, limits.ToPointF());
            this.pendingLabels.Add(text);
            this.registeredKeys.Add(key);
            return text;
        }
        return string.Empty;
    }

    private void InitializeMainEntry()
    {
        FileEntry kxn = new FileEntry(this.GetSectionKey(), ResourceStrings2.GetString(-923398170));
        this.GetRootNode().Items().fakg(kxn);
        this.writer = new XmlEmitter(kxn.GetStream(), false);
        this.writer.StartDocument(ResourceStrings2.GetString(-923387928));
        this.writer.WriteAttribute(ResourceStrings2.GetString(-923396443), ResourceStrings2.GetString(-923388334));
        this.AddSummaryEntry(kxn);
    }

    private void WriteLevelTable()
    {
        // With no level entries, no table file is written and nothing is linked.
        if (this.levelEntries.Count <= 0)
        {
            return;
        }
        FileEntry kxn = new FileEntry(string.Format(ResourceStrings2.GetString(-922776573), this.GetBaseName()), ResourceStrings2.GetString(-922776084));
        this.GetRootNode().Items().fakg(kxn);
        XmlEmitter obj = new XmlEmitter(kxn.GetStream(), false);
        obj.StartDocument(ResourceStrings2.GetString(-922776159));
        obj.WriteAttribute(ResourceStrings2.GetString(-923396443), ResourceStrings2.GetString(-922776135));
        obj.WriteStartElement(ResourceStrings2.GetString(-922776200));
        obj.WriteStartElement(ResourceStrings2.GetString(-922776232));
        obj.WriteAttribute(ResourceStrings2.GetString(-922776270), ResourceStrings2.GetString(-923326589));
        foreach (TagDescriptor descriptor in this.levelEntries)
        {
            obj.WriteStartElement(ResourceStrings2.GetString(-922776317));
            obj.WriteAttribute(ResourceStrings2.GetString(-922776304), descriptor.GetCode().ToString());
            obj.WriteAttribute(ResourceStrings2.GetString(-922775827), descriptor.GetLabel());
            obj.WriteAttribute(ResourceStrings2.GetString(-922775813), string.Format(ResourceStrings2.GetString(-922775849), descriptor.GetHint()));
            obj.WriteEndElement();
        }
        obj.WriteEndElement();
        obj.WriteEndElement();
        obj.EndDocument();
        // Links the table file from the main entry, whose name is again formatted directly rather
        // than taken from GetSectionKey.
        this.GetRootNode().Items()[string.Format(ResourceStrings2.GetString(-922777083), this.GetBaseName())].GetArchive().bfee(ResourceStrings2.GetString(-922776135), string.Format(ResourceStrings2.GetString(-922776573), this.GetBaseName()), false);
    }
}
