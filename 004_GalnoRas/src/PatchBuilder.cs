/// <summary>
/// Merges two cache entry stores slot by slot into one new store. Both entry lists are read at
/// construction, and Build walks every slot. An entry present on one side is copied raw when that
/// side's value width matches the wider width, and re-encoded otherwise; an entry present on both
/// sides has its element lists combined. Each entry is assembled in the inherited Data buffer and
/// written to a block writer. Its start, taken from the running position, is recorded in offsets,
/// and the result store receives those offsets.
/// </summary>
internal sealed class PatchBuilder : StreamBuffer2
{
    private CacheEntryStore leftStore;
    private CacheEntryStore rightStore;
    private SearchIndex4 index;
    /// <summary>
    /// The larger of the two stores' maximum values, handed to the result store.
    /// </summary>
    private readonly int maxValue;
    /// <summary>
    /// The wider of the two value byte widths. Every re-encoded count and key uses this many bytes.
    /// </summary>
    private readonly int valueWidth;
    private readonly int leftWidth;
    private readonly int rightWidth;
    private ElementStreamReader leftReader;
    private ElementStreamReader rightReader;
    private BlockWriter writer;
    /// <summary>
    /// The running byte offset into the writer's output. Each written entry returns the value this
    /// field had before the entry was added.
    /// </summary>
    private int position;
    /// <summary>
    /// Per-slot entry handles from the left store. Build treats a negative handle, or a slot past
    /// the end of the list, as empty.
    /// </summary>
    private int[] leftEntries;
    private int leftCount;
    private int[] rightEntries;
    private int rightCount;
    /// <summary>
    /// One output offset per slot, or -1 where both sides are empty. It is sized to the longer of
    /// the two entry lists.
    /// </summary>
    private int[] offsets;
    /// <summary>
    /// The number of index pairs produced by the most recent MatchIds call. MergeEntries reads it
    /// right after that call.
    /// </summary>
    private int pairCount;

    public PatchBuilder(SearchIndex4 index, CacheEntryStore left, CacheEntryStore right)
    {
        this.leftStore = left;
        this.rightStore = right;
        this.index = index;
        // Both readers take their buffer size from the index settings.
        this.leftReader = new ElementStreamReader(index.GetSettings().GetBufferSize());
        this.rightReader = new ElementStreamReader(index.GetSettings().GetBufferSize());
        this.leftWidth = left.GetValueByteWidth();
        this.rightWidth = right.GetValueByteWidth();
        this.maxValue = left.GetMaxValue() > right.GetMaxValue() ? left.GetMaxValue() : right.GetMaxValue();
        this.valueWidth = this.leftWidth > this.rightWidth ? this.leftWidth : this.rightWidth;
        this.leftEntries = left.ReadAllEntries();
        this.leftCount = this.leftEntries.Length;
        this.rightEntries = right.ReadAllEntries();
        this.rightCount = this.rightEntries.Length;
        int l = this.leftCount > this.rightCount ? this.leftCount : this.rightCount;
        this.offsets = new int[l];
    }

    /// <summary>
    /// Clears references, resets the readers and disposes a writer only if one is still held, for
    /// example after Build threw. Each field is checked for null first, so a second call finds
    /// nothing left to release.
    /// </summary>
    public void Release()
    {
        this.leftStore = null;
        this.rightStore = null;
        this.index = null;
        if (this.leftReader != null) {
            this.leftReader.Reset();
            this.leftReader = null;
        }
        if (this.rightReader != null) {
            this.rightReader.Reset();
            this.rightReader = null;
        }
        if (this.writer != null) {
            this.writer.Dispose();
            this.writer = null;
        }
        this.leftEntries = null;
        this.rightEntries = null;
    }

