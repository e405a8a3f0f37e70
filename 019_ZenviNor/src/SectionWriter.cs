/*
 * Collects section payloads for a drawing file and turns them into paged chunks and section
 * descriptors held by the owning DwgDocumentState. AddEntry and AddHeaderEntry store one chunk
 * list per kind. Kinds of type 2 are cut into LZ-compressed 29696-byte pages, and other kinds
 * become a single 128-aligned chunk, each with a header recording its raw and 32-aligned sizes.
 * Build runs once: it numbers the kinds, assigns global page numbers, registers every chunk in the
 * owner's entity map, and adds descriptors plus a leading empty one to the owner's style table.
 * AddPaddingSection and AddStyleSection instead append records after the last record of the
 * owner's layer table.
 */
using System;
using System.Collections.Generic;

internal sealed class SectionWriter
{
    /// <summary>
    /// Owning document state; Build and the Add methods write their results into its tables and
    /// entity map.
    /// </summary>
    private DwgDocumentState reader;
    /// <summary>
    /// One chunk list per section kind; the first payload added for a kind is kept and later ones
    /// are ignored.
    /// </summary>
    private Dictionary<SectionKind, List<PayloadHolder6>> dictionary;
    /// <summary>
    /// Order in which Build assigns page numbers and creates descriptors.
    /// </summary>
    private readonly List<SectionKind> restrictionList;
    /// <summary>
    /// Order in which section numbers are assigned, starting at 1.
    /// </summary>
    private readonly List<SectionKind> sectionOrderList;
    /// <summary>
    /// Order in which existing descriptors are copied to the style table, with descending start
    /// indices.
    /// </summary>
    private readonly List<SectionKind> firstSectionTypeList;
    /// <summary>
    /// Set once Build has run, so numbering and paging happen only once.
    /// </summary>
    private bool includedSecondFileHeader;

    public SectionWriter(DwgDocumentState reader)
    {
        this.reader = reader;
        this.dictionary = new Dictionary<SectionKind, List<PayloadHolder6>>();
        this.restrictionList = this.GetRestrictionLists();
        this.sectionOrderList = this.GetOrderList();
        this.firstSectionTypeList = this.GetFirstSectionTypeList();
    }

    public DwgDocumentState GetOwner()
    {
        return this.reader;
    }

    public void AddEntry(SectionKind type, byte[] payload)
    {
        // Duplicate kinds are dropped silently, so the first payload given for a kind is the one
        // written.
        if (this.dictionary.ContainsKey(type))
        {
            return;
        }

        this.dictionary.Add(type, this.SplitPayload(type, payload));
    }

    public void Build()
    {
        if (this.includedSecondFileHeader)
        {
            return;
        }

        // Numbering comes before paging, and both walk the same dictionary. Payloads added after
        // Build are therefore neither numbered nor paged.
        this.AssignSectionNumbers();
        this.BuildSectionEntries();
        this.includedSecondFileHeader = true;
    }

    public void AddHeaderEntry(BitWriter5 writer)
    {
        // The header bits are stored under the FileDependencies kind. This call and an AddEntry
        // for that kind therefore exclude each other, and whichever runs first wins.
        if (this.dictionary.ContainsKey(SectionKind.FileDependencies))
        {
            return;
        }

        // Short output is zero-filled to 128 bytes. Longer output is kept whole and skips
        // SplitPayload, so it stays one chunk whatever its size.
        byte[] chunk = ByteConverter.ToByteArray(writer.GetWrittenBits(), 0L);
        if (chunk.Length < 128)
        {
            byte[] padded = new byte[128];
            Array.Copy(chunk, padded, chunk.Length);
            chunk = padded;
        }

        var payload = new List<PayloadHolder6> { this.CreateDataChunk(chunk) };
        this.dictionary.Add(SectionKind.FileDependencies, payload);
    }

    public void AddPaddingSection()
    {
        if (this.dictionary.ContainsKey(SectionKind.SectionMap))
        {
            return;
        }

        // The length is the axoj().diib() value plus 40, rounded up to a multiple of 32; for
        // example, 100 gives 140, which rounds to 160.
        int chunkLength = this.GetOwner().GetStyleTable().axoj().diib() + 20 + 20;
        if (chunkLength % 32 != 0)
        {
            chunkLength += 32 - (chunkLength % 32);
        }

        // The layer table list must already hold at least one record, since its last entry is
        // indexed directly.
        int lastChunk = this.GetOwner().GetLayerTable().biao().Count;
        IndexTriple2 lastRecord = this.GetOwner().GetLayerTable().biao()[lastChunk - 1];
        int startOffset = lastRecord.GetFirst() + 3;

        var quartet = new IndexTriple2();
        // The new record starts where the last one ends (its third value plus its second) and
        // takes a first value three higher. For example, a last record of (7, 500, 1000) yields
        // (10, padded length, 1500).
        quartet.SetThird(lastRecord.GetThird() + lastRecord.GetSecond());
        quartet.SetSecond(chunkLength);
        quartet.SetFirst(startOffset);
        this.GetOwner().SetRecordCount(quartet.GetFirst());
        this.GetOwner().GetLayerTable().biao().Add(new CopiedStyle(quartet));
    }

