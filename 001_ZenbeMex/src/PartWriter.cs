/// <summary>
/// Rebuilds a document's compound storage into an IStreamStore and writes that store to an output
/// stream. Each public method opens the source, wraps it in DocumentStorage and calls WriteHeader
/// first, so storage is loaded and the block size matches the source sector size. It then fills the
/// main, table and data streams its own way, adds the summary streams, copies the trailing streams
/// and finally writes the store. Copied streams keep their source bytes, and streams the source
/// lacks are omitted.
/// </summary>
internal sealed class PartWriter {
    private readonly DocumentStorage storage;
    private readonly IStreamStore store;
    private PartWriter(DocumentStorage storage, IStreamStore store) {
        this.storage =
           storage;
        this.store =
           store;
    }

    public static void WriteFullDocument(TextRunProperties properties, IndexedList<int> indices, IndexedList<int> selection, System.IO.Stream output, IStreamStore store, bool includeSummary) {
        // Everything, including store.WriteTo, runs inside the using block, so the source is
        // disposed only after the output is written.
        using (System.IO.Stream source = properties.GetOwnerNode().OpenStream()) {
            PartWriter writer =
               new PartWriter(DocumentStorage.Open(source, properties.GetOwner()), store);
            writer.WriteHeader();
            writer.WriteIndexedStreams(indices, selection, store);
            writer.WriteSummaryStreams(includeSummary);
            writer.CopyTrailingStreams();
            store.WriteTo(output);
        }
    }

    public static void WriteSimpleDocument(TextRunProperties properties, IndexedList<int> indices, System.IO.Stream output, IStreamStore store, bool includeSummary) {
        // Unlike the other writers, this one opens the owner's GetSource() stream rather than
        // GetOwnerNode().
        using (System.IO.Stream source = properties.GetOwner().GetSource().OpenStream()) {
            PartWriter writer =
               new PartWriter(DocumentStorage.Open(source, properties.GetOwner()), store);
            writer.WriteHeader();
            writer.WriteFilteredStreams(indices);
            writer.WriteSummaryStreams(includeSummary);
            writer.CopyTrailingStreams();
            store.WriteTo(output);
        }
    }

    public static void WriteIndexedDocument(TextRunProperties properties, IndexedList<int> indices, IndexedList<int> selection, System.IO.Stream output) {
        using (System.IO.Stream source = properties.GetOwnerNode().OpenStream()) {
            DocumentStorage storage =
               DocumentStorage.Open(source, properties.GetOwner());
            // Loaded here because its field table is passed to the HexPackageWriter before
            // WriteHeader runs; WriteHeader then calls Load again.
            storage.Load();
            SortableIndexPair [] pairs =
               IndexHelper.CreatePairs(indices);
            HexPackageWriter packageWriter =
               new HexPackageWriter(properties, storage.GetFieldTable(), pairs);
            // The package writer serves as both store and target, so the output comes from
            // packageWriter.WriteTo.
            PartWriter writer =
               new PartWriter(storage, packageWriter);
            writer.WriteHeader();
            writer.WriteIndexedStreams(indices, selection, packageWriter);
            writer.WriteSummaryStreams(false );
            writer.CopyTrailingStreams();
            packageWriter.WriteTo(output);
        }
    }

    public static void WriteTextDocument(TextRunProperties properties, IndexedList<int> indices, System.IO.Stream output, bool linkOnly, IStreamStore store) {
        using (System.IO.Stream source = properties.GetOwnerNode().OpenStream()) {
            PartWriter writer =
               new PartWriter(DocumentStorage.Open(source, properties.GetOwner()), store);
            writer.WriteHeader();
            SectionLinkerBase linker =
               writer.CreateSectionLinker(indices);
            // In link-only mode only the linker bytes go to output; no streams are added and the
            // store is never written.
            if (linkOnly) {
                linker.WriteTo(output);
                return;
            }

            writer.WriteLinkedStreams(linker);
            writer.WriteSummaryStreams(false );
            writer.CopyTrailingStreams();
            store.WriteTo(output);
        }
    }

    public static void WriteMinimalDocument(TextRunProperties properties, System.IO.Stream output, IStreamStore store) {
        using (System.IO.Stream source = properties.GetOwnerNode().OpenStream()) {
            PartWriter writer =
               new PartWriter(DocumentStorage.Open(source, properties.GetOwner()), store);
            writer.WriteHeader();
            writer.WriteAllStreams();
            writer.WriteSummaryStreams(false );
            writer.CopyTrailingStreams();
            store.WriteTo(output);
        }
    }

    private void WriteHeader() {
        storage.Load();
        // Every public method calls this before adding any entry, so the store's block size is set
        // from the source header's sector size first.
        store.BlockSize = storage.GetCompoundFile().GetHeader().GetSectorSize();
    }