    /// <summary>
    /// Opens the output from the left store, then fills offsets slot by slot. Both handles valid
    /// means merge, one valid means copy that side, and neither means -1.
    /// </summary>
    public CacheEntryStore Build(TempFileAllocator allocator)
    {
        using (BlockWriter output = this.leftStore.OpenSubStore(this.index.GetDirectory())) {
            this.writer = output;
            this.leftStore.Reset();
            this.rightStore.Reset();
            for (int i = 0; i < this.offsets.Length; i++) {
                int m = i >= this.leftCount ? -1 : this.leftEntries[i];
                int n = i >= this.rightCount ? -1 : this.rightEntries[i];
                if (m >= 0 && n >= 0) {
                    this.offsets[i] = this.MergeEntries(m, n);
                } else if (m >= 0) {
                    this.offsets[i] = this.CopyLeftEntry(m);
                } else if (n >= 0) {
                    this.offsets[i] = this.CopyRightEntry(n);
                } else {
                    this.offsets[i] = -1;
                }
            }
            // The stores are closed only after every slot has been read, and the writer is flushed
            // before its bytes or content type are taken.
            this.leftStore.Close();
            this.rightStore.Close();
            this.writer.Flush();
            // num is the last slot index, so 5 slots give 4. It is passed to the result store
            // together with the left store's entry count.
            int num = this.offsets.Length - 1;
            int num2 = this.leftStore.GetEntryCount();
            CacheEntryStore result;
            // The writer's CanWrite result chooses the result type. True builds a store over the
            // writer's byte array; false builds a segmented store backed by the allocator and the
            // index directory.
            if (this.writer.CanWrite()) {
                result = new BinaryBlobStore(num2, this.maxValue, num, this.writer.ToByteArray(), this.offsets);
            } else {
                result = new SegmentedDataStore(allocator, num2, this.maxValue, num, this.writer.GetContentType(), this.index.GetDirectory(), this.offsets);
            }
            // Clearing the field before the using block disposes the writer keeps a later Release
            // from disposing it a second time.
            this.writer = null;
            return result;
        }
    }

    /// <summary>
    /// Widths that differ force a re-encode at the wider width. Otherwise the raw bytes are copied.
    /// The four bytes at the data offset hold a big-endian body length, so the copied span is that
    /// length plus 4; a prefix of 00 00 00 10 copies 20 bytes.
    /// </summary>
    private int CopyLeftEntry(int entry)
    {
        if (this.leftWidth != this.valueWidth) {
            return this.WriteSingleEntry(entry, this.leftStore);
        }
        byte[] block = this.leftStore.ReadHeadBlock(entry);
        int start = this.leftStore.GetDataSize(entry);
        int length = (block[start] << 24 | block[start + 1] << 16 | block[start + 2] << 8 | block[start + 3]) + 4;
        this.writer.Write(block, start, length);
        int result = this.position;
        this.position += length;
        return result;
    }

    private int CopyRightEntry(int entry)
    {
        // Works like CopyLeftEntry, but uses the right store's width and bytes.
        if (this.rightWidth != this.valueWidth) {
            return this.WriteSingleEntry(entry, this.rightStore);
        }
        byte[] block = this.rightStore.ReadHeadBlock(entry);
        int start = this.rightStore.GetDataSize(entry);
        int length = (block[start] << 24 | block[start + 1] << 16 | block[start + 2] << 8 | block[start + 3]) + 4;
        this.writer.Write(block, start, length);
        int result = this.position;
        this.position += length;
        return result;
    }

    /// <summary>
    /// Re-encodes one entry with the same layout MergeEntries writes. The layout is a 4-byte
    /// length, a variable-length element count, one 6-byte table slot per element (a 2-byte id and
    /// a 4-byte offset relative to the data area), and then each element's count, keys and
    /// payloads. leftReader is used for either store.
    /// </summary>
    private int WriteSingleEntry(int entry, CacheEntryStore store)
    {
        this.leftReader.Load(store, entry);
        int num = 0;
        int lengthOffset = num;
        num += 4;
        int count = this.leftReader.ElementCount;
        num += this.WriteLength(num, (long)count);
        int tableStart = num;
        // Table space is reserved before any data is written so element data starts right after
        // it; 3 elements reserve 18 bytes.
        num += count * 6;
        int dataStart = num;
        for (int i = 0; i < count; i++) {
            this.leftReader.SeekElement(i);
            int slot = tableStart + i * 6;
            this.WriteShort(slot, this.leftReader.CurrentId);
            this.WriteInt(slot + 2, num - dataStart);
            int h = this.leftReader.CurrentCount;
            this.WriteValue(num, h, this.valueWidth);
            num += this.valueWidth;
            // After the element's count, each key is written at valueWidth bytes and followed by
            // the payload the reader copies into Data.
            while (this.leftReader.MoveNext()) {
                int k = this.leftReader.CurrentKey;
                this.WriteValue(num, k, this.valueWidth);
                num += this.valueWidth;
                num = this.leftReader.CopyElement(this, num);
            }
        }
        // The length is patched last, once the total is known. It excludes its own 4 bytes, which
        // is why the raw-copy paths add 4.
        this.WriteInt(lengthOffset, num - lengthOffset - 4);
        this.writer.Write(this.Data, 0, num);
        int result = this.position;
        this.position += num;
        return result;
    }