    public void AddStyleSection()
    {
        // The record is appended only when no PageMap payload has been added through AddEntry.
        if (this.dictionary.ContainsKey(SectionKind.PageMap))
        {
            return;
        }

        int chunkLength = this.GetOwner().GetLayerTable().biao().Count;
        IndexTriple2 lastRecord = this.GetOwner().GetLayerTable().biao()[chunkLength - 1];

        // The record is placed after the last one, with a fixed second value of 1504 and a first
        // value one higher. For example, a last record of (7, 500, 1000) gives (8, 1504, 1500).
        var quartet = new IndexTriple2();
        quartet.SetThird(lastRecord.GetThird() + lastRecord.GetSecond());
        quartet.SetFirst(lastRecord.GetFirst() + 1);
        quartet.SetSecond(1504);
        this.GetOwner().SetFlags(quartet.GetFirst());
        this.GetOwner().SetMinorVersion(quartet.GetFirst());
        this.GetOwner().SetCodePage(quartet.GetFirst());
        // The created time is the new record's end minus 256; in the example above, 1500 + 1504 -
        // 256 = 2748.
        this.GetOwner().SetCreatedTime(quartet.GetThird() + quartet.GetSecond() - 256);
        this.GetOwner().GetLayerTable().biao().Add(new CopiedStyle(quartet));
    }

    private void AssignSectionNumbers()
    {
        // Only kinds that are present use up a number, and every chunk of a kind shares it. For
        // example, if only Header, Objects and Preview are stored, they get 1, 2 and 3.
        int idCounter = 1;
        foreach (SectionKind type in this.sectionOrderList)
        {
            if (!this.dictionary.TryGetValue(type, out var payload))
            {
                continue;
            }

            foreach (PayloadHolder6 chunk in payload)
            {
                chunk.GetContext().SetSecondValue(idCounter);
            }

            idCounter++;
        }
    }

    private void BuildSectionEntries()
    {
        // Page numbers run across all kinds from 1, so each kind's pages are consecutive and
        // follow restrictionList order.
        int pageNumber = 1;
        var table = new ObjectHandleTable();
        foreach (SectionKind type in this.restrictionList)
        {
            if (!this.dictionary.TryGetValue(type, out var payload))
            {
                continue;
            }

            int index = 0;
            foreach (PayloadHolder6 chunk in payload)
            {
                // A descriptor is built for every chunk, but only the one for the kind's first
                // chunk is kept; later chunks add a page to it.
                var entry = new EntityGroup();
                entry.SetText(this.GetSectionName(type));
                entry.SetLineIndex(this.GetCompressionType(type));
                entry.SetHeight(this.GetMaxPageSize(type));
                entry.SetWidth(payload.Count);
                entry.SetLength(this.GetEncryptionType(type));

                if (table.axok().Exists(e => e.GetText().Equals(entry.GetText())))
                {
                    // For a later chunk of a kind, the page offset is its index times the maximum
                    // page size; for example, the Objects chunk at index 2 gets 2 * 29696 = 59392.
                    List<MetricsRecord> pages = table.axok().Find(e => e.GetText().Equals(entry.GetText())).GetFragments();
                    var page = new MetricsRecord();
                    // The second value is the chunk's stored data size, taken before 32-byte
                    // padding; for type-2 kinds it is the compressed size.
                    page.SetSecondValue(chunk.GetContext().GetThirdValue());
                    page.SetFirstValue(pageNumber);
                    page.SetTotalValue(index * entry.GetHeight());
                    pages.Add(page);
                }
                else
                {
                    int dataSize = chunk.GetContext().GetThirdValue();
                    bool notCompressed = entry.GetLineIndex() != 2;
                    // For kinds not of type 2, a chunk whose size differs from the maximum page
                    // size uses its own size as the height; type-2 kinds keep the maximum.
                    entry.SetHeight(notCompressed && dataSize != entry.GetHeight() ? chunk.GetContext().GetThirdValue() : entry.GetHeight());
                    entry.SetPosition(this.GetRecordSize(type, payload));

                    List<MetricsRecord> pages = entry.GetFragments();
                    var page = new MetricsRecord();
                    page.SetSecondValue(chunk.GetContext().GetThirdValue());
                    page.SetFirstValue(pageNumber);
                    page.SetTotalValue(0L);
                    pages.Add(page);
                    table.axok().Add(entry);
                }

                // Every chunk is registered in the owner's entity map under its page number.
                this.reader.GetEntityMap().Add(pageNumber, chunk);
                pageNumber++;
                index++;
            }
        }

        // Start indices count down from the number of descriptors, in firstSectionTypeList order.
        // Kinds without a descriptor are skipped and use up no index.
        int count = table.axok().Count;
        foreach (SectionKind type in this.firstSectionTypeList)
        {
            EntityGroup entry = table.axok().Find(e => e.GetText().Equals(this.GetSectionName(type)));
            if (entry != null)
            {
                entry.SetStartIndex(count--);
                this.reader.GetStyleTable().axok().Add(entry);
            }
        }

        // A zeroed descriptor for the Empty kind is inserted at the front of the owner's style
        // table, ahead of those added above.
        var emptyEntry = new EntityGroup();
        emptyEntry.SetText(this.GetSectionName(SectionKind.Empty));
        emptyEntry.SetLineIndex(this.GetCompressionType(SectionKind.Empty));
        emptyEntry.SetHeight(this.GetMaxPageSize(SectionKind.Empty));
        emptyEntry.SetWidth(0);
        emptyEntry.SetStartIndex(0);
        emptyEntry.SetPosition(0L);
        emptyEntry.SetLength(0);
        this.reader.GetStyleTable().axok().Insert(0, emptyEntry);
    }

