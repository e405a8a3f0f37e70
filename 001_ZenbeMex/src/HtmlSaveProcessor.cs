/*
 * Saves a document as HTML produced with fixed options, then packs that output into numbered
 * records written to the output stream. The explicit SaveHtml runs a writer into an in-memory
 * buffer and turns each part it collects into a DocumentPageSplitter. It offsets and resolves the
 * splitters' entries, then concatenates their text with two filtered groups of text resources from
 * the shared ItemStore2. That text is cut into blocks and written after a header, followed by
 * navigation, span and index blocks, the store's segments and closing records. The total record
 * count is summed before any record is written.
 */
using System.Collections.Generic;

internal sealed class HtmlSaveProcessor : dzg, ISaveOptionsResolver
{
    public HtmlSaveProcessor()
    {
    }

    ZenbeMex.Saving.SaveOutputParameters ISaveOptionsResolver.SaveHtml(SaveContext context)
    {
        // The context is handed to the base before any ayfy or ayfz call that follows.
        ayfw(context);
        ayfy().AssignZOrderWithOffsets();
        ayfx(((ZenbeMex.Saving.HtmlSaveOptions)ayfy().saveOptions).fhuu());
        // Overrides the options the writer below uses: no pretty formatting, an external
        // stylesheet with an empty file name, and relative font sizes.
        ConfigureOptions(ayfz());
        int sizeCount;
        int recordCount;

        var store = new ItemStore2();
        var navigation = new wpk(ayfz().NavigationMapLevel);
        var splitters = new List<DocumentPageSplitter>();
        var listProvider = new RymListProvider(ayfz());

        // The MemoryStream is discarded after this block; only the parts the writer collects in
        // cfbq are kept, each becoming a splitter that is given its position as an index.
        using (var buffer = new System.IO.MemoryStream())
        {
            var writer = new jeg(ayfy().SourceDocument, buffer, null, ayfz(), ayfy(), store, navigation);
            navigation.evgk(writer);

            writer.cfdo();

            LayoutContext7 layout = new LayoutContext7(context.SourceDocument);
            for (var index = 0; index < writer.cfbq.Count; index++)
            {
                var splitter = new DocumentPageSplitter(writer.cfbq[index], ayfz(), layout, listProvider, index);
                splitters.Add(splitter);
            }
        }

        // Entry offsets and resolution must be finished before any splitter text or size is read
        // below.
        PrepareSplitters(splitters);

        var primaryResources = CollectPrimaryResources(store);
        var secondaryResources = CollectSecondaryResources(store);
        var leadingSegments = dzg.ayfw(store);
        var trailingSegments = dzg.ayfx(store);
        var text = new System.Text.StringBuilder();

        // One size slot for all splitter text, plus one per primary and secondary resource; for
        // example, 2 primary and 1 secondary resources give a capacity of 4.
        sizeCount = 1;
        sizeCount += primaryResources.Count;
        sizeCount += secondaryResources.Count;
        var sizes = new kwu((uint)sizeCount);
        int totalSize = 0;
        // All splitter text goes first, and its sizes are summed into a single slot, so the
        // resource sizes added next follow the order in which their text is appended.
        foreach (var splitter in splitters)
        {
            text.Append(splitter.BuildEntryText());
            totalSize += splitter.ComputeTotalSize();
        }
        sizes.cnbp((uint)totalSize);

        AppendContents(text, primaryResources);
        AppendSizes(sizes, primaryResources);
        AppendContents(text, secondaryResources);
        AppendSizes(sizes, secondaryResources);
        var content = text.ToString();

        // The length is measured in encoded bytes, not characters, because the header and blocks
        // count bytes in the configured encoding.
        var contentLength = ayfz().Encoding.GetByteCount(content);
        var spans = CollectSpans(splitters);
        var indexes = CollectEntryIndexes(splitters);
        var blocks = dzg.ayfw(content, ayfz().Encoding, 4096, true);
        var tagger = new ldi(indexes, spans);
        var layoutResult = new fji(tagger.bqpy(navigation.evgk(), ayfz().Encoding), contentLength);

        agq navigationStrings = null;
        List<CursorPosition2> navigationBlocks = null;

        // Navigation blocks and strings exist only when bhaw() is true; otherwise both stay null
        // and are left out of both the count and the output.
        if (layoutResult.bhaw())
        {
            navigationStrings = new agq(ayfz().Encoding);
            navigationBlocks = BuildNavigationBlocks(layoutResult.bhav(),
                navigationStrings, ayfz().Encoding);
        }

        var spanStrings = new agq(ayfz().Encoding);
        var spanBlocks = BuildSpanBlocks(spans, spanStrings, ayfz().Encoding);
        var indexBlocks = BuildIndexBlocks(indexes, ayfz().Encoding);
        this.ayfw(new RecordWriter5(ayfy().outputStream));

        // Worked example: 3 content blocks, no navigation, 1 span block, 2 span strings and 1
        // index block give 1+3+1+2+1 = 8, then 9 after the extra increment.
        recordCount = 1;
        recordCount += blocks.Count;
        recordCount += layoutResult.bhaw() ? navigationBlocks.Count : 0;
        recordCount += layoutResult.bhaw() ? navigationStrings.acip().Count : 0;
        recordCount += spanBlocks.Count;
        recordCount += spanStrings.acip().Count;
        recordCount += indexBlocks.Count;
        recordCount++;

        // This is the index of the record after the index group: 9 in the example above. It is
        // passed to the header write.
        var firstTrailingRecord = recordCount;
        recordCount += leadingSegments.Count;
        recordCount += trailingSegments.Count;
        recordCount++;
        recordCount++;
        recordCount++;
        // The total is written before any block, and then the header with content length, block
        // count and first trailing record index.
        this.ayfw(recordCount);
        this.ayfw(8, contentLength, blocks.Count, firstTrailingRecord);
        this.ayfw(blocks);
        if (layoutResult.bhaw())
        {
            // Each group's start position, taken from aygb().dnez(), is stored through aygc just
            // before that group is written.
            aygc().axdj(aygb().dnez());
            this.ayfw(navigationBlocks);
            this.ayfw(navigationStrings.acip());
        }

        aygc().axdk(aygb().dnez());
        this.ayfw(spanBlocks);
        this.ayfw(spanStrings.acip());
        aygc().axdl(aygb().dnez());
        this.ayfw(indexBlocks);
        // sizeCount, the number of size slots, is passed here as the record index.
        this.RecordSectionOffset(sizes, sizeCount);
        this.ayfw(leadingSegments);
        this.ayfx(trailingSegments);
        this.ayfw();
        this.ayfx(contentLength);
        this.ayfx();
        return new ZenbeMex.Saving.SaveOutputParameters(StringTable2.Lookup(-2076875074));
    }

