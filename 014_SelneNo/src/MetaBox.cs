/// <summary>
/// Parses a metadata container box. After the base constructor reads its header, a handler record
/// is read first, then child boxes are read until the reader's bit position reaches the end of this
/// box. Each child is stored by its type. The getters look up a type and cast it with `as`, so they
/// return null when the box is absent or is a different class.
/// </summary>
internal sealed class MetaBox : FlaggedBlock {
    public System.Collections.Generic.Dictionary<BlockKind, Box2> Boxes;

    /// <summary>
    /// This is a copy of Boxes.Values taken at construction. SetBoxList replaces it, and it is
    /// never synced with Boxes afterwards.
    /// </summary>
    private System.Collections.Generic.List<Box2> boxList;

    public MetaBox(BitReader4 reader, ulong size, ulong startPosition) : base(reader, BlockKind.meta, size) {
        Boxes = new System.Collections.Generic.Dictionary<BlockKind, Box2>();
        // The handler record is read unconditionally. A later child of the same type makes
        // Dictionary.Add throw, as any duplicate type does.
        Boxes.Add(BlockKind.hdlr, (Box2)new ObjectHeaderRecord(reader));
        // startPosition is in bits and size in bytes. For example, a start of 800 and a size of 40
        // stop reading at bit 1120.
        while (reader.GetBitPosition() < startPosition + size * 8ul) {
            Box2 box = Box2.Read(reader);
            Boxes.Add(box.type, box);
        }
        SetBoxList(new System.Collections.Generic.List<Box2>((System.Collections.Generic.IEnumerable<Box2>)Boxes.Values));
    }

    public ObjectHeaderRecord GetHandlerBox() {
        return (object)GetBox(BlockKind.hdlr) as ObjectHeaderRecord;
    }

    public IndexedRecord GetPrimaryItemBox() {
        return (object)GetBox(BlockKind.pitm) as IndexedRecord;
    }

    public ColorTableSection GetItemLocationBox() {
        return (object)GetBox(BlockKind.iloc) as ColorTableSection;
    }

    public EntryArrayBox GetItemInfoBox() {
        return (object)GetBox(BlockKind.iinf) as EntryArrayBox;
    }

    public PartitionedBlock GetItemPropertiesBox() {
        return (object)GetBox(BlockKind.iprp) as PartitionedBlock;
    }

    public EntryListBlock GetItemReferenceBox() {
        return (object)GetBox(BlockKind.iref) as EntryListBlock;
    }

    public RawDataBlock GetItemDataBox() {
        return (object)GetBox(BlockKind.idat) as RawDataBlock;
    }

    public string DescribeBoxType() {
        return string.Format(StringTable.GetString(1523032526), (object)type);
    }

    public System.Collections.Generic.List<Box2> GetBoxList() {
        return boxList;
    }

    public void SetBoxList(System.Collections.Generic.List<Box2> boxes) {
        boxList = boxes;
    }

    private Box2 GetBox(BlockKind kind) {
        // Checking first returns null instead of throwing KeyNotFoundException.
        if (!Boxes.ContainsKey(kind)) {
            return null;
        }
        return Boxes[kind];
    }
}
