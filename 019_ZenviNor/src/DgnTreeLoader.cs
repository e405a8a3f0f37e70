/*
 * Loads a drawing document from a resource store into the static entry table, turns the entry's
 * chunk data into a tree of record nodes, and then decodes selected nodes into typed records
 * grouped by group index. LoadDocument sets the order: it appends an entry (loading its package
 * and sections and dumping exports), reads four header values at fixed offsets, gathers page data,
 * builds the tree, collects shape records, and hands everything to a new DrawingDocument. The
 * static fields Document, tree and rootNode are shared by every method, so BuildTree must run
 * after the entry is loaded and before CollectShapes. Container nodes carry negative numeric names
 * derived from -3*(id+1), and AddChunkNodes finds its parent by those names. Each record node
 * holds a DgnNodeTag that records where its record starts in the chunk data, so ReadRecord can
 * parse it again later.
 */
using ZenviNor.FileFormats.Dgn.V8.Model.Tree;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed partial class DgnTreeLoader
{
    /// <summary>
    /// Shared entry table; AddDocumentEntry keeps Count equal to the length of Entries, and the
    /// header, tree and record readers below work on Entries[0].
    /// </summary>
    internal static EntryBlock2 Document;
    /// <summary>
    /// Replaced by InitTree on every BuildTree call; CollectShapes walks its top-level nodes.
    /// </summary>
    private static Tree tree;
    private static TreeNode rootNode;
    /// <summary>
    /// Static state kept across loads; it is read and written only through the accessor pairs
    /// below.
    /// </summary>
    private static int currentIndex;
    private static string lastSourceName;
    private static string lastTargetName;

    /// <summary>
    /// Grows Entries by one slot, names the new entry by formatting its index, and loads its
    /// package and sections from the store. It then walks every entry, not only the new one, and
    /// dumps each model's export elements and export tags. On the first call Count goes from 0 to
    /// 1, so index is 0 and the new slot is Entries[0].
    /// </summary>
    public static void AddDocumentEntry(Stream stream, ResourceStore store)
    {
        Document.Count++;
        // Array.Resize copies the existing entries into the longer array, so entries loaded
        // earlier keep their data.
        Array.Resize(ref Document.Entries, Document.Count);
        int index = Document.Count - 1;
        Document.Entries[Document.Count - 1].FileName = string.Format(ResourceStrings2.GetString(-923273630), index);
        // The array slot is passed by ref, so the loaders fill the new entry in place.
        ArchiveLoader2.LoadPackage(ref Document.Entries[Document.Count - 1], store);
        ArchiveLoader2.LoadSections(ref Document.Entries[Document.Count - 1], store);

        // Because this loop covers all entries, each call dumps the exports of previously added
        // entries again.
        for (int i = 0; i < Document.Count; i++)
        {
            for (int j = 0; j < Document.Entries[i].ModelCount; j++)
            {
                for (int l = 0; l < Document.Entries[i].Children[j].ExportElementCount; l++)
                {
                    // Each dump is keyed by the entry's file name, a kind string, the model index
                    // j and the item index l.
                    ArchiveLoader2.ExportDump(Document.Entries[i].FileName, ResourceStrings2.GetString(-923273603), j, l, Document.Entries[i].Children[j].ExportElements[l], store);
                }

                for (int l = 0; l < Document.Entries[i].Children[j].ExportTagCount; l++)
                {
                    ArchiveLoader2.ExportDump(Document.Entries[i].FileName, ResourceStrings2.GetString(-923273643), j, l, Document.Entries[i].Children[j].ExportTags[l], store);
                }
            }
        }
    }

    public static int GetCurrentIndex()
    {
        return currentIndex;
    }

    public static void SetCurrentIndex(int index)
    {
        currentIndex = index;
    }

    public static string GetLastSourceName()
    {
        return lastSourceName;
    }

    public static void SetLastSourceName(string name)
    {
        lastSourceName = name;
    }

    public static string GetLastTargetName()
    {
        return lastTargetName;
    }

    public static void SetLastTargetName(string name)
    {
        lastTargetName = name;
    }

    /// <summary>
    /// The call order matters. ReadHeaderSlots writes into Entries[0], which exists only after
    /// AddDocumentEntry. CollectShapes walks the tree that BuildTree creates.
    /// </summary>
    internal static DrawingDocument LoadDocument(Stream stream, ResourceStore store)
    {
        DgnTreeBuilder.ReadEntries();
        AddDocumentEntry(stream, store);
        NumericSlots slots = ReadHeaderSlots(store);
        PageExport.SavePageData(store);
        List<ImageRecord> headers = PageExport.ReadAllHeaders();
        DocumentProperties4 properties = DgnTreeBuilder.BuildProperties();
        BinaryPackage package = PageExport.LoadPageData(store);
        List<DocumentProperties5> pages = PageExport.GetPages();
        BuildTree();
        Dictionary<int, List<RecordBase6>> shapes = CollectShapes();
        DrawingDocument document = new DrawingDocument();
        document.SetPrimaryInfo(properties);
        document.SetColorTable(slots);
        document.SetLayerTable(package);
        document.SetFirstList(headers);
        document.SetSecondList(pages);
        document.SetIndexedMap(shapes);
        return document;
    }

    /// <summary>
    /// Reads four contiguous little-endian fields from a named stream: Int32 at 288, Int32 at 292,
    /// UInt64 at 296 and double at 304. The last one ends at byte 312. Each value is stored both in
    /// Entries[0] and in the returned slots. A stream shorter than 312 bytes makes a read throw
    /// EndOfStreamException.
    /// </summary>
    private static NumericSlots ReadHeaderSlots(ResourceStore store)
    {
        // The StreamReader is only used to reach the same stream through BaseStream; every read
        // goes through the BinaryReader.
        using (MemoryStream chunkStream = store.OpenStream(ResourceStrings2.GetString(-923273683)))
        using (StreamReader streamReader = new StreamReader(chunkStream))
        using (Stream baseStream = streamReader.BaseStream)
        using (BinaryReader reader = new BinaryReader(baseStream))
        {
            NumericSlots slots = new NumericSlots();
            // Each field gets its own explicit seek, so the reads do not depend on where the
            // previous read left the position.
            reader.BaseStream.Seek(288, SeekOrigin.Begin);
            Document.Entries[0].Length = reader.ReadInt32();
            slots.SetFirstInt(Document.Entries[0].Length);
            reader.BaseStream.Seek(292, SeekOrigin.Begin);
            Document.Entries[0].Version = reader.ReadInt32();
            slots.SetSecondInt(Document.Entries[0].Version);
            reader.BaseStream.Seek(296, SeekOrigin.Begin);
            ulong bigValue = reader.ReadUInt64();
            Document.Entries[0].Handle = bigValue;
            slots.SetBigValue(bigValue);
            reader.BaseStream.Seek(304, SeekOrigin.Begin);
            Document.Entries[0].Scale = reader.ReadDouble();
            slots.SetRatio(Document.Entries[0].Scale);
            return slots;
        }
    }

    /// <summary>
    /// Starts a pre-order walk at each top-level node and gathers every accepted record into a list
    /// keyed by the node's group index. Records from top-level entries carry group index -1, so
    /// they land under key -1.
    /// </summary>
    private static Dictionary<int, List<RecordBase6>> CollectShapes()
    {
        Dictionary<int, List<RecordBase6>> result = new Dictionary<int, List<RecordBase6>>();
        foreach (TreeNode tmpNode in tree.Nodes)
        {
            CollectShapes(result, tmpNode, 0);
        }

        return result;
    }

    private static void CollectShapes(Dictionary<int, List<RecordBase6>> result, TreeNode node, int level)
    {
        // Container nodes have a null Tag, so they yield null here and are only passed through on
        // the way to their children.
        RecordBase6 element = GetShapeRecord(node);
        if (element != null)
        {
            // GetShapeRecord returns a record only when the Tag is a DgnNodeTag, so this cast
            // succeeds.
            int groupIndex = ((DgnNodeTag)node.Tag).GetGroupIndex();
            // The first match for a group creates its list, and later matches are appended in
            // traversal order.
            if (result.ContainsKey(groupIndex))
            {
                result[groupIndex].Add(element);
            }
            else
            {
                result.Add(groupIndex, new List<RecordBase6>() { element });
            }
        }
        // Children are visited whether or not this node matched, so records nested under a
        // rejected node are still collected.
        foreach (TreeNode tmpTreeNode in node.Nodes)
        {
            CollectShapes(result, tmpTreeNode, level + 1);
        }
    }

    /// <summary>
    /// Parses the node's record from chunk data through ReadRecord and keeps it only if IsShape
    /// accepts it. Untagged nodes and records that cannot be parsed give null.
    /// </summary>
    private static RecordBase6 GetShapeRecord(TreeNode node)
    {
        DgnNodeTag nodeTag = node.Tag as DgnNodeTag;
        if (nodeTag != null)
        {
            RecordBase6 element = ReadRecord(nodeTag);
            if (IsShape(element))
            {
                return element;
            }
            else
            {
                return null;
            }
        }
        return null;
    }

    /// <summary>
    /// Always accepts a FontMetricsTable2. Any other record is accepted only if its page header has
    /// the deleted flag equal to 1, priority above 0, and enabled and read-only both 0. Example:
    /// deleted 1, priority 3, enabled 0, read-only 0 gives true, while priority 0 gives false.
    /// </summary>
    private static bool IsShape(RecordBase6 element)
    {
        if (element == null)
        {
            return false;
        }
        if (element is FontMetricsTable2)
        {
            return true;
        }
        FlaggedRecord header = element.GetPage();
        if (header.GetDeleted() == 1)
        {
            if (header.GetPriority() > 0 && header.GetEnabled() == 0 && header.GetReadOnly() == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the chunk that holds the node's record. One kind indexes the entry's own chunks by
    /// item index, and the other two index the group's Tags or Elements. The method then positions
    /// a reader at the stored offset and picks a record type from record.Kind. Any kind not listed,
    /// or a node whose kind string matches none of the three, gives null.
    /// </summary>
    private static RecordBase6 ReadRecord(DgnNodeTag nodeTag)
    {
        if (nodeTag == null)
        {
            return null;
        }
        ChunkInfo2 chunk;
        string kind = nodeTag.GetKind();
        if (kind == ResourceStrings2.GetString(-923273679))
        {
            chunk = Document.Entries[0].Entries[nodeTag.GetItemIndex()];
        }
        else if (kind == ResourceStrings2.GetString(-923273726))
        {
            chunk = Document.Entries[0].Children[nodeTag.GetGroupIndex()].Tags[nodeTag.GetItemIndex()];
        }
        else if (kind == ResourceStrings2.GetString(-923273709))
        {
            chunk = Document.Entries[0].Children[nodeTag.GetGroupIndex()].Elements[nodeTag.GetItemIndex()];
        }
        else
        {
            return null;
        }

        // The offset kept in the tag is where the node's FlaggedRecord header begins, so every
        // Read or ReadFrom below starts parsing at that header.
        using (MemoryStream stream = new MemoryStream(chunk.Data))
        using (BinaryReader binaryReader = new BinaryReader(stream))
        {
            binaryReader.BaseStream.Seek(nodeTag.GetOffset(), SeekOrigin.Begin);
            // The header and the section header come from the tag, as captured while the tree was
            // built; they are not read again from the stream.
            FlaggedRecord record = nodeTag.GetRecord();
            SectionHeader section = nodeTag.GetSection();
            // A nonzero deleted flag is the same condition under which tree building read a
            // SectionHeader after the header, so the section's flags are meaningful only in this
            // branch.
            if (record.GetDeleted() != 0)
            {
                switch (record.Kind)
                {
                    // For most kinds below, bit 11 of the section header flags chooses between two
                    // record types. Here a set bit picks the first type listed, while in the other
                    // two-way cases a clear bit does.
                    case 2:
                        if (section.header.GetFlags().GetBit11() != 0)
                        {
                            return new TransformedRecord().ReadFrom(binaryReader);
                        }
                        return new HeaderRecord5().Read(binaryReader);

                    case 3:
                        if (section.header.GetFlags().GetBit11() == 0)
                        {
                            return new BinaryRecord10().Read(binaryReader);
                        }
                        return new SerialRecord().Read(binaryReader);

                    case 4:
                        if (section.header.GetFlags().GetBit11() == 0)
                        {
                            return new CharacterMapTable().Read(binaryReader);
                        }
                        return new ResourceTableEntry().Read(binaryReader);

                    case 6:
                        if (section.header.GetFlags().GetBit11() == 0)
                        {
                            return new FileSection3().Read(binaryReader);
                        }
                        return new RecordSet().Read(binaryReader);

                    case 7:
                        if (section.header.GetFlags().GetBit11() == 0)
                        {
                            return new RecordHeader10().ReadFrom(binaryReader);
                        }
                        return new BinaryRecord7().Read(binaryReader);

                    case 11:
                        if (section.header.GetFlags().GetBit11() == 0)
                        {
                            return new ModelSection().ReadFrom(binaryReader);
                        }
                        return new Directory2().Read(binaryReader);

                    // Kinds 12, 14, 24, 27, 33 to 37, 105 and 106 ignore bit 11 and always produce
                    // one record type.
                    case 12:
                        return new EntryRecord4().ReadFrom(binaryReader);

                    case 13:
                        if (section.header.GetFlags().GetBit11() == 0)
                        {
                            return new BinaryBlockData().ReadFrom(binaryReader);
                        }
                        return new FileSection().Read(binaryReader);

                    case 14:
                        return new TableRecord3().Read(binaryReader);

                    case 15:
                        if (section.header.GetFlags().GetBit11() == 0)
                        {
                            return new SpatialRecord().ReadFrom(binaryReader);
                        }
                        return new ModelTransform().Read(binaryReader);

                    case 16:
                        if (section.header.GetFlags().GetBit11() == 0)
                        {
                            return new BoundedRecord2().Read(binaryReader);
                        }
                        return new RecordBlock().Read(binaryReader);

                    case 17:
                        if (section.header.GetFlags().GetBit11() == 0)
                        {
                            return new PropertyBlock().Read(binaryReader);
                        }
                        return new ViewportRecord4().Read(binaryReader);

                    case 18:
                        // For kinds 18, 19 and 23 a clear bit 11 gives null, so such nodes can
                        // never be collected as shapes.
                        if (section.header.GetFlags().GetBit11() == 0)
                        {
                            return null;
                        }
                        return new DirectoryEntry().Read(binaryReader);

                    case 19:
                        if (section.header.GetFlags().GetBit11() == 0)
                        {
                            return null;
                        }
                        return new SectionHeader2().Read(binaryReader);

                    case 21:
                        if (section.header.GetFlags().GetBit11() == 0)
                        {
                            return new GlyphTable().Read(binaryReader);
                        }
                        return new DataBlock().Read(binaryReader);

                    case 22:
                        if (section.header.GetFlags().GetBit11() == 0)
                        {
                            return new ResourceTable().ReadFrom(binaryReader);
                        }
                        return new MeshSetRecord().Read(binaryReader);

                    case 23:
                        if (section.header.GetFlags().GetBit11() == 0)
                        {
                            return null;
                        }
                        return new ProfileRecord().ReadFrom(binaryReader);

                    case 24:
                        return new SectionHeader4().ReadFrom(binaryReader);

                    case 27:
                        return new LayerInfoBlock().Read(binaryReader);

                    case 33:
                        return new Package().ReadFrom(binaryReader);

                    case 34:
                        return new BinaryRecord3().ReadFrom(binaryReader);

                    case 35:
                        return new TableRecord2().Read(binaryReader);

                    case 36:
                        return new ModelRecord2().ReadFrom(binaryReader);

                    case 37:
                        return new BinaryHeaderRecord().ReadFrom(binaryReader);

                    case 94:
                        return null;

                    case 105:
                        return new ChunkRecord2().Read(binaryReader);

                    case 106:
                        return new AttachmentRecord().Read(binaryReader);

                    default:
                        return null;
                }
            }
            // Reached only when the deleted flag is zero, which means no SectionHeader was read
            // and the section flags are not consulted.
            switch (record.Kind)
            {
                case 5:
                    // Kind 5 is further split by Checksum. Only values 1 and 3 produce a record,
                    // and value 1 yields the FontMetricsTable2 that IsShape always accepts.
                    switch (record.Checksum)
                    {
                        case 1:
                            return new FontMetricsTable2().ReadFrom(binaryReader);
                        case 3:
                            return new ElementRecord3().Read(binaryReader);
                        default:
                            return null;
                    }

                case 9:
                    return new ExtraRecord().Read(binaryReader);

                case 25:
                    return new BinaryContainer().Read(binaryReader);

                case 26:
                    return new BinarySplineData().Read(binaryReader);

                case 28:
                    return new ArrayBlock().Read(binaryReader);

                // These kinds yield null. Their nodes stay in the tree but never appear in
                // CollectShapes results.
                case 38:
                case 39:
                case 66:
                case 92:
                case 93:
                case 108:
                    return null;

                case 90:
                    return new FileHeader12().Read(binaryReader);

                case 91:
                    return new PackedHeader9().Read(binaryReader);

                case 95:
                    // Kind 95 maps Checksum values 1 to 11 and 16 to 24 to record types; 12 to 15
                    // and every other value give null.
                    switch (record.Checksum)
                    {
                        case 1:
                            return new CadEntityHeader().ReadFrom(binaryReader);
                        case 2:
                            return new NamedRecord2().ReadFrom(binaryReader);
                        case 3:
                            return new ExtendedRecord2().Read(binaryReader);
                        case 4:
                            return new BinaryRecord2().Read(binaryReader);
                        case 5:
                            return new HeaderedRecord2().ReadFrom(binaryReader);
                        case 6:
                            return new RecordTable().Load(binaryReader);
                        case 7:
                            return new ContainerHeader().Read(binaryReader);
                        case 8:
                            return new DataBlock5().ReadBlock(binaryReader);
                        case 9:
                            return new SegmentedRecord().Read(binaryReader);
                        case 10:
                            return new ItemTable().Read(binaryReader);
                        case 11:
                            return new ModelRecord().ReadFrom(binaryReader);
                        case 16:
                            return new HeaderedRecord().Read(binaryReader);
                        case 17:
                            return new RecordBlock2().ReadFrom(binaryReader);
                        case 18:
                            return new TableBlock().ReadFrom(binaryReader);
                        case 19:
                            return new StructuredRecord().ReadFrom(binaryReader);
                        case 20:
                            return new ShapeRecord7().Read(binaryReader);
                        case 21:
                            return new PrimaryListRecord().Parse(binaryReader);
                        case 22:
                            return new ResourceRecord2().Read(binaryReader);
                        case 23:
                            return new SecondaryListRecord().Parse(binaryReader);
                        case 24:
                            return new EntryTable7().Read(binaryReader);
                        default:
                            return null;
                    }

                case 96:
                    // Kind 96 uses the same Checksum ranges as kind 95: 1 to 11 and 16 to 24, with
                    // everything else giving null.
                    switch (record.Checksum)
                    {
                        case 1:
                            return new SectionHeader3().Read(binaryReader);
                        case 2:
                            return new SectionEntry().ReadFrom(binaryReader);
                        case 3:
                            return new ChunkRecord().Read(binaryReader);
                        case 4:
                            return new VersionedRecord2().Read(binaryReader);
                        case 5:
                            return new PointRecord().Read(binaryReader);
                        case 6:
                            return new SectionRecord().ReadFrom(binaryReader);
                        case 7:
                            return new LayerBlock().ReadFrom(binaryReader);
                        case 8:
                            return new PayloadRecord3().ReadFrom(binaryReader);
                        case 9:
                            return new VersionedRecord4().Read(binaryReader);
                        case 10:
                            return new ListBlock().ReadFrom(binaryReader);
                        case 11:
                            return new SectionRecord3().ReadRecord(binaryReader);
                        case 16:
                            return new IndexedRecord().Read(binaryReader);
                        case 17:
                            return new EntryRecord3().Read(binaryReader);
                        case 18:
                            return new CadRecordBlock().Read(binaryReader);
                        case 19:
                            return new DataSection().Read(binaryReader);
                        case 20:
                            return new ArrayRecord().Read(binaryReader);
                        case 21:
                            return new ChunkRecord3().Read(binaryReader);
                        case 22:
                            return new PoleRecord().Read(binaryReader);
                        case 23:
                            return new CadBinaryRecord().Read(binaryReader);
                        case 24:
                            return new IndexTable().ReadFrom(binaryReader);
                        default:
                            return null;
                    }

                case 97:
                    return new BinaryRecord12().Read(binaryReader);

                case 98:
                    return new ExtendedRecord3().ReadFrom(binaryReader);

                case 99:
                    return new ShapeRecord6().Read(binaryReader);

                case 100:
                    return new FileHeader5().Read(binaryReader);

                case 101:
                    return new StreamRecord().Read(binaryReader);

                case 102:
                    return new ObjectMapSection().Read(binaryReader);

                case 103:
                    return new HeaderTable2().Read(binaryReader);

                case 107:
                    return new EntryBlock().Read(binaryReader);

                case 110:
                    return new ChunkEntry().Read(binaryReader);

                case 111:
                    return new SectionList().ReadFrom(binaryReader);

                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Rebuilds the tree from scratch. For each entry, its own chunks are added under the model
    /// container, and then the tag and element chunks of each model whose IsCreated is set are
    /// added. Models with IsCreated clear add no nodes.
    /// </summary>
    private static void BuildTree()
    {
        InitTree();
        for (int i = 0; i < Document.Count; i++)
        {
            for (int j = 0; j < Document.Entries[i].Count; j++)
            {
                // A group index of -1 tells AddChunkNodes to use the model container as the
                // parent.
                AddChunkNodes(ResourceStrings2.GetString(-923273679), -1, j, Document.Entries[i].Entries[j], 0);
            }

            for (int j = 0; j < Document.Entries[i].ModelCount; j++)
            {
                for (int k = 0; k < Document.Entries[i].Children[j].TagCount; k++)
                {
                    if (Document.Entries[i].Children[j].IsCreated)
                    {
                        AddChunkNodes(ResourceStrings2.GetString(-923273726), j, k, Document.Entries[i].Children[j].Tags[k], 0);
                    }
                }
                for (int k = 0; k < Document.Entries[i].Children[j].ElementCount; k++)
                {
                    if (Document.Entries[i].Children[j].IsCreated)
                    {
                        AddChunkNodes(ResourceStrings2.GetString(-923273709), j, k, Document.Entries[i].Children[j].Elements[k], 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds the parent container by name: the model node when groupIndex is -1, otherwise
    /// -3*(g+1)-1 for tag chunks and -3*(g+1)-2 for the other kind. For g=2 that gives -10 and -11.
    /// The lookup succeeds only if InitTree created a view whose style Id equals groupIndex;
    /// otherwise the chunk is skipped. The method then scans records one after another from offset
    /// 4 and adds a node for each.
    /// </summary>
    private static void AddChunkNodes(string kind, int groupIndex, int itemIndex, ChunkInfo2 chunk, int depth)
    {
        BinaryReader binaryReader;
        FlaggedRecord element;
        int size;
        TreeNode parentNode = FindNode(groupIndex == -1 ? ResourceStrings2.GetString(-923326256) : kind == ResourceStrings2.GetString(-923273726) ? (-3 * (groupIndex + 1) - 1).ToString() : (-3 * (groupIndex + 1) - 2).ToString());
        if (parentNode == null)
        {
            return;
        }
        // An empty or absent chunk adds no nodes.
        if (chunk.Data == null || chunk.Length == 0)
        {
            return;
        }
        MemoryStream stream = new MemoryStream(chunk.Data);
        // Record headers start after the first 4 bytes of the chunk.
        size = 4;
        stream.Seek(size, SeekOrigin.Begin);
        binaryReader = new BinaryReader(stream);
        // At least 32 bytes must remain from the current offset. With Length 100, a record can
        // start at any offset up to 68.
        while (size + 32 <= chunk.Length)
        {
            int index = size;
            element = new FlaggedRecord().ReadFrom(binaryReader);
            // Size counts 2-byte units. Values under 16 are raised to 16, so every record moves
            // the offset forward by at least 2*16+4 = 36 bytes.
            if (2 * element.Size < 32)
            {
                element.Size = 16;
            }
            SectionHeader section = default(SectionHeader);
            if (element.GetDeleted() != 0)
            {
                section = new SectionHeader().Read(binaryReader);
            }
            // The next record starts at start + 2*Size + 4. A record at offset 4 with Size 20 ends
            // at 4+40+4 = 48.
            size += 2 * (int)element.Size + 4;
            int elementEndIndex = size;
            // A nonzero dirty flag means an Int32 child count follows the headers, and that many
            // child records come right after this record.
            if (element.GetDirty() != 0)
            {
                int nextId = binaryReader.ReadInt32();
                long position = binaryReader.BaseStream.Position;
                // The reader goes back to the record start, skips 2*Length and then
                // 2*(Size-Length) bytes (2*Size in total), lets RecordReader7 read from there, and
                // then returns to the saved position just past the child count.
                binaryReader.BaseStream.Seek(index, SeekOrigin.Begin);
                binaryReader.ReadBytes(2 * (int)element.Length);
                binaryReader.ReadBytes(2 * (int)(element.Size - element.Length));
                RecordReader7.ReadRecords(binaryReader, element, false);
                binaryReader.BaseStream.Seek(position, SeekOrigin.Begin);
                // The node's text and Name are both the Timestamp in one fixed format.
                // AddChildNodes and ReadChildRecord later look the node up by this same string.
                TreeNode elementNode = new TreeNode(element.Timestamp.ToString(ResourceStrings2.GetString(-923273243))) { Name = element.Timestamp.ToString(ResourceStrings2.GetString(-923273243)) };
                DgnNodeTag nodeTag = new DgnNodeTag();
                nodeTag.SetKind(kind);
                nodeTag.SetGroupIndex(groupIndex);
                nodeTag.SetItemIndex(itemIndex);
                nodeTag.SetOffset(index);
                nodeTag.SetRecord(element);
                nodeTag.SetSection(section);
                nodeTag.SetChildCount(nextId);
                // The parent's Name is a negative number for containers. In C#'s default unchecked
                // context, casting it to ulong wraps, so -10 becomes 18446744073709551606.
                nodeTag.SetParentId((ulong)Convert.ToInt64(parentNode.Name));
                nodeTag.SetId(element.Timestamp);
                elementNode.Tag = nodeTag;
                parentNode.Nodes.Add(elementNode);
                // AddChildNodes looks up the node just added by its Timestamp name and attaches
                // the children under it. It returns the offset after the last child, and that
                // offset becomes the start of the next record at this level.
                elementEndIndex = AddChildNodes(parentNode, size, nextId, element.Timestamp, kind, groupIndex, itemIndex, chunk, binaryReader, depth + 1);
            }
            else
            {
                int nextId = 0;
                long position = binaryReader.BaseStream.Position;
                binaryReader.BaseStream.Seek(index, SeekOrigin.Begin);
                binaryReader.ReadBytes(2 * (int)element.Length);
                binaryReader.ReadBytes(2 * (int)(element.Size - element.Length));
                RecordReader7.ReadRecords(binaryReader, element, false);
                binaryReader.BaseStream.Seek(position, SeekOrigin.Begin);
                TreeNode elementNode = new TreeNode(element.Timestamp.ToString(ResourceStrings2.GetString(-923273243))) { Name = element.Timestamp.ToString(ResourceStrings2.GetString(-923273243)) };
                DgnNodeTag nodeTag = new DgnNodeTag();
                nodeTag.SetKind(kind);
                nodeTag.SetGroupIndex(groupIndex);
                nodeTag.SetItemIndex(itemIndex);
                nodeTag.SetOffset(index);
                nodeTag.SetRecord(element);
                nodeTag.SetSection(section);
                nodeTag.SetChildCount(nextId);
                nodeTag.SetParentId((ulong)Convert.ToInt64(parentNode.Name));
                nodeTag.SetId(element.Timestamp);
                elementNode.Tag = nodeTag;
                parentNode.Nodes.Add(elementNode);
            }
            // If the end offset did not move past the record start (for example AddChildNodes
            // returned -1), scanning stops instead of looping over the same bytes.
            if (elementEndIndex <= index)
            {
                break;
            }
            stream.Seek(elementEndIndex, SeekOrigin.Begin);
            size = elementEndIndex;
        }
    }

    /// <summary>
    /// Finds the node named after parentId and reads count records in sequence from start, adding
    /// each as a child of that node. Dirty children get their own nested children through
    /// recursion. Returns the offset just after the last record read, or -1 when the named node is
    /// missing.
    /// </summary>
    private static int AddChildNodes(TreeNode parentNode, int start, int count, ulong parentId, string kind, int groupIndex, int itemIndex, ChunkInfo2 chunk, BinaryReader reader, int depth)
    {
        TreeNode groupNode = FindNode(parentNode, parentId.ToString(ResourceStrings2.GetString(-923273243)));
        if (groupNode == null)
        {
            return -1;
        }
        int index = start;
        reader.BaseStream.Seek(start, SeekOrigin.Begin);
        for (int l = 0; l < count; l++)
        {
            // The position before the read is the child's header start, and it is stored as the
            // tag offset that ReadRecord later seeks to.
            long position = reader.BaseStream.Position;
            FlaggedRecord element; SectionHeader section; int nextId; int nextIndex;
            (element, section, nextId, nextIndex) = ReadChildRecord(parentNode, index, parentId, chunk, reader, depth);
            // ReadChildRecord returns -1 when fewer than 32 bytes remain or the parent node is
            // missing, and that ends this level.
            if (nextIndex <= index)
            {
                break;
            }
            index = nextIndex;
            TreeNode elementNode = new TreeNode(element.Timestamp.ToString(ResourceStrings2.GetString(-923273243))) { Name = element.Timestamp.ToString(ResourceStrings2.GetString(-923273243)) };
            DgnNodeTag nodeTag = new DgnNodeTag();
            nodeTag.SetKind(kind);
            nodeTag.SetGroupIndex(groupIndex);
            nodeTag.SetItemIndex(itemIndex);
            nodeTag.SetOffset((int)position);
            nodeTag.SetRecord(element);
            nodeTag.SetSection(section);
            nodeTag.SetChildCount(nextId);
            nodeTag.SetParentId(parentId);
            nodeTag.SetId(element.Timestamp);
            elementNode.Tag = nodeTag;
            groupNode.Nodes.Add(elementNode);
            // The nested children of a dirty child are read right after it. Their count is also
            // added to l, so they use up this level's count. With count 5 and nextId 2 at l=0, l
            // becomes 2 and then 3, so only two more siblings are read here.
            if (element.GetDirty() != 0)
            {
                int childIndex = AddChildNodes(groupNode, index, nextId, element.Timestamp, kind, groupIndex, itemIndex, chunk, reader, depth + 1);
                // A returned offset behind the current one (including -1) ends this level.
                if (childIndex < index)
                {
                    break;
                }
                index = childIndex;
                l += nextId;
            }
            // Repositions the reader explicitly, because the recursive call may have left it
            // elsewhere.
            reader.BaseStream.Seek(index, SeekOrigin.Begin);
        }
        return index;
    }

    /// <summary>
    /// Parses one record header the same way AddChunkNodes does, but without calling RecordReader7.
    /// Returns the header, the optional section header, the child count (0 unless dirty) and the
    /// offset after 2*Size+4 bytes. When the parent node is missing or fewer than 32 bytes remain,
    /// it returns defaults and -1.
    /// </summary>
    private static (FlaggedRecord element, SectionHeader section, int nextId, int index) ReadChildRecord(TreeNode parentNode, int offset, ulong parentId, ChunkInfo2 chunk, BinaryReader reader, int depth)
    {
        int start = offset;
        if (FindNode(parentNode, parentId.ToString(ResourceStrings2.GetString(-923273243))) == null)
        {
            return (default(FlaggedRecord), default(SectionHeader), 0, -1);
        }
        if (offset + 32 <= chunk.Length)
        {
            FlaggedRecord element = new FlaggedRecord().ReadFrom(reader);
            // The same minimum Size of 16 as in AddChunkNodes keeps each step at 36 bytes or more.
            if (2 * element.Size < 32)
            {
                element.Size = 16;
            }
            SectionHeader section = default(SectionHeader);
            if (element.GetDeleted() != 0)
            {
                section = new SectionHeader().Read(reader);
            }
            offset += 2 * (int)element.Size + 4;
            int index = offset;
            int nextId;
            if (element.GetDirty() != 0)
            {
                nextId = reader.ReadInt32();
            }
            else
            {
                nextId = 0;
            }
            long position = reader.BaseStream.Position;
            // After the skip reads, the final seek always leaves the reader at the returned
            // next-record offset.
            reader.BaseStream.Seek(start, SeekOrigin.Begin);
            reader.ReadBytes(2 * (int)element.Length);
            reader.ReadBytes(2 * (int)(element.Size - element.Length));
            reader.BaseStream.Seek(position, SeekOrigin.Begin);
            reader.BaseStream.Seek(index, SeekOrigin.Begin);
            return (element, section, nextId, index);
        }
        return (default(FlaggedRecord), default(SectionHeader), 0, -1);
    }

    /// <summary>
    /// Builds the fixed skeleton: a root with a model container and a second container. Under the
    /// second container, each style record in Entries[0].Owner gets a view node named -3*(Id+1)
    /// with a tag child at -3*(Id+1)-1 and an element child at -3*(Id+1)-2. Id 0 gives -3, -4 and
    /// -5, and Id 1 gives -6, -7 and -8. Each Id uses its own three consecutive numbers, so names
    /// from different Ids never collide. Every container has a null Tag, which is why CollectShapes
    /// skips them.
    /// </summary>
    private static void InitTree()
    {
        tree = new Tree();
        TreeNode root = new TreeNode(ResourceStrings2.GetString(-923273237));
        root.Name = ResourceStrings2.GetString(-923332216);
        root.Tag = null;
        rootNode = root;
        tree.Nodes.Add(rootNode);
        TreeNode model = new TreeNode(ResourceStrings2.GetString(-923273679));
        model.Name = ResourceStrings2.GetString(-923326256);
        model.Tag = null;
        rootNode.Nodes.Add(model);
        TreeNode sketch = new TreeNode(ResourceStrings2.GetString(-923273232));
        sketch.Name = ResourceStrings2.GetString(-923273277);
        sketch.Tag = null;
        rootNode.Nodes.Add(sketch);
        for (int i = 0; i < (long)Document.Entries[0].Owner.EntryCount; i++)
        {
            // The container names are derived from the style Id, not from the loop position, so
            // AddChunkNodes must pass matching group indexes.
            int strId = Document.Entries[0].Owner.Entries[i].Id;
            int num = -3 * (strId + 1);
            TreeNode viewNode = new TreeNode(ResourceStrings2.GetString(-923273270) + strId.ToString()) { Name = num.ToString(), Tag = null };
            sketch.Nodes.Add(viewNode);
            num = -3 * (strId + 1) - 1;
            TreeNode viewTagNode = new TreeNode(ResourceStrings2.GetString(-923273726)) { Name = num.ToString(), Tag = null };
            viewNode.Nodes.Add(viewTagNode);
            num = -3 * (strId + 1) - 2;
            TreeNode viewElementNode = new TreeNode(ResourceStrings2.GetString(-923273709)) { Name = num.ToString(), Tag = null };
            viewNode.Nodes.Add(viewElementNode);
        }
    }

    /// <summary>
    /// Returns the name of the style record with the given Id. Single throws
    /// InvalidOperationException when no style or more than one style has that Id.
    /// </summary>
    private static string GetStyleName(int id)
    {
        return Document.Entries[0].Owner.Entries.Where((StyleRecord ele) => { StyleRecord tmpStrHeader = ele; return tmpStrHeader.Id == id; }).Single<StyleRecord>().Name;
    }
}