    private static void ConfigureOptions(ZenbeMex.Saving.HtmlSaveOptions options)
    {
        dzg.ayfw(options);
        options.PrettyFormat = false;
        options.CssStyleSheetType = ZenbeMex.Saving.
            CssStyleSheetType.External;
        options.CssStyleSheetFileName = string.Empty;
        options.ExportRelativeFontSize = true;
    }

    /// <summary>
    /// Three separate passes. First, each splitter gets the sums of sizes and entry counts from all
    /// splitters before it: sizes 100 and 50 with 3 and 2 entries give the second splitter offsets
    /// 100 and 3. Every splitter is published before any is resolved.
    /// </summary>
    private static void PrepareSplitters(List<DocumentPageSplitter> splitters)
    {
        int sizeOffset = 0;
        int entryOffset = 0;

        foreach (var splitter in splitters)
        {
            splitter.OffsetEntries(sizeOffset, entryOffset);
            sizeOffset += splitter.ComputeTotalSize();
            entryOffset += splitter.GetEntries().Count;
        }

        foreach (var splitter in splitters)
            splitter.PublishEntries();

        foreach (var splitter in splitters)
            splitter.ResolveEntries();
    }

    /// <summary>
    /// Keeps, in store order, the items whose bzrz() equals one string-table value and which are
    /// TextStreamSource; all other items are skipped.
    /// </summary>
    private static List<TextStreamSource> CollectPrimaryResources(ItemStore2 store)
    {
        List<TextStreamSource> result = new List<TextStreamSource>();

        foreach (BinaryResourceBase item in store.GetItems())
            if (item.bzrz() == StringTable2.Lookup(-2076937071) && item is TextStreamSource)
                result.Add((TextStreamSource)item);

        return result;
    }

