/// <summary>
/// Gathers unrelated helpers for image and font data: stream compression through a self-deleting
/// temporary file, parsers for a font header table and a glyph-name table, an Adler-32 checksum, a
/// chunk header with its word-sum checksum, an image info block read from fixed offsets, a set of
/// bound values exposed through getter and setter delegates, and a line shape drawn with a pen.
/// Apart from DeflateHelper's two public methods sharing its CopyStream loop, each type here works
/// on its own. The font tables read fields in a fixed order and write them back at matching
/// positions. The glyph-name table keeps two-way maps between glyph indices and names, and every
/// public accessor runs EnsureLoaded before returning data.
/// </summary>
internal static class DeflateHelper {
    /// <summary>
    /// Decompresses the whole source into a temporary file so the result can be read back with
    /// seeking, which a decompression stream alone does not offer.
    /// </summary>
    public static System.IO.Stream DecompressToTempFile(System.IO.Stream source) {
        // GetRandomFileName returns a bare name with no directory, so the file is created relative
        // to the current working directory.
        string tempFileName = System.IO.Path.GetRandomFileName();
        // DeleteOnClose makes the operating system remove the file when the stream is closed, and
        // FileShare.Read lets other readers open it meanwhile.
        System.IO.FileStream tempFile = new System.IO.FileStream(tempFileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read, 4096, System.IO.FileOptions.DeleteOnClose);
        try {
            using (CompressionStream2 decompressor = new CompressionStream2(source, CompressionMode2.Decompress, true)) {
                CopyStream(decompressor, tempFile);
            }
        } catch {
        }
        // A zero-length file, whether the input held no data or nothing was written before the
        // copy ended, is disposed, which deletes it, and null is returned, so callers must check
        // for null before reading.
        if (tempFile.Length == 0L) {
            tempFile.Dispose();
            return null;
        }
        // The stream is rewound so the caller reads from the start. The caller owns the stream and
        // must dispose it. The temporary file is deleted when the stream is closed.
        tempFile.Position = 0L;
        return tempFile;
    }
    /// <summary>
    /// Compresses the whole of source into destination; entryName is passed to jwl on the
    /// compressor before any data is copied, and disposing the compressor at the end of the using
    /// block completes the output.
    /// </summary>
    public static void CompressStream(System.IO.Stream source, System.IO.Stream destination, string entryName) {
        using (CompressionStream2 compressor = new CompressionStream2(destination, CompressionMode2.Compress, true)) {
            compressor.jwl(entryName);
            CopyStream(source, compressor);
        }
    }
    public static void CopyStream(System.IO.Stream source, System.IO.Stream destination) {
        byte[] buffer = new byte[1024];
        // Seeding the count with the buffer size makes the loop run at least once, so the first
        // read always happens.
        int bytesRead = 1024;
        // The loop runs until a read returns 0, so short reads before the end are copied too. A
        // final read of 0 writes nothing.
        while (bytesRead > 0) {
            bytesRead = source.Read(buffer, 0, 1024);
            destination.Write(buffer, 0, bytesRead);
        }
    }
}
/// <summary>
/// Parses a fixed-layout font header from a byte array, keeps the fields as cached values, and lets
/// selected fields be changed in both the cache and the underlying bytes.
/// </summary>
internal sealed class FontHeaderTable2 : StreamResourceBase {
    public int Version;
    public short ChecksumAdjustment;
    public short XMin;
    public short YMin;
    public short XMax;
    public short YMax;
    public ushort GlyphDataFormat;
    private short fontRevisionMajor;
    private short fontRevisionMinor;
    private ushort flags;
    private short createdHigh;
    private short createdLow;
    private short modifiedHigh;
    /// <summary>
    /// Fields are read in file order, so moving or removing a read shifts every later field; a
    /// version other than 65536 is rejected before anything else is parsed.
    /// </summary>
    public FontHeaderTable2(byte[] data) : base(FourCcTags.KnownTag04, data) {
        BigEndianReader5 reader = new BigEndianReader5(data);
        Version = reader.afry();
        if (Version != 65536) {
            throw new System.InvalidOperationException(string.Format(StringTable.DecodeString(2109486235), Version, 65536));
        }
        fontRevisionMajor = reader.atye();
        fontRevisionMinor = reader.atye();
        ChecksumAdjustment = reader.atye();
        flags = reader.atyd();
        createdHigh = reader.atye();
        createdLow = reader.atye();
        modifiedHigh = reader.atye();
        XMin = reader.atye();
        YMin = reader.atye();
        XMax = reader.atye();
        // Four values between XMax and YMax are read and discarded only to advance the reader, so
        // YMax comes from the position after them.
        for (int i = 0; i < 4; i++) {
            reader.atye();
        }
        YMax = reader.atye();
        GlyphDataFormat = reader.atyd();
        // The table is rejected when the data length differs from the value afrw reports after all
        // reads, so trailing or missing bytes both throw.
        if (data.Length != reader.afrw()) {
            throw new System.InvalidOperationException(StringTable.DecodeString(2109486274));
        }
    }
    public short FontRevisionMajor() {
        return fontRevisionMajor;
    }
    /// <summary>
    /// Each setter writes into the underlying bytes first and then updates the cache, keeping the
    /// two in step; the offsets rise by two in read order from 4, skipping 8, where
    /// ChecksumAdjustment is read and which has no setter.
    /// </summary>
    public void FontRevisionMajor(short value) {
        WriteValues(4, value);
        fontRevisionMajor = value;
    }
    public short FontRevisionMinor() {
        return fontRevisionMinor;
    }
    public void FontRevisionMinor(short value) {
        WriteValues(6, value);
        fontRevisionMinor = value;
    }
    public ushort Flags() {
        return flags;
    }
    public void Flags(ushort value) {
        WriteValues(10, value);
        flags = value;
    }
    public short CreatedHigh() {
        return createdHigh;
    }
    public void CreatedHigh(short value) {
        WriteValues(12, value);
        createdHigh = value;
    }
    public short CreatedLow() {
        return createdLow;
    }
    public void CreatedLow(short value) {
        WriteValues(14, value);
        createdLow = value;
    }
    public short ModifiedHigh() {
        return modifiedHigh;
    }
    public void ModifiedHigh(short value) {
        WriteValues(16, value);
        modifiedHigh = value;
    }
}
/// <summary>
/// Turns one raw resource payload into a UnicodeAlphaNamesResource.
/// </summary>
internal sealed class UnicodeAlphaNamesBlockReader : IResourceReader {
    public UnicodeAlphaNamesBlockReader() {
    }
    public int GetBlockCount() {
        // Returns the fixed value 1045, which is not derived from any input.
        return 1045;
    }
    public Aspose.PSD.FileFormats.Psd.ResourceBlock ParseBlock(byte[] data) {
        Aspose.PSD.FileFormats.Psd.Resources.UnicodeAlphaNamesResource resource = new Aspose.PSD.FileFormats.Psd.Resources.UnicodeAlphaNamesResource();
        // An empty payload gives an empty name string without calling the string reader, so no
        // read is attempted on zero bytes.
        if (data.Length == 0) {
            resource.AlphaNames = string.Empty;
        } else {
            resource.AlphaNames = PsdStringIO.ReadUnicodeStringAtStart(data);
        }
        return resource;
    }
}
/// <summary>
/// Reads image placement and size values from fixed offsets of a byte array, with every field also
/// settable by hand.
/// </summary>
internal class ImageInfoBlock : BinaryHeaderBase {
    private int version;
    private TransformTriplet header;
    private int width;
    private int height;
    private int depth;
    private int left;
    private int top;
    private int right;
    private int bottom;
    internal ImageInfoBlock() {
    }
    internal ImageInfoBlock(byte[] data) : base(data) {
        // Fields are filled in three tiers by length: under 52 bytes nothing is read and all stay
        // 0, 52 to 55 bytes give Left, Top and Right, 56 to 107 add Bottom, and 108 or more add
        // Version, Header, Width, Height and Depth. For example, a 60-byte array sets the four
        // edges but leaves Version, Width, Height and Depth at 0 and Header null.
        if (data.Length >= 52) {
            // BitConverter.ToInt32 reads four bytes in the platform's byte order, so these offsets
            // are 4 bytes apart: 40, 44, 48, then 52 for Bottom.
            Left(System.BitConverter.ToInt32(data, 40));
            Top(System.BitConverter.ToInt32(data, 44));
            Right(System.BitConverter.ToInt32(data, 48));
            if (data.Length >= 56) {
                Bottom(System.BitConverter.ToInt32(data, 52));
                if (data.Length >= 108) {
                    version = System.BitConverter.ToInt32(data, 56);
                    // TransformTriplet receives the whole array, not a slice, so it picks its own
                    // offsets within it.
                    header = new TransformTriplet(data);
                    width = System.BitConverter.ToInt32(data, 96);
                    height = System.BitConverter.ToInt32(data, 100);
                    depth = System.BitConverter.ToInt32(data, 104);
                }
            }
        }
    }
    public int Left() {
        return left;
    }
    public void Left(int value) {
        left = value;
    }
    public int Top() {
        return top;
    }
    public void Top(int value) {
        top = value;
    }
    public int Right() {
        return right;
    }
    public void Right(int value) {
        right = value;
    }
    public int Bottom() {
        return bottom;
    }
    public void Bottom(int value) {
        bottom = value;
    }
    public int Version() {
        return version;
    }
    public void Version(int value) {
        version = value;
    }
    public TransformTriplet Header() {
        return header;
    }
    public void Header(TransformTriplet value) {
        header = value;
    }
    public int Width() {
        return width;
    }
    public void Width(int value) {
        width = value;
    }
    public int Height() {
        return height;
    }
    public void Height(int value) {
        height = value;
    }
    public int Depth() {
        return depth;
    }
    public void Depth(int value) {
        depth = value;
    }
    /// <summary>
    /// Copies every field from source to target through the setters; Header is assigned as-is
    /// rather than rebuilt.
    /// </summary>
    internal static void CopyFrom(ImageInfoBlock source, ImageInfoBlock target) {
        target.Left(source.Left());
        target.Top(source.Top());
        target.Right(source.Right());
        target.Bottom(source.Bottom());
        target.Version(source.Version());
        target.Header(source.Header());
        target.Width(source.Width());
        target.Height(source.Height());
        target.Depth(source.Depth());
    }
}
/// <summary>
/// Computes the Adler-32 checksum, which combines a running byte sum and a running sum of those
/// sums, both reduced modulo 65521.
/// </summary>
internal sealed class Adler32Checksum {
    public Adler32Checksum() {
    }
    private static readonly uint Modulus = 65521u;
    /// <summary>
    /// 5552 is the largest number of bytes that can be added before sum2 could overflow a uint, so
    /// the modulo only has to run once per block of that size.
    /// </summary>
    private static readonly int MaxBlockLength = 5552;
    /// <summary>
    /// Continues a checksum from adler, so large data can be fed in several calls; start from 1 for
    /// fresh data. For the single byte 97 from 1: sum1 becomes 98, sum2 becomes 98, and the result
    /// is 98 &lt;&lt; 16 | 98, which is 0x00620062.
    /// </summary>
    public static uint Update(uint adler, byte[] buffer, int offset, int count) {
        if (buffer == null) {
            // A null buffer yields 1, the starting value of a fresh checksum, rather than the
            // adler passed in.
            return 1u;
        }
        uint sum1 = adler & 65535u;
        uint sum2 = adler >> 16 & 65535u;
        // A count of 0 or less skips the loop and returns the input checksum rebuilt from its two
        // halves.
        while (count > 0) {
            int remaining = count < MaxBlockLength ? count : MaxBlockLength;
            count -= remaining;
            // Bytes are added in groups of 16 through an inner loop, then the 0 to 15 left in the
            // block one at a time; the sums are the same either way.
            for (; remaining >= 16; remaining -= 16) {
                for (int i = 0; i < 16; i++) {
                    sum1 += buffer[offset++];
                    sum2 += sum1;
                }
            }
            while (remaining != 0) {
                sum1 += buffer[offset++];
                sum2 += sum1;
                remaining--;
            }
            sum1 %= Modulus;
            sum2 %= Modulus;
        }
        return sum2 << 16 | sum1;
    }
}
/// <summary>
/// Holds ten int fields with no logic of its own; their meaning comes from the code that fills and
/// reads them.
/// </summary>
internal sealed class SectionHeader {
    public int MagicNumber;
    public int SectionOffset;
    public int HeaderSize;
    public int RecordCount;
    public int RecordSize;
    public int Reserved;
    public int StartIndex;
    public int EndIndex;
    public int Checksum;
    public int Version;
    public SectionHeader() {
    }
}
/// <summary>
/// Exposes four values through BindingDescriptor entries so generic code can read and write them by
/// name as objects.
/// </summary>
internal sealed class PropertyBindings4 : SettingsBase {
    private gkw primaryItem;
    private System.Collections.Generic.List<gkw> itemList;
    private System.Collections.Generic.List<int> indexList;
    private int selectedIndex;
    public PropertyBindings4() {
        // Registration order is primary item, item list, index list, then selected index; each
        // descriptor pairs a getter and setter wrapper with the value's type and a name from the
        // string table.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetPrimaryItemValue), new System.Action<object>(SetPrimaryItemValue), typeof(gkw), new string[] { StringTable.DecodeString(2109639857) }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetItemListValue), new System.Action<object>(SetItemListValue), typeof(System.Collections.Generic.List<gkw>), new string[] { StringTable.DecodeString(2109650917) }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetIndexListValue), new System.Action<object>(SetIndexListValue), typeof(System.Collections.Generic.List<int>), new string[] { StringTable.DecodeString(2109639850) }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetSelectedIndexValue), new System.Action<object>(SetSelectedIndexValue), typeof(int), new string[] { StringTable.DecodeString(2109639903) }));
    }
    public gkw PrimaryItem() {
        return primaryItem;
    }
    public void PrimaryItem(gkw value) {
        primaryItem = value;
    }
    public System.Collections.Generic.List<gkw> ItemList() {
        return itemList;
    }
    public void ItemList(System.Collections.Generic.List<gkw> value) {
        itemList = value;
    }
    public System.Collections.Generic.List<int> IndexList() {
        return indexList;
    }
    public void IndexList(System.Collections.Generic.List<int> value) {
        indexList = value;
    }
    public int SelectedIndex() {
        return selectedIndex;
    }
    public void SelectedIndex(int value) {
        selectedIndex = value;
    }
    private object GetPrimaryItemValue() {
        return PrimaryItem();
    }
    /// <summary>
    /// The setter wrappers cast the incoming object, so a value of the wrong type throws
    /// InvalidCastException.
    /// </summary>
    private void SetPrimaryItemValue(object value) {
        PrimaryItem((gkw)value);
    }
    private object GetItemListValue() {
        return ItemList();
    }
    private void SetItemListValue(object value) {
        ItemList((System.Collections.Generic.List<gkw>)value);
    }
    private object GetIndexListValue() {
        return IndexList();
    }
    private void SetIndexListValue(object value) {
        IndexList((System.Collections.Generic.List<int>)value);
    }
    private object GetSelectedIndexValue() {
        return SelectedIndex();
    }
    /// <summary>
    /// Unboxing to int means a null value throws here instead of setting 0.
    /// </summary>
    private void SetSelectedIndexValue(object value) {
        SelectedIndex((int)value);
    }
}
/// <summary>
/// Draws a straight line between two stored points with the pen provided by the base class.
/// </summary>
internal sealed class LineShape : PenRenderer {
    private Aspose.PSD.PointF startPoint;
    private Aspose.PSD.PointF endPoint;
    public LineShape() {
    }
    public Aspose.PSD.PointF StartPoint() {
        return startPoint;
    }
    public void StartPoint(Aspose.PSD.PointF value) {
        startPoint = value;
    }
    public Aspose.PSD.PointF EndPoint() {
        return endPoint;
    }
    public void EndPoint(Aspose.PSD.PointF value) {
        endPoint = value;
    }
    /// <summary>
    /// Both points are converted to GDI points before drawing, so only the graphics object is drawn
    /// on; image and bitmap are not used here.
    /// </summary>
    protected override void DrawWithPen(Aspose.PSD.RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen) {
        graphics.DrawLine(pen, Aspose.PSD.Extensions.PointExtensions.ToGdiPoint(startPoint), Aspose.PSD.Extensions.PointExtensions.ToGdiPoint(endPoint));
    }
}
/// <summary>
/// Reads and writes a table directory entry of signature, offset, checksum and length, and computes
/// the checksum for a table's bytes.
/// </summary>
internal sealed class ChunkHeader2 {
    private string signature;
    internal int Offset;
    private int checksum;
    internal int Length;
    public ChunkHeader2(FontReader reader) {
        // The signature is read as exactly four chars, and WriteTo writes each char as one byte,
        // so it round-trips only when every char fits in a byte.
        Signature(new string(reader.hti(4)));
        Offset = reader.apew();
        Checksum(reader.apew());
        Length = reader.apew();
    }
    public string Signature() {
        return signature;
    }
    public void Signature(string value) {
        signature = value;
    }
    public int Checksum() {
        return checksum;
    }
    public void Checksum(int value) {
        checksum = value;
    }
    /// <summary>
    /// Writes the fields in the same order the constructor reads them: signature, offset, checksum,
    /// length.
    /// </summary>
    internal void WriteTo(BigEndianWriter2 writer) {
        for (int i = 0; i < Signature().Length; i++) {
            writer.Write((byte)Signature()[i]);
        }
        writer.Write(Offset);
        writer.Write(Checksum());
        writer.Write(Length);
    }
    /// <summary>
    /// Sums the data as big-endian 32-bit words, treating a final partial word as if padded with
    /// zero bytes; int addition wraps on overflow rather than throwing in the default unchecked
    /// context.
    /// </summary>
    internal static int ComputeChecksum(byte[] data, int offset, int length) {
        int position = offset;
        int end = offset + length;
        int sum = 0;
        int wordCount = length / 4;
        for (int i = 0; i < wordCount; i++) {
            int byte0 = data[position++];
            int byte1 = data[position++];
            int byte2 = data[position++];
            int byte3 = data[position++];
            // The first byte of each word goes in the top eight bits, so bytes 00 00 00 01 add 1.
            sum += byte3 | byte2 << 8 | byte1 << 16 | byte0 << 24;
        }
        // At most three bytes remain after the whole words, and any that lie past the end read as
        // 0. For 6 bytes 00 00 00 01 02 03: the word adds 1, tail0 is 2, tail1 is 3, tail2 is 0,
        // so 0x02030000 is added and the result is 0x02030001. When length is a multiple of 4 all
        // three tails are 0.
        int tail0 = position >= end ? 0 : data[position++];
        int tail1 = position >= end ? 0 : data[position++];
        int tail2 = position >= end ? 0 : data[position];
        sum += tail2 << 8 | tail1 << 16 | tail0 << 24;
        return sum;
    }
}
/// <summary>
/// Maps glyph indices to glyph names and back, loading them from the table bytes on first use, and
/// writes them out again in the same layout.
/// </summary>
internal sealed class GlyphNameTable : LazyBlock {
    private float scale;
    private short ascent;
    private short descent;
    private uint nameCount;
    private uint storageOffset;
    private uint baseOffset;
    private uint minIndex;
    private uint maxIndex;
    /// <summary>
    /// indexByName holds the last glyph seen for each name; duplicateIndices keeps every glyph for
    /// names that occur more than once, and nameByIndex is sorted by glyph index.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, uint> indexByName;
    private System.Collections.Generic.SortedDictionary<uint, string> nameByIndex;
    private System.Collections.Generic.Dictionary<string, uint[]> duplicateIndices;
    private ScaleValue version = new ScaleValue();
    /// <summary>
    /// Standard names are looked up by position, so their order matters: reading turns an index of
    /// 257 or less into one of these entries, and writing turns a matching name back into its
    /// position.
    /// </summary>
    private string[] standardNames = new string[]{StringTable.DecodeString(2109496522), StringTable.DecodeString(2109592264), StringTable.DecodeString(2109592308), StringTable.DecodeString(2109496564), StringTable.DecodeString(2109496544), StringTable.DecodeString(2109496557), StringTable.DecodeString(2109496348), StringTable.DecodeString(2109496333), StringTable.DecodeString(2109496382), StringTable.DecodeString(2109496360), StringTable.DecodeString(2109493555), StringTable.DecodeString(2109496393), StringTable.DecodeString(2109496441), StringTable.DecodeString(2109496430), StringTable.DecodeString(2109494169), StringTable.DecodeString(2109494148), StringTable.DecodeString(2109494192), StringTable.DecodeString(2109494205), StringTable.DecodeString(2109494190), StringTable.DecodeString(2109494234), StringTable.DecodeString(2109494209), StringTable.DecodeString(2109494223), StringTable.DecodeString(2109494261), StringTable.DecodeString(2109494241), StringTable.DecodeString(2109494252), StringTable.DecodeString(2109494043), StringTable.DecodeString(2109494017), StringTable.DecodeString(2109494029), StringTable.DecodeString(2109494073), StringTable.DecodeString(2109494052), StringTable.DecodeString(2109494096), StringTable.DecodeString(2109494080), StringTable.DecodeString(2109494095), StringTable.DecodeString(2109494139), StringTable.DecodeString(2109494117), StringTable.DecodeString(2109493908), StringTable.DecodeString(2109493917), StringTable.DecodeString(2109489834), StringTable.DecodeString(2109492864), StringTable.DecodeString(2109498448), StringTable.DecodeString(2109493893), StringTable.DecodeString(2109492837), StringTable.DecodeString(2109501865), StringTable.DecodeString(2109492608), StringTable.DecodeString(2109501799), StringTable.DecodeString(2109489954), StringTable.DecodeString(2109490159), StringTable.DecodeString(2109492257), StringTable.DecodeString(2109490002), StringTable.DecodeString(2109504217), StringTable.DecodeString(2109493901), StringTable.DecodeString(2109493941), StringTable.DecodeString(2109490065), StringTable.DecodeString(2109489200), StringTable.DecodeString(2109501857), StringTable.DecodeString(2109493949), StringTable.DecodeString(2109490166), StringTable.DecodeString(2109489813), StringTable.DecodeString(2109501517), StringTable.DecodeString(2109493925), StringTable.DecodeString(2109489797), StringTable.DecodeString(2109493933), StringTable.DecodeString(2109493973), StringTable.DecodeString(2109493963), StringTable.DecodeString(2109494011), StringTable.DecodeString(2109493998), StringTable.DecodeString(2109493788), StringTable.DecodeString(2109493348), StringTable.DecodeString(2109493821), StringTable.DecodeString(2109489874), StringTable.DecodeString(2109492872), StringTable.DecodeString(2109489978), StringTable.DecodeString(2109493797), StringTable.DecodeString(2109489805), StringTable.DecodeString(2109490044), StringTable.DecodeString(2109490088), StringTable.DecodeString(2109493805), StringTable.DecodeString(2109489962), StringTable.DecodeString(2109490151), StringTable.DecodeString(2109492265), StringTable.DecodeString(2109490118), StringTable.DecodeString(2109502539), StringTable.DecodeString(2109493845), StringTable.DecodeString(2109493853), StringTable.DecodeString(2109492329), StringTable.DecodeString(2109493829), StringTable.DecodeString(2109489826), StringTable.DecodeString(2109493837), StringTable.DecodeString(2109490126), StringTable.DecodeString(2109490029), StringTable.DecodeString(2109489948), StringTable.DecodeString(2109493877), StringTable.DecodeString(2109489821), StringTable.DecodeString(2109493885), StringTable.DecodeString(2109493861), StringTable.DecodeString(2109493653), StringTable.DecodeString(2109493635), StringTable.DecodeString(2109493680), StringTable.DecodeString(2109494587), StringTable.DecodeString(2109494612), StringTable.DecodeString(2109494605), StringTable.DecodeString(2109494652), StringTable.DecodeString(2109494516), StringTable.DecodeString(2109494272), StringTable.DecodeString(2109494394), StringTable.DecodeString(2109483965), StringTable.DecodeString(2109483980), StringTable.DecodeString(2109483950), StringTable.DecodeString(2109483996), StringTable.DecodeString(2109484005), StringTable.DecodeString(2109484025), StringTable.DecodeString(2109483798), StringTable.DecodeString(2109483777), StringTable.DecodeString(2109483856), StringTable.DecodeString(2109483826), StringTable.DecodeString(2109483808), StringTable.DecodeString(2109483869), StringTable.DecodeString(2109483884), StringTable.DecodeString(2109483854), StringTable.DecodeString(2109483900), StringTable.DecodeString(2109483673), StringTable.DecodeString(2109483658), StringTable.DecodeString(2109483733), StringTable.DecodeString(2109483703), StringTable.DecodeString(2109483685), StringTable.DecodeString(2109483718), StringTable.DecodeString(2109483772), StringTable.DecodeString(2109483535), StringTable.DecodeString(2109483753), StringTable.DecodeString(2109483551), StringTable.DecodeString(2109493424), StringTable.DecodeString(2109494883), StringTable.DecodeString(2109493718), StringTable.DecodeString(2109493725), StringTable.DecodeString(2109493526), StringTable.DecodeString(2109493494), StringTable.DecodeString(2109493446), StringTable.DecodeString(2109494995), StringTable.DecodeString(2109494690), StringTable.DecodeString(2109494760), StringTable.DecodeString(2109495020), StringTable.DecodeString(2109495184), StringTable.DecodeString(2109495238), StringTable.DecodeString(2109472931), StringTable.DecodeString(2109495079), StringTable.DecodeString(2109495119), StringTable.DecodeString(2109473247), StringTable.DecodeString(2109473102), StringTable.DecodeString(2109473199), StringTable.DecodeString(2109473131), StringTable.DecodeString(2109493759), StringTable.DecodeString(2109495015), StringTable.DecodeString(2109472909), StringTable.DecodeString(2109474202), StringTable.DecodeString(2109474452), StringTable.DecodeString(2109473291), StringTable.DecodeString(2109474162), StringTable.DecodeString(2109495084), StringTable.DecodeString(2109495137), StringTable.DecodeString(2109473544), StringTable.DecodeString(2109494932), StringTable.DecodeString(2109494969), StringTable.DecodeString(2109493361), StringTable.DecodeString(2109493665), StringTable.DecodeString(2109495030), StringTable.DecodeString(2109474438), StringTable.DecodeString(2109493733), StringTable.DecodeString(2109472960), StringTable.DecodeString(2109475885), StringTable.DecodeString(2109493588), StringTable.DecodeString(2109493311), StringTable.DecodeString(2109493328), StringTable.DecodeString(2109526089), StringTable.DecodeString(2109494571), StringTable.DecodeString(2109494592), StringTable.DecodeString(2109494333), StringTable.DecodeString(2109495160), StringTable.DecodeString(2109494954), StringTable.DecodeString(2109493383), StringTable.DecodeString(2109495098), StringTable.DecodeString(2109493537), StringTable.DecodeString(2109493259), StringTable.DecodeString(2109493773), StringTable.DecodeString(2109496408), StringTable.DecodeString(2109494854), StringTable.DecodeString(2109474365), StringTable.DecodeString(2109483557), StringTable.DecodeString(2109483904), StringTable.DecodeString(2109493708), StringTable.DecodeString(2109493504), StringTable.DecodeString(2109493576), StringTable.DecodeString(2109493628), StringTable.DecodeString(2109493393), StringTable.DecodeString(2109493406), StringTable.DecodeString(2109493437), StringTable.DecodeString(2109493421), StringTable.DecodeString(2109493475), StringTable.DecodeString(2109493268), StringTable.DecodeString(2109493315), StringTable.DecodeString(2109494533), StringTable.DecodeString(2109494633), StringTable.DecodeString(2109494552), StringTable.DecodeString(2109494431), StringTable.DecodeString(2109494415), StringTable.DecodeString(2109494456), StringTable.DecodeString(2109494437), StringTable.DecodeString(2109494491), StringTable.DecodeString(2109494475), StringTable.DecodeString(2109494497), StringTable.DecodeString(2109494290), StringTable.DecodeString(2109555628), StringTable.DecodeString(2109494320), StringTable.DecodeString(2109494363), StringTable.DecodeString(2109494340), StringTable.DecodeString(2109494378), StringTable.DecodeString(2109494941), StringTable.DecodeString(2109495196), StringTable.DecodeString(2109495181), StringTable.DecodeString(2109495225), StringTable.DecodeString(2109495210), StringTable.DecodeString(2109495254), StringTable.DecodeString(2109495281), StringTable.DecodeString(2109495292), StringTable.DecodeString(2109495278), StringTable.DecodeString(2109495069), StringTable.DecodeString(2109495054), StringTable.DecodeString(2109495106), StringTable.DecodeString(2109494924), StringTable.DecodeString(2109494318), StringTable.DecodeString(2109483763), StringTable.DecodeString(2109483952), StringTable.DecodeString(2109483605), StringTable.DecodeString(2109494899), StringTable.DecodeString(2109494812), StringTable.DecodeString(2109494751), StringTable.DecodeString(2109483927), StringTable.DecodeString(2109483576), StringTable.DecodeString(2109494821), StringTable.DecodeString(2109494892), StringTable.DecodeString(2109494739), StringTable.DecodeString(2109494725), StringTable.DecodeString(2109494976), StringTable.DecodeString(2109494668), StringTable.DecodeString(2109494772), StringTable.DecodeString(2109494794), StringTable.DecodeString(2109494865), StringTable.DecodeString(2109494680), StringTable.DecodeString(2109521779), StringTable.DecodeString(2109596891), StringTable.DecodeString(2109596846), StringTable.DecodeString(2109526465), StringTable.DecodeString(2109597320), StringTable.DecodeString(2109597337), StringTable.DecodeString(2109602777), StringTable.DecodeString(2109602732), StringTable.DecodeString(2109602719), StringTable.DecodeString(2109602706), StringTable.DecodeString(2109526154)};
    /// <summary>
    /// Builds an empty table with version 3.0 and creates no name maps.
    /// </summary>
    internal GlyphNameTable(ProcessingContext context, FontFile font) : base(context, font) {
        version = new ScaleValue((ushort)3, (ushort)0);
        nameCount = 0u;
    }
    /// <summary>
    /// Builds a table to be loaded from a source range; both maps start empty and the version keeps
    /// its default until OnLoad reads it.
    /// </summary>
    internal GlyphNameTable(CodestreamSource source, uint tag, uint offset, uint length) : base(source, tag, offset, length) {
        indexByName = new System.Collections.Generic.Dictionary<string, uint>();
        nameByIndex = new System.Collections.Generic.SortedDictionary<uint, string>();
    }
    /// <summary>
    /// Builds a version 2.0 table from a name-to-glyph dictionary, which is kept as given, not
    /// copied. If two names share a glyph, the one enumerated later ends up in nameByIndex.
    /// </summary>
    internal GlyphNameTable(ProcessingContext context, FontFile font, System.Collections.Generic.Dictionary<string, uint> names) : base(context, font) {
        version = new ScaleValue((ushort)2, (ushort)0);
        nameCount = 0u;
        indexByName = names;
        nameByIndex = new System.Collections.Generic.SortedDictionary<uint, string>();
        foreach (System.Collections.Generic.KeyValuePair<string, uint> entry in names) {
            nameByIndex[entry.Value] = entry.Key;
        }
        // Setting isLoaded marks the table as already filled, so the name maps supplied here are
        // what the accessors return.
        isLoaded = true;
    }
    public static string GetTableTag() {
        return StringTable.DecodeString(2109475274);
    }
    public float GetRatio() {
        EnsureLoaded();
        return version.GetScaleFactor();
    }
    public ScaleValue VersionInfo() {
        EnsureLoaded();
        return version;
    }
    public float Scale() {
        EnsureLoaded();
        return scale;
    }
    internal void Scale(float value) {
        scale = value;
    }
    public short Ascent() {
        EnsureLoaded();
        return ascent;
    }
    internal void Ascent(short value) {
        ascent = value;
    }
    public short Descent() {
        EnsureLoaded();
        return descent;
    }
    internal void Descent(short value) {
        descent = value;
    }
    public uint NameCount() {
        EnsureLoaded();
        return nameCount;
    }
    internal void NameCount(uint value) {
        nameCount = value;
    }
    public uint StorageOffset() {
        EnsureLoaded();
        return storageOffset;
    }
    public uint BaseOffset() {
        EnsureLoaded();
        return baseOffset;
    }
    public uint MinIndex() {
        EnsureLoaded();
        return minIndex;
    }
    public uint MaxIndex() {
        EnsureLoaded();
        return maxIndex;
    }
    /// <summary>
    /// Falls back to the standard list by position only for versions 1.0 and 3.0 and only when the
    /// glyph has no own name; otherwise an unmapped index gives the text of the empty token. For
    /// example, with version 3.0 and no maps entry, index 3 returns the fourth standard name.
    /// </summary>
    public string GetName(uint index) {
        EnsureLoaded();
        if (!nameByIndex.ContainsKey(index)) {
            if (version.GetPrimaryPart() == 1 && version.GetSecondaryPart() == 0 || version.GetPrimaryPart() == 3 && version.GetSecondaryPart() == 0) {
                if (index < standardNames.Length) {
                    return standardNames[index];
                }
            }
        }
        if (nameByIndex.ContainsKey(index)) {
            return nameByIndex[index];
        }
        return NamedToken.GetEmpty().GetText();
    }
    /// <summary>
    /// An unknown name returns 0, the same as a name mapped to glyph 0, so callers cannot tell the
    /// two apart from the result.
    /// </summary>
    public uint LookupIndex(string name) {
        EnsureLoaded();
        if (!indexByName.ContainsKey(name)) {
            return 0u;
        }
        return indexByName[name];
    }
    /// <summary>
    /// Returns every glyph recorded for a duplicated name; otherwise a one-element array holding
    /// the mapped glyph, or 0 for an unknown name.
    /// </summary>
    public uint[] GetIndices(string name) {
        EnsureLoaded();
        if (duplicateIndices != null && duplicateIndices.ContainsKey(name)) {
            return duplicateIndices[name];
        }
        uint index = 0u;
        if (indexByName.ContainsKey(name)) {
            index = indexByName[name];
        }
        return new uint[]{index};
    }
    public bool IsEmpty() {
        EnsureLoaded();
        // Version 3.0 counts as empty whatever the maps hold; any other version is empty only when
        // no names are mapped.
        return version.GetPrimaryPart() == 3 && version.GetSecondaryPart() == 0 || indexByName.Count == 0;
    }
    internal override void OnSave(BigEndianReader2 reader) {
        base.OnSave(reader);
    }
    internal override void OnLoad(BigEndianReader2 reader) {
        if (reader == null) {
            return;
        }
        base.OnLoad(reader);
        // Seeks to the table's own offset first, because the reader is shared and may be
        // positioned anywhere; the header fields follow in the same order ReadData writes them.
        reader.SetPosition((long)GetOffset());
        version.LoadEncodedBytes(reader.ReadBytes(4));
        scale = reader.ReadFixed();
        ascent = reader.ReadInt16();
        descent = reader.ReadInt16();
        nameCount = reader.ReadUInt32();
        storageOffset = reader.ReadUInt32();
        baseOffset = reader.ReadUInt32();
        minIndex = reader.ReadUInt32();
        maxIndex = reader.ReadUInt32();
        // Only versions 2.0 and 4.0 carry per-glyph data; any other version stops after the header
        // and leaves the maps as they were.
        if (version.GetPrimaryPart() == 2 && version.GetSecondaryPart() == 0) {
            ushort glyphCount = reader.ReadUInt16Raw();
            // A glyph count that differs from the value arnf gives is only traced, and the count
            // read here is still used.
            if (glyphCount != GetHeader().GetCodingSetup().arnf()) {
                NoOpLogger.Trace(StringTable.DecodeString(2109592303));
            }
            ushort[] nameIndices = new ushort[glyphCount];
            ushort highestIndex = 0;
            for (int i = 0; i < glyphCount; i++) {
                ushort nameIndex = reader.ReadUInt16Raw();
                // Indices of 32768 or more are traced and replaced by 0, so they cannot raise
                // highestIndex or point at a custom name.
                if (nameIndex >= 32768) {
                    NoOpLogger.Trace(string.Format(StringTable.DecodeString(2109592107), i, nameIndex));
                    nameIndex = 0;
                }
                nameIndices[i] = nameIndex;
                if (nameIndex > highestIndex) {
                    highestIndex = nameIndex;
                }
            }
            // Indices 0 to 257 name standard entries and 258 upward name custom strings stored
            // after the index array, so the highest index fixes how many strings to read. For
            // example, a highest index of 260 gives 3 custom names, for 258, 259 and 260.
            int customCount = highestIndex > 257 ? highestIndex - 257 : 0;
            string[] customNames = new string[customCount];
            for (int i = 0; i < customCount; i++) {
                // Each custom string is preceded by a one-byte length, so a name holds at most 255
                // bytes.
                byte nameLength = reader.ReadByte();
                customNames[i] = reader.ReadString(nameLength, StringTable.DecodeString(2109587461));
            }
            for (uint glyph = 0u; glyph < glyphCount; glyph++) {
                uint nameIndex = nameIndices[glyph];
                // The bound is 258 plus customCount; with 3 custom names any index below 261 is
                // accepted, and index 259 maps to customNames[1].
                if (nameIndex < 257 + customCount + 1) {
                    if (nameIndex <= 257u) {
                        nameByIndex[glyph] = standardNames[nameIndex];
                    } else {
                        nameByIndex[glyph] = customNames[nameIndex - 257 - 1];
                    }
                    // When the name already belongs to an earlier glyph, AddDuplicate records both
                    // before indexByName is overwritten, because it reads the earlier glyph from
                    // indexByName.
                    if (indexByName.ContainsKey(nameByIndex[glyph])) {
                        AddDuplicate(nameByIndex[glyph], glyph);
                    }
                    indexByName[nameByIndex[glyph]] = glyph;
                }
            }
        } else if (version.GetPrimaryPart() == 4 && version.GetSecondaryPart() == 0) {
            // Version 4.0 stores one value per glyph and no strings; each glyph's name is built by
            // formatting that value, for as many glyphs as arnf gives.
            for (uint glyph = 0u; glyph < GetHeader().GetCodingSetup().arnf(); glyph++) {
                nameByIndex[glyph] = string.Format(StringTable.DecodeString(2109592165), reader.ReadUInt16Raw());
                indexByName[nameByIndex[glyph]] = glyph;
            }
        }
    }
    /// <summary>
    /// A directly built table is serialized from its fields; otherwise the base class supplies the
    /// data, presumably the bytes as loaded.
    /// </summary>
    internal override void ReadData(out byte[] data, out uint length, out uint checksum) {
        if (IsDirect()) {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
                using (BigEndianWriter writer = new BigEndianWriter(stream, true)) {
                    writer.yhe(version.GetEncodedBytes());
                    writer.yhe(scale);
                    writer.yhe(ascent);
                    writer.yhe(descent);
                    writer.yhf(nameCount);
                    writer.yhf(storageOffset);
                    writer.yhf(baseOffset);
                    writer.yhf(minIndex);
                    writer.yhf(maxIndex);
                    // Names are written only for version 2.0, matching OnLoad, which reads them
                    // only for that version.
                    if (version.GetPrimaryPart() == 2 && version.GetSecondaryPart() == 0) {
                        WriteNames(writer);
                    }
                    // PadAndFinish turns the written stream into the output array, its length and
                    // its checksum.
                    PadAndFinish(writer, stream, out data, out length, out checksum);
                    return;
                }
            }
        }
        base.ReadData(out data, out length, out checksum);
    }
    /// <summary>
    /// Writes the version 2.0 name data: a glyph count, one index per glyph, then the custom
    /// strings with one-byte lengths.
    /// </summary>
    private void WriteNames(BigEndianWriter writer) {
        // The count is the number of mapped names, and glyphs 0 up to count minus 1 are written in
        // order, with 0 for any gap.
        int count = nameByIndex.Count;
        writer.yhe((ushort)count);
        System.Collections.Generic.List<byte> customNames = new System.Collections.Generic.List<byte>();
        ushort nextCustomIndex = 258;
        for (uint index = 0u; index < count; index++) {
            if (!nameByIndex.ContainsKey(index)) {
                writer.yhe((ushort)0);
            } else {
                string name = nameByIndex[index];
                // A name found in the standard list is written as its position there; any other
                // name gets the next custom index from 258 upward. For example, glyph 0 named the
                // fourth standard name and glyph 1 named abc produce 2, 3, 258, then the bytes 3,
                // a, b, c.
                int standardIndex = System.Array.IndexOf(standardNames, name);
                if (standardIndex != -1) {
                    writer.yhe((ushort)standardIndex);
                } else {
                    writer.yhe(nextCustomIndex);
                    nextCustomIndex++;
                    customNames.Add((byte)name.Length);
                    if (customNames.Capacity < customNames.Count + name.Length) {
                        customNames.Capacity += name.Length * 10;
                    }
                    // Each char is stored as its low byte only.
                    foreach (char ch in name) {
                        customNames.Add((byte)ch);
                    }
                }
            }
        }
        // The custom string block is written only when at least one custom name was assigned.
        if (nextCustomIndex != 258) {
            writer.yhe(customNames.ToArray());
        }
    }
    /// <summary>
    /// Records an extra glyph for a name already in indexByName. The first call for a name stores
    /// the earlier glyph from indexByName plus the new one, and later calls append, so a name on
    /// glyphs 5, 9 and 12 ends with 5, 9, 12.
    /// </summary>
    private void AddDuplicate(string name, uint index) {
        if (duplicateIndices == null) {
            duplicateIndices = new System.Collections.Generic.Dictionary<string, uint[]>();
        }
        if (!duplicateIndices.ContainsKey(name)) {
            duplicateIndices[name] = new uint[]{indexByName[name], index};
            return;
        }
        uint[] indices = duplicateIndices[name];
        System.Array.Resize(ref indices, indices.Length + 1);
        indices[indices.Length - 1] = index;
        duplicateIndices[name] = indices;
    }
    /// <summary>
    /// Copies all header fields and, for versions 2.0, 2.20480 and 4.0, the name maps from another
    /// glyph-name table; a null source does nothing and any other block type throws.
    /// </summary>
    internal override void OnLoadFrom(LazyBlock other) {
        if (other == null) {
            return;
        }
        GlyphNameTable source = other as GlyphNameTable;
        if (source == null) {
            throw new RenderException2(StringTable.DecodeString(2109591952));
        }
        // The version is cloned so later changes to one table's version do not reach the other;
        // calling the source's accessors also runs its EnsureLoaded before its maps are read
        // below.
        version = source.VersionInfo().Clone() as ScaleValue;
        scale = source.Scale();
        ascent = source.Ascent();
        descent = source.Descent();
        nameCount = source.NameCount();
        storageOffset = source.StorageOffset();
        baseOffset = source.BaseOffset();
        minIndex = source.MinIndex();
        maxIndex = source.MaxIndex();
        // Existing entries are cleared first so names from the previous content do not mix with
        // the copied ones.
        if (indexByName != null) {
            indexByName.Clear();
        }
        if (nameByIndex != null) {
            nameByIndex.Clear();
        }
        if (version.GetPrimaryPart() == 2 && version.GetSecondaryPart() == 0 || version.GetPrimaryPart() == 2 && version.GetSecondaryPart() == 20480 || version.GetPrimaryPart() == 4 && version.GetSecondaryPart() == 0) {
            if (source.indexByName != null) {
                if (indexByName == null) {
                    indexByName = new System.Collections.Generic.Dictionary<string, uint>();
                }
                if (nameByIndex == null) {
                    nameByIndex = new System.Collections.Generic.SortedDictionary<uint, string>();
                }
                // Names are copied from the source's index-to-name map and indexByName is rebuilt
                // from it, with AddDuplicate keeping every glyph of a repeated name.
                foreach (System.Collections.Generic.KeyValuePair<uint, string> entry in source.nameByIndex) {
                    nameByIndex[entry.Key] = entry.Value;
                    if (indexByName.ContainsKey(entry.Value)) {
                        AddDuplicate(entry.Value, entry.Key);
                    }
                    indexByName[entry.Value] = entry.Key;
                }
            }
        }
    }
}