    private string GetSectionName(SectionKind type)
    {
        // Kinds that are not listed get an empty name.
        string name = string.Empty;
        switch (type)
        {
            case SectionKind.Header:
                name = ResourceStrings2.GetString(-923299059);
                break;
            case SectionKind.AuxHeader:
                name = ResourceStrings2.GetString(-923298714);
                break;
            case SectionKind.Classes:
                name = ResourceStrings2.GetString(-923293073);
                break;
            case SectionKind.Handles:
                name = ResourceStrings2.GetString(-923293038);
                break;
            case SectionKind.Template:
                name = ResourceStrings2.GetString(-923298743);
                break;
            case SectionKind.ObjectFreeSpace:
                name = ResourceStrings2.GetString(-923298703);
                break;
            case SectionKind.Objects:
                name = ResourceStrings2.GetString(-923293060);
                break;
            case SectionKind.RevisionHistory:
                name = ResourceStrings2.GetString(-923298623);
                break;
            case SectionKind.FileDependencies:
                name = ResourceStrings2.GetString(-923299045);
                break;
            case SectionKind.Preview:
                name = ResourceStrings2.GetString(-923298679);
                break;
            case SectionKind.AppInfo:
                name = ResourceStrings2.GetString(-923298572);
                break;
            case SectionKind.VbaProject:
                name = ResourceStrings2.GetString(-923298779);
                break;
            case SectionKind.SummaryInfo:
                name = ResourceStrings2.GetString(-923298757);
                break;
            case SectionKind.Security:
                name = ResourceStrings2.GetString(-923298597);
                break;
            case SectionKind.Signature:
                name = ResourceStrings2.GetString(-923298625);
                break;
        }

        return name;
    }

    private int GetCompressionType(SectionKind type)
    {
        // The value 2 selects LZ chunking in SplitPayload and the decompression step in
        // GetRecordSize; every other kind gets 1.
        switch (type)
        {
            case SectionKind.Empty:
            case SectionKind.Header:
            case SectionKind.AuxHeader:
            case SectionKind.Classes:
            case SectionKind.Handles:
            case SectionKind.Template:
            case SectionKind.ObjectFreeSpace:
            case SectionKind.Objects:
            case SectionKind.RevisionHistory:
            case SectionKind.Security:
                return 2;
            default:
                return 1;
        }
    }

    private int GetMaxPageSize(SectionKind type)
    {
        // The default is 29696 bytes, the same page size AcsatChunkDivider cuts type-2 payloads
        // into.
        int size = 29696;
        switch (type)
        {
            case SectionKind.FileDependencies:
                size = 128;
                break;
            case SectionKind.Preview:
                size = 1024;
                break;
            case SectionKind.AppInfo:
                size = 768;
                break;
            case SectionKind.VbaProject:
                size = 1536;
                break;
            case SectionKind.SummaryInfo:
                size = 256;
                break;
        }

        return size;
    }