    /// <summary>
    /// Uses the same filter as the primary group, but compares against a different string-table
    /// value.
    /// </summary>
    private static List<TextStreamSource> CollectSecondaryResources(ItemStore2 store)
    {
        List<TextStreamSource> result = new List<TextStreamSource>();

        foreach (BinaryResourceBase item in store.GetItems())
            if (item.bzrz() == StringTable2.Lookup(-2076875184) && item is TextStreamSource)
                result.Add((TextStreamSource)item);

        return result;
    }

    private static void AppendContents(System.Text.StringBuilder text, List<TextStreamSource> sources)
    {
        foreach (TextStreamSource source in sources)
            text.Append(source.GetContent());
    }

    /// <summary>
    /// Adds one size per source, as that source's byte count in the output encoding, in the same
    /// order that AppendContents used for its text.
    /// </summary>
    private void AppendSizes(kwu sizes, List<TextStreamSource> sources)
    {
        foreach (TextStreamSource source in sources)
            sizes.cnbp((uint)ayfz().Encoding.GetByteCount(source.GetContent()));
    }

    /// <summary>
    /// Takes the stream position before calling dney, stores it with the record index in aygc, and
    /// then adds ayga() as a further size.
    /// </summary>
    private void RecordSectionOffset(kwu sizes, int recordIndex)
    {
        int position = aygb().dnez();
        aygb().dney();
        aygc().axdd(position);
        aygc().axde(recordIndex);
        sizes.cnbp(ayga());
    }

    /// <summary>
    /// Flattens the entries of all splitters in splitter order; the typed foreach casts each entry,
    /// so an entry that is not a TextSpan throws InvalidCastException.
    /// </summary>
    private static List<TextSpan> CollectSpans(List<DocumentPageSplitter> splitters)
    {
        List<TextSpan> result = new List<TextSpan>();

        foreach (var splitter in splitters)
        {
            foreach (TextSpan span in splitter.GetEntries())
                result.Add(span);
        }

        return result;
    }

    /// <summary>
    /// One EntryIndex per splitter, in the same order, so indexes[i] belongs to splitter i.
    /// </summary>
    private static List<EntryIndex> CollectEntryIndexes(List<DocumentPageSplitter> splitters)
    {
        List<EntryIndex> result = new List<EntryIndex>();

        foreach (var splitter in splitters)
            result.Add(splitter.GetSession());

        return result;
    }

    /// <summary>
    /// Each block builder pairs a group-specific source with the encoding; strings gathered into
    /// the agq passed in are written after that group's blocks.
    /// </summary>
    private static List<CursorPosition2> BuildNavigationBlocks(List<tox> entries, agq strings, System.Text.Encoding encoding)
    {
        BlockListBuilder builder = new BlockListBuilder(new oqd(entries, strings, encoding), encoding);

        return builder.BuildBlocks();
    }

    private static List<CursorPosition2> BuildSpanBlocks(List<TextSpan> spans, agq strings, System.Text.Encoding encoding)
    {
        BlockListBuilder builder = new BlockListBuilder(new fiw(spans, strings, encoding), encoding);

        return builder.BuildBlocks();
    }

    private static List<CursorPosition2> BuildIndexBlocks(List<EntryIndex> indexes, System.Text.Encoding encoding)
    {
        BlockListBuilder builder = new BlockListBuilder(new RecordWriter2(indexes, encoding), encoding);

        return builder.BuildBlocks();
    }
}
