/*
 * Gathers directory entries into one list and writes them as a directory: an entry count, one
 * header per writable entry, a next-directory offset, then each entry's data from a given offset.
 * Construction drops skipped tags, wraps the exifEntries and gpsEntries lists as nested-directory
 * entries under tags 34665 and 34853, appends extra entries and sorts. ReplaceEntries must run
 * before Write to take effect. SubIfdEntry reuses the same header and data writers to emit its
 * children.
 */
using System;
using System.Collections.Generic;

internal sealed class IfdWriter2 {

    private readonly List<IfdEntry> items = new List<IfdEntry>();

    /// <summary>
    /// Provider main entries are merged in only for tags not already present. A non-null color
    /// space becomes a single XmlPacket entry, passed as the extra list.
    /// </summary>
    public IfdWriter2(IfdEntry[] entries, MetadataProvider provider = null, bool skipIccProfile = false, bool skipJpegTags = false) {
        EntryGroups groups;
        IfdEntry[] mainEntries;
        IfdEntry[] exifEntries = null;
        IfdEntry[] gpsEntries = null;
        IfdEntry[] extraEntries = null;
        if (provider != null) {
            groups = provider.GetEntryGroups();
            if (groups != null) {
                exifEntries = groups.GetExifEntries();
                gpsEntries = groups.GetGpsEntries();
                mainEntries = groups.GetMainEntries();
                if (mainEntries != null && mainEntries.Length != 0) {
                    List<IfdEntry> merged = new List<IfdEntry>(entries);
                    AddMissingEntries(merged, mainEntries);
                    entries = merged.ToArray();
                }
            }
            ColorSpace colorSpace = provider.GetColorSpace();
            if (colorSpace != null) {
                ByteEntry2 packet = new ByteEntry2(FieldKind2.XmlPacket) {
                    Data = colorSpace.GetPacketData()
                };
                IfdEntry[] packetEntries = { packet };
                extraEntries = packetEntries;
            }
        }
        Initialize(entries, exifEntries, gpsEntries, extraEntries, skipIccProfile, skipJpegTags);
    }

    public IfdWriter2(IfdEntry[] entries, IfdEntry[] exifEntries = null, IfdEntry[] gpsEntries = null, IfdEntry[] extraEntries = null, bool skipIccProfile = false, bool skipJpegTags = false) {
        Initialize(entries, exifEntries, gpsEntries, extraEntries, skipIccProfile, skipJpegTags);
    }

    public int GetEntryCount() {
        return IfdEntry.CountWritable(items);
    }

    /// <summary>
    /// Appends only additions whose tag is not yet in target, is not skipped with both flags set,
    /// and is not one of the four excluded tags. Because target grows as it goes, a later addition
    /// that repeats an earlier one's tag is dropped. Null additions do nothing.
    /// </summary>
    public static void AddMissingEntries(List<IfdEntry> target, IEnumerable<IfdEntry> additions) {
        if (additions != null) {
            ushort[] excludedTags = { 256, 257, 322, 323 };
            foreach (IfdEntry entry in additions) {
                ushort tag = entry.Tag;
                bool exists = target.Exists(e => e.Tag == tag);
                if (!exists && !IsSkippedTag(tag, true, true) && Array.IndexOf(excludedTags, tag) < 0) {
                    target.Add(entry);
                }
            }
        }
    }

    /// <summary>
    /// Tags 34665, 34853 and 700 are always skipped, 34675 only with includeIccProfile, and 512 to
    /// 521 only with includeJpegTags; for example 513 is kept when includeJpegTags is false.
    /// </summary>
    public static bool IsSkippedTag(int tag, bool includeIccProfile, bool includeJpegTags) {
        bool inJpegRange = includeJpegTags && tag >= 512 && tag <= 521;
        return tag == 34665 || tag == 34853 || tag == 700 || (includeIccProfile && tag == 34675) || inJpegRange;
    }