    /// <summary>
    /// Loads both sides and pairs their elements by id. Each pair becomes one output element: a
    /// pair with one side missing is copied from the other reader, and a matched pair is combined
    /// by WriteMergedElement.
    /// </summary>
    private int MergeEntries(int a, int b)
    {
        this.leftReader.Load(this.leftStore, a);
        this.rightReader.Load(this.rightStore, b);
        int[] array = this.MatchIds(this.leftReader.ElementIds, this.rightReader.ElementIds);
        int num = 0;
        int result2 = num;
        num += 4;
        int num2 = this.WriteLength(num, (long)this.pairCount);
        num += num2;
        int result3 = num;
        num += this.pairCount * 6;
        int num3 = num;
        for (int i = 0; i < this.pairCount; i++) {
            // Pair i sits at [2i] (left element index) and [2i+1] (right element index), and -1
            // marks the side that lacks it.
            int num4 = i << 1;
            int num5 = array[num4];
            int num6 = array[num4 + 1];
            if (num6 < 0) {
                this.leftReader.SeekElement(num5);
                num = this.WriteElement(this.leftReader, result3, num3, num, i);
            } else if (num5 < 0) {
                this.rightReader.SeekElement(num6);
                num = this.WriteElement(this.rightReader, result3, num3, num, i);
            } else {
                this.leftReader.SeekElement(num5);
                this.rightReader.SeekElement(num6);
                num = this.WriteMergedElement(result3, num3, num, i);
            }
        }
        this.WriteInt(result2, num - result2 - 4);
        this.writer.Write(this.Data, 0, num);
        int result4 = this.position;
        this.position += num;
        return result4;
    }

    /// <summary>
    /// Writes the table slot for element e at b + 6e, holding the id and the offset from data start
    /// c. The reader's current element is then appended at d, and the new end offset is returned.
    /// </summary>
    private int WriteElement(ElementStreamReader a, int b, int c, int d, int e)
    {
        int num = d;
        int num2 = b + e * 6;
        int f = a.CurrentId;
        this.WriteShort(num2, f);
        this.WriteInt(num2 + 2, num - c);
        int h = a.CurrentCount;
        this.WriteValue(num, h, this.valueWidth);
        num += this.valueWidth;
        while (a.MoveNext()) {
            int k = a.CurrentKey;
            this.WriteValue(num, k, this.valueWidth);
            num += this.valueWidth;
            num = a.CopyElement(this, num);
        }
        return num;
    }

    /// <summary>
    /// The slot takes the left id, since a matched pair has equal ids on both sides. The count is
    /// the sum of both sides, so 2 and 3 give 5. All left keys with their payloads are written
    /// first, then all right ones.
    /// </summary>
    private int WriteMergedElement(int a, int b, int c, int d)
    {
        int num = c;
        int num2 = a + d * 6;
        int f = this.leftReader.CurrentId;
        this.WriteShort(num2, f);
        this.WriteInt(num2 + 2, num - b);
        int i = this.leftReader.CurrentCount + this.rightReader.CurrentCount;
        this.WriteValue(num, i, this.valueWidth);
        num += this.valueWidth;
        while (this.leftReader.MoveNext()) {
            this.WriteValue(num, this.leftReader.CurrentKey, this.valueWidth);
            num += this.valueWidth;
            num = this.leftReader.CopyElement(this, num);
        }
        while (this.rightReader.MoveNext()) {
            int f2 = this.rightReader.CurrentKey;
            this.WriteValue(num, f2, this.valueWidth);
            num += this.valueWidth;
            num = this.rightReader.CopyElement(this, num);
        }
        return num;
    }

