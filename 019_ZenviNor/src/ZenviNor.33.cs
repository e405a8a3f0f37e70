/// <summary>
/// Holds several small, independent types. Validators, stream writers and binary readers each work
/// alone on the value, stream or reader they are handed. Bit-packed structs keep subfields in one
/// uint read by BinaryReader, and larger records read their fields one after another in a fixed
/// order. A 4x4 double matrix is built from an array, from scale and offset, or from text, and
/// supports multiplication and point transforms. A fixed 1024-bucket table maps int keys to indices
/// in a growing entry list; inserts, lookups and value updates all go through the same bucket hash.
/// </summary>
internal class IntegerParameter2 : NameValidator {
    private int parsedValue;
    internal int Value() {
        return parsedValue;
    }
    private void SetValue(int value) {
        parsedValue = value;
    }
    /// <summary>
    /// Parses with NumberStyles.Any and the invariant culture, so thousands separators, signs and
    /// similar forms are accepted; "1,000" yields 1000. A null or empty name, a failed parse or any
    /// exception returns false and leaves the previous parsed value in place.
    /// </summary>
    internal override bool IsValidName(string name) {
        try {
            if (string.IsNullOrEmpty(name)) {
                return false;
            }
            int parsed;
            if (!int.TryParse(name, System.Globalization.NumberStyles.Any, (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, out parsed)) {
                return false;
            }
            // Storing the value is a side effect of validation, so Value() reports the last name
            // that passed, not necessarily the last one checked.
            SetValue(parsed);
            return true;
        } catch (System.Exception) {
            return false;
        }
    }
}
internal class ContentWriter6 : StreamProcessorBase2 {
    private IEntityWriter writer;
    internal ContentWriter6(IStreamStore store) : base(store) {
        writer = new DocumentLoader();
    }
    /// <summary>
    /// Reports success unconditionally; any exception thrown by the writer propagates to the caller
    /// rather than turning into false.
    /// </summary>
    protected override bool __n79bafe6f645ec60b09ddf84a(IVisitable element, System.IO.Stream stream) {
        writer.Write(element, stream);
        return true;
    }
}
/// <summary>
/// Bit 0 holds the flag and bits 1 to 31 hold the level, so bits 11 (binary 1011) read as flag 1
/// and level 5.
/// </summary>
internal struct PackedFlags46 {
    private uint bits;
    public uint GetFlag() {
        return bits & 1u;
    }
    public void SetFlag(uint value) {
        // The large ulong constant is the complement of 1, and the cast back to uint truncates it,
        // so only bit 0 is cleared; value & 1 means SetFlag(3) stores 1.
        bits = (uint)(bits & 18446744073709551614ul | value & 1u);
    }
    public uint GetLevel() {
        return (uint)(bits & 18446744073709551614ul) >> 1;
    }
    public void SetLevel(uint value) {
        // Shifting left by one drops the top bit of value, since the level has only 31 bits;
        // SetLevel(5) with flag 1 gives bits 11.
        bits = (uint)(bits & 1u | value << 1 & 18446744073709551614ul);
    }
    /// <summary>
    /// Mutates the copy it runs on and returns it, which is why callers write
    /// default(PackedFlags46).Read(reader) and keep the returned value.
    /// </summary>
    public PackedFlags46 Read(System.IO.BinaryReader reader) {
        bits = reader.ReadUInt32();
        return this;
    }
}
internal sealed class RecordHeader19 : StyledElement {
    private int length;
    private byte kind;
    private int offset;
    private byte version;
    private IndexPair4 payload;
    internal int GetLength() {
        return length;
    }
    internal void SetLength(int value) {
        length = value;
    }
    internal byte GetKind6() {
        return kind;
    }
    internal void SetKind(byte value) {
        kind = value;
    }
    internal int GetOffset() {
        return offset;
    }
    internal void SetOffset(int value) {
        offset = value;
    }
    internal byte GetVersion() {
        return version;
    }
    internal void SetVersion(byte value) {
        version = value;
    }
    internal IndexPair4 GetPayload() {
        return payload;
    }
    internal void SetPayload(IndexPair4 value) {
        payload = value;
    }
    /// <summary>
    /// The override ignores the stored kind field and always reports 'D', byte 68.
    /// </summary>
    internal override byte GetKind() {
        return System.Convert.ToByte('D');
    }
}
internal partial class Matrix43 : Matrix4 {
    /// <summary>
    /// Checks only the total element count, so any 16-element shape passes. BlockCopy then moves 16
    /// doubles times 8 bytes, 128 bytes, in row-major order.
    /// </summary>
    public Matrix43(double[,] elements) {
        if (elements.Length != 16) {
            throw new System.InvalidOperationException();
        }
        System.Buffer.BlockCopy((System.Array)elements, 0, (System.Array)GetElements(), 0, 128);
    }
    /// <summary>
    /// Scale sits on the diagonal and offsets sit in column 3, so points are treated as column
    /// vectors with a homogeneous 1 in the last slot.
    /// </summary>
    public Matrix43(float scaleX, float scaleY, float offsetX, float offsetY) {
        SetIdentity();
        GetElements()[0, 0] = (double)scaleX;
        GetElements()[0, 3] = (double)offsetX;
        GetElements()[1, 1] = (double)scaleY;
        GetElements()[1, 3] = (double)offsetY;
    }
    public Matrix43(string text) {
        // A fresh zeroed array is installed before parsing, so fewer than 16 numbers leave the
        // remaining cells at 0.
        SetElements(new double[4, 4]);
        try {
            string[] parts = text.Split(new string[] {
                ResourceStrings2.GetString(-923334665)
            }, System.StringSplitOptions.None);
            double[] values = new double[parts.Length];
            for (int index = 0; index < parts.Length; index++) {
                values[index] = System.Convert.ToDouble(parts[index], (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
            }
            int row = 0;
            int column = 0;
            // Fills column by column, with row advancing first: values 0 to 3 go to column 0 and
            // values 4 to 7 to column 1. A seventeenth value reaches column 4 and throws, which
            // the catch turns into identity.
            foreach (double number in values) {
                GetElements()[row, column] = number;
                if (row >= 3) {
                    row = 0;
                    column++;
                } else {
                    row++;
                }
            }
        } catch {
            // Any split or number-format failure, or too many values, resets the whole matrix to
            // identity.
            SetIdentity();
        }
    }
    /// <summary>
    /// Maps (0,0) and (0,length) through gjmq with this matrix and measures the distance between
    /// them. The sign of the result follows the sign of the input length, not the direction after
    /// transform.
    /// </summary>
    public double SignedDistance(double length) {
        bool negative = length < 0d;
        ZenviNor.Primitives.Point3D origin = new ZenviNor.Primitives.Point3D(0d, 0d);
        ZenviNor.Primitives.Point3D end = new ZenviNor.Primitives.Point3D(0d, length);
        origin.gjmq(this);
        end.gjmq(this);
        double distance = origin.Distance(end);
        int sign = negative ? -1 : 1;
        return distance * sign;
    }
    public ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint Transform(ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint point) {
        double[] result = Transform(new double[] {
            point.X,
            point.Y,
            0d,
            1d
        });
        // Rounding to 10 decimals removes floating-point noise, for example 0.30000000000000004
        // becomes 0.3.
        double x = System.Math.Round(result[0], 10);
        double y = System.Math.Round(result[1], 10);
        return new ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint(x, y);
    }
    /// <summary>
    /// Passes the four entries of one column, top to bottom, to a format string loaded from
    /// resources.
    /// </summary>
    internal string FormatColumn(int column) {
        string format = ResourceStrings2.GetString(-923367655);
        object[] args = new object[4];
        args[0] = GetElements()[0, column];
        args[1] = GetElements()[1, column];
        args[2] = GetElements()[2, column];
        args[3] = GetElements()[3, column];
        return string.Format(format, args);
    }
    /// <summary>
    /// Computes result[r,c] as the sum over k of left[r,k] times right[k,c]. Applying the product
    /// to a column vector equals applying right first and then left.
    /// </summary>
    public static Matrix43 operator *(Matrix43 left, Matrix43 right) {
        int row, column, inner;
        double sum;
        Matrix43 result = new Matrix43();
        for (row = 0; row < 4; row++) {
            for (column = 0; column < 4; column++) {
                sum = 0;
                for (inner = 0; inner < 4; inner++) {
                    sum += left.GetElements()[row, inner] * right.GetElements()[inner, column];
                }
                result.GetElements()[row, column] = sum;
            }
        }
        return result;
    }
}
internal sealed class FormatValidator : BinaryWriterBase2 {
    /// <summary>
    /// Despite its name, this writes to the stream. It returns false for a null stream, for an
    /// element that is not a PlaneRectangle, or at the first write that fails.
    /// </summary>
    public override bool Read(System.IO.Stream stream, StyledElement element) {
        if (stream == null) {
            return false;
        }
        PlaneRectangle rectangle = (object)element as PlaneRectangle;
        if (rectangle == null) {
            return false;
        }
        if (!WriteNode(stream, element)) {
            return false;
        }
        if (!WriteByte(stream, rectangle.GetAlignment())) {
            return false;
        }
        // Exactly 11 leading coordinates are always written; Array.Copy throws if the coordinate
        // array is shorter than 11.
        float[] head = new float[11];
        System.Array.Copy((System.Array)rectangle.GetCoordinates(), (System.Array)head, head.Length);
        if (!WriteFloatArray(stream, head)) {
            return false;
        }
        // Coordinates 11, 12 and 13 follow only when alignment bits 4, 8 and 16 are set. Alignment
        // 12 writes coordinates 11 and 12, giving 13 floats in all. A reader must test the same
        // bits in the same order.
        if ((rectangle.GetAlignment() & 4) != 0 && !WriteSingle(stream, rectangle.GetCoordinates()[11])) {
            return false;
        }
        if ((rectangle.GetAlignment() & 8) != 0 && !WriteSingle(stream, rectangle.GetCoordinates()[12])) {
            return false;
        }
        if ((rectangle.GetAlignment() & 16) != 0 && !WriteSingle(stream, rectangle.GetCoordinates()[13])) {
            return false;
        }
        return true;
    }
}
internal static class DictionaryExtensions {
    /// <summary>
    /// Creates and stores an empty list the first time a key is seen, then appends. Adding the same
    /// value twice keeps both copies.
    /// </summary>
    public static void AddToList<TKey, TValue>(this System.Collections.Generic.IDictionary<TKey, System.Collections.Generic.List<TValue>> dictionary, TKey key, TValue value) {
        if (dictionary == null) {
            throw new System.ArgumentNullException();
        }
        System.Collections.Generic.List<TValue> list;
        if (!dictionary.TryGetValue(key, out list)) {
            list = new System.Collections.Generic.List<TValue>();
            dictionary[key] = list;
        }
        list.Add(value);
    }
}
internal sealed class ElementList2 : IErpCollection, System.Collections.Generic.IList<Element3>, System.Collections.Generic.ICollection<Element3>, System.Collections.Generic.IEnumerable<Element3>, System.Collections.IEnumerable {
    private readonly System.Collections.Generic.List<Element3> items;
    internal ElementList2() {
        items = new System.Collections.Generic.List<Element3>();
    }
    /// <summary>
    /// Returns true exactly when the list holds no items; the IsReadOnly property below always
    /// returns false.
    /// </summary>
    public bool IsReadOnly5() {
        return Count <= 0;
    }
    public int Count {
        get {
            return items.Count;
        }
    }
    public bool IsReadOnly {
        get {
            return false;
        }
    }
    public Element3 this[int index] {
        get {
            return items[index];
        }
        set {
            items[index] = value;
        }
    }
    /// <summary>
    /// Clears existing items first, so the visitor's ReadChildren rebuilds the list from scratch
    /// instead of appending.
    /// </summary>
    public void Add17(IEntityVisitor2 visitor) {
        items.Clear();
        visitor.ReadChildren((IErpCollection)this);
    }
    /// <summary>
    /// Returns a new ElementList on every call and neither removes from nor reads the stored items.
    /// </summary>
    public Element3 Dequeue() {
        return new ElementList();
    }
    /// <summary>
    /// Items whose IsEmpty() returns true are skipped and never see the visitor.
    /// </summary>
    public void Add16(IVisitor5 visitor) {
        foreach (Element3 item in items) {
            if (item.IsEmpty()) {
                continue;
            }
            item.Accept(visitor);
        }
    }
    public System.Collections.Generic.IEnumerator<Element3> GetEnumerator() {
        return items.GetEnumerator();
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
    public void Add(Element3 item) {
        items.Add(item);
    }
    public void Clear() {
        items.Clear();
    }
    public bool Contains(Element3 item) {
        return items.Contains(item);
    }
    public void CopyTo(Element3[] array, int arrayIndex) {
        items.CopyTo(array, arrayIndex);
    }
    public bool Remove(Element3 item) {
        return items.Remove(item);
    }
    public int IndexOf(Element3 item) {
        return items.IndexOf(item);
    }
    public void Insert(int index, Element3 item) {
        items.Insert(index, item);
    }
    public void RemoveAt(int index) {
        items.RemoveAt(index);
    }
}
internal struct BinaryRecord15 {
    public double scale;
    public uint flags;
    public PackedFlags39 bounds;
    public FlagBits3 layer;
    public PackedStyleFlags brush;
    public PackedFlags13 pen;
    public PackedRecord2 font;
    public PackedOptions style;
    public PackedEntry hatch;
    public PackedHeader15 border;
    public PackedFlagsWithExtra image;
    public ShapeEntry label;
    public FlagField marker;
    public LayerHeader dimension;
    public PackedHeader14 viewport;
    public PackedFlags29 clip;
    public PackedRecord5 block;
    public PackedHeader16 text;
    public FlaggedValue flaggedValue;
    public PackedHeader19 layout;
    public PackedHeader17 extent;
    /// <summary>
    /// Field order here is the binary layout: an 8-byte double, a 4-byte uint, then each nested
    /// struct's own Read in sequence. Reordering any line shifts every later field. The updated
    /// copy is returned because this is a struct.
    /// </summary>
    public BinaryRecord15 Read(System.IO.BinaryReader reader) {
        scale = reader.ReadDouble();
        flags = reader.ReadUInt32();
        bounds = default(PackedFlags39).Read(reader);
        layer = default(FlagBits3).ReadFrom(reader);
        brush = default(PackedStyleFlags).ReadFrom(reader);
        pen = default(PackedFlags13).Read(reader);
        font = default(PackedRecord2).Read(reader);
        style = default(PackedOptions).ReadFrom(reader);
        hatch = default(PackedEntry).Read(reader);
        border = default(PackedHeader15).Read(reader);
        image = default(PackedFlagsWithExtra).Read(reader);
        label = default(ShapeEntry).Read(reader);
        marker = default(FlagField).Read(reader);
        dimension = default(LayerHeader).ReadFrom(reader);
        viewport = default(PackedHeader14).Read(reader);
        clip = default(PackedFlags29).ReadFlags(reader);
        block = default(PackedRecord5).ReadFrom(reader);
        text = default(PackedHeader16).Read(reader);
        flaggedValue = default(FlaggedValue).ReadFrom(reader);
        layout = default(PackedHeader19).Read(reader);
        extent = default(PackedHeader17).Read(reader);
        return this;
    }
}
internal abstract class ElementParser {
    internal abstract string Name();
    internal abstract System.Collections.Generic.IEnumerable<XmlElementNode> __n3384237b0fa745cefa02158f(System.Xml.XmlElement element);
    /// <summary>
    /// A fixed, shared registry of six parsers. Their order matters only if two report the same
    /// Name().
    /// </summary>
    private static ElementParser[] parsers = new ElementParser[] {
        new XmlListReader(),
        new XmlElementReader3(),
        new ChildElementReader(),
        new XmlElementParser(),
        new ChildElementParser(),
        new ElementFactory()
    };
    /// <summary>
    /// Linear scan with ordinal, case-sensitive string equality, where the first match wins. On a
    /// miss, parser is null and the result is false.
    /// </summary>
    internal static bool TryGetParser(string name, out ElementParser parser) {
        parser = null;
        foreach (ElementParser candidate in parsers) {
            if (candidate.Name() == name) {
                parser = candidate;
                return true;
            }
        }
        return false;
    }
}
/// <summary>
/// The uint is split into fields: mode in bits 0-1, level in 2-3, visible in 4, locked in 5, index
/// in 6, slot in 7-10, tag in 11-14, group in 15-18, extra in 19-20 and rank in 21-31.
/// </summary>
internal struct PackedOptions3 {
    private uint bits;
    public uint revision;
    public Record first;
    public Record second;
    public Record third;
    public uint GetMode() {
        return bits & 3u;
    }
    public void SetMode(uint value) {
        // Each setter clears its field with a complemented ulong mask truncated to uint, then
        // masks the incoming value. SetMode(5) stores 1.
        bits = (uint)(bits & 18446744073709551612ul | value & 3u);
    }
    public uint GetLevel() {
        return (bits & 12u) >> 2;
    }
    public void SetLevel(uint value) {
        bits = (uint)(bits & 18446744073709551603ul | value << 2 & 12u);
    }
    public uint GetVisible() {
        return (bits & 16u) >> 4;
    }
    public void SetVisible(uint value) {
        bits = (uint)(bits & 18446744073709551599ul | value << 4 & 16u);
    }
    public uint GetLocked() {
        return (bits & 32u) >> 5;
    }
    public void SetLocked(uint value) {
        bits = (uint)(bits & 18446744073709551583ul | value << 5 & 32u);
    }
    public uint GetIndex() {
        return (bits & 64u) >> 6;
    }
    public void SetIndex(uint value) {
        bits = (uint)(bits & 18446744073709551551ul | value << 6 & 64u);
    }
    public uint GetSlot() {
        return (bits & 1920u) >> 7;
    }
    public void SetSlot(uint value) {
        // Values wider than four bits are cut to their low bits; SetSlot(17) stores 1 because 17
        // is binary 10001.
        bits = (uint)(bits & 18446744073709549695ul | value << 7 & 1920u);
    }
    public uint GetTag() {
        return (bits & 30720u) >> 11;
    }
    public void SetTag(uint value) {
        bits = (uint)(bits & 18446744073709520895ul | value << 11 & 30720u);
    }
    public uint GetGroup() {
        return (bits & 491520u) >> 15;
    }
    public void SetGroup(uint value) {
        bits = (uint)(bits & 18446744073709060095ul | value << 15 & 491520u);
    }
    public uint GetExtra() {
        return (bits & 1572864u) >> 19;
    }
    public void SetExtra(uint value) {
        bits = (uint)(bits & 18446744073707978751ul | value << 19 & 1572864u);
    }
    public uint GetRank() {
        return (uint)(bits & 18446744073707454464ul) >> 21;
    }
    public void SetRank(uint value) {
        // 2097151 keeps bits 0 to 20, so only the rank changes. Rank bits shifted past bit 31 are
        // lost.
        bits = (uint)(bits & 2097151u | value << 21 & 18446744073707454464ul);
    }
    /// <summary>
    /// Reads two 4-byte uints, then three Record values in order, matching the field order above.
    /// </summary>
    public PackedOptions3 Read(System.IO.BinaryReader reader) {
        bits = reader.ReadUInt32();
        revision = reader.ReadUInt32();
        first = default(Record).ReadFrom(reader);
        second = default(Record).ReadFrom(reader);
        third = default(Record).ReadFrom(reader);
        return this;
    }
}
internal sealed class BucketTable {
    private tzn[] buckets;
    private System.Collections.Generic.List<IndexPair4> entries;
    internal BucketTable() {
        SetEntries(new System.Collections.Generic.List<IndexPair4>());
        // The bucket array is sized from GetBucketCount, while GetBucketIndex masks with 1023. The
        // two must stay in step or lookups index outside the array.
        SetBuckets(new tzn[GetBucketCount()]);
    }
    internal int GetBucketCount() {
        return 1024;
    }
    internal tzn[] GetBuckets() {
        return buckets;
    }
    private void SetBuckets(tzn[] value) {
        buckets = value;
    }
    internal System.Collections.Generic.List<IndexPair4> GetEntries() {
        return entries;
    }
    private void SetEntries(System.Collections.Generic.List<IndexPair4> value) {
        entries = value;
    }
    /// <summary>
    /// Pads the entry list with new IndexPair4 values up to index, then marks the entry's primary
    /// index as itself. A negative index skips the loop, throws on the indexer and returns false.
    /// </summary>
    internal bool TryInsert(int index, int key) {
        try {
            while (GetEntries().Count <= index) {
                GetEntries().Add(new IndexPair4());
            }
            GetEntries()[index].SetPrimaryIndex(index);
            int bucket = GetBucketIndex(key);
            tzn node = GetBuckets()[bucket];
            // When the bucket is empty, or its head node's dwla() equals dwle(), a new tzn becomes
            // the head. It is linked to the old head through dwkz, and its count is set to 0
            // through dwlb.
            if (node == null || node.dwla() == node.dwle()) {
                node = new tzn();
                node.dwkz(GetBuckets()[bucket]);
                GetBuckets()[bucket] = node;
                node.dwlb(0);
            }
            int[] slots = node.dwlc();
            int count = node.dwla();
            // The count is raised before the slot is written. Inserting the same index twice
            // records it in two slots.
            node.dwlb(count + 1);
            slots[count] = index;
            return true;
        } catch (System.Exception) {
            return false;
        }
    }
    internal bool TryGetSlot(int index, out int value) {
        value = -1;
        if (GetEntries() == null) {
            return false;
        }
        if (index < 0 || index >= GetEntries().Count) {
            return false;
        }
        // Rejects entries whose primary index was never set to their own position, such as ones
        // created only as padding by TryInsert.
        if (GetEntries()[index].GetPrimaryIndex() != index) {
            return false;
        }
        value = GetEntries()[index].GetSecondaryIndex();
        return true;
    }
    internal bool TryFind(int key, out int index) {
        index = -1;
        // Walks the chain from the bucket head through dwky(). A match needs the entry's secondary
        // index to equal key and its primary index to equal its own position; the first match
        // found wins.
        for (tzn node = GetBuckets()[GetBucketIndex(key)]; node != null; node = node.dwky()) {
            for (int slot = 0; slot < node.dwla(); slot++) {
                int candidate = node.dwlc()[slot];
                if (GetEntries()[candidate].GetSecondaryIndex() == key && GetEntries()[candidate].GetPrimaryIndex() == candidate) {
                    index = candidate;
                    return true;
                }
            }
        }
        return false;
    }
    internal bool TrySetValue(int key, int row, int first, int second) {
        int index;
        if (!TryFind(key, out index)) {
            return false;
        }
        // Negative first or second values mean "leave unchanged". When both are negative nothing
        // is written, yet a found key still returns true.
        if (first >= 0 || second >= 0) {
            if (GetEntries()[index].GetOwner() == null) {
                GetEntries()[index].SetOwner(new ExtensionData());
            }
            // ExtensionData is created lazily on the first write, and a negative row is clamped to
            // 0.
            if (row < 0) {
                row = 0;
            }
            if (first >= 0) {
                GetEntries()[index].GetOwner().eqbp()[row, 0] = first;
            }
            if (second >= 0) {
                GetEntries()[index].GetOwner().eqbp()[row, 1] = second;
            }
        }
        return true;
    }
    private int GetBucketIndex(int key) {
        // Folds the high 16 bits into the low ones before masking to 0-1023. Key 65541 (0x10005)
        // becomes 0x10004, which lands in bucket 4. The mask keeps negative keys in range too.
        return (key ^ key >> 16) & 1023;
    }
}