    private int GetEncryptionType(SectionKind type)
    {
        // Only SummaryInfo is flagged with 2; every other kind gets 0.
        return type == SectionKind.SummaryInfo ? 2 : 0;
    }

    private List<PayloadHolder6> SplitPayload(SectionKind type, byte[] payload)
    {
        if (this.GetCompressionType(type) == 2)
        {
            return this.AcsatChunkDivider(payload);
        }

        return this.GeneralSatSectionChunkDivider(payload);
    }

    private List<PayloadHolder6> AcsatChunkDivider(byte[] payload)
    {
        // The payload is zero-padded to a whole number of 29696-byte pages; for example, 40000
        // bytes become 59392, which gives two chunks.
        if (payload.Length % 29696 != 0)
        {
            int differ = 29696 - (payload.Length % 29696);
            byte[] newData = new byte[payload.Length + differ];
            Array.Copy(payload, newData, payload.Length);
            payload = newData;
        }

        int chunkCount = 1;
        if (payload.Length > 29696)
        {
            // After padding the length is an exact multiple, so recordSize below is always 29696.
            // The exception is an empty payload, which yields one empty chunk.
            chunkCount = (int)Math.Ceiling(payload.Length / 29696d);
        }

        List<PayloadHolder6> list = new List<PayloadHolder6>();
        for (int i = 0; i < chunkCount; i++)
        {
            int offset = 29696 * i;
            int recordSize = offset + 29696 <= payload.Length ? 29696 : payload.Length - offset;
            byte[] recordData = new byte[recordSize];
            Array.Copy(payload, offset, recordData, 0, recordSize);

            // Each page is compressed on its own and stores its uncompressed offset as the fifth
            // header value.
            byte[] compressed = this.ShouldToUnSyncData(recordData);
            PayloadHolder6 chunk = this.CreateDataChunk(compressed);
            chunk.GetContext().SetFifthValue(offset);
            list.Add(chunk);
        }

        return list;
    }

    private List<PayloadHolder6> GeneralSatSectionChunkDivider(byte[] payload)
    {
        if ((payload.Length % 128) == 0)
        {
            return new List<PayloadHolder6> { this.CreateDataChunk(payload) };
        }

        // The length is rounded up to the next multiple of 128 with zeros; for example, 300 bytes
        // become 128 + 300 - 44 = 384.
        byte[] newData = new byte[128 + payload.Length - (payload.Length % 128)];
        Array.Copy(payload, newData, payload.Length);
        payload = newData;

        return new List<PayloadHolder6> { this.CreateDataChunk(payload) };
    }

    private PayloadHolder6 CreateDataChunk(byte[] recordData)
    {
        // dataSize keeps the length before padding, and recordSize is the 32-aligned length plus
        // 32. For example, 100 bytes pad by 28 to 128, giving a record size of 160.
        var dataSize = recordData.Length;
        int recordSize;
        if (recordData.Length % 32 != 0)
        {
            var differ = 32 - (recordData.Length % 32);
            recordSize = recordData.Length + differ;
            recordSize += 32;
            // The padding bytes come from the noise table, not zeros.
            recordData = PadToBlock(recordData, differ);
        }
        else
        {
            recordSize = recordData.Length + 32;
        }

        var header = new HeaderValues();
        header.SetFirstValue(1097008187);
        header.SetThirdValue(dataSize);
        header.SetFourthValue(recordSize);

        return new PayloadHolder6(header, recordData);
    }

