/*
 * Holds character-map subtables keyed by platform and encoding ID, loaded lazily from a stream or
 * edited directly. On load it reads a record count and then, for each record, the two IDs and a
 * subtable offset. It jumps to that offset, picks a reader by format number, and appends the
 * result to a list under a key string built from the IDs. GetPrimaryEntry selects and caches one
 * preferred subtable. In direct mode, ReadData writes the whole table back out from the map.
 * RemoveEntry drops every subtable for an ID pair and switches to direct mode.
 */
using ds = System.IO;

internal sealed partial class ResourceBlockStore : LazyBlock
{
    
    /// <summary>
    /// Cached result of GetPrimaryEntry. It is cleared by RemoveEntry when its ID pair is removed.
    /// </summary>
    private CharacterMap tagDefinition;
    
    /// <summary>
    /// Format string that GetKey fills with the two IDs.
    /// </summary>
    private string key = StringTable.DecodeString(2109587955);
    
    /// <summary>
    /// A key can hold several entries, because AddEntry and OnLoad append to the key's list rather
    /// than replace it.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ResourceBlockStore.ResourceEntry>> entries_map = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ResourceBlockStore.ResourceEntry>>();
    
    internal ResourceBlockStore(ProcessingContext header, FontFile loadingContext)
        : 
            base(header, loadingContext)
    {
        // Seeds the ID pairs (0,3), (1,0) and (3,1), each with a new CmapSource. These are the
        // same pairs VisitStandardEntries selects. The 4 goes into the entry field that OnLoad
        // fills with the subtable format.
        this.AddEntry(0, 3, 4);
        this.AddEntry(1, 0, 4);
        this.AddEntry(3, 1, 4);
    }
    
    internal ResourceBlockStore(CodestreamSource dataDevice, uint defaultByteOrder, uint defaultStreamPosition, uint defaultDataOffset)
        : 
            base(dataDevice, defaultByteOrder, defaultStreamPosition, defaultDataOffset)
    {
    }
    
    internal void AddEntry(int type, int subType, int mandatory)
    {
        ResourceBlockStore.ResourceEntry def = new ResourceBlockStore.ResourceEntry(((ushort)(type)), ((ushort)(subType)), mandatory, this);
        string key = this.GetKey(((ushort)(type)), ((ushort)(subType)));
        // A repeated pair adds a second entry under the same key.
        if (!entries_map.ContainsKey(key))
        {
            entries_map[key] = new System.Collections.Generic.List<ResourceBlockStore.ResourceEntry>();
        }
        entries_map[key].Add(def);
    }
    
    public static string GetDefaultName()
    {
        return StringTable.DecodeString(2109475225);
    }
    
    public CharacterMap[] GetEntries(ushort group, ushort type)
    {
        // Loading first ensures the map holds the parsed subtables before it is read.
        EnsureLoaded();
        string key = this.GetKey(group, type);
        if (!entries_map.ContainsKey(key))
        {
            // An unknown pair gives an empty array, not null.
            return new CharacterMap[0];
        }
        System.Collections.Generic.List<CharacterMap> result;
        ResourceBlockStore.ResourceEntry[] defs = entries_map[key].ToArray();
        result = new System.Collections.Generic.List<CharacterMap>();
        foreach (ResourceBlockStore.ResourceEntry d in defs)
        {
            result.Add(d.Content);
        }
        return result.ToArray();
    }
    
