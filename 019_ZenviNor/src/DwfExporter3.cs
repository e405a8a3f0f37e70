/*
 * Assembles a DWF package from an in-memory document model and writes it to a caller-supplied
 * stream. The constructor builds the model with one entry element and a sheet attribute in its
 * first layout. Prepare creates the page output over a new MemoryStream, and ApplyBrush puts data
 * in that stream and registers a page surface whose shape points at it. Reset then merges the
 * model's streams with those produced by a fixed chain of writers into one path-keyed dictionary
 * and writes every entry through ArchiveWriter3. Prepare must run before ApplyBrush, since
 * GetColor returns null until then. The model, GUID and id fields tie all three steps together.
 */
using ZenviNor.ImageOptions;
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Dwf.EModelInterface;
using ZenviNor.WatermarkGuard;

/// <summary>
/// The class describes the logic for serialization of the structures to DWF format.
/// </summary>		
internal sealed class DwfExporter3 : IRenderOptions3, IDisposable
{
    /// <summary>
    /// Document model filled by the constructor and ApplyBrush, then read and disposed by Reset.
    /// </summary>
    private DwfDocument _ce_model;
    private DwfOptions _dwfOptions;
    /// <summary>
    /// Formatted from the GUID string in the constructor and embedded in most entry paths and
    /// titles that Reset builds, so they all share one id.
    /// </summary>
    private string _modelId;
    /// <summary>
    /// Created once per exporter. Its string form feeds the id and the model title, and
    /// GetNewIdentifier supplies the surface name and the page and patch paths.
    /// </summary>
    private UniqueIdentifier _modelGuid;
    private DwfOutput _output;
    /// <summary>
    /// Read and written only through GetScale and SetScale; nothing else here uses it.
    /// </summary>
    private double _auditInfoControlNumber2;
    private string _auditInfoApp;
    /// <summary>
    /// Destination for Reset's final write. Dispose does not close it, so the caller keeps
    /// ownership.
    /// </summary>
    private Stream _stream;
    #region DwfExporter3 : constructors 

    /// <summary>
    /// Receives stream and DWF options
    /// </summary>
    /// <param name="stream">Stream, where serialized object will be saved</param>
    /// <param name="dwfOptions">DWF options</param>
    internal DwfExporter3(Stream stream, DwfOptions dwfOptions)
    {
        this._dwfOptions = dwfOptions;
        SetEnumerateStream(stream);

        this._modelGuid = new UniqueIdentifier(default(Guid?));

        // Must be computed before the model is created, because the model name on the following
        // lines is formatted from it.
        this._modelId = string.Format(ResourceStrings2.GetString(-923398469), _modelGuid.FormatAsString());

        ResourceArchive2 archive = new ResourceArchive2();
        // Reset reuses this same formatted name as a reference title and as the key of a named
        // reference, so all three must stay in step if the format changes.
        _ce_model = new DwfDocument(archive, string.Format(ResourceStrings2.GetString(-923398510), _modelId));
        _ce_model.GetOptions().SetTitle3(_modelGuid.FormatAsString());
        IMixedVisitor entryElement = new EntryElement();
        _ce_model.GetOptions().GetEntries().Add(entryElement);
        // Guarantees at least one layout, so indexing element 0 below cannot fail on an empty
        // collection.
        if (_ce_model.GetOptions().GetLayouts().Count <= 0)
        {
            _ce_model.GetOptions().GetLayouts().Add(_ce_model.GetOptions().GetLayouts().CreateItem());
        }

        // The item is created by the first layout and then added back to that same layout.
        IMultiVisitor sheetAttributes = _ce_model.GetOptions().GetLayouts()[0].CreateItem();
        sheetAttributes.SetName(ResourceStrings2.GetString(-923399238));
        sheetAttributes.SetLabel(ResourceStrings2.GetString(-923307556));
        _ce_model.GetOptions().GetLayouts()[0].Add(sheetAttributes);
    }
    #endregion


    /// <summary>
    /// Returns the output set by Prepare, or null before Prepare has run.
    /// </summary>
    public DwfOutput GetColor() { return this._output; }
    private void SetOutput(DwfOutput output)
    { this._output = output; }

    public double GetScale() { return this._auditInfoControlNumber2; }
    public void SetScale(double d)
    { this._auditInfoControlNumber2 = d; }

