/*
 * Writes a rebuilt TIFF layout into a stream from the segment list of a RecordEncryptor, moving
 * data ranges that changed place, patching stored offsets and writing each directory with its tag
 * entries. WriteAllEntries drives the pass in a fixed order: grow the stream if the layout is
 * longer, handle entries that are not valid, write the ValueBlock at entries[0] and the valid
 * entries, write the queued directories, then shrink the stream if the layout is shorter. Deferred
 * directories are collected in a list shared by the private methods and written only at the end.
 * Byte encoding is left to the BinaryCodec.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Metadata.Exceptions;

internal sealed partial class TiffDirectoryWriter
{
    /// <summary>
    /// Supplies both the entry list and, through FindMonotonicRuns, the order in which entries that
    /// are not valid are handled.
    /// </summary>
    private readonly RecordEncryptor source;
    private readonly List<AlignedSegment2> entries;
    private readonly Stream stream;
    private readonly BinaryCodec codec;
    /// <summary>
    /// Filled by WriteEntry and WriteTagData and drained by WriteDeferredEntries;
    /// GetDeferredEntries returns this same list, not a copy.
    /// </summary>
    private readonly List<DeferredEntry> deferredEntries = new List<DeferredEntry>();

    public TiffDirectoryWriter(RecordEncryptor source, Stream stream, BinaryCodec codec)
    {
        this.source = source;
        entries = source.GetEntries();
        this.stream = stream;
        this.codec = codec;
    }

    public List<DeferredEntry> GetDeferredEntries()
    {
        return deferredEntries;
    }

    public void WriteAllEntries()
    {
        // Requires a non-empty entry list. With a last end position of 1200 and a 1000-byte
        // stream, sizeDelta is 200 and the stream grows before any write, so writes past the old
        // end land inside it.
        AlignedSegment2 lastEntry = entries[entries.Count - 1];
        int sizeDelta = (int)((long)lastEntry.GetEndPosition() - stream.Length);
        if (sizeDelta > 0)
        {
            stream.SetLength(stream.Length + sizeDelta);
        }

        foreach (MonotonicRunEnumerator run in MonotonicRunEnumerator.FindMonotonicRuns(source))
        {
            foreach (int index in run)
            {
                // Entries that are not valid are handled first, run by run, through WriteTagData;
                // valid entries wait for the pass below.
                if (!entries[index].IsValid())
                {
                    RewriteEntry(index);
                }
            }
        }

        // entries[0] must be a ValueBlock; any other type arrives as null and fails inside
        // WriteValueBlock.
        WriteValueBlock(entries[0] as ValueBlock);
        for (int i = 1; i < entries.Count; i++)
        {
            if (entries[i].IsValid())
            {
                WriteEntry(i);
            }
        }

        WriteDeferredEntries();
        // Shrinking waits until every move and write is done: with a last end of 800 and a
        // 1000-byte stream, the stream is cut to 800 only here.
        if (sizeDelta < 0)
        {
            stream.SetLength((long)lastEntry.GetEndPosition());
        }
    }

    private void RewriteEntry(int index)
    {
        WriteTagData(index);
    }

    private void WriteEntry(int index)
    {
        AlignedSegment2 entry = entries[index];
        // Deferred entries are only queued here and written after all others, None is skipped, and
        // Cached or any unknown kind throws.
        switch (entry.GetHeader())
        {
            case OverlapKind.TagData:
                WriteTagData(index);
                return;
            case OverlapKind.Directory:
                WriteNodeEntry(index);
                return;
            case OverlapKind.Deferred:
                deferredEntries.Add((DeferredEntry)entry);
                return;
            case OverlapKind.None:
                return;
            case OverlapKind.Cached:
            default:
                throw new ArgumentOutOfRangeException("index", "Expected cached map index");
        }
    }

    private void WriteDeferredEntries()
    {
        foreach (DeferredEntry entry in deferredEntries)
        {
            WriteDirectory((IRecordVisitor)(ParsedRecord)entry);
        }
    }

    private void WriteValueBlock(ValueBlock block)
    {
        // A valid block gets its first four bytes rewritten; an invalid one keeps the bytes
        // already there and the position skips them. Either way GetSize() is then written as 32
        // bits at Offset()+4.
        if (block.IsValid())
        {
            stream.Seek((long)block.Offset(), SeekOrigin.Begin);
            stream.Write(block.GetBytes(), 0, 4);
        }
        else
        {
            stream.Seek((long)(block.Offset() + 4u), SeekOrigin.Begin);
        }

        codec.WriteInt32(stream, (int)block.GetSize());
    }

    private void WriteNodeEntry(int index)
    {
        TreeNode4 node = (TreeNode4)entries[index];
        WriteDirectory((IRecordVisitor)node);
        // The parent ordinal goes right after the last tag entry, because WriteDirectory leaves
        // the position there.
        codec.WriteInt32(stream, (int)node.GetParentOrdinal());
    }

    private void WriteDirectory(IRecordVisitor directory)
    {
        // Written layout: a 16-bit ItemCount(), then per tag a 16-bit id, a 16-bit type, a 32-bit
        // count and the raw value bytes; the leading count comes from ItemCount(), not from the
        // tag list.
        stream.Seek((long)directory.Offset(), SeekOrigin.Begin);
        codec.WriteUInt16(stream, directory.ItemCount());
        foreach (TiffTag2 tag in directory.Owner().GetTags())
        {
            codec.WriteUInt16(stream, (ushort)tag.GetTagId());
            codec.WriteUInt16(stream, (ushort)tag.GetTagType());
            codec.WriteInt32(stream, (int)tag.GetCount());
            codec.WriteBytes(stream, tag.GetValueBytes());
        }
    }

    private void WriteTagData(int index)
    {
        VersionedRecord record = entries[index] as VersionedRecord;
        if (record == null)
        {
            throw new ArgumentOutOfRangeException("index", "Expected tag data map index");
        }

        // TagData with inline data is written at its offset; without data, an unknown tag only has
        // its range moved and a known tag has its stored offsets recomputed. Cached, Deferred and
        // Relative records are moved, Deferred ones are also queued for their directory, and
        // Directory records throw.
        switch (record.GetHeader())
        {
            case OverlapKind.TagData:
                TiffRawTag tag = (TiffRawTag)record;
                bool isKnownTag = tag.GetTag().IsKnownTag();
                if (tag.GetData() != null)
                {
                    stream.Seek((long)tag.Offset(), SeekOrigin.Begin);
                    codec.WriteBytes(stream, tag.GetData());
                    return;
                }
                if (!isKnownTag)
                {
                    MoveData((VersionedRecord)tag);
                    return;
                }
                WriteOffsets(tag);
                return;
            case OverlapKind.Cached:
            case OverlapKind.Deferred:
                DeferredEntry deferred = (DeferredEntry)record;
                MoveData((VersionedRecord)deferred);
                if (deferred.GetHeader() == OverlapKind.Deferred)
                {
                    deferredEntries.Add(deferred);
                }
                return;
            case OverlapKind.Relative:
                RelativeOffset relative = record as RelativeOffset;
                MoveData((VersionedRecord)relative);
                return;
            case OverlapKind.None:
                return;
            case OverlapKind.Directory:
            default:
                throw new NotSupportedException();
        }
    }

    private void WriteOffsets(TiffRawTag tag)
    {
        // MapClosure carries the tag into the Matches predicate that selects its target entries;
        // offsets are the values currently stored for the tag in its directory.
        MapClosure closure = new MapClosure();
        closure.Map = tag;
        TiffTag2 tagInfo = closure.Map.GetTag();
        List<AlignedSegment2> targets = entries.FindAll(new Predicate<AlignedSegment2>(closure.Matches));
        uint[] offsets = closure.Map.GetDirectory().Owner().GetTagValues(tagInfo.GetTagId());
        // One target: every stored offset gets the same shift, target offset minus the first
        // stored offset. The ulong difference cast to int also yields negative shifts, so target
        // 0x100 against first offset 0x180 gives -0x80, which AddToOffset receives for each of
        // 0x180 and 0x1C0.
        if (targets.Count == 1)
        {
            int shift = (int)((ulong)targets[0].Offset() - (ulong)offsets[0]);
            if (shift != 0)
            {
                stream.Seek((long)closure.Map.Offset(), SeekOrigin.Begin);
                // A value size of 4 writes each value as 32 bits; any other size writes 16 bits,
                // keeping only the low 16 bits.
                if (tagInfo.GetValueSize() == 4u)
                {
                    for (int i = 0; i < offsets.Length; i++)
                    {
                        uint shifted = OffsetMath2.AddToOffset(offsets[i], shift);
                        codec.WriteInt32(stream, (int)shifted);
                    }
                    return;
                }

                for (int i = 0; i < offsets.Length; i++)
                {
                    uint shifted = OffsetMath2.AddToOffset(offsets[i], shift);
                    codec.WriteUInt16(stream, (ushort)shifted);
                }
                return;
            }

            // With no shift, values are rewritten unchanged only when the tag IsDefined();
            // otherwise nothing is written.
            if (closure.Map.IsDefined())
            {
                stream.Seek((long)closure.Map.Offset(), SeekOrigin.Begin);
                if (tagInfo.GetValueSize() == 4u)
                {
                    for (int i = 0; i < offsets.Length; i++)
                    {
                        codec.WriteInt32(stream, (int)offsets[i]);
                    }
                    return;
                }

                for (int i = 0; i < offsets.Length; i++)
                {
                    codec.WriteUInt16(stream, (ushort)offsets[i]);
                }
                return;
            }
        }
        else
        {
            // Several targets, or none, must match the stored offsets one for one or the data is
            // rejected; zero targets with zero offsets passes and writes nothing.
            if (targets.Count != offsets.Length)
            {
                throw new InvalidFormatException("Invalid Tiff data.");
            }

            // Sorted targets are paired with offsets by position, so each offset gets its own
            // shift: offsets 0x100 and 0x300 with targets at 0x180 and 0x400 get shifts 0x80 and
            // 0x100.
            targets.Sort(ComparisonCache.Comparison ?? (ComparisonCache.Comparison = new Comparison<AlignedSegment2>(ComparisonCache.Instance.Compare)));
            stream.Seek((long)closure.Map.Offset(), SeekOrigin.Begin);
            if (tagInfo.GetValueSize() == 4u)
            {
                for (int i = 0; i < offsets.Length; i++)
                {
                    int shift = (int)((ulong)targets[i].Offset() - (ulong)offsets[i]);
                    codec.WriteInt32(stream, (int)OffsetMath2.AddToOffset(offsets[i], shift));
                }
                return;
            }

            for (int i = 0; i < offsets.Length; i++)
            {
                int shift = (int)((ulong)targets[i].Offset() - (ulong)offsets[i]);
                uint shifted = OffsetMath2.AddToOffset(offsets[i], shift);
                codec.WriteUInt16(stream, (ushort)shifted);
            }
        }
    }

    private void MoveData(VersionedRecord record)
    {
        // Unchanged records stay in place; otherwise GetId(), Offset() and GetPayloadLength() are
        // passed in that order to codec.MoveRange.
        if (record.HasChanged())
        {
            codec.MoveRange(stream, (long)record.GetId(), (long)record.Offset(), (long)record.GetPayloadLength());
        }
    }

    [Serializable]
    private sealed partial class ComparisonCache
    {
        /// <summary>
        /// Created on the first multi-target sort and reused by later ones.
        /// </summary>
        public static Comparison<AlignedSegment2> Comparison;
        public static readonly ComparisonCache Instance = new ComparisonCache();
    }

    private sealed partial class MapClosure
    {
        /// <summary>
        /// Set before FindAll so the Matches predicate can read the tag.
        /// </summary>
        public TiffRawTag Map;
    }
}