    public CharacterMap GetPrimaryEntry()
    {
        EnsureLoaded();
        if (tagDefinition != null)
        {
            return tagDefinition;
        }
        CharacterMap resTag;
        // Candidates that are inserted at the front win, and a later front insert beats an earlier
        // one. Pairs (3,0) and (3,10) also stop the scan at once. Pairs (0,4) go to the front but
        // the scan continues. Other platform 0 pairs, platform 2, and pairs (3,1) and (3,4) are
        // appended. All other pairs are ignored. For example, with (3,1) and (3,10) present, the
        // result is (3,10) in either scan order.
        System.Collections.Generic.List<CharacterMap> tagDefinitions = new System.Collections.Generic.List<CharacterMap>();
        bool shouldBreak = false;
        ushort tagGroup;
        foreach (string k in entries_map.Keys)
        {
            foreach (ResourceBlockStore.ResourceEntry entry in entries_map[k])
            {
                resTag = entry.Content;
                tagGroup = resTag.GetPlatformId();
                switch (tagGroup)
                {
                    case 0:
                        // tagGroup is reused here to hold the encoding ID.
                        tagGroup = resTag.GetEncodingId();
                        if (tagGroup == 4)
                        {
                            tagDefinitions.Insert(0, resTag);
                        }
                        else
                        {
                            tagDefinitions.Add(resTag);
                        }
                        break;
                    case 2:
                        tagDefinitions.Add(resTag);
                        break;
                    case 3:
                        if (resTag.GetEncodingId() == 0)
                        {
                            tagDefinitions.Insert(0, resTag);
                            shouldBreak = true;
                        }
                        else if (resTag.GetEncodingId() == 1)
                        {
                            tagDefinitions.Add(resTag);
                        }
                        else if (resTag.GetEncodingId() == 10)
                        {
                            tagDefinitions.Insert(0, resTag);
                            shouldBreak = true;
                        }
                        else if (resTag.GetEncodingId() == 4)
                        {
                            tagDefinitions.Add(resTag);
                        }
                        break;
                }
                if (shouldBreak)
                {
                    break;
                }
            }
            if (shouldBreak)
            {
                break;
            }
        }
        // With no candidate, the result is null and nothing is cached, so the next call scans
        // again.
        if (tagDefinitions.Count > 0)
        {
            tagDefinition = tagDefinitions[0];
        }
        return tagDefinition;
    }
    
    internal void InvokeForRange(uint group, uint type)
    {
        ResourceBlockStore.RangeKey md = new ResourceBlockStore.RangeKey();
        md.RangeStart = group;
        md.RangeEnd = type;
        // Only entries with ID pairs (0,3), (1,0) or (3,1) receive the range visitor.
        this.VisitStandardEntries(new EntryVisitor(md.Apply));
    }
    
    internal void InvokeForOffset(uint type)
    {
        ResourceBlockStore.OffsetBox md = new ResourceBlockStore.OffsetBox();
        md.Offset = type;
        // Unlike InvokeForRange, this visits every entry, whatever its IDs.
        this.VisitAllEntries(new EntryVisitor(md.Apply));
    }
    
    internal override void OnSave(BigEndianReader2 header)
    {
        base.OnSave(header);
    }
    
    internal override void OnLoad(BigEndianReader2 loadContext)
    {
        base.OnLoad(loadContext);
        // In direct mode the map is already authoritative, so the stream is not parsed.
        if (!IsDirect())
        {
            loadContext.SetPosition((long)GetOffset());
            // Skips the 16-bit field that ReadData writes as 0.
            loadContext.ReadUInt16Raw();
            CharacterMap defaultTag;
            ushort group;
            ushort type;
            int i;
            ushort format;
            string key;
            ResourceBlockStore.ResourceEntry tag;
            ushort length = loadContext.ReadUInt16Raw();
            for (i = 0; i < length; i++)
            {
                group = loadContext.ReadUInt16Raw();
                type = loadContext.ReadUInt16Raw();
                // Subtable offsets are relative to the block offset, not to the stream start.
                uint length1 = loadContext.ReadUInt32();
                // The position is saved so the next record is read after this subtable has been
                // parsed.
                long pos = loadContext.GetPosition();
                loadContext.SetPosition((long)(GetOffset() + length1));
                format = loadContext.ReadUInt16Raw();
                // Formats above 6 carry one more 16-bit field after the format number, which is
                // skipped before parsing.
                if (format > 6)
                {
                    loadContext.ReadUInt16Raw();
                }
                defaultTag = null;
                // Formats with no case, such as 14, leave defaultTag null and are skipped; the
                // position is still restored below.
                switch (format)
                {
                    case 0:
                        defaultTag = new CmapFormat0(group, type, this);
                        break;
                    case 2:
                        defaultTag = new RangeCharMap(group, type, this);
                        break;
                    case 4:
                        defaultTag = new CmapSource(group, type, this);
                        break;
                    case 6:
                        defaultTag = new GlyphCoverageTable(group, type, this);
                        break;
                    case 8:
                        defaultTag = new RangeMappingTable(group, type, this);
                        break;
                    case 10:
                        defaultTag = new TrimmedCmapSubtable(group, type, this);
                        break;
                    case 12:
                        defaultTag = new CmapFormat12(group, type, this);
                        break;
                }
                if (defaultTag != null)
                {
                    defaultTag.ReadData(loadContext);
                    // The format number becomes the entry's third key value.
                    tag = new ResourceBlockStore.ResourceEntry(group, type, format, this);
                    tag.Content = defaultTag;
                    key = this.GetKey(group, type);
                    if (!entries_map.ContainsKey(key))
                    {
                        entries_map[key] = new System.Collections.Generic.List<ResourceBlockStore.ResourceEntry>();
                    }
                    entries_map[key].Add(tag);
                }
                loadContext.SetPosition(pos);
            }
        }
    }
    