    public string EnumerateAuditInfoApp() { return this._auditInfoApp; }
    public void SetEnumerateAuditInfoApp(string s)
    { this._auditInfoApp = s; }

    /// <summary>
    /// Used by Reset to choose where the finished archive is written.
    /// </summary>
    internal Stream GetSourceStream() { return this._stream; }
    private void SetEnumerateStream(Stream s) { this._stream = s; }
    #region DwfExporter3 : public methods

    /// <summary>
    /// Collects all sections and writes them to the output stream
    /// </summary>
    public void Reset()
    {
        // Makes Reset do nothing when there is no model.
        if (this._ce_model == null)
            return;

        // Starts from the model's own streams. Every later step adds a path only if it is still
        // absent, so the first source to supply a path wins. For example, if the model already
        // holds path P and a writer also yields P, the writer's stream is left out of the archive.
        Dictionary<string, Stream> fileList = this._ce_model.GetStreams();
        // One archive instance is shared by every writer in this method. It is separate from the
        // one the constructor gave the model.
        ResourceArchive2 archive = new ResourceArchive2();

        ArchiveEntryWriter entryWriter = new ArchiveEntryWriter(archive);
        IPropertyHandler reference = new NamedItem2();
        reference.SetTitle(string.Format(ResourceStrings2.GetString(-923398510), _modelId));
        entryWriter.GetReferences().AddReference(reference);
        // Each writer is handed an empty dictionary and its result is merged. The fixed order in
        // which the writers run decides which stream is kept when paths collide.
        foreach (KeyValuePair<string, Stream> item in entryWriter.Transform(new Dictionary<string, Stream>()))
        {
            if (!fileList.ContainsKey(item.Key))
            {
                fileList.Add(item.Key, item.Value);
            }
        }

        StreamCollector collector = new StreamCollector(archive);
        reference = new NamedItem2();
        // Uses the same format and id as the session name further down, which links this reference
        // to that session.
        reference.SetTitle(string.Format(ResourceStrings2.GetString(-923398549), _modelId));
        collector.GetReferences().AddReference(reference);
        foreach (KeyValuePair<string, Stream> item in collector.Transform(new Dictionary<string, Stream>()))
        {
            if (!fileList.ContainsKey(item.Key))
            {
                fileList.Add(item.Key, item.Value);
            }
        }

        ArchiveEntryWriter2 entryWriter2 = new ArchiveEntryWriter2(archive);
        foreach (KeyValuePair<string, Stream> item in entryWriter2.ResolveStreams(new Dictionary<string, Stream>()))
        {
            if (!fileList.ContainsKey(item.Key))
            {
                fileList.Add(item.Key, item.Value);
            }
        }

        // All eight string pairs and the identified item are registered before Process runs, so
        // they are present when its streams are produced.
        StreamDictionaryWriter dictionaryWriter = new StreamDictionaryWriter(archive);
        StringPair pair;
        pair = new StringPair(ResourceStrings2.GetString(-923398578), ResourceStrings2.GetString(-923398575));
        dictionaryWriter.GetContext().AddPair(pair);
        pair = new StringPair(ResourceStrings2.GetString(-923398639), ResourceStrings2.GetString(-923398170));
        dictionaryWriter.GetContext().AddPair(pair);
        pair = new StringPair(ResourceStrings2.GetString(-923398177), ResourceStrings2.GetString(-923398237));
        dictionaryWriter.GetContext().AddPair(pair);
        pair = new StringPair(ResourceStrings2.GetString(-923398300), ResourceStrings2.GetString(-923398296));
        dictionaryWriter.GetContext().AddPair(pair);
        pair = new StringPair(ResourceStrings2.GetString(-923398363), ResourceStrings2.GetString(-923398359));
        dictionaryWriter.GetContext().AddPair(pair);
        pair = new StringPair(ResourceStrings2.GetString(-923402012), ResourceStrings2.GetString(-923402007));
        dictionaryWriter.GetContext().AddPair(pair);
        pair = new StringPair(ResourceStrings2.GetString(-923402070), ResourceStrings2.GetString(-923399364));
        dictionaryWriter.GetContext().AddPair(pair);
        pair = new StringPair(ResourceStrings2.GetString(-923402064), ResourceStrings2.GetString(-923398918));
        dictionaryWriter.GetContext().AddPair(pair);

        IdentifiedItem identifiedItem = new IdentifiedItem(ResourceStrings2.GetString(-923402106), ResourceStrings2.GetString(-923402084));
        dictionaryWriter.GetContext().AddItem(identifiedItem);
        foreach (KeyValuePair<string, Stream> item in dictionaryWriter.Process(new Dictionary<string, Stream>()))
        {
            if (!fileList.ContainsKey(item.Key))
            {
                fileList.Add(item.Key, item.Value);
            }
        }

        ExportSession2 session = new ExportSession2(string.Format(ResourceStrings2.GetString(-923398549), _modelId), archive);
        IConstrainable manifestEntry = new NamedEntry4();
        // Built once and reused for the manifest entry title, a named reference and the four page
        // streams below, so all of those paths point at the same page.
        string pagePath = string.Format(ResourceStrings2.GetString(-923402149), _modelGuid.GetNewIdentifier(), _modelId);
        // Formatted exactly like memoryStreamPageHeader1Path further down, so the manifest entry
        // names that stream's path.
        manifestEntry.SetTitle(string.Format(ResourceStrings2.GetString(-923402234), pagePath));
        manifestEntry.SetName6(ResourceStrings2.GetString(-923402212));
        manifestEntry.SetDisplayName(ResourceStrings2.GetString(-923402212));
        session.GetManifest().AddEntry(manifestEntry);
        foreach (KeyValuePair<string, Stream> item in session.ReadEntries(new Dictionary<string, Stream>()))
        {
            if (!fileList.ContainsKey(item.Key))
            {
                fileList.Add(item.Key, item.Value);
            }
        }

        EntryStreamSource source = new EntryStreamSource(ResourceStrings2.GetString(-923401758), archive);
        IVisitorTarget property = new NamedReference4(ResourceStrings2.GetString(-923402106), ResourceStrings2.GetString(-923401744), ResourceStrings2.GetString(-923401820));
        source.GetProperties().AddProperty(property);
        property = new NamedReference4(ResourceStrings2.GetString(-923401864), ResourceStrings2.GetString(-923401946), ResourceStrings2.GetString(-923401974));
        source.GetProperties().AddProperty(property);
        property = new NamedReference4(ResourceStrings2.GetString(-923401505), ResourceStrings2.GetString(-923401540), ResourceStrings2.GetString(-923401632));
        source.GetProperties().AddProperty(property);
        foreach (KeyValuePair<string, Stream> item in source.ResolveStreams(new Dictionary<string, Stream>()))
        {
            if (!fileList.ContainsKey(item.Key))
            {
                fileList.Add(item.Key, item.Value);
            }
        }

        source = new EntryStreamSource(ResourceStrings2.GetString(-923401683), archive);
        property = new NamedReference4(string.Format(ResourceStrings2.GetString(-923398510), _modelId), ResourceStrings2.GetString(-923401711), ResourceStrings2.GetString(-923401275));
        source.GetProperties().AddProperty(property);
        foreach (KeyValuePair<string, Stream> item in source.ResolveStreams(new Dictionary<string, Stream>()))
        {
            if (!fileList.ContainsKey(item.Key))
            {
                fileList.Add(item.Key, item.Value);
            }
        }

        // The text is flushed and the stream rewound so the archive reads it from the first byte.
        // Disposing the StreamWriter here would also close the MemoryStream that the dictionary
        // still holds.
        var memoryStreamPatch = new MemoryStream();
        var patchWriter = new StreamWriter(memoryStreamPatch);
        patchWriter.Write(ResourceStrings2.GetString(-923401342));
        patchWriter.Flush();
        memoryStreamPatch.Seek(0, SeekOrigin.Begin);
        // The same path is later passed to a named reference, so the entry and its reference
        // agree.
        var patchSection = string.Format(ResourceStrings2.GetString(-923400976), _modelGuid.GetNewIdentifier(), _modelId);
        if (!fileList.ContainsKey(patchSection))
            fileList.Add(patchSection, memoryStreamPatch);

        var memoryStreamPatchData = new MemoryStream();
        var patchDataWriter = new StreamWriter(memoryStreamPatchData);
        patchDataWriter.Write(ResourceStrings2.GetString(-923401008));
        patchDataWriter.Flush();
        memoryStreamPatchData.Seek(0, SeekOrigin.Begin);
        var patchSectionData = string.Format(ResourceStrings2.GetString(-923401169), _modelGuid.GetNewIdentifier(), _modelId);
        if (!fileList.ContainsKey(patchSectionData))
            fileList.Add(patchSectionData, memoryStreamPatchData);

        // Lists the two patch paths, then one reference per model section, then a final reference
        // to the second page header, in that order.
        source = new EntryStreamSource(string.Format(ResourceStrings2.GetString(-923401211), _modelId), archive);
        property = new NamedReference4(patchSection, ResourceStrings2.GetString(-923400733), ResourceStrings2.GetString(-923400745));
        source.GetProperties().AddProperty(property);
        property = new NamedReference4(patchSectionData, ResourceStrings2.GetString(-923400801), ResourceStrings2.GetString(-923400893));
        source.GetProperties().AddProperty(property);
        int i = 0;
        foreach (IDrawingSurface2 section in _ce_model.GetSections())
        {
            // Sections are numbered by position: the first gets index 0, the second 1, and so on.
            string sectionName = string.Format(ResourceStrings2.GetString(-923400959), i++);
            property = new NamedReference4(section.GetIdentifier(), sectionName, ResourceStrings2.GetString(-923400461));
            source.GetProperties().AddProperty(property);
        }
        // Points at memoryStreamPageHeader2Path, which is added a few steps later. Only the path
        // strings have to match.
        property = new NamedReference4(string.Format(ResourceStrings2.GetString(-923400527), pagePath), ResourceStrings2.GetString(-923400568), ResourceStrings2.GetString(-923400461));
        source.GetProperties().AddProperty(property);
        foreach (KeyValuePair<string, Stream> item in source.ResolveStreams(new Dictionary<string, Stream>()))
        {
            if (!fileList.ContainsKey(item.Key))
            {
                fileList.Add(item.Key, item.Value);
            }
        }

        MemoryStream memoryStreamPageHeader1 = new MemoryStream();
        var memoryStreamPageHeader1Writer = new StreamWriter(memoryStreamPageHeader1);
        memoryStreamPageHeader1Writer.Write(ResourceStrings2.GetString(-923400580));
        memoryStreamPageHeader1Writer.Flush();
        memoryStreamPageHeader1.Seek(0, SeekOrigin.Begin);
        string memoryStreamPageHeader1Path = string.Format(ResourceStrings2.GetString(-923402234), pagePath);
        if (!fileList.ContainsKey(memoryStreamPageHeader1Path))
        {
            fileList.Add(memoryStreamPageHeader1Path, memoryStreamPageHeader1);
        }

        MemoryStream memoryStreamPageHeader2 = new MemoryStream();
        var memoryStreamPageHeader2Writer = new StreamWriter(memoryStreamPageHeader2);
        // Unlike the other page streams, this content is formatted with pagePath, so it carries
        // the page location.
        memoryStreamPageHeader2Writer.Write(string.Format(ResourceStrings2.GetString(-923400201), pagePath));
        memoryStreamPageHeader2Writer.Flush();
        memoryStreamPageHeader2.Seek(0, SeekOrigin.Begin);
        string memoryStreamPageHeader2Path = string.Format(ResourceStrings2.GetString(-923400527), pagePath);
        if (!fileList.ContainsKey(memoryStreamPageHeader2Path))
        {
            fileList.Add(memoryStreamPageHeader2Path, memoryStreamPageHeader2);
        }

        MemoryStream memoryStreamPageHeader3 = new MemoryStream();
        var memoryStreamPageHeader3Writer = new StreamWriter(memoryStreamPageHeader3);
        memoryStreamPageHeader3Writer.Write(ResourceStrings2.GetString(-923396064));
        memoryStreamPageHeader3Writer.Flush();
        memoryStreamPageHeader3.Seek(0, SeekOrigin.Begin);
        string memoryStreamPageHeader3Path = string.Format(ResourceStrings2.GetString(-923395627), pagePath);
        if (!fileList.ContainsKey(memoryStreamPageHeader3Path))
        {
            fileList.Add(memoryStreamPageHeader3Path, memoryStreamPageHeader3);
        }

        // Written with the same text as the third page header but stored under its own path.
        MemoryStream msPageManifest = new MemoryStream();
        var mp = new StreamWriter(msPageManifest);
        mp.Write(ResourceStrings2.GetString(-923396064));
        mp.Flush();
        msPageManifest.Seek(0, SeekOrigin.Begin);
        string pageManifestPath = string.Format(ResourceStrings2.GetString(-923395663), pagePath);
        if (!fileList.ContainsKey(pageManifestPath))
        {
            fileList.Add(pageManifestPath, msPageManifest);
        }

        // Restarts the counter so that section numbering here again begins at 0, as in the earlier
        // loop.
        i = 0;
        foreach (IDrawingSurface2 sheetEntry in _ce_model.GetSections())
        {
            // Each section gets its own source, named from a sheet path built from the id and the
            // section name.
            string sheetPath = string.Format(ResourceStrings2.GetString(-923395684), _modelId, sheetEntry.GetName());
            source = new EntryStreamSource(string.Format(ResourceStrings2.GetString(-923395627), sheetPath), archive);
            // Counts per section and rises by two for each matching content entry: the first match
            // yields indices 0 and 1, the second 2 and 3.
            int j = 0;
            // Walks the transform that ApplyBrush set on the surface, covering every content entry
            // of every item in it.
            foreach (IFontFaceList layoutEntry in sheetEntry.GetTransform().GetItems())
            {
                foreach (IDocumentContainer modelEntry in layoutEntry)
                {
                    // Only entries whose role equals the first content role are referenced;
                    // ApplyBrush gives that role to the page content and shape.
                    if (modelEntry.GetRole() == DwfPageEModel.GetContentRoles()[0])
                    {
                        var Wd_dataPath = string.Format(ResourceStrings2.GetString(-923395730), i, j++);
                        property = new NamedReference4(modelEntry.GetSummary(), Wd_dataPath, ResourceStrings2.GetString(-923395746));
                        source.GetProperties().AddProperty(property);

                        Wd_dataPath = string.Format(ResourceStrings2.GetString(-923395730), i, j++);
                        property = new NamedReference4(modelEntry.GetSummary(), Wd_dataPath, ResourceStrings2.GetString(-923395357));
                        source.GetProperties().AddProperty(property);
                    }
                }
            }
            // Incremented only after the section's entries, so every reference from one section
            // shares the same first index.
            i++;

            foreach (KeyValuePair<string, Stream> item in source.ResolveStreams(new Dictionary<string, Stream>()))
            {
                if (!fileList.ContainsKey(item.Key))
                {
                    fileList.Add(item.Key, item.Value);
                }
            }
        }

        // The model is disposed when this block ends, including when writing throws.
        using (_ce_model)
        {
            using (ArchiveWriter3 manifest = new ArchiveWriter3())
            {
                foreach (KeyValuePair<string, Stream> item in fileList)
                {
                    manifest.AddFile(item.Key, null, item.Value);
                }

                // Writes the collected entries to the stream that was given to the constructor.
                manifest.WriteManifest(GetSourceStream());
            }
        }
    }

