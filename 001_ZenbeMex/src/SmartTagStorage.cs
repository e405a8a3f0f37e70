/*
 * Reads, holds, merges and writes the Smart Tag data of a binary document in four chunks: a list
 * of tag IDs, a table of range starts, a table of range ends, and an extended block of URI
 * entries, a shared string list and one record per tag. The reading constructor seeks to each
 * chunk through start/length pairs under fib.ctbw, and WriteStorage writes the same chunks in the
 * same order, storing each one's start position and byte length back into those pairs. AddSmartTag
 * must run before RegisterSmartTagEnd for the same tag, because the end is linked through the
 * start index saved by AddSmartTag. Records refer to property names and values by index into the
 * string list, so every reorder or merge of that list rewrites those indexes.
 */
using System;
using System.IO;
using System.Collections.Generic;

using ZenbeMex;
using ZenbeMex.Markup;

/// <summary>
/// Holds the extended Smart Tag data of a binary document.
/// </summary>
internal sealed partial class SmartTagStorage
{
    internal SmartTagStorage()
    {
    }

    /// <summary>
    /// Reads the Smart Tag data of the document.
    /// </summary>
    /// <param name="fib">The Fib.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="wf">The warning callback.</param>
    internal SmartTagStorage(CompatHelper fib, BinaryReader reader, ZenbeMex.IWarningCallback wf)
    {
        // A zero-length ID chunk means no Smart Tag data, so the object stays as empty as one from
        // the default constructor.
        if (fib.ctbw.etld.djsl == 0)
            return;

        this.warningCallback = wf;

        // IDs are read first because ReadRecords takes its record count from the number of IDs.
        ReadSmartTagIds(reader, fib.ctbw.etld);
        this.rangeStarts.crzz(reader, fib.ctbw.etle);
        this.rangeEnds.crzz(reader, fib.ctbw.etlg);
        ReadExtendedData(reader, fib.ctbw.etlh);
    }

    private void ReadSmartTagIds(BinaryReader r, FramesetRange chunkInfo)
    {
        if (chunkInfo.djsl == 0)
            return;

        // Each chunk is located by its own stored offset, so the chunks need not be contiguous.
        r.BaseStream.Position = (long)chunkInfo.djsk;

        // The first and third 16-bit header values are skipped; WriteSmartTagIds writes 0xFFFF and
        // 0 there.
        r.ReadUInt16();

        int smartTagCnt = r.ReadInt16();
        r.ReadInt16();

        // Each entry is 14 bytes: a 16-bit value (written as 6), the 32-bit ID that is kept, and
        // two 32-bit values that are ignored (written as 0).
        for (int i = 0; i < smartTagCnt; ++i)
        {
            r.ReadInt16();
            int smartTagDataID = r.ReadInt32();
            this.smartTagIds.dkxd(smartTagDataID);
            r.ReadInt32();
            r.ReadInt32();
        }
    }

    private void ReadExtendedData(BinaryReader r, FramesetRange chunkInfo)
    {
        if (chunkInfo.djsl == 0)
            return;

        r.BaseStream.Position = chunkInfo.djsk;

        // The three sections follow one another directly, so they must be read in this order with
        // no seek in between.
        ReadUris(r); // Uri collection
        ReadStrings(r); // String pairs, Element name
        ReadRecords(r); // Primary chunks
    }

    private void ReadUris(BinaryReader r)
    {
        int uriCnt = r.ReadInt32();
        for (int i = 0; i < uriCnt; ++i)
        {
            TableEntry2 sij = new TableEntry2(r);
            this.uris[sij.eihu] = sij;
        }
    }

    private void ReadStrings(BinaryReader r)
    {
        // Eight header bytes are skipped; WriteStrings emits 12, 256 and 0 in these places.
        r.ReadUInt16();
        r.ReadUInt16();
        r.ReadInt32();
        int stringCnt = r.ReadInt32();
        for (int i = 0; i < stringCnt; ++i)
            this.strings.Add(StringCodec.asjd(r));
    }