    private int GetRecordSize(SectionKind type, List<PayloadHolder6> dataChunkList)
    {
        if (dataChunkList.Count == 0)
        {
            return 0;
        }

        int size = 0;
        // The loop body runs once, for the last chunk only. Earlier chunks count as full
        // 29696-byte pages, and the last chunk adds the index of its final nonzero byte.
        for (int i = dataChunkList.Count; i > (dataChunkList.Count - 1); i--)
        {
            size += dataChunkList.Count > 1 ? (dataChunkList.Count - 1) * 29696 : 0;
            var dataRecord = dataChunkList[i - 1].GetPayload();
            if (this.GetCompressionType(type) == 2)
            {
                // Type-2 chunks are stored compressed, so the last one is decompressed into a full
                // page before scanning. An all-zero page adds nothing.
                dataRecord = new byte[29696];
                this.SynchronizingDataSeq(dataChunkList[i - 1].GetPayload(), dataRecord);
            }

            for (int j = dataRecord.Length - 1; j >= 0; j--)
            {
                if (dataRecord[j] != 0)
                {
                    size += j;
                    break;
                }
            }
        }

        // Per-kind adjustments follow. For example, an Objects section of 2 chunks whose last
        // nonzero byte sits at index 999 gives 29696 + 999 + 2 = 30697. Template is always 6, and
        // Security is rounded up to a multiple of 8.
        switch (type)
        {
            case SectionKind.AppInfo:
            case SectionKind.VbaProject:
            case SectionKind.SummaryInfo:
                size += 4;
                break;
            case SectionKind.Header:
            case SectionKind.Handles:
            case SectionKind.Preview:
                size++;
                break;
            case SectionKind.FileDependencies:
                size += 12;
                break;
            case SectionKind.RevisionHistory:
                size += 8;
                break;
            case SectionKind.Objects:
                size += dataChunkList.Count;
                break;
            case SectionKind.ObjectFreeSpace:
                size += 13;
                break;
            case SectionKind.Template:
                size = 6;
                break;
            case SectionKind.Classes:
                size += 9;
                break;
            case SectionKind.AuxHeader:
                size += 20;
                break;
            case SectionKind.Security:
                size = size % 8 != 0 ? size + (8 - (size % 8)) : size;
                break;
        }

        return size;
    }

    public static byte[] PadToBlock(byte[] sourceData, int differ)
    {
        // Aligned input is returned as is; otherwise differ bytes from PseudoRandomTable are
        // appended, so callers pass the shortfall to the next multiple of 32.
        if ((sourceData.Length % 32) == 0)
        {
            return sourceData;
        }

        byte[] recordData = new byte[sourceData.Length + differ];
        byte[] fillData = PseudoRandomTable.CreateNoiseTable();
        Array.Copy(sourceData, recordData, sourceData.Length);
        Array.Copy(fillData, 0, recordData, sourceData.Length, differ);
        return recordData;
    }

    private byte[] ShouldToUnSyncData(byte[] data)
    {
        byte[] recordData = data;
        // The whole page is compressed with LzEncoder, and the chunk header records the size of
        // the result.
        LzEncoder encoder = new LzEncoder(recordData);

        return encoder.Compress();
    }

    private void SynchronizingDataSeq(byte[] data, byte[] synchronizingData)
    {
        var sourceData = data;
        var synchronizedData = synchronizingData;
        // Decompresses into the caller's buffer, which GetRecordSize sizes to one page.
        new LzDecompressor(sourceData, synchronizedData).Decompress();
    }

    private List<SectionKind> GetFirstSectionTypeList()
    {
        // Kinds listed earlier here receive higher start indices.
        return new List<SectionKind>
            {
                SectionKind.Empty,
                SectionKind.SummaryInfo,
                SectionKind.Signature,
                SectionKind.Security,
                SectionKind.VbaProject,
                SectionKind.AppInfo,
                SectionKind.Preview,
                SectionKind.FileDependencies,
                SectionKind.RevisionHistory,
                SectionKind.Objects,
                SectionKind.ObjectFreeSpace,
                SectionKind.Template,
                SectionKind.Handles,
                SectionKind.Classes,
                SectionKind.AuxHeader,
                SectionKind.Header
            };
    }

    private List<SectionKind> GetRestrictionLists()
    {
        // FileDependencies comes first, so its chunks get the lowest page numbers.
        return new List<SectionKind>
        {
            SectionKind.FileDependencies,
            SectionKind.Preview,
            SectionKind.AppInfo,
            SectionKind.VbaProject,
            SectionKind.SummaryInfo,
            SectionKind.Security,
            SectionKind.RevisionHistory,
            SectionKind.Objects,
            SectionKind.ObjectFreeSpace,
            SectionKind.Template,
            SectionKind.Handles,
            SectionKind.Classes,
            SectionKind.AuxHeader,
            SectionKind.Header,
            SectionKind.Signature
        };
    }

    private List<SectionKind> GetOrderList()
    {
        return new List<SectionKind>()
        {
            SectionKind.Header,
            SectionKind.AuxHeader,
            SectionKind.Classes,
            SectionKind.Handles,
            SectionKind.Template,
            SectionKind.ObjectFreeSpace,
            SectionKind.Objects,
            SectionKind.RevisionHistory,
            SectionKind.FileDependencies,
            SectionKind.Preview,
            SectionKind.AppInfo,
            SectionKind.VbaProject,
            SectionKind.Security,
            SectionKind.SummaryInfo,
            SectionKind.Signature
        };
    }
}
