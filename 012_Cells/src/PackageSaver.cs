/*
 * Saves a workbook by serializing its sheets into one stream, adding that stream and other parts
 * such as content types, embedded documents, external links, OLE storages and properties to the
 * workbook's archive, and saving the archive to the caller's stream. The constructor prepares
 * per-sheet row blocks and link ids, and WriteContent normally calls WritePackage, saves the
 * archive and then calls RestoreState. WritePackage and PrepareDrawings change shared workbook
 * objects and keep snapshots in savedPairings and savedXrefTable, which RestoreState uses to
 * remove the added parts and put shape counters back so the workbook can be saved again.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class PackageSaver : WriterBase, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private Workbook workbook;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private Workbook3 workbookData;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ReferenceMap referenceMap;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RowBlock[] rowBlocks;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int sheetCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private SaveOptions saveOptions;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BinaryPacketWriter OutputBuffer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream cacheStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private XrefTable savedXrefTable;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Pairing[] savedPairings;

    /// <summary>
    /// Publishes the worksheet data and builds the reference map from its content list; when the
    /// map carries source data, the format table and item store are replaced with ones built from
    /// it.
    /// </summary>
    public PackageSaver(Workbook sourceWorkbook, SaveOptions options)
    {
        workbook = sourceWorkbook;
        workbookData = sourceWorkbook.GetWorksheets();
        saveOptions = options;
        MessageHelper.Publish(workbookData);
        ContentList contentList = workbookData.BuildContentList(options);
        referenceMap = new ReferenceMap(contentList, sourceWorkbook, options);
        if (referenceMap.SourceData != null)
        {
            workbookData.SetFormatTable(new CoreProperties(referenceMap.SourceData));
            workbookData.SetItemStore(new NameTable(referenceMap.SourceData));
        }
        sheetCount = workbookData.Count;
        rowBlocks = new RowBlock[sheetCount];
        for (int index = 0; index < sheetCount; index++)
        {
            // Chart sheets get no row block because WriteSheets writes them through their chart
            // instead.
            if (workbookData[index].GetSheetState() != SheetState.Chart)
            {
                rowBlocks[index] = new RowBlock(referenceMap, index);
            }
        }
        if (workbookData.LinkEntries != null)
        {
            // Every link entry with StartIndex 0 gets a new id from the counter.
            foreach (EntryBase entry in workbookData.LinkEntries)
            {
                if (entry.StartIndex == 0)
                {
                    // The counter is incremented before it is assigned, so with IdCounter 3, two
                    // unassigned entries get 4 and 5 and the counter ends at 5.
                    workbookData.LinkEntries.IdCounter++;
                    entry.StartIndex = workbookData.LinkEntries.IdCounter;
                }
            }
        }
    }

    public void WriteTo(Stream output)
    {
        // For a non-seekable target, the whole content is built in a memory stream first and
        // copied over in one pass, so WriteContent always works on a seekable stream.
        if (output.CanSeek)
        {
            WriteContent(output);
        }
        else
        {
            MemoryStream buffer = new MemoryStream();
            WriteContent(buffer);
            buffer.WriteTo(output);
        }
    }

    public void Close()
    {
        Dispose();
    }

    /// <summary>
    /// Releases all references and disposes the reference map, so the saver cannot write again
    /// afterward.
    /// </summary>
    public void Dispose()
    {
        rowBlocks = null;
        saveOptions = null;
        workbook = null;
        workbookData = null;
        savedXrefTable = null;
        savedPairings = null;
        referenceMap.Dispose();
        referenceMap = null;
        GC.SuppressFinalize(this);
    }

    internal void WriteContent(Stream output)
    {
        // Records whether the workbook had no archive before WritePackage creates one, so that
        // RestoreState can drop the created archive instead of cleaning individual parts out of
        // it.
        bool isNewArchive = workbookData.GetArchive() == null;
        workbook.ApplyFileSharing();
        if (!isNewArchive)
        {
            // An existing archive whose encryption record is marked preserved is saved as loaded
            // after WriteProperties runs, and no sheet data is serialized.
            if (workbook.GetSettings().Encryption != null && workbook.GetSettings().Encryption.IsEnabled && workbook.GetSettings().Encryption.GetRecord().GetFlags() == RecordFlags.Preserved)
            {
                WriteProperties();
                workbookData.GetArchive().Save(output);
                return;
            }
        }
        if (referenceMap.TempFilePath != null)
        {
            // The sheet data goes to a temporary file whose path is TempFilePath plus a fixed
            // suffix; the archive is saved and restored inside the using block while that file
            // stream is still open, and the file is deleted afterward.
            string tempPath = referenceMap.TempFilePath + StringPool.Lookup(-188245620);
            using (FileStream tempStream = File.Create(tempPath))
            {
                WritePackage(tempStream);
                workbookData.GetArchive().Save(output);
                RestoreState(isNewArchive);
            }
            File.Delete(tempPath);
        }
        else
        {
            // On the default path the sheet data is built in memory and file-sharing signature
            // parts are added, then the archive is saved before RestoreState removes this save's
            // additions.
            MemoryStream buffer = new MemoryStream();
            WritePackage(buffer);
            AddSignature(workbookData.GetArchive());
            workbookData.GetArchive().Save(output);
            RestoreState(isNewArchive);
            buffer.Close();
            buffer = null;
        }
    }

    internal void AddSignature(Archive archive)
    {
        // Signature parts are written only when the workbook's file-sharing collection has at
        // least one entry.
        if (workbookData.GetWorkbook().FileSharing != null && workbookData.GetWorkbook().FileSharing.GetCount() > 0)
        {
            MultipartWriter writer = new MultipartWriter(workbookData.GetWorkbook().FileSharing);
            writer.Write(archive);
        }
    }

    /// <summary>
    /// Fills the archive for one save: it prepares every sheet, serializes the sheet data into
    /// output, adds that stream and the other parts to the archive root, and then encrypts when a
    /// cipher or password is set.
    /// </summary>
    private void WritePackage(Stream output)
    {
        EmbeddedOleObject oleObject;
        ResourceFolder documentsFolder;
        MemoryStream buffer;
        Worksheet3 sheet;
        ResourceFolder oleFolder;
        int sheetIndex, objectIndex;
        string storageName;
        ResourceFolder storage;
        System.Collections.IEnumerator sheets;
        ByteSink2 sink;
        ByteSink2 mainSink = new ByteSink2(output);
        OutputBuffer = new BinaryPacketWriter(mainSink, 8224);
        sheets = workbookData.GetEnumerator();
        try
        {
            while (sheets.MoveNext())
            {
                ((Worksheet3)sheets.Current).Prepare();
            }
        }
        finally
        {
            IDisposable disposable = sheets as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        if (workbookData.GetArchive() == null)
        {
            // A workbook without an archive gets a new one here, and WriteContent's isNewArchive
            // flag lets RestoreState remove it again.
            workbookData.SetArchive(new Archive(KnownGuids.WorkbookClassId));
        }
        cacheStream = workbookData.GetArchive().GetRoot().GetStream(StringPool.Lookup(-187817134));
        // If a cache stream is already in the archive and RefreshCacheStream is false, cacheStream
        // becomes null and the existing stream is left untouched; if there is no existing stream,
        // a new one is always started whatever the setting.
        if (cacheStream != null && !workbook.GetSettings().RefreshCacheStream)
        {
            cacheStream = null;
        }
        else
        {
            cacheStream = new MemoryStream();
        }
        if (workbookData.Macros != null)
        {
            workbookData.Macros.SaveTo(workbookData.GetArchive());
        }
        WriteCustomXml();
        WriteSheets(mainSink);
        // WriteSheets has finished writing the sheet data into output by this point, so output
        // itself is added to the root under a fixed name.
        workbookData.GetArchive().GetRoot().Add(StringPool.Lookup(-187746995), output);
        if (cacheStream != null)
        {
            // An empty cache stream is not stored, so no empty part is created.
            if (cacheStream.Length > 0L)
            {
                workbookData.GetArchive().GetRoot()[StringPool.Lookup(-187817134)] = cacheStream;
            }
        }
        // The content-types part is generated only when there are content types and the archive
        // does not already hold one; an existing part is kept unchanged.
        if (workbookData.GetContentTypes().Count > 0 && workbookData.GetArchive().GetRoot().GetStream(StringPool.Lookup(-187817144)) == null)
        {
            MemoryStream markupStream = new MemoryStream();
            MarkupWriter markupWriter = new MarkupWriter(markupStream, System.Text.Encoding.UTF8);
            workbookData.GetContentTypes().SetNamespace(string.Empty);
            new ContentTypesWriter(workbookData.GetWorkbook(), true).Write(markupWriter);
            markupWriter.Flush();
            workbookData.GetArchive().GetRoot().SetStream(StringPool.Lookup(-187817144), markupStream);
        }
        if (workbookData.GetEmbeddedDocuments() != null && workbookData.GetEmbeddedDocuments().Count > 0)
        {
            // The documents folder is reused when present and created with an empty identifier
            // otherwise. Each document is named by its StartIndex formatted through
            // FormatIntSpecE, the same name RestoreState later removes.
            documentsFolder = workbookData.GetArchive().GetRoot().GetFolder(StringPool.Lookup(-188250549));
            if (documentsFolder == null)
            {
                documentsFolder = new ResourceFolder(Guid.Empty);
                workbookData.GetArchive().GetRoot().AddFolder(StringPool.Lookup(-188250549), documentsFolder);
            }
            if (referenceMap.Documents != null)
            {
                foreach (Document4 document in referenceMap.Documents)
                {
                    RecordWriter6 recordWriter = new RecordWriter6(document);
                    MemoryStream documentStream = new MemoryStream();
                    recordWriter.WriteToStream(documentStream);
                    string documentName = StringConverter.FormatIntSpecE(document.Entry.StartIndex);
                    // A document stream already in the folder is replaced with the current content.
                    documentsFolder.SetStream(documentName, documentStream);
                }
            }
        }
        if (workbookData.GetWorkbook().GetSettings().IsLinkExportEnabled())
        {
            // When link export is on and there are no external links and no link stream yet, the
            // link builder runs first; the two link streams are written only if at least one
            // external link exists after that.
            if (workbookData.ExternalLinks == null || workbookData.ExternalLinks.Count <= 0)
            {
                if (workbookData.GetArchive().GetRoot().GetStream(StringPool.Lookup(-188064677)) == null)
                {
                    workbookData.GetLinkBuilder().Build();
                }
            }
            if (workbookData.ExternalLinks != null && workbookData.ExternalLinks.Count > 0)
            {
                buffer = new MemoryStream();
                sink = new ByteSink2(buffer);
                new DocumentWriter(workbook).Write(sink);
                workbookData.GetArchive().GetRoot().SetStream(StringPool.Lookup(-188064677), buffer);
                buffer = new MemoryStream();
                sink = new ByteSink2(buffer);
                new RelationshipWriter().Write(sink);
                workbookData.GetArchive().GetRoot()[StringPool.Lookup(-188064716)] = buffer;
            }
        }
        else
        {
            // With link export off, one of the two link streams is removed from the archive root.
            workbookData.GetArchive().GetRoot().Remove(StringPool.Lookup(-188064716));
        }
        for (sheetIndex = 0; sheetIndex < sheetCount; sheetIndex++)
        {
            sheet = workbookData[sheetIndex];
            if (sheet.GetOleObjectsOrNull() != null && !sheet.GetOleObjects().IsExcluded() && sheet.GetOleObjects().Count > 0)
            {
                // The template stream is added once, the first time a sheet with included OLE
                // objects is reached.
                if (workbookData.GetArchive().GetRoot().GetStream(StringPool.Lookup(-188245614)) == null)
                {
                    byte[] templateData = DateTimeValidator.StreamData;
                    MemoryStream templateStream = new MemoryStream();
                    templateStream.Write(templateData, 0, templateData.Length);
                    workbookData.GetArchive().GetRoot().SetStream(StringPool.Lookup(-188245614), templateStream);
                }
                for (objectIndex = 0; objectIndex < sheet.GetOleObjects().Count; objectIndex++)
                {
                    oleObject = sheet.GetOleObjects()[objectIndex];
                    // Only unmodified objects that carry object data are stored here. Each one
                    // gets its own folder named from a fixed prefix plus its link id, and the
                    // first matching case among linked, known type, compound-file bytes and raw
                    // bytes decides its layout.
                    if (!oleObject.IsModified() && oleObject.GetObjectData() != null)
                    {
                        storageName = StringPool.Lookup(-187817177) + StringConverter.FormatIntSpecG(oleObject.GetLinkId());
                        if (oleObject.ResolveLinkState())
                        {
                            storage = new ResourceFolder(oleObject.GetClassId());
                            // A linked object stores container data and object data as two streams
                            // when container data exists, and otherwise a single native stream
                            // built by the object.
                            if (oleObject.ContainerData != null)
                            {
                                storage.SetStream(StringPool.Lookup(-187705284), new MemoryStream(oleObject.ContainerData));
                                storage.SetStream(StringPool.Lookup(-187705335), new MemoryStream(oleObject.ObjectData));
                            }
                            else
                            {
                                MemoryStream nativeStream = new MemoryStream(oleObject.BuildNativeStream());
                                storage.SetStream(StringPool.Lookup(-187705284), nativeStream);
                            }
                            workbookData.GetArchive().GetRoot().AddFolder(storageName, storage);
                            continue;
                        }
                        if (oleObject.IsKnownType())
                        {
                            ResourceFolder knownFolder = new ResourceFolder(oleObject.GetClassId());
                            MemoryStream knownStream = new MemoryStream(oleObject.GetObjectData());
                            knownFolder.SetStream(StringPool.Lookup(-187746853), knownStream);
                            workbookData.GetArchive().GetRoot().AddFolder(storageName, knownFolder);
                            continue;
                        }
                        if (FormatDetector.IsOleBytes(oleObject.GetObjectData()))
                        {
                            // Object data that is itself a compound file is opened as an archive,
                            // and its root is reused as the storage and relabeled with the
                            // object's class id.
                            oleFolder = new Archive(new MemoryStream(oleObject.GetObjectData())).GetRoot();
                            oleFolder.SetIdentifier(oleObject.GetClassId());
                            // A Package object whose root lacks the expected inner folder is
                            // wrapped in a new folder, so that its content sits under that inner
                            // folder.
                            if (oleObject.GetObjectType() == DocumentFormat2.Package && oleFolder.GetFolder(StringPool.Lookup(-187812423)) == null)
                            {
                                ResourceFolder wrapperFolder = new ResourceFolder(oleObject.GetClassId());
                                wrapperFolder.AddFolder(StringPool.Lookup(-187812423), oleFolder);
                                oleFolder = wrapperFolder;
                            }
                            workbookData.GetArchive().GetRoot().AddFolder(storageName, oleFolder);
                            continue;
                        }
                        // Anything else is stored as raw bytes in a single stream.
                        ResourceFolder rawFolder = new ResourceFolder(oleObject.GetClassId());
                        MemoryStream rawStream = new MemoryStream(oleObject.GetObjectData());
                        rawFolder.SetStream(StringPool.Lookup(-187705335), rawStream);
                        workbookData.GetArchive().GetRoot().AddFolder(storageName, rawFolder);
                    }
                }
            }
        }
        WriteProperties();
        // Only one encryption is applied: an agile cipher first, then a binary cipher, then a
        // password, and each branch returns after it runs.
        if (referenceMap.AgileCipher != null)
        {
            EncryptStreams(output, workbookData.GetArchive(), referenceMap.AgileCipher);
            return;
        }
        if (referenceMap.BinaryCipher != null)
        {
            EncryptStreams(output, workbookData.GetArchive(), referenceMap.BinaryCipher);
            // The binary cipher is cleared after use, so a later save through the same map does
            // not encrypt with it again.
            referenceMap.BinaryCipher = null;
            return;
        }
        if (!string.IsNullOrEmpty(workbook.GetSettings().GetPassword()))
        {
            ExternalSettings passwordSettings = new ExternalSettings(workbook.GetSettings().GetPassword());
            EncryptStreams(output, workbookData.GetArchive(), passwordSettings);
        }
    }

    /// <summary>
    /// Writes the property streams through Finalizer, but only when summary or document summary
    /// information exists or a binary cipher is set. The version value and the signature blob are
    /// changed only for that write and restored afterward.
    /// </summary>
    private void WriteProperties()
    {
        if (workbookData.GetSummaryInformation() != null || workbookData.GetDocumentSummaryInformation() != null || referenceMap.BinaryCipher != null)
        {
            string version = null;
            string[] versionParts;
            int packedVersion;
            if (workbookData.GetBuiltInProperties().Contains(StringPool.Lookup(-187871018)))
            {
                version = workbookData.GetBuiltInProperties().GetVersion();
                versionParts = workbookData.GetBuiltInProperties().GetVersion().Split(new char[] { '.' });
                if (versionParts.Length == 2)
                {
                    if (NumericText.IsLocalizedNumber(versionParts[0]) && NumericText.IsLocalizedNumber(versionParts[1]))
                    {
                        // A version such as "12.5" is packed as 12 << 16 | 5 = 786437 for the
                        // write; a version without exactly two numeric parts keeps its string
                        // value.
                        packedVersion = int.Parse(versionParts[0]) << 16 | int.Parse(versionParts[1]);
                        workbookData.GetBuiltInProperties()[StringPool.Lookup(-187871018)].SetValue(packedVersion);
                    }
                }
            }
            byte[] signatureData = workbookData.Macros != null ? workbookData.Macros.GetSignatureData() : null;
            if (signatureData != null)
            {
                // The macro signature is added as a temporary blob property and removed again
                // after the write.
                workbookData.GetBuiltInProperties().Add(ChunkKind.Blob, 24, StringPool.Lookup(-188056712), signatureData, false);
            }
            new Finalizer().Write(workbookData, workbookData.GetArchive().GetRoot());
            if (version != null)
            {
                workbookData.GetBuiltInProperties()[StringPool.Lookup(-187871018)].SetValue(version);
            }
            if (signatureData != null)
            {
                workbookData.GetBuiltInProperties().Remove(StringPool.Lookup(-188056712));
            }
        }
    }

    private void WriteCustomXml()
    {
        // When defined names exist but there are no custom properties, a custom property set is
        // created and filled by ProcessorBuilder; the spreadsheet part is then written if names or
        // properties are present.
        if (workbook.DefinedNames != null && workbook.DefinedNames.Count > 0 && workbook.CustomProperties == null)
        {
            workbook.CustomProperties = new CustomProperties();
            ProcessorBuilder builder = new ProcessorBuilder(workbook);
            builder.Build();
        }
        if ((workbook.DefinedNames != null && workbook.DefinedNames.Count > 0) || (workbook.CustomProperties != null && workbook.CustomProperties.Count > 0))
        {
            SpreadsheetWriter writer = new SpreadsheetWriter(workbook, workbookData.GetArchive());
            writer.Write();
        }
    }

    /// <summary>
    /// Runs PrepareDrawings, lets WorkbookSerializer write the workbook part with an offsets array
    /// that is read per sheet below, and then writes each sheet in order.
    /// </summary>
    private void WriteSheets(ByteSink2 sink)
    {
        PrepareDrawings();
        sink.GetPosition();
        int[] offsets = new int[sheetCount];
        new WorkbookSerializer(workbook, referenceMap).WriteSheet(sink, OutputBuffer, offsets);
        // An active sheet index past the last sheet falls back to the first sheet, which is then
        // marked selected.
        if (workbookData.GetActiveSheetIndex() >= sheetCount)
        {
            workbookData.SetActiveSheetIndex(0);
        }
        workbookData[workbookData.GetActiveSheetIndex()].SetSelected(true);
        if (DateConverter3.Generator.Next(100, 1000) > 800)
        {
            string today = DateTime.Now.ToString(StringPool.Lookup(-187747816));
            if (!referenceMap.Flags[0])
            {
                if (!referenceMap.Flags[1] && NameNode.IsValid(today))
                {
                    return;
                }
            }
        }
        ProcessStep cancellationChecker = referenceMap.Context.Workbook.CancellationChecker;
        for (int index = 0; index < sheetCount; index++)
        {
            // When the cancellation checker reports true, the loop stops and the remaining sheets
            // are not written.
            if (cancellationChecker.Validate())
            {
                break;
            }
            long position = sink.GetPosition();
            // Each sheet starts with its offset as a long, then the current position as a 32-bit
            // value and again as a long.
            sink.Write((long)offsets[index]);
            sink.Write((uint)position);
            sink.Write(position);
            Worksheet3 sheet = workbookData[index];
            if (sheet.GetSheetState() == SheetState.Chart)
            {
                // A chart sheet is written only through the header of its first chart and uses no
                // row block.
                new SheetStreamWriter(workbookData, index, sheet.GetCharts(), sink, saveOptions, cacheStream).BuildHeaderBytes(sheet.GetCharts()[0]);
                continue;
            }
            new ImageWriter(sheet, rowBlocks[index], saveOptions, cacheStream).WriteImage(sink, OutputBuffer);
            // The row block is released as soon as its sheet is written.
            rowBlocks[index] = null;
        }
    }

    /// <summary>
    /// Adds one drawing node per sheet for comments, for the filter and for each image with page
    /// fields, and adjusts shape counters and layout entries to match. Before that, it saves what
    /// RestoreState needs to undo these changes.
    /// </summary>
    private void PrepareDrawings()
    {
        CacheItemStore store;
        if (workbookData.GetDrawingGroup() != null)
        {
            savedXrefTable = new XrefTable(workbookData.GetDocumentState());
            savedXrefTable.CopyFrom(workbookData.GetDocumentState().GetLayout());
        }
        savedPairings = new Pairing[sheetCount];
        for (int index = 0; index < sheetCount; index++)
        {
            Worksheet3 sheet = workbookData[index];
            savedPairings[index] = new Pairing();
            if (sheet.GetShapesOrNull() != null)
            {
                savedPairings[index].Key = new SpanInfo(0);
                savedPairings[index].Key.CopyFrom(sheet.GetShapes().GetStore().GetSpan());
            }
            // For example, 4 comment shapes, a filter that needs a shape and one image with 2
            // items give addedShapes = 4 + 1 + 2 = 7.
            int commentShapes = sheet.HasComments() ? sheet.GetComments().GetShapeCount() : 0;
            int filterShapes = sheet.GetFilter().NeedsShape() ? 1 : 0;
            int imageShapes = 0;
            if (sheet.images != null)
            {
                if (sheet.images.Count > 0)
                {
                    foreach (object image in sheet.images)
                    {
                        store = ((SheetGraphic)image).PageFields();
                        imageShapes += store.GetItemCount();
                    }
                }
            }
            int addedShapes = commentShapes + filterShapes + imageShapes;
            if (addedShapes != 0)
            {
                savedPairings[index].Count = addedShapes;
                if (sheet.GetShapesOrNull() != null)
                {
                    int newCount = workbookData.GetDocumentState().GetLayout().IncrementEntry(
                        (int)sheet.GetShapes().GetStore().GetSpan().GetId(), addedShapes);
                    // A result of -1 leaves the span count unchanged.
                    if (newCount != -1)
                    {
                        sheet.GetShapes().GetStore().GetSpan().SetCount(newCount);
                    }
                }
                if (sheet.HasComments())
                {
                    DocumentNode commentNode = new DocumentNode(sheet.GetShapes(), sheet.GetComments());
                    sheet.GetShapes().Register(commentNode);
                    int shapeCount = sheet.GetComments().GetShapeCount();
                    ShapeCollection2 shapes = sheet.GetShapes();
                    // Registering the node accounts for one shape, so the last id, span count, max
                    // id and layout entry each grow by shapeCount - 1; with 4 comment shapes that
                    // is 3.
                    shapes.SetLastId(shapes.GetLastId() + (shapeCount - 1));
                    SpanInfo countSpan = sheet.GetShapes().GetStore().GetSpan();
                    countSpan.SetCount(countSpan.GetCount() + (shapeCount - 1));
                    SpanInfo idSpan = sheet.GetShapes().GetStore().GetSpan();
                    idSpan.SetMaxId(idSpan.GetLastId() + (shapeCount - 1));
                    workbookData.GetDocumentState().GetLayout().RetainEntry((int)sheet.GetShapes().GetStore().GetSpan().GetId(), shapeCount - 1);
                }
                if (sheet.GetFilter().NeedsShape())
                {
                    DocumentNode filterNode = new DocumentNode(sheet.GetShapes(), sheet.GetFilter());
                    sheet.GetShapes().Register(filterNode);
                    sheet.GetFilter().SetShapeId(filterNode.GetCachedOrder());
                }
                if (sheet.images != null && sheet.images.Count > 0)
                {
                    foreach (SheetGraphic graphic in sheet.images)
                    {
                        store = graphic.PageFields();
                        if (store.GetItemCount() != 0)
                        {
                            DocumentNode imageNode = new DocumentNode(sheet.GetShapes(), graphic);
                            sheet.GetShapes().Register(imageNode);
                            // Each image gets the same adjustment: one registered node plus item
                            // count - 1 extra ids.
                            store.ShapeId = imageNode.GetCachedOrder();
                            ShapeCollection2 shapes = sheet.GetShapes();
                            shapes.SetLastId(shapes.GetLastId() + (store.GetItemCount() - 1));
                            SpanInfo countSpan = sheet.GetShapes().GetStore().GetSpan();
                            countSpan.SetCount(countSpan.GetCount() + (store.GetItemCount() - 1));
                            SpanInfo idSpan = sheet.GetShapes().GetStore().GetSpan();
                            idSpan.SetMaxId(idSpan.GetLastId() + (store.GetItemCount() - 1));
                            workbookData.GetDocumentState().GetLayout().RetainEntry((int)sheet.GetShapes().GetStore().GetSpan().GetId(), store.GetItemCount() - 1);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Encrypts the output from its start position and then restores that position. After that, it
    /// encrypts every stream in the documents folder in place and rewinds it; the cast requires
    /// each entry there to be a MemoryStream.
    /// </summary>
    private void EncryptStreams(Stream output, Archive archive, ExternalSettings settings)
    {
        PartCopier copier = new PartCopier();
        long position = output.Position;
        copier.ApplySettings(output, settings);
        output.Position = position;
        ResourceFolder documents = archive.GetRoot().GetFolder(StringPool.Lookup(-188250549));
        if (documents == null)
        {
            return;
        }
        for (int index = 0; index < documents.Count; index++)
        {
            MemoryStream documentStream = (MemoryStream)documents.GetByIndex(index);
            copier.ApplySettings(documentStream, settings);
            documentStream.Position = 0L;
        }
    }

    /// <summary>
    /// Follows the same steps as the settings overload, using an agile cipher.
    /// </summary>
    private void EncryptStreams(Stream output, Archive archive, AgileDecryptor cipher)
    {
        PartCopier copier = new PartCopier();
        long position = output.Position;
        copier.Encrypt(output, cipher);
        output.Position = position;
        ResourceFolder documents = archive.GetRoot().GetFolder(StringPool.Lookup(-188250549));
        if (documents == null)
        {
            return;
        }
        for (int index = 0; index < documents.Count; index++)
        {
            MemoryStream documentStream = (MemoryStream)documents.GetByIndex(index);
            copier.Encrypt(documentStream, cipher);
            documentStream.Position = 0L;
        }
    }

    /// <summary>
    /// Also writes the archive through the cipher, and calls Reset on the cipher before each
    /// document is encrypted.
    /// </summary>
    private void EncryptStreams(Stream output, Archive archive, BinaryDecryptor cipher)
    {
        PartCopier copier = new PartCopier();
        long position = output.Position;
        copier.Encrypt(output, cipher);
        output.Position = position;
        ResourceArchive.WriteArchive(archive, cipher);
        ResourceFolder documents = archive.GetRoot().GetFolder(StringPool.Lookup(-188250549));
        if (documents == null)
        {
            return;
        }
        for (int index = 0; index < documents.Count; index++)
        {
            MemoryStream documentStream = (MemoryStream)documents.GetByIndex(index);
            cipher.Reset();
            copier.Encrypt(documentStream, cipher);
            documentStream.Position = 0L;
        }
    }

    /// <summary>
    /// Undoes what WritePackage and PrepareDrawings added so the workbook can be saved again.
    /// Custom property entries are dropped, and then either the whole new archive is discarded or
    /// the added parts are removed and the shape counters and layout are restored from the
    /// snapshots.
    /// </summary>
    private void RestoreState(bool discardArchive)
    {
        IDisposable disposable;
        System.Collections.IEnumerator enumerator;
        ShapeCollection2 shapes;
        int shapeIndex;
        Pairing pairing;
        CustomProperties customProperties = workbookData.GetWorkbook().CustomProperties;
        if (customProperties != null)
        {
            if (customProperties.Count > 0)
            {
                // The custom property part and each property's entry in the custom property list
                // are removed, whether or not the archive is discarded.
                workbookData.GetArchive().GetRoot().Remove(StringPool.Lookup(-187697146));
                enumerator = customProperties.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        LinkEntry entry = (LinkEntry)enumerator.Current;
                        workbookData.GetCustomPropertyList().Remove(entry.GetName());
                    }
                }
                finally
                {
                    disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }
        if (discardArchive)
        {
            // The archive created for this save is dropped and the method returns here, skipping
            // the part removals, shape restore and layout restore below.
            workbookData.SetArchive(null);
            return;
        }
        if (cacheStream != null)
        {
            workbookData.GetArchive().GetRoot().Remove(StringPool.Lookup(-187817134));
        }
        workbookData.GetArchive().GetRoot().Remove(StringPool.Lookup(-188243661));
        workbookData.GetArchive().GetRoot().Remove(StringPool.Lookup(-187746995));
        if (workbookData.GetSummaryInformation() != null)
        {
            workbookData.GetArchive().GetRoot().Remove(StringPool.Lookup(-187696915));
            workbookData.GetArchive().GetRoot().Remove(StringPool.Lookup(-187696953));
        }
        if (workbookData.GetEmbeddedDocuments() != null)
        {
            EntryList4 documents = workbookData.GetEmbeddedDocuments();
            if (documents.Count > 0)
            {
                ResourceFolder documentsFolder = workbookData.GetArchive().GetRoot().GetFolder(StringPool.Lookup(-188250549));
                enumerator = documents.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        string documentName = StringConverter.FormatIntSpecE(((EntryBase)enumerator.Current).StartIndex);
                        documentsFolder.Remove(documentName);
                    }
                }
                finally
                {
                    disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }
        // The index starts at -1 and is incremented before use, so it matches each sheet's
        // savedPairings index.
        int sheetIndex = -1;
        enumerator = workbookData.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                Worksheet3 sheet = (Worksheet3)enumerator.Current;
                sheetIndex++;
                shapes = sheet.GetShapesOrNull();
                if (shapes != null)
                {
                    pairing = savedPairings[sheetIndex];
                    if (pairing != null)
                    {
                        // Subtracts the number of shapes this save added from the last id.
                        shapes.SetLastId(shapes.GetLastId() - pairing.Count);
                        // A sheet that had no shapes before this save loses the shape collection
                        // created for it; otherwise its span is copied back from the snapshot.
                        if (pairing.Key == null)
                        {
                            sheet.SetShapes(null);
                        }
                        else
                        {
                            shapes.GetStore().GetSpan().CopyFrom(pairing.Key);
                        }
                    }
                    for (shapeIndex = 0; shapeIndex < shapes.Count; shapeIndex++)
                    {
                        if (shapes[shapeIndex].GetKind() == ShapeKind4.OleObject)
                        {
                            EmbeddedOleObject oleObject = (EmbeddedOleObject)shapes[shapeIndex];
                            if (!oleObject.IsModified())
                            {
                                // Removes the storage folder, named as in WritePackage, for each
                                // unmodified OLE object.
                                workbookData.GetArchive().GetRoot().Remove(StringPool.Lookup(-187817177) + StringConverter.FormatIntSpecG(oleObject.GetLinkId()));
                            }
                        }
                    }
                }
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        if (savedXrefTable != null)
        {
            workbookData.GetDocumentState().GetLayout().CopyFrom(savedXrefTable);
        }
        else
        {
            // Without a layout snapshot, the whole document state is dropped.
            workbookData.SetDocumentState(null);
        }
    }
}
