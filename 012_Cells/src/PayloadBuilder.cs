/// <summary>
/// Collects typed entries in call order, each wrapping the caller's leading flag together with its
/// value. Build copies them into an EntryCollection7 as ByteEncodingBase items. The list is never
/// cleared, so a later Build also includes every earlier entry.
/// </summary>
internal sealed class PayloadBuilder {
    private System.Collections.IList items = StreamUtil.CreateArrayList();
    public PayloadBuilder() {
    }
    public void AddBoolPair(bool a, bool b) {
        items.Add(new bhk(a, b));
    }
    public void AddBoolPairAlt(bool a, bool b) {
        items.Add((new BooleanFlag(a, b)));
    }
    public void AddByte(bool a, byte b) {
        items.Add(new ByteSet(a, b));
    }
    public void AddIntPair(bool a, int b, int c) {
        items.Add(new TwoByteValue(a, b, c));
    }
    public void AddLong(bool a, long b) {
        items.Add(new BigEndianCodec(a, b));
    }
    public void AddLongAlt(bool a, long b) {
        items.Add((new CountedEntry(a, b)));
    }
    public void AddDateTime(bool a, System.DateTime b) {
        items.Add(new DatedEntry2(a, b));
    }
    public void AddIntArray(bool a, int[] b) {
        // The three int-array adders differ only in the EntryKind3 code they pass: 21 here, and 11
        // and 22 below.
        items.Add(new ByteArrayConverter((EntryKind3) 21, a, b));
    }
    public void AddIntArrayAlt(bool a, int[] b) {
        items.Add((new ByteArrayConverter((EntryKind3) 11, a, b)));
    }
    public void AddIntArrayLast(bool a, int[] b) {
        items.Add((new ByteArrayConverter((EntryKind3) 22, a, b)));
    }
    public void AddInt(bool a, int b) {
        items.Add((new IntegerBytes(a, b)));
    }
    public void AddString(bool a, string b) {
        // Null strings and null byte arrays are rejected with ArgumentNullException before
        // anything is stored.
        if (b == null) throw new System.ArgumentNullException(StringPool.Lookup(-188292397));
        items.Add(new ByteStringEncoding(a, b));
    }
    public void AddBytes(bool a, byte[] b) {
        if (b == null) throw new System.ArgumentNullException(StringPool.Lookup(-188292444));
        items.Add(new ByteStringEncoding(a, false, b));
    }
    public void AddStreamBytes(bool a, ProtocolWriter b) {
        byte[] bytes = b.Serialize();
        byte[] content;
        // The writer's serialized output loses its leading bytes: three when the length minus one
        // exceeds 256, otherwise two. A 100-byte result keeps bytes 2 to 99 (98 bytes), and a
        // 300-byte result keeps bytes 3 to 299 (297 bytes).
        if (bytes.Length - 1 > 256) {
            content = new byte[bytes.Length - 3];
        } else {
            content = new byte[bytes.Length - 2];
        }
        System.Array.Copy(bytes, bytes.Length - content.Length, content, 0, content.Length);
        items.Add(new djg(a, false, content));
    }
    public void AddBoolPairLast(bool a, bool b) {
        items.Add((new ToggleEntry(a, b)));
    }
    public void AddStringPair(bool a, bool b, string c, string d) {
        items.Add(new PackedRecord(a, b, c, d));
    }
    public void AddTypedString(bool a, aoy b, string c) {
        items.Add((new ayj(a, b, c)));
    }
    public void AddTypedBytes(bool a, Certificate b, byte[] buf) {
        // The entry kind is fixed at 128, cast through byte to dvn.
        items.Add((new edi(a, (dvn) ((byte) (128)), b, buf)));
    }
    public void AddLongLast(bool a, long b) {
        items.Add((new LongCodec(a, b)));
    }
    public EntryCollection7 Build() {
        ByteEncodingBase[] entries = new ByteEncodingBase[items.Count];
        for (int i = 0; i < items.Count; i++) {
            // Each stored object is cast here, so an item not derived from ByteEncodingBase would
            // throw InvalidCastException.
            entries[i] = (ByteEncodingBase) items[i]
                ;
        }
        return new EntryCollection7(entries);
    }
}