    private void ReadRecords(BinaryReader r)
    {
        // The extended block stores no record count; one record is read per Smart Tag ID.
        int chunkCnt = smartTagIds.dkxj();
        for (int i = 0; i < chunkCnt; i++)
            this.records.Add(new SmartTagRecord(r));
    }

    internal void WriteStorage(CompatHelper fib, BinaryWriter w)
    {
        // Each chunk stores where it starts and how many bytes it took; a chunk that writes
        // nothing gets length 0, which the reader treats as absent.
        fib.ctbw.etld.djsk = (int)w.BaseStream.Position;
        fib.ctbw.etld.djsl = WriteSmartTagIds(w);
        fib.ctbw.etle.djsk = (int)w.BaseStream.Position;
        fib.ctbw.etle.djsl = this.rangeStarts.argu(w);
        fib.ctbw.etlg.djsk = (int)w.BaseStream.Position;
        fib.ctbw.etlg.djsl = this.rangeEnds.argu(w);
        fib.ctbw.etlh.djsk = (int)w.BaseStream.Position;
        fib.ctbw.etlh.djsl = WriteExtendedData(w);
    }

    private int WriteSmartTagIds(BinaryWriter w)
    {
        // Writing nothing here gives a zero length, which makes the reading constructor skip the
        // whole storage.
        if (smartTagIds.dkxj() == 0)
            return 0;

        // The start position is kept so the returned difference is the byte count; for 3 tags that
        // is 6 header bytes plus 3 × 14, giving 48.
        int length = (int)w.BaseStream.Position;
        w.Write((UInt16)0xFFFF);
        w.Write((short)smartTagIds.dkxj());
        w.Write((short)0);
        for (int i = 0; i < smartTagIds.dkxj(); i++)
        {
            w.Write((short)6);
            w.Write(smartTagIds[i]);
            w.Write(0);
            w.Write(0);
        }

        return (int)w.BaseStream.Position - length;
    }

    private int WriteExtendedData(BinaryWriter w)
    {
        // Extended data is written only when at least one URI entry exists.
        if (this.uris.abep() == 0)
            return 0;

        int initialPos = (int)w.BaseStream.Position;
        WriteUris(w);
        // Sorting must come before WriteStrings because it remaps every record's indexes to the
        // sorted order.
        SortStrings();
        WriteStrings(w);
        WriteRecords(w);
        return (int)w.BaseStream.Position - initialPos;
    }

    private void SortStrings()
    {
        // Each record index is remapped to its string's position in the sorted copy: with strings
        // ["b","a"] and a pair (0,1), the sorted list is ["a","b"] and the pair becomes (1,0).
        List<string> sortedList = new List<string>(strings);
        CollectionHelper.ccfw(sortedList);

        foreach (SmartTagRecord smartTag in records)
        {
            for (int i = 0; i < smartTag.daap.Length; i++)
            {
                string key = this.strings[smartTag.daap[i]];
                string value = this.strings[smartTag.daaq[i]];
                int idxKey = sortedList.IndexOf(key);
                int idxValue = sortedList.IndexOf(value);
                smartTag.daap[i] = idxKey;
                smartTag.daaq[i] = idxValue;
            }
        }

        this.strings = sortedList;
    }

    private void WriteUris(BinaryWriter w)
    {
        w.Write(this.uris.abep());
        foreach (TableEntry2 uri in this.uris.abeq())
            uri.eihy(w);
    }

    private void WriteStrings(BinaryWriter w)
    {
        w.Write((UInt16)12);
        w.Write((UInt16)256);
        w.Write((Int32)0);
        w.Write(this.strings.Count);

        foreach (string attrValue in this.strings)
            StringCodec.asjd(w, attrValue);
    }

    private void WriteRecords(BinaryWriter w)
    {
        foreach (SmartTagRecord smartTag in this.records)
            smartTag.daar(w);
    }

