/*
 * The code gathers separate pieces of an imaging library, and only the raster image class keeps
 * state through several calls. A serializer reads a payload whose size depends on a kind byte. A
 * font resolver asks a queue of custom folders first and then falls back to a system resolver. An
 * unsafe cache maps hashed integer keys to pointers to color bytes. A glyph encoding table is
 * filled by registered readers, and a runner builds per-channel costs and a label selection. The
 * other types cover profile sequence helpers, an RGB matrix and curve transform, a static bridge
 * that dispatches through an embedded resource handle, and a PNG image whose properties live in
 * one ImageInfo2 object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Drawing;

/// <summary>
/// Reads one payload from the stream in a fixed order: a value taken from the context, one byte
/// handed to the payload, a kind-dependent length, and then that many data bytes.
/// </summary>
internal sealed class PayloadSerializer
{
    private Tf stream;
    private sy context;
    public PayloadSerializer(sy context, Tf stream)
    {
        this.stream = stream;
        this.context = context;
    }
    public void WritePayload(hy payload)
    {
        this.stream.d(this.context.njs().d().x);
        // The kind is read back from the payload only after this first stream byte has been passed
        // to it, so this read must stay ahead of the switch.
        payload.d(this.stream.kdp());
        int length = 0;
        byte kind = payload.lxw();
        // Kind 0 casts the context to yy, which throws InvalidCastException for any other type,
        // and passes it three further stream reads in left-to-right order. Kind 3 reads one value
        // n and takes 3n+2 bytes, so n = 4 gives 14. Every other kind keeps length 0 and installs
        // an empty array.
        switch (kind)
        {
            case 0:
                length = ((yy)this.context).d(this.stream.kdp(), this.stream.kdr(), this.stream.kdp());
                break;
            case 3:
                length = this.stream.kdr() * 3 + 2;
                break;
        }
        // The array is installed first and then filled through the payload's getter, which is
        // called again on each pass, one stream read per element.
        payload.d(new byte[length]);
        for (int i = 0; i < payload.d().Length; i++)
        {
            payload.d()[i] = this.stream.kdp();
        }
    }
}
/// <summary>
/// A singleton that checks the custom folder queue first and uses FontResolver only when the queue
/// yields null, so custom fonts win over system fonts with the same family and style.
/// </summary>
internal sealed class FontFallbackResolver : gg
{
    private FontFallbackResolver() { }
    private static readonly FontFallbackResolver instance = new FontFallbackResolver();
    /// <summary>
    /// A null array throws before the queue is touched. The replace flag is passed to the queue
    /// before any folder is enqueued, and an empty array still passes the flag. Null entries inside
    /// the array are enqueued unchanged.
    /// </summary>
    public void AddFontFolders(string[] sourceFolders, bool replace)
    {
        if (sourceFolders == null)
        {
            throw new ArgumentNullException("sourceFolders");
        }
        ((Em)PendingItemQueue.GetInstance()).d(replace);
        foreach (string folder in sourceFolders)
        {
            PendingItemQueue.GetInstance().EnqueueText(folder);
        }
    }
    public string[] GetFontFolders()
    {
        string[] customFolders = ((Em)PendingItemQueue.GetInstance()).d();
        string[] systemFolders = ((Em)FontResolver.Instance()).d();
        // Custom folders come first and system folders follow. For example, 2 custom and 3 system
        // folders give 5 entries, with the custom ones at indices 0 and 1.
        string[] folders = new string[customFolders.Length + systemFolders.Length];
        customFolders.CopyTo(folders, 0);
        systemFolders.CopyTo(folders, customFolders.Length);
        return folders;
    }
    public void ClearCache()
    {
        // Only the custom queue is reset; the system resolver is not affected.
        PendingItemQueue.GetInstance().ResetItems();
    }
    public override FontDescriptor3 FindFont(string familyName, FontStyle style)
    {
        // Because of ??, the system resolver is consulted only when the custom lookup returns
        // null.
        return PendingItemQueue.GetInstance().FindFont(familyName, style) ?? FontResolver.Instance().FindFont(familyName, style);
    }
    public override FontDescriptor3 FindFont(string familyName, FontStyle style, string fallbackName)
    {
        // Only the system lookup receives the fallback name; the custom lookup matches on family
        // and style alone.
        return PendingItemQueue.GetInstance().FindFont(familyName, style) ?? FontResolver.Instance().FindFontWithFallback(familyName, style, fallbackName);
    }
    public FontDescriptor3 GetDefaultFont()
    {
        // The default font always comes from the system resolver, whatever folders have been
        // added.
        return FontResolver.Instance().GetDefaultFont();
    }
    public static FontFallbackResolver Instance()
    {
        return instance;
    }
}

/// <summary>
/// A fixed-size table with one entry per slot and no probing. A Store to an occupied slot
/// overwrites the entry, and a lookup whose key differs from the stored one is a miss.
/// </summary>
internal sealed class HashCache
{
    private readonly BufferView[] entries;
    private readonly int mask = 0;
    private readonly int channelCount = 0;
    internal HashCache(int capacity, int channelCount)
    {
        // The capacity is doubled and rounded up to a power of two so that a bit mask can replace
        // modulo. For example, capacity 100 becomes 200 and then 256, giving mask 255.
        int size = capacity * 2;
        size = NextPowerOfTwo(size);
        this.entries = HashCache.AllocateEntries(size);
        // The mask is taken from the allocated length and not from size, because allocation may
        // have halved the array. Halving a power of two keeps a power of two, so the mask stays
        // all ones.
        this.mask = this.entries.Length - 1;
        this.channelCount = channelCount;
    }
    private static BufferView[] AllocateEntries(int count)
    {
        // Each failed allocation halves the count and tries again. A count of 2 or less is never
        // attempted and throws at once.
        while (count > 2)
        {
            try
            {
                return new BufferView[count];
            }
            catch (OutOfMemoryException)
            {
                count = count / 2;
            }
        }
        throw new OutOfMemoryException("ColorsPalette: failed to allocate buffer");
    }
    public int ComputeHash(int key)
    {
        // This is the 32-bit finalizer of MurmurHash3. Unsigned shifts keep the sign bit from
        // smearing, the multiplications wrap in the default unchecked context, and the final AND
        // keeps the result inside 0..mask.
        int mixed = ((key ^ (int)((uint)key >> 16)) * unchecked((int)0x85ebca6b));
        int scrambled = ((mixed ^ (int)((uint)mixed >> 13)) * unchecked((int)0xc2b2ae35));
        return ((scrambled ^ (int)((uint)scrambled >> 16)) & this.mask);
    }
    /// <summary>
    /// The index is expected to come from ComputeHash of the same key. A hit needs Flag 1 and the
    /// stored key, kept in Count, to equal key. Three bytes are always copied, a fourth when
    /// channelCount &gt; 3 and a fifth when &gt; 4, so color must have room for that many.
    /// </summary>
    internal unsafe bool TryGet(int key, int index, byte* color)
    {
        ref BufferView entry = ref this.entries[index];
        if (entry.Flag == 1 && entry.Count == key)
        {
            *color = *entry.Data;
            color[1] = entry.Data[1];
            color[2] = entry.Data[2];
            if (this.channelCount > 3)
            {
                color[3] = entry.Data[3];
            }
            if (this.channelCount > 4)
            {
                color[4] = entry.Data[4];
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Only the pointer is stored, with no copy. The bytes must therefore stay valid and unchanged
    /// for as long as this slot may be read.
    /// </summary>
    internal unsafe void Store(int key, int index, byte* color)
    {
        ref BufferView entry = ref this.entries[index];
        entry.Count = key;
        entry.Data = color;
        entry.Flag = 1;
    }
    /// <summary>
    /// Spreads the highest set bit of value-1 into every lower bit and then adds one. For example,
    /// 200 gives 199, then 255, then 256, and 256 stays 256. Zero returns 0, and values above 2^30
    /// wrap to a negative result.
    /// </summary>
    private static int NextPowerOfTwo(int value)
    {
        value--;
        value |= (value >> 1);
        value |= (value >> 2);
        value |= (value >> 4);
        value |= (value >> 8);
        value |= (value >> 16);
        return (value + 1);
    }
}
/// <summary>
/// Binds this handler to zTXt chunks. CreateFilter ignores both its reader and its length and
/// returns a new wj on every call.
/// </summary>
internal sealed class TextChunkHandler : ej
{
    public TextChunkHandler() { }
    public override aj ChunkType()
    {
        return aj.zTXt;
    }
    protected override BlockSerializerBase CreateFilter(Tt reader, int length)
    {
        return new wj();
    }
}
/// <summary>
/// Each constructor registers two readers with the base: one for a list of codes and one for ranges
/// of codes. Both add code-to-index entries through the base.
/// </summary>
internal sealed class GlyphMap : Nk
{
    internal GlyphMap(long offset, long length) : base(offset, length)
    {
        this.RegisterReaders();
    }
    internal GlyphMap(long offset)
        : base(offset)
    {
        this.RegisterReaders();
    }
    public int GetCodeCount()
    {
        return this.cuj;
    }
    protected override string Name()
    {
        return "encoding";
    }
    public bool ContainsGlyph(ContextInfo glyph)
    {
        return this.cui.ContainsKey(glyph);
    }
    public int GetGlyphIndex(ContextInfo glyph)
    {
        // The lookup is delegated to the base; ContainsGlyph can be used first to check that the
        // mapping exists.
        return base.d(glyph);
    }
    public int GetKeyCount()
    {
        return this.cui.Keys.Count;
    }
    private void RegisterReaders()
    {
        this.d(new Nk.agj(this.ReadCodes));
        this.d(new Nk.c(this.ReadRanges));
    }
    private void ReadCodes(TableReader reader)
    {
        // The count is read first, then one code per entry. The code read at position i maps to
        // index i, so the first code maps to 0.
        for (int count = reader.kcr(), index = 0; index < count; index++)
        {
            ushort code = reader.kcr();
            this.d(new GlyphId(code), index);
        }
    }
    private void ReadRanges(TableReader reader)
    {
        // Each range reads first, last and startIndex, and maps every code from first to last
        // inclusive to startIndex plus its offset. For example, 65..67 starting at 10 maps 65→10,
        // 66→11 and 67→12, and a range with last < first adds nothing.
        int rangeCount = reader.kcr();
        for (int range = 0; range < rangeCount; range++)
        {
            int first = (int)reader.kcr();
            int last = (int)reader.kcr();
            int startIndex = (int)reader.kcr();
            for (int code = first; code < last + 1; code++)
            {
                this.d(new GlyphId(code), startIndex + code - first);
            }
        }
    }
}
/// <summary>
/// The model is created lazily, with 64 and options.b(), by whichever AddSamples overload runs
/// first. Until then HasConverged throws, while Evaluate and EvaluateAll return null. All three
/// overloads create the model the same way.
/// </summary>
internal sealed class SegmentationRunner
{
    private readonly MetadataOptions options;
    private Tn model;
    public SegmentationRunner(MetadataOptions options)
    {
        this.options = options;
    }
    public static SegmentationRunner CreateDefault()
    {
        return new SegmentationRunner(new MetadataOptions());
    }
    public static SegmentationRunner Create(MetadataOptions options)
    {
        return new SegmentationRunner(options);
    }
    public void AddSamples(int index, double[,] samples)
    {
        if (this.model == null)
        {
            this.model = new Tn(64, this.options.b());
        }
        this.model.d(index, samples);
    }
    public void AddSamples(int index, double[] samples)
    {
        if (this.model == null)
        {
            this.model = new Tn(64, this.options.b());
        }
        this.model.d(index, samples);
    }
    public void AddSamples(int index, int[] samples)
    {
        if (this.model == null)
        {
            this.model = new Tn(64, this.options.b());
        }
        this.model.d(index, samples);
    }
    public bool HasConverged()
    {
        if (this.model == null)
        {
            throw new CodecException2("BalanceConfigure is not initialized");
        }
        return this.model.kem();
    }
    /// <summary>
    /// Width and height are pushed into the model before the evaluation. Any failure is rethrown as
    /// DecoderException, carrying only the inner message text.
    /// </summary>
    public en Evaluate(int width, int height)
    {
        if (this.model == null)
        {
            return null;
        }
        try
        {
            this.model.d(width);
            this.model.v(height);
            return this.EvaluateAll();
        }
        catch (Exception ex)
        {
            throw new DecoderException("ComputeMode: failed due to the next exception - " + ex.Message);
        }
    }
    /// <summary>
    /// For each channel 0..options.b()-1, the runner builds probabilities and scores, computes
    /// bounds from the same three options, selects labels and appends them to the result. Nested
    /// wrapping chains messages, for example "ComputeMode: atom mode failed … - ComputeMode: error
    /// during computing selection - …".
    /// </summary>
    public en EvaluateAll()
    {
        if (this.model == null)
        {
            return null;
        }
        try
        {
            int channel;
            int[] selection;
            en result = new en(this.options.b());
            for (channel = 0; channel < this.options.b(); channel++)
            {
                Kn layer = this.model.ken(channel);
                Nn probabilities = this.BuildProbabilities(channel, this.model);
                un scores = this.BuildScores(channel, this.model);
                // The same bounds call is repeated inside BuildProbabilities and BuildScores, so
                // all three must use identical options for the level ranges to agree.
                int[][] bounds = layer.d(this.options.c(), this.options.v(), this.options.m());
                selection = this.SelectLabels(probabilities, scores, bounds);
                if (selection == null)
                {
                    throw new ga(string.Format("Atom: got path cost provider returned null for images layout - {0}", selection));
                }
                result.d(layer.d(), selection, probabilities.d(selection), scores.d(selection));
            }
            return result;
        }
        catch (Exception ex)
        {
            throw new DecoderException("ComputeMode: atom mode failed due to the next exception - " + ex.Message);
        }
    }
    public Nn BuildProbabilities(int channel, Tn model)
    {
        try
        {
            // bounds[0][c] and bounds[1][c] are the inclusive lowest and highest levels evaluated
            // for column c.
            Nn costs = new Nn(model.c(), this.options.v(), this.options.d());
            Kn layer = model.ken(channel);
            int[][] bounds = layer.d(this.options.c(), this.options.v(), this.options.m());
            Dictionary<int, int> histogram = new Dictionary<int, int>();
            for (int column = 0; column < model.c(); column++)
            {
                In source = layer.izd(column);
                for (int level = bounds[0][column]; level <= bounds[1][column]; level++)
                {
                    // The histogram is cleared for every level because source.d fills it anew each
                    // time.
                    histogram.Clear();
                    source.d(level, histogram);
                    double cost = 0d;
                    int total = 0;
                    foreach (KeyValuePair<int, int> pair in histogram)
                    {
                        int amount = pair.Value;
                        if (amount > 0)
                        {
                            cost += costs.d(amount, model.d());
                            total += amount;
                        }
                    }
                    // The positive counts must add up to model.d(). For example, counts {3:2, 7:5}
                    // total 7, which passes only when model.d() is 7.
                    if (total != model.d())
                    {
                        throw new ga(string.Format("ComputeRawCommonAlphaCost: total amount of heights in the histogram ({0}) does not match the image rows ({1})", total, model.d()));
                    }
                    costs.d(column, level, cost);
                }
            }
            return costs;
        }
        catch (Exception ex)
        {
            throw new DecoderException("ComputeMode: error during computing raw cost - " + ex.Message);
        }
    }
    public un BuildScores(int channel, Tn model)
    {
        try
        {
            un costs = new un(model.c(), this.options.v());
            Kn layer = model.ken(channel);
            int[][] bounds = layer.d(this.options.c(), this.options.v(), this.options.m());
            for (int column = 0; column < model.c(); column++)
            {
                In source = layer.izd(column);
                // Weights are paired with the entries of source.d() by position in enumeration
                // order, so both must have the same count and order.
                System.Collections.Generic.List<double> weights = source.iur(0.25);
                if (weights == null || source == null || source.d() == null || weights.Count != source.d().Count)
                {
                    throw new ga("ComputeLightCost: error while computing raw light costs");
                }
                for (int level = bounds[0][column]; level <= bounds[1][column]; level++)
                {
                    double cost = 0d;
                    int index = 0;
                    foreach (KeyValuePair<int, int> pair in source.d())
                    {
                        cost += costs.d(weights[index], pair.Key, pair.Value, level);
                        index++;
                    }
                    costs.d(column, level, cost, model.v());
                }
            }
            return costs;
        }
        catch (Exception ex)
        {
            throw new DecoderException("ComputeMode: error during computing raw light cost - " + ex.Message);
        }
    }
    public int[] SelectLabels(Nn probabilities, un scores, int[][] bounds)
    {
        try
        {
            // The selector first finds a best candidate from probabilities, scores and bounds,
            // then turns that candidate into the per-column selection array.
            Yn selector = new Yn(probabilities.c(), this.options.B(), this.options);
            int best = selector.d(probabilities, scores, bounds);
            return selector.d(best, probabilities);
        }
        catch (Exception ex)
        {
            throw new DecoderException("ComputeMode: error during computing selection - " + ex.Message);
        }
    }
}
[MarkerAttribute2]
internal static partial class IndexSequences
{
    /// <summary>
    /// A null profile gives false. Otherwise the result is true when the count is at least 2^bits.
    /// For example, bits 8 needs 256, so 300 passes and 255 fails; bits 0 needs 1, so an empty
    /// profile fails.
    /// </summary>
    [MarkerAttribute2]
    public static bool HasMinimumCount(ColorProfile2 profile, int bits)
    {
        int? count = profile == null
            ? default(int?)
            : profile.eoiFd();
        double? value = count == null
            ? default(double?)
            : (double)count.GetValueOrDefault();
        double threshold = Math.Pow(2, (double)bits);
        return value.GetValueOrDefault() >= threshold && value != null;
    }
    /// <summary>
    /// Returns the count of profile.d() with no deduplication done here. A null profile throws.
    /// </summary>
    [MarkerAttribute2]
    public static int CountUnique(ColorProfile2 profile)
    {
        return profile.d().Count;
    }
    /// <summary>
    /// The dictionary is presized to eoiFd(), and each value is tallied, so [5, 5, 2] gives {5:2,
    /// 2:1}. A negative count makes the constructor throw.
    /// </summary>
    [MarkerAttribute2]
    public static IDictionary<int, int> CountOccurrences(ColorProfile2 profile)
    {
        Dictionary<int, int> counts = new Dictionary<int, int>(profile.eoiFd());
        foreach (int value in profile.d())
        {
            int current;
            if (counts.TryGetValue(value, out current))
            {
                counts[value] = current + 1;
            }
            else
            {
                counts[value] = 1;
            }
        }
        return counts;
    }
    /// <summary>
    /// This is an iterator, so profile.v(-2, null) is called, and a null profile fails, only when
    /// enumeration starts, not at this call.
    /// </summary>
    [MarkerAttribute2]
    public static IEnumerable<int> EnumerateValues(ColorProfile2 profile)
    {
        const int start = -2;
        foreach (int value in profile.v(start, null))
        {
            yield return value;
        }
    }
    /// <summary>
    /// The same reference, including both null, gives true. A single null or differing counts give
    /// false. Otherwise the elements are compared by eoiFv index, stopping at the first mismatch,
    /// so two empty profiles are equal.
    /// </summary>
    [MarkerAttribute2]
    public static bool AreEqual(ColorProfile2 first, ColorProfile2 second)
    {
        bool equal = first == second;
        if (equal)
        {
            return true;
        }
        int count = first != null
            ? first.eoiFd()
            : 0;
        if (first == null || second == null || count != (second != null
            ? second.eoiFd()
            : 0))
        {
            return false;
        }
        equal = true;
        for (int i = 0; i < count; i++)
        {
            equal = first.eoiFv(i) == second.eoiFv(i);
            if (!equal)
            {
                break;
            }
        }
        return equal;
    }
}
/// <summary>
/// Holds a 3×3 matrix and three tone curves read from the profile. Initialize must run before
/// Convert.
/// </summary>
internal sealed class RgbMatrixTransform : Nq
{
    private float[] matrix = new float[9];
    private readonly ColorEntry[] curves = new ColorEntry[3];
    public RgbMatrixTransform() { }
    public override void Initialize()
    {
        // Only profiles whose connection space is PELVILIA are accepted here.
        if (this.jif().ifz().B != ColorSpaceSignature.PelviliaData)
        {
            throw new eJ();
        }
        base.Initialize();
        // Each colorant fills one matrix column, with red X, Y, Z going to 0, 3 and 6, so that row
        // i times (r, g, b) yields component i.
        this.ReadColorant(FormatCode.RedColorantTag, (byte)0, (byte)3, (byte)6);
        this.ReadColorant(FormatCode.GreenColorantTag, (byte)1, (byte)4, (byte)7);
        this.ReadColorant(FormatCode.BlueColorantTag, (byte)2, (byte)5, (byte)8);
        // When jig() is true, Convert applies the curves and then the matrix. Otherwise the matrix
        // comes first, and ProfileClassNames.d must accept the matrix or InvalidSignatureException
        // is thrown.
        if (this.jig())
        {
            this.curves[0] = this.d(FormatCode.RedTrcTag);
            this.curves[1] = this.d(FormatCode.GreenTrcTag);
            this.curves[2] = this.d(FormatCode.BlueTrcTag);
        }
        else
        {
            this.curves[0] = this.d(FormatCode.RedTrcTag);
            this.curves[1] = this.d(FormatCode.GreenTrcTag);
            this.curves[2] = this.d(FormatCode.BlueTrcTag);
            if (!ProfileClassNames.d(this.matrix))
            {
                throw new InvalidSignatureException();
            }
        }
        this.curves[0].d();
        this.curves[1].d();
        this.curves[2].d();
    }
    public override void Convert(float[] values)
    {
        // B and b bracket the conversion, both working in place on the same array. For example,
        // with red 1 and green and blue 0 after the curves, values[0] becomes XJ.d(matrix[0]).
        this.B(values);
        if (this.jig())
        {
            float red = this.curves[0].d(values[0]);
            float green = this.curves[1].d(values[1]);
            float blue = this.curves[2].d(values[2]);
            values[0] = XJ.d(this.matrix[0] * red + this.matrix[1] * green + this.matrix[2] * blue);
            values[1] = XJ.d(this.matrix[3] * red + this.matrix[4] * green + this.matrix[5] * blue);
            values[2] = XJ.d(this.matrix[6] * red + this.matrix[7] * green + this.matrix[8] * blue);
        }
        else
        {
            float x = XJ.v(values[0]);
            float y = XJ.v(values[1]);
            float z = XJ.v(values[2]);
            values[0] = this.curves[0].d(ProfileClassNames.v(this.matrix[0] * x + this.matrix[1] * y + this.matrix[2] * z));
            values[1] = this.curves[1].d(ProfileClassNames.v(this.matrix[3] * x + this.matrix[4] * y + this.matrix[5] * z));
            values[2] = this.curves[2].d(ProfileClassNames.v(this.matrix[6] * x + this.matrix[7] * y + this.matrix[8] * z));
        }
        this.b(values);
    }
    private void ReadColorant(FormatCode tag, byte xIndex, byte yIndex, byte zIndex)
    {
        // A missing tag throws MalformedDataException, and a tag of another type fails the cast to
        // wJ.
        wJ colorant = (wJ)this.jif().d(tag);
        if (colorant == null)
        {
            throw new MalformedDataException();
        }
        this.matrix[xIndex] = colorant.d().d;
        this.matrix[yIndex] = colorant.d().v;
        this.matrix[zIndex] = colorant.d().c;
    }
}
/// <summary>
/// Every call goes through the handle from EmbeddedResources with the resource stream, a fixed key
/// string and boxed arguments. The returned object is unboxed, so a result of another type throws
/// InvalidCastException.
/// </summary>
internal static class ReflectionBridge
{
    private static int code;
    /// <summary>
    /// The static constructor runs Initialize once, before the first member of the class is used.
    /// </summary>
    static ReflectionBridge()
    {
        Initialize();
    }
    public static int ResolveStringCode(string value)
    {
        object[] args = new object[1];
        args[0] = value;
        return (int)EmbeddedResources.GetHandle().jpl(EmbeddedResources.GetResourceStream(), "xFZU*(4;", args);
    }
    public static bool HasValueSet(int? value)
    {
        // Forwards with strict set to false. Boxing a null int? passes a null reference.
        return HasValueSet(value, false);
    }
    private static void Initialize()
    {
        EmbeddedResources.GetHandle().d(EmbeddedResources.GetResourceStream(), "1Cli*(4;", (object[])null);
    }
    private static int GetCode()
    {
        return (int)EmbeddedResources.GetHandle().jpl(EmbeddedResources.GetResourceStream(), "\\&n`xFZU*Z4;", (object[])null);
    }
    public static int ConvertFlag(bool value)
    {
        object[] args = new object[1];
        args[0] = (object)value;
        return (int)EmbeddedResources.GetHandle().jpl(EmbeddedResources.GetResourceStream(), "zmCp*(4;", args);
    }
    private static bool HasValueSet(int? value, bool strict)
    {
        object[] args = new object[2];
        args[0] = (object)value;
        args[1] = (object)strict;
        return (bool)EmbeddedResources.GetHandle().jpl(EmbeddedResources.GetResourceStream(), "zmCp*LXP4;", args);
    }
}
/// <summary>
/// PNG image whose size, color type, resolutions, palette and title are read from and written to
/// one ImageInfo2 held in info. Most properties pair that access with a HasNameMatch call.
/// </summary>
[Codec(MarkerKind.Png)]
internal sealed class RasterImage : PixelBuffer3, IReadinessCheck
{
    [Exposed]
    private ImageInfo2 info;
    [Constructor]
    private RasterImage() { }
    public RasterImage(int width, int height) : this(width, height, PixelFormat2.Truecolor) { }
    public RasterImage(string fileName) : this(fileName, PixelFormat2.Truecolor) { }
    public RasterImage(RasterImageBase image) : this(image, PixelFormat2.Truecolor) { }
    /// <summary>
    /// A null name throws. When the decoded image is a RasterImage whose native color type is
    /// indexed, IndexedColor replaces the requested format, so asking for Truecolor on an indexed
    /// PNG keeps it indexed.
    /// </summary>
    public RasterImage(string fileName, PixelFormat2 format)
    {
        if (fileName == null)
        {
            throw new ArgumentNullException("fileName");
        }
        IImageReader reader = new IImageReader(fileName);
        if (reader.d() is RasterImage)
        {
            if (((RasterImage)reader.d()).GetNativeData().GetColorType() == PixelFormat2.IndexedColor)
            {
                this.InitializeFrom(reader, ((RasterImage2)reader.d()).Bounds(), reader.d().ReadInt(), PixelFormat2.IndexedColor);
                return;
            }
            this.InitializeFrom(reader, ((RasterImage2)reader.d()).Bounds(), reader.d().ReadInt(), format);
            return;
        }
        this.InitializeFrom(reader, ((RasterImage2)reader.d()).Bounds(), reader.d().ReadInt(), format);
    }
    public RasterImage(RasterImageBase image, PixelFormat2 format)
    {
        IImageReader reader = new IImageReader(image);
        // The image is cast to RasterImage2 for Bounds, so any other type throws
        // InvalidCastException.
        this.InitializeFrom(reader, ((RasterImage2)image).Bounds(), image.ReadInt(), format);
    }
    public RasterImage(Stream stream)
    {
        IImageReader reader = new IImageReader(stream);
        this.InitializeFrom(reader, ((RasterImage2)reader.d()).Bounds(), reader.d().ReadInt(), PixelFormat2.Truecolor);
    }
    public RasterImage(int width, int height, PixelFormat2 format)
    {
        this.InitializeNew(width, height, format);
    }
    public RasterImage(EncoderSettings settings, int width, int height)
    {
        ImageInfo2 nativeData = new ImageInfo2(settings);
        nativeData.SetHeight((uint)width);
        nativeData.SetWidth((uint)height);
        this.ApplyNative(nativeData);
    }
    /// <summary>
    /// Used by Create. When the host is an i2, it receives a back-reference to this image before
    /// the native data is applied.
    /// </summary>
    private RasterImage(ImageInfo2 nativeData, IStreamProcessor host)
    {
        this.Host = host;
        i2 target = host as i2;
        if (target != null)
        {
            target.d = this;
        }
        this.ApplyNative(nativeData);
    }
    /// <summary>
    /// Bit depth times the channel count: Truecolor depth 8 gives 24, TruecolorWithAlpha depth 8
    /// gives 32, and 16-bit GrayscaleWithAlpha gives 32. An unlisted color type returns the plain
    /// depth.
    /// </summary>
    public override int GetBitsPerPixel()
    {
        switch (this.info.GetColorType())
        {
            case PixelFormat2.Grayscale:
                return this.GetNativeData().GetBitDepth();
            case PixelFormat2.Truecolor:
                return this.GetNativeData().GetBitDepth() * 3;
            case PixelFormat2.IndexedColor:
                return this.GetNativeData().GetBitDepth();
            case PixelFormat2.GrayscaleWithAlpha:
                return this.GetNativeData().GetBitDepth() * 2;
            case PixelFormat2.TruecolorWithAlpha:
                return this.GetNativeData().GetBitDepth() * 4;
        }
        return this.GetNativeData().GetBitDepth();
    }
    public override int ReadInt()
    {
        return (int)this.GetNativeData().GetWidth();
    }
    public override double GetHorizontalResolution()
    {
        // One native flag gates both resolutions. Setting either one makes both getters read
        // native values instead of the base values.
        if (this.GetNativeData().GetHasTransparencyChunk())
        {
            return this.GetNativeData().GetGamma();
        }
        return base.GetHorizontalResolution();
    }
    public override void SetHorizontalResolution(double resolution)
    {
        this.GetNativeData().SetGamma(resolution);
        this.GetNativeData().SetHasTransparencyChunk(true);
    }
    public override ColorFormat GetDefaultFormat()
    {
        this.HasNameMatch(NameHelper.Passthrough(null));
        // An unlisted color type throws ArgumentOutOfRangeException.
        switch (this.GetNativeData().GetColorType())
        {
            case PixelFormat2.Grayscale:
                return ColorFormat.Grayscale8;
            case PixelFormat2.Truecolor:
                return ColorFormat.Rgb24Format();
            case PixelFormat2.IndexedColor:
                return ColorFormat.Indexed8Format();
            case PixelFormat2.GrayscaleWithAlpha:
                return ColorFormat.GrayAlpha8Format();
            case PixelFormat2.TruecolorWithAlpha:
                return ColorFormat.Rgba32Format();
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    public override double GetVerticalResolution()
    {
        this.HasNameMatch(NameHelper.Passthrough(null));
        if (!this.GetNativeData().GetHasTransparencyChunk())
        {
            return base.GetVerticalResolution();
        }
        return this.GetNativeData().GetResolution();
    }
    public override void SetVerticalResolution(double resolution)
    {
        this.GetNativeData().SetResolution(resolution);
        this.GetNativeData().SetHasTransparencyChunk(true);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }
    public override int Bounds()
    {
        return (int)this.GetNativeData().GetHeight();
    }
    public override bool IsPremultiplied()
    {
        this.HasNameMatch(NameHelper.Passthrough(null));
        return this.info.IsPacked();
    }
    public override void SetIsPremultiplied(bool value)
    {
        this.info.SetIsPacked(value);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }
    public override bool Compact()
    {
        this.HasNameMatch(NameHelper.Passthrough(null));
        return this.info.HasAlpha();
    }
    public override ColorMap2 GetFillColor()
    {
        this.HasNameMatch(NameHelper.Passthrough(null));
        return this.info.GetBackground();
    }
    public override void SetFillColor(ColorMap2 color)
    {
        this.info.SetBackground(color);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }
    public override bool ClearState()
    {
        this.HasNameMatch(NameHelper.Passthrough(null));
        return this.info.GetInterlaced();
    }
    public override void MarkDirty(bool value)
    {
        this.info.SetInterlaced(value);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }
    public override ColorMap2 GetColorMapValue()
    {
        this.HasNameMatch(NameHelper.Passthrough(null));
        return this.info.GetChromaticity();
    }
    public override void SetColorMapValue(ColorMap2 value)
    {
        this.info.SetChromaticity(value);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }
    public bool GetOwner()
    {
        this.HasNameMatch(NameHelper.Passthrough(null));
        // True only when the rendering intent equals exactly 1.
        return this.info.GetRenderingIntent() == 1;
    }
    public bool IsReady2()
    {
        this.HasNameMatch(NameHelper.Passthrough(null));
        return this.GetOwner();
    }
    public override ImageFormat2 GetFileFormat()
    {
        return ImageFormat2.Png;
    }
    protected override bool CheckLock(RasterImage2.LockKind kind)
    {
        // Read and Write locks are always allowed; other kinds are decided by the base.
        if (kind == RasterImage2.LockKind.Write || kind == RasterImage2.LockKind.Read)
        {
            return true;
        }
        return base.CheckLock(kind);
    }
    internal override IImageSource GetImageSource()
    {
        return this.GetNativeData();
    }
    internal ImageInfo2 GetNativeData()
    {
        return this.info;
    }
    internal void SetNative(ImageInfo2 nativeData)
    {
        this.info = nativeData;
        this.SetColorProfile(this.info.GetPalette());
    }
    internal override ColorProfile2 GetDefaultDepth()
    {
        // A profile from the base takes priority. The native palette is returned only when the
        // base yields null.
        ColorProfile2 profile = base.GetDefaultDepth();
        if (profile == null && this.GetNativeData() != null)
        {
            return this.GetNativeData().GetPalette();
        }
        return profile;
    }
    internal override bool TryAttach(ColorProfile2 profile)
    {
        // When the base refuses, attaching succeeds only if the native info already has a palette,
        // which is then replaced. Native info without a palette stays without one, and false is
        // returned.
        bool attached = base.TryAttach(profile);
        if (!attached)
        {
            attached = this.GetNativeData().GetPalette() != null;
            if (attached)
            {
                this.GetNativeData().SetPalette(profile);
            }
        }
        return attached;
    }
    public override DateTime GetFileTimestamp(bool useDefault)
    {
        this.HasNameMatch(NameHelper.Passthrough(null));
        DateTime timestamp;
        // The native title is parsed as a date unless useDefault is set. A parse failure falls
        // back to the base.
        if (!useDefault && ObjectHelper.TryParseDate(this.GetNativeData().GetTitle(), out timestamp, false))
        {
            return timestamp;
        }
        return base.GetFileTimestamp(useDefault);
    }
    protected override void OnColorProfileChanged(ColorProfile2 oldProfile, ColorProfile2 newProfile)
    {
        // The native palette is updated before the base is notified.
        this.info.SetPalette(newProfile);
        base.OnColorProfileChanged(oldProfile, newProfile);
    }
    public override ImageBase GetSourceFrame(object[] args)
    {
        return new EncoderSettings();
    }
    public override ImageBase CreateOptions()
    {
        EncoderSettings settings = new EncoderSettings(this.GetNativeData());
        this.HasNameMatch(NameHelper.Passthrough(null));
        return settings;
    }
    internal override void RefreshOwner()
    {
        // Writes the current UTC time in the sortable "s" format into the title, the same field
        // GetFileTimestamp tries to parse.
        this.GetNativeData().SetTitle(DateTime.UtcNow.ToString("s"));
        base.RefreshOwner();
    }
    internal static RasterImage Create(ImageInfo2 nativeData, IStreamProcessor host)
    {
        return new RasterImage(nativeData, host);
    }
    protected override void SaveTo(Stream stream)
    {
        // PrepareState runs before the options are built from the native data. The image height
        // and title are then passed to the writer.
        ObjectHelper.PrepareState(this);
        EncoderSettings settings = this.CreateOptions() as EncoderSettings;
        PngWriter.WriteImage(stream, this, settings, this.Bounds(), this.GetNativeData().GetTitle());
    }
    protected override void DrawCell(int width, int height)
    {
        this.GetNativeData().SetWidth((uint)height);
        this.GetNativeData().SetHeight((uint)width);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }
    private void InitializeFrom(IStreamProcessor source, int width, int height, PixelFormat2 format)
    {
        // Host is set before anything else. An Sj source supplies the native data directly, and
        // width, height and format are then ignored.
        this.Host = source;
        Sj native = source as Sj;
        if (native != null)
        {
            this.SetNative(native.d());
            return;
        }
        // For indexed color, the reader's native info, palette included, is taken over before
        // InitializeNew. InitializeNew then reapplies that info unchanged instead of building a
        // new one.
        if (format == PixelFormat2.IndexedColor)
        {
            this.SetNative(((RasterImage)((IImageReader)source).d()).GetNativeData());
            this.InitializeNew(width, height, format);
            return;
        }
        this.InitializeNew(width, height, format);
    }
    private void InitializeNew(int width, int height, PixelFormat2 format)
    {
        // Both sizes are checked before any state changes, so a zero or negative height throws Xa
        // and leaves the image untouched.
        if (height <= 0)
        {
            throw new Xa("The height of the image must be greater than zero.");
        }
        if (width <= 0)
        {
            throw new Xa("The width of the image must be greater than zero.");
        }
        if (format == PixelFormat2.IndexedColor)
        {
            this.ApplyNative(this.GetNativeData());
            return;
        }
        // Every non-indexed format starts from a fresh ImageInfo2 with a bit depth of 8.
        this.SetNative(new ImageInfo2());
        this.GetNativeData().SetColorType(format);
        this.GetNativeData().SetWidth((uint)height);
        this.GetNativeData().SetHeight((uint)width);
        this.GetNativeData().SetBitDepth((byte)8);
        this.ApplyNative(this.GetNativeData());
    }
    private void ApplyNative(ImageInfo2 nativeData)
    {
        this.SetNative(nativeData);
    }
}