    /// <summary>
    /// Creates the output for the page
    /// </summary>
    /// <param name="tolerance">Tolerance value</param>
    public void Prepare(ToleranceValue tolerance)
    {
        // Each call wraps a new MemoryStream. ApplyBrush and Dispose reach that stream later
        // through GetColor().OpenStream().
        SetOutput(new MetafileWriter(new MemoryStream(), _dwfOptions, new ProviderFactory(), tolerance));
    }

    /// <summary>
    /// Adds the page with its content to the document
    /// </summary>
    /// <param name="tolerance">Tolerance value</param>
    public void ApplyBrush(ToleranceValue tolerance)
    {
        // One zero byte is written and flushed, and the stream is rewound to position 0, so the
        // shape that takes this stream below reads it from the start.
        byte[] buffer = new byte[1];
        GetColor().OpenStream().Write(buffer, 0, buffer.Length);
        GetColor().OpenStream().Flush();
        GetColor().OpenStream().Position = 0;

        // Built on the model's header and later added to the model's options.
        IDrawingSurface2 surface = new DocumentContainer(_ce_model.GetHeader());
        surface.SetName(string.Format(ResourceStrings2.GetString(-923399277), _modelGuid.GetNewIdentifier()));
        surface.SetCategory(ResourceStrings2.GetString(-923399311));
        surface.SetValue(ResourceStrings2.GetString(-923399348));
        surface.GetInfo().SetCaption(ResourceStrings2.GetString(-923288779));
        surface.GetInfo().SetSummary(surface.GetDisplayText());

        // One identifier is shared by the first content item and the shape, whose summaries are
        // formatted from the same values.
        string contentId = _modelGuid.GetNewIdentifier();
        IDocumentContainer content = surface.GetContent().GetItems().CreateItem(ResourceStrings2.GetString(-923304311));
        // Reset matches this role when it emits the two references per section.
        content.WriteText(DwfPageEModel.GetContentRoles()[0]);
        content.SetSummary(string.Format(ResourceStrings2.GetString(-923395395), surface.GetName(), contentId, _modelId));
        content.SetTitle(ResourceStrings2.GetString(-923399364));
        surface.GetContent().GetItems().Add(content);

        content = surface.GetContent().GetItems().CreateItem(ResourceStrings2.GetString(-923304311));
        content.WriteText(ResourceStrings2.GetString(-923399404));
        content.SetSummary(string.Format(ResourceStrings2.GetString(-923395433), surface.GetName(), _modelId));
        content.SetTitle(ResourceStrings2.GetString(-923398918));
        surface.GetContent().GetItems().Add(content);

        // The adapter becomes the surface's transform; Reset later walks its items to find content
        // entries.
        DwfStreamAdapter adapter = new DwfStreamAdapter(_ce_model.GetHeader());
        surface.SetTransform(adapter);
        _ce_model.GetOptions().AddSurface(surface);
        adapter.GetWriter().SetTitle2(ResourceStrings2.GetString(-923326934));
        adapter.GetWriter().SetName(_ce_model.GetOptions().GetTitle());

        IMultiVisitor record = new TextRecord7();
        record.SetName(ResourceStrings2.GetString(-923398965));
        record.SetLabel(ResourceStrings2.GetString(-923288779));
        record.TertiaryText = ResourceStrings2.GetString(-923307556);
        adapter.GetWriter().Visit(record);

        string units;
        // Only Inch selects a different string. Millimeter and every other unit type fall through
        // to the string used for Millimeter.
        switch (_dwfOptions.VectorRasterizationOptions.UnitType)
        {
            case UnitType.Millimeter:
                units = ResourceStrings2.GetString(-923276928);
                break;

            case UnitType.Inch:
                units = ResourceStrings2.GetString(-923276934);
                break;
            default:
                units = ResourceStrings2.GetString(-923276928);
                break;
        }

        // The chosen units value reaches the writer as its bounds node.
        IDrawingNode2 writer = adapter.GetWriter();
        NamedNode unitsNode = new NamedNode();
        unitsNode.SetValue(units);
        writer.SetBounds(unitsNode);

        RotatableShape shape = new RotatableShape(_ce_model.GetHeader());
        shape.WriteText(DwfPageEModel.GetContentRoles()[0]);
        shape.SetSummary(string.Format(ResourceStrings2.GetString(-923395395), surface.GetName(), contentId, _modelId));
        shape.SetTitle(ResourceStrings2.GetString(-923399364));
        shape.SetLabel4(ResourceStrings2.GetString(-923398947));
        shape.SetTitle3(contentId);
        // Receives the output stream that was rewound at the start of this method.
        shape.SetStream(GetColor().OpenStream());

        // Guarantees at least one item, so element 0 exists to receive the shape.
        if (adapter.GetWriter().GetItems().Count <= 0)
        {
            adapter.GetWriter().GetItems().Add(adapter.GetWriter().GetItems().CreateItem());
        }

        adapter.GetWriter().GetItems()[0].Add(shape);
    }

    /// <summary>
    /// Disposes the output stream
    /// </summary>
    public void Dispose()
    {
        // Nothing is released if Prepare was never called, because the output is still null.
        if (GetColor() != null && GetColor().OpenStream() != null)
            GetColor().OpenStream().Dispose();
    }

    public void SetWatermarkGuard(IWatermarkGuardService watermarkGuardService)
    {
    }
    #endregion
}