    internal void AddSmartTag(int elementEndPos, SmartTag st)
    {
        // IDs are numbered from 1001 by the current count, so the first tag gets 1001 and the
        // second 1002.
        smartTagIds.dkxd(1001 + smartTagIds.dkxj());

        BinaryRecord3 smd = new BinaryRecord3();
        int index = this.rangeStarts.emtl(elementEndPos, smd);
        // Saves the new start entry's index against the tag so RegisterSmartTagEnd can find and
        // link it.
        this.startIndexes.dufo(st, index);
        SmartTagRecord smartTag = new SmartTagRecord(faih(st.Uri, st.Element).eihu, st.Properties.Count);
        this.records.Add(smartTag);

        int currProp = 0;
        foreach (CustomXmlProperty prop in st.Properties)
        {
            // Names and values are stored once in the shared string list and referenced by index.
            smartTag.daap[currProp] = GetOrAddString(prop.Name);
            smartTag.daaq[currProp] = GetOrAddString(prop.Value);

            currProp++;
        }
    }

    internal void RegisterSmartTagEnd(int b3, SmartTag st)
    {
        // The tag must already have been passed to AddSmartTag; the stored index is checked before
        // use.
        int cpIndex = this.startIndexes[st];
        if (SeriesIndexMap<SmartTag>.duge(cpIndex))
            throw new ArgumentOutOfRangeException("StartCp index is wrong");

        RangeEntry plc = new RangeEntry();
        plc.bjeq = cpIndex;
        int index = this.rangeEnds.emtl(b3, plc);
        // Links the start entry to the index of its new end entry, completing the pair.
        this.rangeStarts.bclw(cpIndex).cyvs = index;
    }

    internal void MergeFrom(SmartTagStorage smartTags, int elementEndPos)
    {
        SmartTagRecord smartTag;
        int j, k, i;
        // Count of IDs before the merge; adding it to incoming IDs and to the start/end
        // cross-indexes keeps them past the existing entries, e.g. with 2 existing tags an
        // incoming ID 1001 becomes 1003.
        int initialChunkCnt = smartTagIds.dkxj();
        BinaryRecord3 smd;
        TableEntry2 sij;
        RangeEntry plc;

        for (i = 0; i < smartTags.GetRangeStarts().emtn(); i++)
        {
            smartTagIds.dkxd(initialChunkCnt + smartTags.GetSmartTagId(i));

            smd = smartTags.GetRangeStarts().bclw(i);
            smd.cyvs += initialChunkCnt;
            int ndx = smartTags.GetRangeStarts().emtr(i);
            // Incoming positions are shifted by elementEndPos to place them after the existing
            // content.
            rangeStarts.emtl(elementEndPos + ndx, smd);

            smartTag = smartTags.GetSmartTagRecord(i);
            sij = smartTags.GetEntry(smartTag.daao);

            // The URI entry is looked up again in this storage and the record now refers to this
            // storage's key.
            TableEntry2 u2 = faih(sij.eihv, sij.eihw);
            smartTag.daao = u2.eihu;

            records.Add(smartTag);


            // Property strings are re-added to this storage's list, since the incoming indexes
            // refer to the other storage's list.
            for (j = 0; j < smartTag.daap.Length; j++)
            {
                string key = smartTags.GetString(smartTag.daap[j]);
                smartTag.daap[j] = GetOrAddString(key);
                string value = smartTags.GetString(smartTag.daaq[j]);
                smartTag.daaq[j] = GetOrAddString(value);
            }
        }

        for (k = 0; k < smartTags.GetRangeEnds().emtn(); k++)
        {
            plc = smartTags.GetRangeEnds().bclw(k);
            plc.bjeq += initialChunkCnt;
            int ndx = smartTags.GetRangeEnds().emtr(k);
            rangeEnds.emtl(elementEndPos + ndx, plc);
        }
    }

    private int GetOrAddString(string atValue)
    {
        // If the lookup result is accepted by BookmarkIds.dglt, the existing index is reused;
        // otherwise the string is appended and registered at its new index.
        int ndx = stringIds[atValue];
        if (!BookmarkIds.dglt(ndx))
            return ndx;

        this.strings.Add(atValue);
        ndx = this.strings.Count - 1;
        this.stringIds.dglr(atValue, ndx);
        return ndx;
    }

