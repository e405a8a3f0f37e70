/*
 * Holds a set of small internal types that largely stand apart from one another. The largest,
 * PpmImageReader, parses a header of signature, width, height and maximum value from a seekable
 * stream. It then serves rectangles of interleaved three-byte pixels as three cached planes of
 * offset samples. CertificateReader2 keeps state across ReadSingle calls, so one stream can yield
 * several items, including each entry of a sequence it unpacks. The remaining types wrap a value
 * or forward to other code: a fixed-range integer, an encodable signature bundle, a
 * memory-buffered stream, a bookmark-writing field updater, a layout step with a fallback, and
 * lookup, comparer and label helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using ZenbeMex;

internal sealed class DefaultPresetSource : ProfileBase
{
    internal DefaultPresetSource() : base(StringTable.cgza(1247614429), true, ColorKind2.ezlr, ConditionFactory.Combine(new Condition2[] { ConditionFactory.OfItem(ColorKind2.ezlr), ConditionFactory.alag }))
    {
    }
}

internal sealed class MemoryBackedStream : lqc
{
    /// <summary>
    /// The buffer that GetStream hands out; FlushToBase and both SaveTo overloads read it back.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly MemoryStream m_stream = new MemoryStream();

    public MemoryBackedStream(Stream stream) : base(stream)
    { }

    public MemoryBackedStream(Stream stream, int capacity, bool throwHex) : base(stream, capacity, throwHex)
    { }

    protected override void FlushToBase()
    {
        // MemoryStream.ToArray copies the whole buffer regardless of its position, so the full
        // contents go to cqmu together with the constant 48 in a single call.
        cqmu(48, m_stream.ToArray());
    }

    public override void SaveTo(Asn1Encodable c)
    {
        c.bqox((Stream)m_stream, StringTable.cgza(1246006018));
    }

    public override void SaveTo(Asn1Object c)
    {
        c.bqox((Stream)m_stream, StringTable.cgza(1246006018));
    }

    public override Stream GetStream()
    {
        return m_stream;
    }
}

internal sealed class MeasuredSizeNode : ComponentBase2
{
    private SizeF m_size;

    public MeasuredSizeNode()
    {
    }

    protected override void zfi()
    {
        // Stores the size from dvsi().dayv() when zfi runs; until then GetMeasuredSize returns an
        // empty SizeF (0 by 0).
        SetMeasuredSize(dvsi().dayv());
    }

    public SizeF GetMeasuredSize()
    {
        return m_size;
    }

    private void SetMeasuredSize(SizeF size)
    {
        m_size = size;
    }
}

internal sealed class EmptyPlaceholder
{
    public EmptyPlaceholder()
    {
    }
}

internal sealed class DimensionKey : Segment2, IEquatable<DimensionKey>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly SampleTable m_source;

    /// <summary>
    /// The base constructor runs before this body, so the null-conditional fallbacks let it accept
    /// a null source. The caller then sees the ArgumentNullException below rather than a
    /// NullReferenceException.
    /// </summary>
    public DimensionKey(SampleTable source) : base(TagKind2.Clut, source?.GetDataLength() ?? 1, source?.GetSampleCount() ?? 1)
    {
        m_source = source ?? throw new ArgumentNullException(StringTable.cgza(1246196020));
    }

    public SampleTable GetSource()
    {
        return m_source;
    }

    public override bool Equals(Segment2 other)
    {
        // Equal only when the base comparison holds, the other object is also a DimensionKey, and
        // the two sources compare equal.
        return base.Equals(other) && other is DimensionKey x && GetSource().Equals(x.GetSource());
    }

    public bool Equals(DimensionKey other)
    {
        // The cast routes the call to the Segment2 overload, so both overloads share one rule and
        // this one does not call itself.
        return ((Segment2)this).Equals(other);
    }
}

internal sealed class OpacityApplier : feb
{
    public OpacityApplier(AttributeSource2 parameters) : base(AttributeKind.Opacity, parameters)
    {
    }

    internal override void zhb(float value)
    {
        evpu().cfgh().dpty(value);
    }
}

internal sealed class PpmImageReader : nty
{
    private Stream m_imageStream;
    private int m_position;
    private int m_bitsPerSample;
    private byte[] m_lineBytes;
    /// <summary>
    /// Stands in for caller descriptors that are not kind 3, so the object returned in that case is
    /// overwritten by the next such call.
    /// </summary>
    private IntRasterBuffer m_lastInterval;

    public PpmImageReader(lqs filename) : this(ByteConversion.UnusedHelper.adby(filename, StringTable.cgza(1247024161)))
    {
    }

    public PpmImageReader(string filename) : this(ByteConversion.UnusedHelper.adby(filename, StringTable.cgza(1247024161)))
    {
    }

    /// <summary>
    /// Three planes, one per component, each holding the cached rectangle's samples row by row; the
    /// read loop fills all three in one pass.
    /// </summary>
    private int[][] m_intervals = new int[3][];
    /// <summary>
    /// Geometry of the block held in m_intervals. Channels and Precision act as its left column and
    /// top row, and Rank and Scale as its width and height.
    /// </summary>
    private IntRasterBuffer m_streamSource = new IntRasterBuffer();
    public PpmImageReader(Stream stream)
    {
        m_imageStream = stream;

        try
        {
            // The header is read in order: signature, width into czgv, height into czgw, then the
            // maximum value. ReadNumber consumes the single byte after the maximum value, which
            // leaves m_position at the first pixel byte.
            ReadHeader();
            SkipWhitespaces();
            czgv = ReadNumber();
            SkipWhitespaces();
            czgw = ReadNumber();
            SkipWhitespaces();
            ReadNumber(); // Skip MaxColor
        }
        catch
        {
            // On any failure the stream is disposed and dropped before the exception is rethrown,
            // so a failed construction keeps no open stream.
            stream.Dispose();
            m_imageStream = null;
            throw;
        }
        czgx = 3; // Only available for RGB
        m_bitsPerSample = 8;
    }

    // Samples are shifted so that they are centred around zero.
    public static int SampleOffset = 128;

    public override void asif()
    {
        // Releases the stream and all cached buffers; the reader cannot serve samples afterwards.
        m_imageStream.Dispose();
        m_imageStream = null;
        m_intervals[0] = null;
        m_intervals[1] = null;
        m_intervals[2] = null;
        m_lineBytes = null;
    }

    public override int asig(int component)
    {
        if (component < 0 || component > 2)
        {
            throw new ArgumentException();
        }
        return m_bitsPerSample;
    }

    public override int asif(int component)
    {
        if (component < 0 || component > 2)
        {
            throw new ArgumentException();
        }
        return 0;
    }

    public override SampleFormatDescriptor asif(SampleFormatDescriptor rectangle, int component)
    {
        if (component < 0 || component > 2)
        {
            throw new ArgumentException();
        }

        // A descriptor whose kind is not 3 is replaced by the shared m_lastInterval with the same
        // geometry, and that object is what gets returned.
        if (rectangle.GetKind() != 3)
        {
            if (m_lastInterval == null)
                m_lastInterval = new IntRasterBuffer(rectangle.Channels, rectangle.Precision, rectangle.Rank, rectangle.Scale);
            else
            {
                m_lastInterval.Channels = rectangle.Channels;
                m_lastInterval.Precision = rectangle.Precision;
                m_lastInterval.Rank = rectangle.Rank;
                m_lastInterval.Scale = rectangle.Scale;
            }
            rectangle = m_lastInterval;
        }

        // Check if we need to read a new array for the specified plane.
        if (m_intervals[component] == null || // This plane is not yet read
            m_streamSource.Channels > rectangle.Channels || m_streamSource.Precision > rectangle.Precision || // The left or top border changed
            m_streamSource.Channels + m_streamSource.Rank < rectangle.Channels + rectangle.Rank ||
            m_streamSource.Precision + m_streamSource.Scale < rectangle.Precision + rectangle.Scale)
        {
            // Plane arrays only grow: a smaller request reuses a larger buffer, so a plane's
            // length can exceed Rank × Scale.
            if (m_intervals[component] == null ||
                m_intervals[component].Length < rectangle.Rank * rectangle.Scale)
            {
                m_intervals[component] = new int[rectangle.Rank * rectangle.Scale];
            }

            rectangle.SetValue(m_intervals[component]);

            // The other two planes are sized as well, because the row loop fills all three at
            // once.
            int next = (component + 1) % 3;
            if (m_intervals[next] == null || m_intervals[next].Length < rectangle.Rank * rectangle.Scale)
            {
                m_intervals[next] = new int[rectangle.Rank * rectangle.Scale];
            }

            next = (component + 2) % 3;
            if (m_intervals[next] == null || m_intervals[next].Length < rectangle.Rank * rectangle.Scale)
            {
                m_intervals[next] = new int[rectangle.Rank * rectangle.Scale];
            }

            m_streamSource.Channels = rectangle.Channels;
            m_streamSource.Precision = rectangle.Precision;
            m_streamSource.Rank = rectangle.Rank;
            m_streamSource.Scale = rectangle.Scale;

            if (m_lineBytes == null || m_lineBytes.Length < 3 * rectangle.Rank)
            {
                m_lineBytes = new byte[3 * rectangle.Rank];
            }

            int[] plane0 = m_intervals[0];
            int[] plane1 = m_intervals[1];
            int[] plane2 = m_intervals[2];
            try
            {
                int end = rectangle.Precision + rectangle.Scale;
                for (int y = rectangle.Precision; y < end; y++)
                {
                    // Each row starts at m_position + y × 3 × czgv + 3 × left. Example: width 640,
                    // row 2 and left column 10 give m_position + 3840 + 30, and 3 × Rank bytes are
                    // read from there.
                    m_imageStream.Seek(m_position + y * 3 * czgv + 3 * rectangle.Channels, SeekOrigin.Begin);
                    StreamHelper2.ReadExactly(m_imageStream, m_lineBytes, 0, 3 * rectangle.Rank);

                    // Rows are unpacked from their last pixel backward, taking three bytes per
                    // pixel into plane 2, 1 and then 0, so within a pixel the bytes run plane 0,
                    // 1, 2. Example: with Rank 2, bytes a0 a1 a2 b0 b1 b2 put b at row index 1 and
                    // a at index 0.
                    int ptr = (y - rectangle.Precision) * rectangle.Rank + rectangle.Rank - 1;
                    for (int x = 3 * rectangle.Rank - 1; x >= 0; ptr--)
                    {
                        // Subtracting SampleOffset (128) maps bytes 0 to 255 onto -128 to 127; for
                        // example, byte 200 becomes 72.
                        plane2[ptr] = (m_lineBytes[x--] & 255) - SampleOffset;
                        plane1[ptr] = (m_lineBytes[x--] & 255) - SampleOffset;
                        plane0[ptr] = (m_lineBytes[x--] & 255) - SampleOffset;
                    }
                }
            }
            catch (IOException ex)
            {
                cis.apxk(ex);
            }

            m_intervals[0] = plane0;
            m_intervals[1] = plane1;
            m_intervals[2] = plane2;
            // A fresh read leaves the requested data at offset 0 with a stride equal to the
            // requested width.
            rectangle.SetValue(m_intervals[component]);
            rectangle.LowerBound = 0;
            rectangle.UpperBound = rectangle.Rank;
        }
        else
        {
            // The requested array already exists in cache.
            rectangle.SetValue(m_intervals[component]);
            // On a cache hit, the offset points at the requested corner inside the cached block
            // and the stride stays the cached width. Example: a cached block at left 0, top 0 and
            // width 100, with a request at left 5, top 3, gives LowerBound 305 and UpperBound 100.
            rectangle.LowerBound = (rectangle.Precision - m_streamSource.Precision) * m_streamSource.Rank + rectangle.Channels - m_streamSource.Channels;
            rectangle.UpperBound = m_streamSource.Rank;
        }

        rectangle.IsSigned = false;
        return rectangle;
    }

    public override SampleFormatDescriptor asih(SampleFormatDescriptor rectangle, int component)
    {
        // Returns a compact copy: the caller's array, or a new width × height one, receives the
        // samples with offset 0 and a stride equal to the width, apart from the internal planes.
        if (rectangle.GetKind() != 3)
            rectangle = new IntRasterBuffer(rectangle.Channels, rectangle.Precision, rectangle.Rank, rectangle.Scale);

        int[] old = (int[])rectangle.GetValue();
        int width = rectangle.Rank, height = rectangle.Scale;

        // The caller's array is set aside so that asif can point the descriptor at an internal
        // plane to copy from.
        rectangle.SetValue((object)null);
        asif(rectangle, component);

        if (old == null)
            old = new int[width * height];

        // One block copy works only when the data already starts at 0 with a stride equal to the
        // width; otherwise each row is copied from LowerBound + row × stride.
        if (rectangle.LowerBound == 0 && rectangle.UpperBound == width)
        {
            Array.Copy((Array)rectangle.GetValue(), 0, (Array)old, 0, width * height);
        }
        else
        {
            for (int i = height - 1; i >= 0; i--)
            {
                Array.Copy((Array)rectangle.GetValue(), rectangle.LowerBound + i * rectangle.UpperBound, (Array)old, i * width, width);
            }
        }

        rectangle.SetValue(old);
        rectangle.LowerBound = 0;
        rectangle.UpperBound = rectangle.Rank;
        return rectangle;
    }

    /// <summary>
    /// m_position mirrors the stream position. End of stream inside the header is reported as a bad
    /// image.
    /// </summary>
    private byte ReadByte()
    {
        m_position++;
        int value = m_imageStream.ReadByte();
        if (value < 0)
            throw new ArgumentException();
        return (byte)value;
    }

    private void ReadHeader()
    {
        // The first two bytes must match this fixed pair. One specific wrong second byte gets its
        // own message, and any other mismatch gets the general one.
        byte[] magic = new byte[] { 80, 54 };

        for (int i = 0; i < 2; i++)
        {
            byte read = ReadByte();

            if (read != magic[i])
            {
                if (i == 1 && read == 51)
                {
                    throw new ArgumentException(StringTable.cgza(1247530018));
                }

                throw new ArgumentException(StringTable.cgza(1247527903));
            }
        }
    }

    private void SkipWhitespaces()
    {
        // Remove comments and whitespaces.
        bool text = false;

        // Consumes whitespace and '#' comments up to the first other byte; the stream must be
        // seekable for the step back below.
        while (!text)
        {
            byte b = ReadByte();
            if (b == '#')
            {
                // Remove comments.
                for (; b != 10 && b != 13; b = ReadByte())
                {
                }
            }
            else if (b != 9 && b != 10 && b != 13 && b != 32) // Skip tab,LF,CR and space.
            {
                text = true;
            }
        }

        // Steps back so that ReadNumber rereads the first significant byte. m_position must keep
        // matching the stream position, because the pixel seeks are computed from it.
        m_position--;
        m_imageStream.Seek(m_position, SeekOrigin.Begin);
    }

    private int ReadNumber()
    {
        // Accumulates digits until a tab, LF, CR or space, and that ending byte is consumed.
        // Example: bytes 54, 52, 48, 32 give 6, 64, then 640.
        int value = 0;
        byte digit = 0;

        digit = ReadByte();
        for (; digit != 32 && digit != 10 && digit != 9 && digit != 13; digit = ReadByte())
        {
            value = value * 10 + digit - 48;
        }

        return value;
    }

    public override bool asih(int component)
    {
        if (component < 0 || component > 2)
        {
            throw new ArgumentException();
        }
        return false;
    }

    public override string ToString()
    {
        return StringTable.cgza(1247527878) + czgv.ToString() + StringTable.cgza(1247031777) + czgw.ToString() + StringTable.cgza(1247527843) + m_imageStream.ToString();
    }
}

internal sealed class LabeledValue : RangeBase
{
    private FieldKind m_kind;
    private string m_label;
    internal LabeledValue()
    {
        SetKind(default(FieldKind));
    }

    internal FieldKind GetKind()
    {
        return m_kind;
    }

    internal void SetKind(FieldKind kind)
    {
        m_kind = kind;
    }

    internal string GetLabel()
    {
        return m_label;
    }

    internal void SetLabel(string label)
    {
        m_label = label;
    }
}

internal sealed class FixedNumber : dka
{
    /// <summary>
    /// The stored value; the range reported by asja and asiz is the full int range.
    /// </summary>
    private readonly int m_value;

    public FixedNumber(int value)
    {
        m_value = value;
    }

    private FixedNumber(long value)
    {
        m_value = (int)asis(value);
    }

    public FixedNumber(double value)
    {
        m_value = (int)asis(asis(value));
    }

    public FixedNumber Add(FixedNumber augend)
    {
        // Arithmetic widens both operands to long and hands them to the base helpers. Each result
        // goes into a new instance, and both operands stay unchanged.
        return new FixedNumber(asis((long)GetValue(), (long)augend.GetValue()));
    }

    public FixedNumber Subtract(FixedNumber subtrahend)
    {
        return new FixedNumber(asiu((long)GetValue(), (long)subtrahend.GetValue()));
    }

    public FixedNumber Divide(FixedNumber divisor)
    {
        return new FixedNumber(asit((long)GetValue(), (long)divisor.GetValue()));
    }

    public FixedNumber Remainder(FixedNumber divisor)
    {
        return new FixedNumber(asiv((long)GetValue(), (long)divisor.GetValue()));
    }

    public FixedNumber Negate()
    {
        return new FixedNumber(asiu((long)GetValue()));
    }

    public FixedNumber Abs()
    {
        return new FixedNumber(asiv((long)GetValue()));
    }

    public FixedNumber Sign()
    {
        return new FixedNumber(asiw((long)GetValue()));
    }

    public bool IsGreaterThan(FixedNumber other)
    {
        return asiw((long)GetValue(), (long)other.GetValue());
    }

    public FixedNumber Clamp(FixedNumber min, FixedNumber max)
    {
        // Returns the bound instances themselves, not copies; for example, 5 clamped to 0..3
        // returns the max object.
        if (GetValue() < min.GetValue())
        {
            return min;
        }

        if (GetValue() > max.GetValue())
        {
            return max;
        }

        return this;
    }

    public vdb ToFixed()
    {
        // The right shift by 2 on a long rounds toward negative infinity, so 40 gives 10 and -5
        // gives -2.
        return new vdb((long)GetValue() >> 2);
    }

    protected bool ValueEquals(FixedNumber other)
    {
        return GetValue() == other.GetValue();
    }

    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }

        if (this == other)
        {
            return true;
        }

        // The runtime types must match exactly; equality then compares only the stored int.
        if (other.GetType() != GetType())
        {
            return false;
        }

        return ValueEquals((FixedNumber)other);
    }

    public override int GetHashCode()
    {
        // The value itself is the hash, which is consistent with ValueEquals.
        return GetValue();
    }

    public int GetValue()
    {
        return m_value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override double asix()
    {
        return asit((long)GetValue());
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int asiy()
    {
        return 16;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override long asja()
    {
        return int.MinValue;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override long asiz()
    {
        return int.MaxValue;
    }
}

internal sealed class LookupBackedBinding : KeyContext
{
    private readonly TypeDescriptor2 m_binding;
    public LookupBackedBinding(RandomSource random, TypeDescriptor2 binding) : base(random, 0)
    {
        m_binding = binding ?? throw new ArgumentNullException(StringTable.cgza(1246145262));
    }

    public LookupBackedBinding(RandomSource random, AlgorithmIdentifier2 algorithm) : base(random, 0)
    {
        // The algorithm must be a key of TypeDescriptor2.ByKey. Its entry is written straight into
        // m_binding through the out parameter, and an unknown algorithm raises ArgumentException.
        if (algorithm == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246145243));
        }
        else if (!TypeDescriptor2.ByKey.TryGetValue(algorithm, out m_binding))
        {
            throw new ArgumentException(StringTable.cgza(1246145232), StringTable.cgza(1246145198));
        }
    }

    public TypeDescriptor2 GetBinding()
    {
        return m_binding;
    }
}

internal sealed class ShadingBrushFactory
{
    public ShadingBrushFactory()
    {
    }

    internal static GradientBrush CreateShadingBrush(azt context, PathFigure[] figures, Shading shading, RectangleF bounds, IFontProvider fontProvider, IWarningHandler warningHandler)
    {
        return ftm.blsh(wn.ziu(context, figures, shading, bounds, fontProvider, warningHandler));
    }
}

internal sealed class PrefixedLabel : ihc
{
    public PrefixedLabel(Criterion data) : base(data)
    {
    }

    internal override string byrn()
    {
        // Both forms start with the same StringTable prefix and differ only in which
        // representation of byrp() follows it.
        return StringTable.cgza(1247615798) + byrp().zrw();
    }

    internal override string byro()
    {
        return StringTable.cgza(1247615798) + byrp().axsx();
    }
}

internal sealed partial class SignatureBundle : Asn1Encodable
{
    private readonly srs m_content;
    private readonly twf m_chain;
    private readonly sxx m_timestamp;
    private readonly rzp m_options;

    public SignatureBundle(srs content, twf chain, sxx timestamp, rzp options)
    {
        // Only the content is required; chain, timestamp and options may each be null.
        m_content = content ?? throw new ArgumentNullException(StringTable.cgza(1245997833));
        m_chain = chain;
        m_timestamp = timestamp;
        m_options = options;
    }

    public static SignatureBundle FromObject(object obj)
    {
        // A null input yields null, an existing bundle is returned as-is, and anything else is
        // read as a sequence.
        if (obj == null)
        {
            return null;
        }

        SignatureBundle existing = obj as SignatureBundle;
        if (existing != null)
        {
            return existing;
        }

        return new SignatureBundle(Asn1Sequence.brye(obj));
    }

    public static SignatureBundle FromSource(Source2 obj, bool isExplicit)
    {
        return new SignatureBundle(Asn1Sequence.brye(obj, isExplicit));
    }

    public static SignatureBundle FromWrapper(Asn1Encodable context)
    {
        // Unlike FromObject, a null context throws here, and a context that does not read as a
        // sequence yields null.
        if (context == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1245997800));
        }

        SignatureBundle existing = context as SignatureBundle;
        if (existing != null)
        {
            return existing;
        }

        Asn1Sequence sequence = Asn1Sequence.brye(context);
        if (sequence != null)
        {
            return new SignatureBundle(sequence);
        }

        return null;
    }

    public static SignatureBundle FromSourceLazy(Source2 context, bool isExplicit)
    {
        return new SignatureBundle(Asn1Sequence.bryf(context, isExplicit));
    }

    public bool IsValid()
    {
        return m_content.ebdn();
    }

    public twf GetChain()
    {
        return m_chain;
    }

    public sxx GetTimestamp()
    {
        return m_timestamp;
    }

    public rzp GetOptions()
    {
        return m_options;
    }

    public override Asn1Object yvv()
    {
        // Content is written first, then chain, timestamp and options in that order through a
        // single acet call; the vector is given room for four entries.
        Asn1Vector v = new Asn1Vector(4);

        v.acer((Asn1Encodable)m_content);
        v.acet(new Asn1Encodable[] { m_chain, m_timestamp, m_options });

        return new DerSequence(v);
    }
}

internal sealed class ConditionalLayoutStep : sey
{
    public ConditionalLayoutStep(ahc provider, sem record) : base(provider, record)
    {
    }

    protected override GradientBrush awmv()
    {
        // The loader is tried only when dwwh() holds. Its result is returned unless ewng() and
        // dwwi() are both true. In that case, after the callback is disposed, a warning is logged
        // and the base brush is used. When dwwh() is false, the base brush comes back without a
        // warning.
        if (awnb().dwwh())
        {
            mbk callback = new mbk(awmy(), awna().acmq(), awnb().dwwe());
            // The finally block disposes the callback on both exits, including the early return.
            try
            {
                dkg loader = new dkg(awna(), awnb().dwwi() || awnb().dwwg(), callback);
                loader.ewne();
                if (!loader.ewng() || !awnb().dwwi())
                {
                    awmt(loader.ewng());
                    return loader.ewnf();
                }
            }
            finally
            {
                ((IDisposable)callback).Dispose();
            }
            ReportFallbackWarning();
        }

        return base.awmv();
    }

    private void ReportFallbackWarning()
    {
        awna().acmo().bkak(LogLevel2.Warning, gpu.Rendering, StringTable.cgza(1247097995));
    }
}

internal sealed class BookmarkFieldUpdater : syl
{
    private readonly string m_bookmarkName;
    private readonly IFrameProvider m_source;
    /// <summary>
    /// A null expression leaves the source null, and zko then does nothing.
    /// </summary>
    internal BookmarkFieldUpdater(ZenbeMex.Fields.Field f, string bookmarkName, string expression) : this(f, bookmarkName, (IFrameProvider)(expression == null ? null : new tqb(new elj(expression))))
    {
    }

    internal BookmarkFieldUpdater(ZenbeMex.Fields.Field f, string bookmarkName, IFrameProvider source) : base(f)
    {
        m_bookmarkName = bookmarkName;
        m_source = source;
    }

    internal override void zko()
    {
        // Nothing happens when the bookmark name has no content or there is no source.
        if (!TextUtilities.HasContent(m_bookmarkName) || m_source == null)
        {
            return;
        }

        // Any existing bookmark with the same name is removed first, so repeated updates do not
        // leave two bookmarks by that name.
        ZenbeMex.Bookmark existingBm = qkd.dpwg(ecmv(), m_bookmarkName);
        if (existingBm != null)
        {
            existingBm.Remove();
        }

        BarcodeResult node = m_source.GetFrameOptions();

        // Without frame options, the text of GetFrame().aqpv() is inserted through fkc. Otherwise
        // ffch and ffcb(true) run on the field, and the node is inserted with dyj.avxu at the
        // field's End.
        if (node == null)
        {
            string value = m_source.GetFrame().aqpv();

            fkc sr = new fkc(ecmv(), value, false);
            sr.eymc();
        }
        else
        {
            ecmv().ffch();
            ecmv().ffcb(true);

            dyj.avxu(node, ecmv().End, new NodeVisitor2(node), (ComparisonOptions)null, sc.MergeAll);
        }

        // The new bookmark's start is attached at the field's Separator through fhfv, and its end
        // at the field's End through fhfw.
        ecmv().Separator.fhfv((ZenbeMex.Node)new ZenbeMex.BookmarkStart((ZenbeMex.DocumentBase)ecmu(), m_bookmarkName));
        ecmv().End.fhfw((ZenbeMex.Node)new ZenbeMex.BookmarkEnd((ZenbeMex.DocumentBase)ecmu(), m_bookmarkName));
    }
}

internal sealed class CertificateReader2
{
    /// <summary>
    /// State carried between ReadSingle calls: the unpacked entries, the next index into them, and
    /// the stream they came from.
    /// </summary>
    private CertificateName m_certificates;
    private int m_index;
    private Stream m_currentStream;

    public CertificateReader2()
    {
    }

    [Obsolete("Will be removed")]
    public CertificateReader2(bool legacy)
    {
    }

    /// <summary>
    /// Shared parser for input whose first byte is not 48.
    /// </summary>
    private static readonly emr s_parser = new emr(StringTable.cgza(1246203869));

    private StreamSource2 ReadSequence(ptn parser)
    {
        Asn1Sequence typed = (Asn1Sequence)(object)parser.dlyo();
        // A sequence of more than one element whose first element equals
        // CertificateAlgorithmIds.cbys is unpacked. Element 1 is read as an explicitly tagged
        // sequence into m_certificates, and its first entry is returned. Any other sequence
        // becomes a single item.
        if (typed.Count > 1 && typed[0] is AlgorithmIdentifier2 && typed[0].Equals((object)CertificateAlgorithmIds.cbys))
        {
            m_certificates = hng.bsoi((object)Asn1Sequence.brye((Source2)(object)typed[1], true)).bsom();
            return ReadNextPending();
        }

        return new StreamSource2(IExtraItem.ekdu((object)typed));
    }

    private StreamSource2 ReadNonSequence(Stream input)
    {
        Asn1Sequence obj = s_parser.azny(input);
        if (obj != null)
        {
            return new StreamSource2(IExtraItem.ekdu((object)obj));
        }

        return null;
    }

    private StreamSource2 ReadNextPending()
    {
        // Returns null when nothing is pending or all entries were handed out; otherwise returns
        // the next entry and advances the index.
        if (m_certificates == null || m_index >= m_certificates.Count)
        {
            return null;
        }

        return new StreamSource2(IExtraItem.ekdu((object)m_certificates[m_index++]));
    }

    public StreamSource2 ReadOne(byte[] data)
    {
        // Each call wraps the bytes in a new read-only MemoryStream. That counts as a new input
        // and resets the pending entries, so only the first item is returned.
        return ReadSingle((Stream)new MemoryStream(data, false));
    }

    public IList<StreamSource2> ReadAll(byte[] data)
    {
        return ReadList(new MemoryStream(data, false));
    }

    public StreamSource2 ReadSingle(Stream input)
    {
        if (input == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246203851));
        }

        if (!input.CanRead)
        {
            throw new ArgumentException(StringTable.cgza(1246205468), StringTable.cgza(1246203840));
        }

        // The first stream, or a different one, drops any pending entries; the same stream
        // continues where the last call stopped.
        if (m_currentStream == null)
        {
            m_currentStream = input;
            m_certificates = null;
            m_index = 0;
        }
        else if (m_currentStream != input)
        {
            m_currentStream = input;
            m_certificates = null;
            m_index = 0;
        }

        try
        {
            // Pending entries are served first. Once they run out, one call returns null and
            // clears them, which ends EnumerateCerts even if the stream holds more data.
            if (m_certificates != null)
            {
                if (m_index != m_certificates.Count)
                {
                    return ReadNextPending();
                }
                else
                {
                    m_certificates = null;
                    m_index = 0;
                    return null;
                }
            }

            // One byte is peeked to choose the parser. A seekable stream steps back over it;
            // otherwise a vib is given that byte through ennv and takes the stream's place.
            int head = input.ReadByte();

            if (head < 0)
            {
                return null;
            }

            if (input.CanSeek)
            {
                input.Seek(-1, SeekOrigin.Current);
            }
            else
            {
                vib s = new vib(input);
                s.ennv(head);
                input = s;
            }

            // A first byte of 48 goes to the ptn sequence parser, which is disposed after use; any
            // other byte goes to s_parser.
            if (head != 48)
            {
                return ReadNonSequence(input);
            }

            ptn parser = new ptn(input, Int32.MaxValue, true);
            try
            {
                return ReadSequence(parser);
            }
            finally
            {
                ((IDisposable)parser).Dispose();
            }
        }
        catch (MathException)
        {
            // A MathException passes through unchanged; any other exception is wrapped in a
            // MathException carrying its full text.
            throw;
        }
        catch (Exception e)
        {
            throw new MathException(e.ToString());
        }
    }

    public IList<StreamSource2> ReadList(Stream input)
    {
        return new List<StreamSource2>(EnumerateCerts(input));
    }

    public IEnumerable<StreamSource2> EnumerateCerts(Stream input)
    {
        StreamSource2 item;
        // Items are read lazily, one per iteration, and the first null ends the sequence.
        while ((item = ReadSingle(input)) != null)
        {
            yield return item;
        }
    }
}

internal sealed partial class KeyLengthComparer : IEqualityComparer<kzh>
{
    public KeyLengthComparer()
    {
    }

    public int GetHashCode(kzh obj)
    {
        // The hash is just the length of cmfa(), so keys of equal length share a hash.
        return obj.cmfa().Length;
    }
}
