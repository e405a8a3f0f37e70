/// <summary>
/// Gathers several small, independent helpers: a matrix source with a clamped size and scale, a
/// block-scan loop, wrappers that clone drawing objects, a serialization surrogate list, a grid
/// cell key, a byte stream base, a fixed-point gray converter and plain state holders. The classes
/// share no state; each keeps its own fields. ScaledMatrix sends every size and scale change
/// through its setters so that clamping applies. BlockScanner walks a cursor, resets at restart
/// points, and tries a fast decode before falling back to the full block decode. YCbCrConverter
/// fills its lookup table once and reads only three of its sections when producing gray bytes.
/// </summary>
internal class ScaledMatrix : IMutable, IScaled, ICounter {
    /// <summary>
    /// The parameterless constructor keeps this default as is, without passing it through
    /// NormalizeSize.
    /// </summary>
    private int size = 5;
    private double scale = 1d;
    public ScaledMatrix(int size, double scale) {
        SetSize(size);
        SetScale(scale);
    }
    public ScaledMatrix() {
    }
    /// <summary>
    /// Reads the size and scale through the virtual getters, so overrides of those getters change
    /// the matrix that is built.
    /// </summary>
    public virtual double[,] BuildMatrix() {
        return MatrixFactory.Create(GetCount(), GetScale());
    }
    public virtual int GetCount() {
        return this.size;
    }
    public virtual void SetSize(int size) {
        this.size = MatrixFactory.NormalizeSize(size);
    }
    public virtual double GetScale() {
        return scale;
    }
    public virtual void SetScale(double scale) {
        // Clamps the scale to at least 0.001, so SetScale(0) or SetScale(-2) both store 0.001.
        this.scale = System.Math.Max(0.001, scale);
    }
    public int GetIndex() {
        // Integer division picks the middle index: size 5 gives 2, and size 4 also gives 2.
        return GetCount() / 2;
    }
    public void ResizeTo(int size) {
        SetSize(size);
    }
}
internal sealed class BlockScanner : ScanDecoderBase {
    public BlockScanner(int component, BlockBitReader reader, BlockCursor cursor, DecodeOptions options, ImageRegion region) : base(component, reader, cursor, options, region) {
    }
    protected override void Process() {
        BlockCursor cursor = GetCursor();
        // Both flags are read once before the loop, so changes made during the scan are not seen.
        bool refining = ((IRefinable)this).IsRefining();
        bool fastPath = this.CanUseFastPath();
        while (cursor.HasNext()) {
            // At a restart point the cursor steps past it and the decoder state is reset before
            // any further block is decoded.
            if (cursor.AtRestart()) {
                cursor.MoveNext();
                ((ScanDecoder)this).Reset();
            }
            // Because of short-circuiting, MoveNext is called here only on the fast, non-refining
            // path. A false result, or a failed fast decode, falls through to the full
            // DecodeBlock.
            if (fastPath && !refining && cursor.MoveNext()) {
                FastDecodeResult result = ScanDecoder.TryDecodeFast(fastState);
                if (!result.Failed) {
                    this.DecodeBlock(result.Value);
                    continue;
                }
            }
            this.DecodeBlock();
        }
    }
}
internal static class DrawingWrappers {
    public static DrawableImage Wrap(System.Drawing.Image image) {
        // The image is passed to the holder directly, unlike the attributes and pen below, which
        // are cloned.
        return new ImageHolder(image);
    }
    public static ImageAttributesWrapper2 Wrap(System.Drawing.Imaging.ImageAttributes attributes) {
        // Cloning gives the wrapper its own copy, so later changes to or disposal of the caller's
        // object do not affect it.
        return new ImageAttributesWrapper2((System.Drawing.Imaging.ImageAttributes)attributes.Clone());
    }
    public static PenHandle Wrap(System.Drawing.Pen pen) {
        return new PenHandle((System.Drawing.Pen)pen.Clone());
    }
}
internal sealed class SurrogateRegistry {
    /// <summary>
    /// A list of pairs rather than a dictionary, so entries keep insertion order and a type may
    /// appear more than once.
    /// </summary>
    private readonly System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<System.Type, System.Runtime.Serialization.ISerializationSurrogate>> surrogates;
    private FormatterWrapper selector;
    public SurrogateRegistry() {
        surrogates = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Type, System.Runtime.Serialization.ISerializationSurrogate>>();
    }
    public static SurrogateRegistry CreateDefault() {
        SurrogateRegistry registry = new SurrogateRegistry();
        // The plain constructor leaves the selector null; only this factory sets one.
        registry.SetSelector(new DefaultFormatterWrapper());
        return registry;
    }
    public FormatterWrapper GetSelector() {
        return this.selector;
    }
    public void SetSelector(FormatterWrapper selector) {
        this.selector = selector;
    }
    public System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<System.Type, System.Runtime.Serialization.ISerializationSurrogate>> GetSurrogates() {
        // Returns the live list, so callers can add or remove entries directly.
        return surrogates;
    }
    public void AddSurrogate<T>(System.Runtime.Serialization.ISerializationSurrogate surrogate) {
        if (surrogate == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405859175), ResourceStrings.GetString(-1405859156));
        }
        // The key is the generic argument T, not the surrogate's runtime type, and repeated calls
        // for the same T append further entries.
        GetSurrogates().Add(new System.Collections.Generic.KeyValuePair<System.Type, System.Runtime.Serialization.ISerializationSurrogate>(typeof(T), surrogate));
    }
}
internal sealed class Span {
    public double start;
    public double end;
    /// <summary>
    /// Starts at long.MinValue.
    /// </summary>
    public long sentinel = -9223372036854775808L;
    public Span() {
    }
}
internal sealed class CellKey : WeightedBase, System.IEquatable<CellKey> {
    private readonly int row;
    private readonly int column;
    private readonly int hash;
    public CellKey(int row, int column) {
        this.row = row;
        this.column = column;
        // Row in the upper bits plus column: row 2, column 3 gives 2*65536+3 = 131075.
        this.hash = (row << 16) + column;
    }
    public override System.ValueType GetWeight() {
        // Scales 0.25 by 1/sqrt(2) for each zero index. (0,0) gives 0.125, (0,3) gives about
        // 0.177, and any other cell gives 0.25. The double is returned boxed.
        return 0.25 * Normalization(row) * Normalization(this.column);
    }
    public override int GetHashCode() {
        return this.hash;
    }
    public override bool Equals(object obj) {
        return Equals(obj as CellKey);
    }
    public bool Equals(CellKey other) {
        if (other == null) {
            return false;
        }
        if (ReferenceEquals(this, other)) {
            return true;
        }
        if (GetType() != other.GetType()) {
            return false;
        }
        // Equality compares only the combined hash values, so (1,0) and (0,65536) compare equal.
        return GetHashCode() == other.GetHashCode();
    }
    private static double Normalization(int index) {
        if (index != 0) {
            return 1d;
        }
        return 0.7071067811865475;
    }
}
internal abstract partial class ByteStream : System.IDisposable {
    public abstract bool CanSeek();
    public abstract void SetLength2(long length);
    public abstract long Seek2(long offset, int origin);
    public abstract void SetPosition(long position);
    protected ByteStream() {
    }
    public virtual void Close() {
        // Dispose forwards here, so subclasses put their cleanup in Release(true).
        Release(true);
        System.GC.SuppressFinalize(this);
    }
    public void Dispose() {
        Close();
    }
    protected virtual void Release(bool disposing) {
    }
    public virtual int ReadByte() {
        // Returns -1 when Read yields no bytes, and otherwise the byte widened to 0..255.
        byte[] buffer = new byte[1];
        if (Read(buffer, 0, 1) == 0) {
            return -1;
        }
        return buffer[0];
    }
    public virtual void WriteByte(byte value) {
        byte[] buffer = new byte[1];
        buffer[0] = value;
        Write(buffer, 0, 1);
    }
}
internal sealed class YCbCrConverter : ColorTransformBase {
    /// <summary>
    /// Holds 2048 entries: eight sections of 256, one per channel coefficient.
    /// </summary>
    private static readonly int[] lookupTable;
    public YCbCrConverter(IProcessor processor) {
        this.processor = processor;
        this.outputFormat = PixelFormat2.Gray8;
    }
    static YCbCrConverter() {
        // Values are 16.16 fixed point. 32768 is one half, used for rounding, and 8388608 is 128
        // shifted left 16 for the chroma offset.
        int[] table = new int[2048];
        for (int i = 0; i <= 255; i++) {
            table[i] = ToFixed(0.299) * i;
            table[i + 256] = ToFixed(0.587) * i;
            table[i + 512] = ToFixed(0.114) * i + 32768;
            table[i + 768] = -ToFixed(0.16874) * i;
            table[i + 1024] = -ToFixed(0.33126) * i;
            table[i + 1280] = ToFixed(0.5) * i + 8388608 + 32768 - 1;
            table[i + 1536] = -ToFixed(0.41869) * i;
            table[i + 1792] = -ToFixed(0.08131) * i;
        }
        lookupTable = table;
    }
    protected override byte ComponentCount() {
        return 1;
    }
    protected override void ConvertRgbBytes(byte[] source, byte[] destination) {
        int target = 0;
        int[] table = lookupTable;
        // Source bytes are consumed as R,G,B triples; a length that is not a multiple of three
        // makes the last step read past the array and throw.
        for (int i = 0; i < source.Length; i += 3) {
            byte red = source[i];
            byte green = source[i + 1];
            byte blue = source[i + 2];
            // The sum is shifted, since + binds tighter than >>. For white,
            // (19595+38470+7471)*255+32768 = 65536*255+32768, and shifting by 16 gives 255.
            destination[target++] = (byte)(table[red] + table[green + 256] + table[blue + 512] >> 16);
        }
    }
    protected override void ConvertPixels(int[] pixels, int offset, int count, byte[] destination, int destinationOffset = 0) {
        int target = destinationOffset;
        byte[] output = destination;
        int[] table = lookupTable;
        for (int i = offset; i < offset + count; i++) {
            int pixel = pixels[i];
            // Red is taken from bits 16–23, green from bits 8–15 and blue from bits 0–7; any
            // higher bits are ignored.
            int red = pixel >> 16 & 255;
            int green = pixel >> 8 & 255;
            int blue = pixel & 255;
            output[target++] = (byte)(table[red] + table[green + 256] + table[blue + 512] >> 16);
        }
    }
    private static int ToFixed(double value) {
        // Adds one half before truncating, so 0.299 becomes 19595 and 0.5 becomes 32768.
        return (int)(value * 65536d + 0.5);
    }
}
internal sealed class EncoderState2 {
    private int width;
    private int height;
    private PointFlags[] blocks;
    private double[] coefficients;
    private double[] quantTable;
    public EncoderState2() {
    }
    /// <summary>
    /// Each overload pair stands in for a property getter and setter.
    /// </summary>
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
    public PointFlags[] GetBlocks() {
        return this.blocks;
    }
    public void SetBlocks(PointFlags[] blocks) {
        this.blocks = blocks;
    }
    public double[] GetCoefficients() {
        return this.coefficients;
    }
    public void SetCoefficients(double[] coefficients) {
        this.coefficients = coefficients;
    }
    public double[] GetQuantTable() {
        return this.quantTable;
    }
    public void SetQuantTable(double[] quantTable) {
        this.quantTable = quantTable;
    }
}
internal sealed class StringList : System.Collections.CollectionBase {
    public StringList() {
    }
    public void AddItem(string item) {
        // CollectionBase's List accepts any object, but this method only ever adds strings, which
        // the indexer's cast relies on.
        List.Add(item);
    }
    public string this[int index] {
        get {
            return (string)List[index];
        }
    }
}