    internal override void ReadData(out byte[] data, out uint defaultDataOffset, out uint defaultDataLength)
    {
        if (IsDirect())
        {
            ResourceBlockStore.ResourceEntry[] tags;
            ds.MemoryStream stream = new ds.MemoryStream();
            try
            {
                // The writer and stream are both disposed on every path, including when
                // PadAndFinish fails.
                BigEndianWriter writer = new BigEndianWriter(stream, true);
                try
                {
                    System.Collections.Generic.SortedList<string, ResourceBlockStore.ResourceEntry> dict;
                    int offset;
                    int i1;
                    int i;
                    System.Collections.Generic.List<ResourceBlockStore.ResourceEntry> tagsList = new System.Collections.Generic.List<ResourceBlockStore.ResourceEntry>();
                    // Only the keys are sorted; every entry of a key is written, in insertion order.
                    dict = new System.Collections.Generic.SortedList<string, ResourceBlockStore.ResourceEntry>();
                    foreach (string k in entries_map.Keys)
                    {
                        // The null values are placeholders; the SortedList only supplies the
                        // sorted key order.
                        dict.Add(k, null);
                    }
                    foreach (string k in dict.Keys)
                    {
                        tagsList.AddRange(entries_map[k]);
                    }
                    tags = tagsList.ToArray();
                    // The header is a zero field, then the record count.
                    writer.Write((ushort)0);
                    writer.Write((ushort)tags.Length);
                    
                    offset = 0;
                    for (i = 0; i < tags.Length; i++)
                    {
                        // Each entry is prepared before its Length is used, and all are prepared
                        // before any Payload is written.
                        tags[i].Prepare();
                        writer.Write(tags[i].GetPlatformId());
                        writer.Write(tags[i].GetEncodingId());
                        // Each subtable's offset is the 4-byte header, plus 8 bytes per record,
                        // plus the lengths of earlier payloads. For example, with two records and
                        // a first payload of 20 bytes, the offsets are 20 and 40.
                        uint position = ((uint)(4 + tags.Length * 8 + offset));
                        writer.WriteUInt32(position);
                        offset += ((int)(tags[i].Length));
                    }
                    for (i1 = 0; i1 < tags.Length; i1++)
                    {
                        writer.Write(tags[i1].Payload);
                    }
                    this.PadAndFinish(writer, stream, out data, out defaultDataOffset, out defaultDataLength);
                    // Returning here skips the base call, so direct mode never falls back to the
                    // stored bytes.
                    return;
                }
                finally
                {
                    ((System.IDisposable)(writer)).Dispose();
                }
            }
            finally
            {
                ((System.IDisposable)(stream)).Dispose();
            }
        }
        base.ReadData(out data, out defaultDataOffset, out defaultDataLength);
    }
    
    private string GetKey(ushort group, ushort type)
    {
        // Both IDs are formatted into one string, so each pair maps to a single key.
        return string.Format(key, group, type);
    }
    