    /// <summary>
    /// Writes a little-endian variable-length number. The value is shifted left 3 bits and the low
    /// 3 bits hold the byte count minus one. For 40 elements, 40&lt;&lt;3 = 320 needs 2 bytes, and
    /// 320|1 = 321 is written as 41 01. The byte count is returned.
    /// </summary>
    private int WriteLength(int a, long b)
    {
        long num = b << 3;
        int num2 = num <= 255L ? 1 : num <= 65535L ? 2 : num <= 16777215L ? 3 : num <= 4294967295L ? 4 : num <= 1099511627775L ? 5 : num <= 281474976710655L ? 6 : num <= 72057594037927935L ? 7 : 8;
        num |= num2 - 1;
        this.Grow(a + num2);
        for (int i = 0; i < num2; i++) {
            int num3 = i * 8;
            this.Data[a + i] = (byte)(num >> num3);
        }
        return num2;
    }

    /// <summary>
    /// Big-endian, keeping only the low 16 bits of b.
    /// </summary>
    private void WriteShort(int a, int b)
    {
        this.Grow(a + 2);
        this.Data[a] = (byte)(b >> 8);
        this.Data[a + 1] = (byte)b;
    }

    /// <summary>
    /// Big-endian 32-bit, matching the length prefix that the copy paths read back.
    /// </summary>
    private void WriteInt(int a, int b)
    {
        this.Grow(a + 4);
        this.Data[a] = (byte)(b >> 24);
        this.Data[a + 1] = (byte)(b >> 16);
        this.Data[a + 2] = (byte)(b >> 8);
        this.Data[a + 3] = (byte)b;
    }

    /// <summary>
    /// Little-endian, c bytes. With c of 2 only the low 16 bits of b remain, so 0x12345 is written
    /// as 45 23.
    /// </summary>
    private void WriteValue(int a, int b, int c)
    {
        this.Grow(a + c);
        for (int i = 0; i < c; i++) {
            int num = i * 8;
            this.Data[a + i] = (byte)(b >> num);
        }
    }

    private void Grow(int length)
    {
        // Grows the scratch buffer by half until length bytes fit, keeping the bytes already
        // written.
        if (length <= this.Data.Length) {
            return;
        }
        int size = this.Data.Length;
        while (length > size) {
            // A 100-byte buffer asked for 200 grows to 150 and then to 225.
            size = size * 3 / 2;
        }
        byte[] array = new byte[size];
        System.Array.Copy(this.Data, array, this.Data.Length);
        this.Data = array;
    }

    /// <summary>
    /// Lists every left index first, each with the first right index holding the same id or -1.
    /// Each right index with no left match then follows, paired with -1. Left ids [5,7] and right
    /// ids [7,9] give (0,-1), (1,0), (-1,1), and pairCount is 3.
    /// </summary>
    private int[] MatchIds(int[] a, int[] b)
    {
        int num;
        // Shift binds looser than addition, so this allocates (a.Length + b.Length) * 2 slots,
        // enough for the case where no ids match.
        int[] array = new int[a.Length + b.Length << 1];
        num = 0;
        for (int i = 0; i < a.Length; i++) {
            int num2 = a[i];
            int num4 = -1;
            for (int j = 0; j < b.Length; j++) {
                int num3 = b[j];
                if (num2 == num3) {
                    num4 = j;
                    break;
                }
            }
            int num5 = num << 1;
            array[num5] = i;
            array[num5 + 1] = num4;
            num++;
        }
        for (int i = 0; i < b.Length; i++) {
            int num6 = b[i];
            int num7 = -1;
            for (int j = 0; j < a.Length; j++) {
                if (a[j] == num6) {
                    num7 = j;
                    break;
                }
            }
            if (num7 < 0) {
                int num8 = num << 1;
                array[num8] = num7;
                array[num8 + 1] = i;
                num++;
            }
        }
        this.pairCount = num;
        return array;
    }
}