    /// <summary>
    /// Each replacement overwrites only the first item with its tag; a replacement whose tag
    /// matches no item is ignored, not added.
    /// </summary>
    public void ReplaceEntries(IList<IfdEntry> replacements) {
        foreach (IfdEntry replacement in replacements) {
            for (int index = 0; index < items.Count; index++) {
                if (items[index].Tag == replacement.Tag) {
                    items[index] = replacement;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Counts the headers only: writable entries times the layout's stride, plus its count and
    /// align widths, with no entry data.
    /// </summary>
    public long ComputeSize(ByteLayout layout) {
        return GetEntryCount() * layout.GetStrideBytes() + layout.GetCountBytes() + layout.GetAlignBytes();
    }

    public void Write(BaseReader2 writer, long offset, bool isLast) {
        byte alignment = writer.GetAlignBytes();
        // Rounds offset up to a multiple of the alignment: with alignment 4 and offset 10 the
        // padding is 2, giving 12; at offset 12 the padding equals 4, so the offset stays.
        long padding = alignment - (offset % alignment);
        if (padding != alignment) {
            offset += padding;
        }
        writer.WriteVariable((ulong)GetEntryCount());
        // Headers are written at the current position and point into data starting at offset. The
        // returned end of that data becomes the next-directory offset, or 0 for the last
        // directory, before seeking back to write the data.
        long nextOffset = WriteEntryHeaders(writer, items, offset);
        writer.WriteVariable(isLast ? 0 : nextOffset);
        writer.Seek(offset);
        WriteEntryData(writer, items);
        if (GetEntryCount() == 0) {
            return;
        }
        writer.CompleteBlock();
    }

    /// <summary>
    /// Each writable entry's header receives the running offset, which then grows by the entry's
    /// size at the writer's alignment; the final end offset is returned.
    /// </summary>
    private static long WriteEntryHeaders(BaseReader2 writer, IEnumerable<IfdEntry> list, long dataOffset) {
        foreach (IfdEntry entry in list) {
            if (IfdEntry.IsWritable(entry)) {
                entry.WriteHeader(writer, dataOffset);
                long size = (long)entry.GetSize(writer.GetAlignBytes());
                dataOffset += size;
            }
        }
        return dataOffset;
    }

    /// <summary>
    /// Alignment padding follows only entries whose WriteTo returned a positive length.
    /// </summary>
    private static void WriteEntryData(BaseReader2 writer, IEnumerable<IfdEntry> list) {
        foreach (IfdEntry entry in list) {
            if (IfdEntry.IsWritable(entry) && entry.WriteTo(writer) > 0) {
                IfdEntry.AlignData(writer, entry.GetDataSize());
            }
        }
    }

    private void Initialize(IList<IfdEntry> mainEntries, IList<IfdEntry> exifEntries, IList<IfdEntry> gpsEntries, IList<IfdEntry> extraEntries, bool skipIccProfile, bool skipJpegTags) {
        // Entries are added first and skipped tags removed afterwards by iterating mainEntries,
        // not the list being changed; each Remove takes the first equal occurrence.
        List<IfdEntry> list = items;
        list.AddRange(mainEntries);
        foreach (IfdEntry entry in mainEntries) {
            if (IsSkippedTag(entry.Tag, skipIccProfile, skipJpegTags)) {
                list.Remove(entry);
            }
        }
        if (exifEntries != null && exifEntries.Count > 0) {
            list.Add(new SubIfdEntry(ListConverter.ToArray(exifEntries), 34665));
        }
        if (gpsEntries != null && gpsEntries.Count > 0) {
            list.Add(new SubIfdEntry(ListConverter.ToArray(gpsEntries), 34853));
        }
        if (extraEntries != null && extraEntries.Count > 0) {
            foreach (IfdEntry entry in extraEntries) {
                list.Add(entry);
            }
        }
        // Sort uses the default comparison for IfdEntry, so the final order comes from that
        // comparison, not from the order in which entries were added.
        list.Sort();
    }

    /// <summary>
    /// Presents a list of child entries as one entry of type Long whose data is a complete nested
    /// directory.
    /// </summary>
    [Category(CategoryKind.ExtendedData)]
    private sealed class SubIfdEntry : IfdEntry {

        /// <summary>
        /// The data size counts each writable child's data (aligned to 4), 12 bytes per child
        /// header, 2 bytes for the count, 4 for the trailing next-offset and 2 that keep the size a
        /// multiple of 4; it stays 0 when nothing is writable.
        /// </summary>
        public SubIfdEntry(IfdEntry[] entries, ushort tag) : base(tag) {
            subEntries = entries;
            // For example, writable children of sizes 8 and 4 give 12 + 24 + 8 = 44 bytes.
            uint size = 0;
            foreach (IfdEntry entry in subEntries) {
                if (IsWritable(entry)) {
                    size += (uint)entry.GetSize(4);
                    writableCount++;
                }
            }
            size += 12 * writableCount;
            if (size > 0) {
                size += 8;
            }
            dataSize = size;
        }

        [ConstructorMarker]
        private SubIfdEntry(ushort tag) : base(tag) {
        }

        public override ulong GetValueCount() {
            return 1;
        }

        public override ulong GetDataSize() {
            return dataSize;
        }

        public override TiffFieldType GetFieldType() {
            return TiffFieldType.Long;
        }

        public override ulong GetSizeForCount(byte count) {
            return dataSize;
        }

        public override long WriteTo(BaseReader2 writer) {
            writer.WriteVariable((ulong)writableCount);
            // Child data begins after the headers, the next-offset and a zero of the count's width,
            // starting from the current position. WriteEntryData aligns by the data size, so that
            // zero keeps the block a multiple of 4.
            long dataOffset = writer.GetPosition() + (writer.GetStrideBytes() * writableCount) + writer.GetAlignBytes() + writer.GetCountBytes();
            IfdWriter2.WriteEntryHeaders(writer, subEntries, dataOffset);
            writer.WriteVariable(0L);
            writer.WriteVariable(0ul);
            IfdWriter2.WriteEntryData(writer, subEntries);
            // GetSize at the writer's alignment can exceed dataSize. The gap is zero-filled so
            // that the bytes written match the space WriteEntryHeaders reserved for this entry.
            ulong size = GetSize(writer.GetAlignBytes());
            long padding = (long)size - dataSize;
            if (padding > 0) {
                writer.Write(new byte[padding]);
            }
            return (long)size;
        }

        protected override void WriteValue(BaseReader2 writer, long value) {
            // Keeps only the low 32 bits before writing, so 0x100000010 becomes 0x10.
            writer.WriteVariable((long)(uint)value);
        }

        [ArrayProperty]
        private IfdEntry[] subEntries;
        [ArrayProperty]
        private uint dataSize;
        /// <summary>
        /// Counts only children that pass IsWritable; it sets both the count field and the header
        /// space.
        /// </summary>
        [ArrayProperty]
        private uint writableCount;
    }
}