    internal void RemoveRangeAt(int docLength)
    {
        // With no Smart Tags there are no ranges to adjust or count.
        if (smartTagIds.dkxj() == 0)
            return;

        this.rangeStarts.emtj(docLength);
        this.rangeEnds.emtj(docLength);

        // Counts the Smart Tags around each range start and range end.
        UpdateStartCounts();
        UpdateEndCounts();
    }

    /// <summary>
    /// Sets, for each range start, the number of Smart Tag ranges that are empty or contain its position.
    /// </summary>
    private void UpdateStartCounts()
    {
        int i, j;
        BitSet r;
        int fcStCnt = this.rangeStarts.emtn();
        for (i = 0; i < fcStCnt; i++)
        {
            int currCp = this.rangeStarts.emtr(i);
            BinaryRecord3 smd = this.rangeStarts.bclw(i);
            smd.cyvu = 0;

            for (j = 0; j < fcStCnt; j++)
            {
                // Start j is paired with end j, so the two tables must stay in matching order.
                r = new BitSet(this.rangeStarts.emtr(j),
                    this.rangeEnds.emtr(j));

                if (r.fblh() || r.fblh(currCp))
                    smd.cyvu++;

                // Scanning stops at the first range whose fbli value is past the current position,
                // after that range has been checked.
                if (r.fbli() > currCp)
                    break;
            }
        }
    }

    /// <summary>
    /// Sets, for each range end, the number of non-empty Smart Tag ranges that contain its position.
    /// </summary>
    private void UpdateEndCounts()
    {
        int i, j;
        int io = this.rangeEnds.emtn();
        BitSet r;
        for (i = 0; i < io; i++)
        {
            int currCp = this.rangeEnds.emtr(i);
            RangeEntry plc = this.rangeEnds.bclw(i);
            plc.bjer = 0;

            for (j = 0; j < io; j++)
            {
                r = new BitSet(this.rangeStarts.emtr(j),
                    this.rangeEnds.emtr(j));

                // Unlike the start counts, empty ranges are not counted here.
                if (!r.fblh() && r.fblh(currCp))
                    plc.bjer++;

                if (r.fbli() > currCp)
                    break;
            }
        }
    }

    private int GetSmartTagId(int ix)
    {
        return this.smartTagIds[ix];
    }

    internal SmartTagRecord GetSmartTagRecord(int ix)
    {
        if (ix >= records.Count)
        {
            // A missing record produces a warning and null instead of an exception, so callers
            // must check for null.
            WarningReporter2.WarnUnexpectedContent(warningCallback, WarningSource.Doc, "Can't find Smart Tag in document", new object[] { ix });
            return null;
        }

        return records[ix];
    }

    internal TableEntry2 GetEntry(int ix)
    {
        return this.uris[ix];
    }

    internal string GetString(int index)
    {
        // An out-of-range index yields an empty string instead of throwing.
        if (index < 0 || index >= this.strings.Count)
            return string.Empty;
        return this.strings[index];
    }

    internal BinaryItemReader GetRangeStarts()
    {
        return rangeStarts;
    }

    internal RangeEndList GetRangeEnds()
    {
        return rangeEnds;
    }
    private readonly ZenbeMex.IWarningCallback warningCallback;

    /// <summary>
    /// The SmartTagDataID of each item. Used to distinguish different Smart Tag types.
    /// </summary>
    private readonly IntList smartTagIds = IntList.dkxc();
    private readonly BinaryItemReader rangeStarts = new BinaryItemReader();
    private readonly RangeEndList rangeEnds = new RangeEndList();
    private readonly IndexedList<TableEntry2> uris = new IndexedList<TableEntry2>();
    // List of unique strings, which ClientProperty items reference
    private List<string> strings = new List<string>();
    private readonly List<SmartTagRecord> records = new List<SmartTagRecord>();

    private readonly SeriesIndexMap<SmartTag> startIndexes = new SeriesIndexMap<SmartTag>();

    private readonly Dictionary<string, TableEntry2> urisByKey = new Dictionary<string, TableEntry2>();
    private readonly BookmarkIds stringIds = new BookmarkIds();

    internal static bool Flag;
}