    internal bool RemoveEntry(ushort group, ushort type)
    {
        EnsureLoaded();
        string tagKey = this.GetKey(group, type);
        if (!entries_map.ContainsKey(tagKey))
        {
            // An unknown pair leaves the store, the cache and the direct mode unchanged.
            return false;
        }
        entries_map.Remove(tagKey);
        // The cached primary is dropped only if it has the removed pair's IDs; otherwise it stays
        // valid.
        if (((tagDefinition != null) 
                    && (tagDefinition.GetPlatformId() == group)) 
                    && (tagDefinition.GetEncodingId() == type))
        {
            tagDefinition = null;
        }
        // Switching to direct mode makes ReadData rebuild the table from the map, without the
        // removed entries.
        this.SetDirect(true);
        return true;
    }
    
    public ResourceBlockStore.ResourceKey[] GetAllEntries()
    {
        EnsureLoaded();
        System.Collections.Generic.List<ResourceBlockStore.ResourceKey> list = new System.Collections.Generic.List<ResourceBlockStore.ResourceKey>();
        System.Collections.Generic.List<ResourceBlockStore.ResourceEntry> defs;
        foreach (string k in entries_map.Keys)
        {
            defs = entries_map[k];
            foreach (ResourceBlockStore.ResourceEntry def in defs)
            {
                // ResourceEntry derives from ResourceKey, so each entry is returned as its own
                // key.
                list.Add(def);
            }
        }
        return list.ToArray();
    }
    
    private void VisitStandardEntries(EntryVisitor visitor)
    {
        foreach (string k in entries_map.Keys)
        {
            foreach (ResourceBlockStore.ResourceEntry entry in entries_map[k])
            {
                // The same three ID pairs that the first constructor seeds.
                if ((entry.GetPlatformId() == 0 && entry.GetEncodingId() == 3) 
                    || (entry.GetPlatformId() == 1 && entry.GetEncodingId() == 0) 
                    || (entry.GetPlatformId() == 3 && entry.GetEncodingId() == 1))
                {
                    visitor.Invoke(entry.Content);
                }
            }
        }
    }
    
    private void VisitAllEntries(EntryVisitor visitor)
    {
        foreach (string k in entries_map.Keys)
        {
            foreach (ResourceBlockStore.ResourceEntry entry in entries_map[k])
            {
                visitor.Invoke(entry.Content);
            }
        }
    }
    
    private sealed partial class RangeKey
    {
        
        /// <summary>
        /// Set by InvokeForRange before its Apply is used as the visitor.
        /// </summary>
        public uint RangeStart;
        
        public uint RangeEnd;
        public RangeKey()
        {
        }
    }

    internal sealed partial class ResourceEntry : ResourceBlockStore.ResourceKey
    {
        
        /// <summary>
        /// Written by ReadData after the record table. Length advances the next record's offset.
        /// </summary>
        public byte[] Payload;
        
        public uint Length;
        
        public CharacterMap Content;
        public ResourceEntry(ushort group, ushort type, int mandatory, ResourceBlockStore dataDevice)
            : 
                base(group, type, ((ushort)(mandatory)))
        {
            // Every entry starts with a CmapSource. For loaded entries, OnLoad replaces it with
            // the parsed subtable.
            Content = new CmapSource(group, type, dataDevice);
        }
    }
    
    public abstract partial class ResourceKey
    {
        
        private ushort nodeGroup;
        
        private ushort nodeType;
        
        /// <summary>
        /// Holds the format number for loaded entries, and the constructor's value for seeded ones.
        /// </summary>
        private ushort mandatory;
        internal ResourceKey(ushort group, ushort type, ushort mandatory)
        {
            this.nodeGroup = group;
            this.nodeType = type;
            this.mandatory = mandatory;
        }
    }
    
    private sealed partial class OffsetBox
    {

        /// <summary>
        /// Set by InvokeForOffset before its Apply is used as the visitor.
        /// </summary>
        public uint Offset;
        public OffsetBox()
        {
        }
    }

    /// <summary>
    /// Called once for each visited entry's content.
    /// </summary>
    private delegate void EntryVisitor(CharacterMap map);
}