    private void WriteIndexedStreams(IndexedList<int> indices, IndexedList<int> selection, IStreamStore target) {
        BlockWriterBase blockWriter =
           storage.GetBlockWriter();
        // The count from WriteIndices is cast to ushort and stored in both headers so they agree.
        ushort count = (ushort)blockWriter.WriteIndices(selection);
        TableHeader tableHeader =
           storage.GetTableHeader();
        tableHeader.Count =
           count;
        FormatHeader formatHeader =
           storage.GetFormatHeader();
        formatHeader.Count =
           count;
        IndexTable indexTable =
           storage.GetIndexTable();
        // The index table takes indices, while the field table and the block writer take
        // selection.
        indexTable.SetIndices(indices);
        FieldTable fieldTable =
           storage.GetFieldTable();
        fieldTable.SetIndices(selection);
        // These seven entries go to target rather than the store field; callers pass either the
        // same store or the package writer that also serves as store.
        target.AddEntry(StringTable.GetString(1247148081 ), blockWriter.GetMainStream().ToArray());
        target.AddEntry(StringTable.GetString(1247148078 ), blockWriter.GetTableStream().ToArray());
        target.AddEntry(StringTable.GetString(1247148133 ), blockWriter.GetDataStream().ToArray());
        target.AddEntry(StringTable.GetString(1247148147 ), tableHeader.ToBytes());
        target.AddEntry(StringTable.GetString(1247148136 ), formatHeader.ToBytes());
        target.AddEntry(StringTable.GetString(1247144032 ), indexTable.ToBytes());
        target.AddEntry(StringTable.GetString(1247147274 ), fieldTable.ToBytes());
    }

    private void WriteFilteredStreams(IndexedList<int> indices) {
        BlockWriterBase blockWriter =
           storage.GetBlockWriter();
        blockWriter.WriteFiltered(indices);
        store.AddEntry(StringTable.GetString(1247148081 ), blockWriter.GetMainStream().ToArray());
        store.AddEntry(StringTable.GetString(1247148078 ), blockWriter.GetTableStream().ToArray());
        // When the block writer has no data stream, the source's data stream is copied unchanged
        // instead.
        if (blockWriter.GetDataStream() != null) {
            store.AddEntry(StringTable.GetString(1247148133 ), blockWriter.GetDataStream().ToArray());
        } else {
            CopyStream(StringTable.GetString(1247148133 ));
        }

        CopyStream(StringTable.GetString(1247148136 ));
        CopyStream(StringTable.GetString(1247148147 ));
        CopyStream(StringTable.GetString(1247144032 ));
        CopyStream(StringTable.GetString(1247147274 ));
    }

    /// <summary>
    /// Same stream layout as WriteFilteredStreams, but the block writer runs WriteAll instead of
    /// WriteFiltered.
    /// </summary>
    private void WriteAllStreams() {
        BlockWriterBase blockWriter =
           storage.GetBlockWriter();
        blockWriter.WriteAll();
        store.AddEntry(StringTable.GetString(1247148081 ), blockWriter.GetMainStream().ToArray());
        store.AddEntry(StringTable.GetString(1247148078 ), blockWriter.GetTableStream().ToArray());
        if (blockWriter.GetDataStream() != null) {
            store.AddEntry(StringTable.GetString(1247148133 ), blockWriter.GetDataStream().ToArray());
        } else {
            CopyStream(StringTable.GetString(1247148133 ));
        }

        CopyStream(StringTable.GetString(1247148136 ));
        CopyStream(StringTable.GetString(1247148147 ));
        CopyStream(StringTable.GetString(1247144032 ));
        CopyStream(StringTable.GetString(1247147274 ));
    }

    private void WriteSummaryStreams(bool includeSummary) {
        // These two streams are copied unchanged on every path; only the third depends on
        // includeSummary.
        CopyStream(StringTable.GetString(1247148166 ));
        CopyStream(StringTable.GetString(1247144043 ));
        if (includeSummary) {
            SummaryInfo summary =
               storage.GetSummaryInfo();
            // The summary is reset before its bytes replace the source copy, and the early return
            // keeps the copy from also being added.
            summary.Reset();
            store.AddEntry(StringTable.GetString(1247147307 ), summary.ToBytes());
            return;
        }

        CopyStream(StringTable.GetString(1247147307 ));
    }

    private void CopyTrailingStreams() {
        CopyStream(StringTable.GetString(1247145659 ));
        CopyStream(StringTable.GetString(1247145648 ));
        CopyStream(StringTable.GetString(1247148100 ));
    }

    private SectionLinkerBase CreateSectionLinker(IndexedList<int> indices) {
        SectionLinkerBase linker =
           storage.GetSectionLinker();
        // The indices are linked before the linker is returned, so WriteTextDocument can emit it
        // at once in link-only mode.
        linker.Link(indices);
        return linker;
    }

    private void WriteLinkedStreams(SectionLinkerBase linker) {
        // Only the linker's bytes are new here; the streams WriteIndexedStreams takes from
        // GetMainStream and GetTableStream are not added on this path.
        store.AddEntry(StringTable.GetString(1247144062 ), linker.ToBytes());
        CopyStream(StringTable.GetString(1247148133 ));
        CopyStream(StringTable.GetString(1247148136 ));
        CopyStream(StringTable.GetString(1247148147 ));
        CopyStream(StringTable.GetString(1247144032 ));
        CopyStream(StringTable.GetString(1247147274 ));
    }

    private void CopyStream(string name) {
        byte [] data =
           storage.GetStreamBytes(name);
        // A stream missing from the source comes back null and is skipped, so the output simply
        // lacks it.
        if (data != null) {
            store.AddEntry(name, data);
        }
    }
}
