/*
 * Holds small rendering and record-serialization types. A serializable byte buffer keeps raw data
 * plus a format value. A style-property descriptor rejects negative lengths. A byte-and-encoding
 * holder and several value wrappers compare field by field and mix their hashes with 397.
 * PenObject turns stored style bits, a width and a colour into a configured Pen4 for a device
 * context. RecordHandlerRegistry3 maps entity kind codes to writer instances that are created once
 * and shared, and it falls back to one default writer; two of its writers advance the output
 * stream by a record's size without writing bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

[Serializable]
internal sealed class DataBuffer2 : ISerializable, ICloneable, IDisposable
{
    /// <summary>
    /// Raw serialized bytes; when this is null, GetObjectData produces the bytes through WriteTo
    /// instead.
    /// </summary>
    private byte[] data;
    /// <summary>
    /// Starts as PixelPoint.Empty until it is set, and is always stored alongside the bytes during
    /// serialization.
    /// </summary>
    private PixelPoint format = PixelPoint.Empty;

    public DataBuffer2(string path)
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923569637)));
    }

    public DataBuffer2(Stream stream)
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923569153)));
    }

    public DataBuffer2(string path, PixelPoint size)
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923569195)));
    }

    public DataBuffer2(DataBuffer2 source, PixelPoint size)
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923569218)));
    }

    public DataBuffer2(Type type, string resource)
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923569255)));
    }

    public DataBuffer2(Stream stream, PixelPoint size)
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923569342)));
    }

    public DataBuffer2(string path, int width, int height)
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923569363)));
    }

    public DataBuffer2(DataBuffer2 source, int width, int height)
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923569382)));
    }

    public DataBuffer2(Stream stream, int width, int height)
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568951)));
    }

    private DataBuffer2(SerializationInfo info, StreamingContext context)
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568968)));
    }

    public IntPtr GetHandle()
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923569029)));
    }

    public int GetLength()
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923569079)));
    }

    public PixelPoint GetFormat()
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923569113)));
    }

    public int GetFlags()
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923569097)));
    }

    public static DataBuffer2 FromString(string text)
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923569146)));
    }

    public static DataBuffer2 FromHandle(IntPtr handle)
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568652)));
    }

    public object Clone()
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568673)));
    }

    public void Dispose()
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568724)));
    }

    public void WriteTo(Stream stream)
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568761)));
    }

    public RasterImage3 CreateReader()
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568798)));
    }

    public override string ToString()
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923568772)));
    }

    /// <summary>
    /// Both branches store a byte array under the same key, so a reader of the serialized form sees
    /// one array whether the bytes were already held or had to be produced.
    /// </summary>
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
        if (this.data != null)
        {
            info.AddValue(ResourceStrings2.GetString(-923568810), (object)this.data, typeof(byte[]));
        }
        else
        {
            // With no cached bytes, the buffer writes itself into an in-memory stream and ToArray
            // copies out exactly the written length.
            MemoryStream stream = new MemoryStream();
            this.WriteTo(stream);
            info.AddValue(ResourceStrings2.GetString(-923568810), (object)stream.ToArray(), typeof(byte[]));
        }
        // The format is added after the bytes under its own key and with an explicit PixelPoint
        // type, so both entries exist for either branch above.
        info.AddValue(ResourceStrings2.GetString(-923568857), (object)this.format, typeof(PixelPoint));
    }
}

/// <summary>
/// Describes a style property whose value type is MaxWidth and is not constant. Its default comes
/// from StyleCatalog.Primitives2.fjst. It adds a sign check to the base expression parsing.
/// </summary>
internal sealed class PenDescriptor2 : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    /// <summary>
    /// Runs once per type; the lookup holds a single keyword-to-value entry and is shared by every
    /// caller of CreateLookup.
    /// </summary>
    static PenDescriptor2()
    {
        lookup = new Registry2<CodedValue>();
        lookup.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513420);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.MaxWidth;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjst;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }

    /// <summary>
    /// Lets the base class parse the value first, then checks only results that are UnitDimension
    /// or LengthValue records. Any other result, including a non-record value, is returned
    /// unchanged.
    /// </summary>
    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        CodedValue result = base.CreateExpression(accessor, resolver);
        UnsupportedRecordBase record = (object)result as UnsupportedRecordBase;
        if (record != null)
        {
            if ((object)record is UnitDimension || (object)record is LengthValue)
            {
                // A computed value below zero throws an error named from the record, while exactly
                // zero is accepted; for example -1 is rejected and 0 passes.
                if (record.__n8139752b8cdeda437e5428d6(record.GetCode2()) < 0f)
                {
                    throw CharTables.CreateValueError(record.BuildName());
                }
            }
        }
        return result;
    }
}

/// <summary>
/// Pairs a byte array with the encoding meant to read it. The array reference is stored and
/// returned as is, so changes made by a caller through GetBytes are visible to every holder.
/// </summary>
internal class TextPayload
{
    private byte[] bytes;
    private Encoding encoding;

    /// <summary>
    /// Chains to the two-argument constructor with Encoding.Default, whose code page depends on the
    /// runtime platform, so the same bytes can decode differently on another machine.
    /// </summary>
    public TextPayload(byte[] bytes) : this(bytes, Encoding.Default)
    {
        this.bytes = bytes;
    }

    public TextPayload(byte[] bytes, Encoding encoding)
    {
        this.bytes = bytes;
        this.encoding = encoding;
    }

    public byte[] GetBytes()
    {
        return this.bytes;
    }

    public Encoding GetEncoding()
    {
        return this.encoding;
    }
}

/// <summary>
/// Creates one DefaultComponentHandler bound to this host at construction. GetInner returns that
/// same instance for the object's whole lifetime.
/// </summary>
internal sealed class ResourceHost : UnitScaledRecordReader
{
    private readonly ShapeRenderer9 inner;

    public ResourceHost()
    {
        this.inner = new DefaultComponentHandler(this);
    }

    public override ShapeRenderer9 GetInner()
    {
        return this.inner;
    }
}

/// <summary>
/// Wraps an IntegerPoint on top of ValueBase3 and extends the base equality with the inner point.
/// </summary>
internal sealed class ObjectWrapper4 : ValueBase3
{
    private IntegerPoint inner;

    internal IntegerPoint GetInner()
    {
        return this.inner;
    }

    internal void SetInner(IntegerPoint value)
    {
        this.inner = value;
    }

    /// <summary>
    /// The format string is fetched from resources and receives the base text as argument 0 and the
    /// inner point as argument 1.
    /// </summary>
    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-923737073);
        string baseText = base.ToString();
        return string.Format(format, (object)baseText, (object)GetInner());
    }

    /// <summary>
    /// Base-level state must match through IsSameAs before the inner points are compared;
    /// object.Equals treats two null points as equal.
    /// </summary>
    protected bool IsEqualTo(ObjectWrapper4 other)
    {
        if (!IsSameAs(other))
        {
            return false;
        }
        return object.Equals((object)this.inner, (object)other.inner);
    }

    /// <summary>
    /// Requires the exact same runtime type, so an instance is never equal to an object of another
    /// ValueBase3 type even if the fields match.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return IsEqualTo((ObjectWrapper4)obj);
    }

    /// <summary>
    /// A null inner point contributes 0, so a wrapper with no point hashes to the base hash times
    /// 397. Overflow wraps in C#'s default unchecked arithmetic.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = base.GetHashCode() * 397;
        int innerHash = this.inner != null ? this.inner.GetHashCode() : 0;
        return hash ^ innerHash;
    }
}

/// <summary>
/// Emits nothing for its record; it only moves the stream position forward by the record's size, so
/// the underlying stream must support seeking.
/// </summary>
internal sealed class SkipDataRecordHandler : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        // A size of zero skips the seek entirely; a size of 16 advances the position by 16 bytes
        // from where it is. The method reports success in every case.
        if (record.GetFlags5() != 0)
        {
            writer.BaseStream.Seek((long)record.GetFlags5(), SeekOrigin.Current);
        }
        return true;
    }
}

/// <summary>
/// Behaves exactly like SkipDataRecordHandler: it moves the position forward by the record's size
/// relative to the current position and always returns true.
/// </summary>
internal sealed class SkipPaddingRecordHandler : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        if (record.GetFlags5() != 0)
        {
            writer.BaseStream.Seek((long)record.GetFlags5(), SeekOrigin.Current);
        }
        return true;
    }
}

/// <summary>
/// Dispatch table from entity kind codes to writers. Each writer is one instance reused for every
/// record of its kind.
/// </summary>
internal sealed class RecordHandlerRegistry3
{
    private static Dictionary<EntityCodeKind, SizedRecordWriter3> handlers;
    private static ValueWriter9 defaultHandler;

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so registering the same kind twice would make type
    /// initialization fail and leave the whole registry unusable.
    /// </summary>
    static RecordHandlerRegistry3()
    {
        handlers = new Dictionary<EntityCodeKind, SizedRecordWriter3>();
        defaultHandler = new ValueWriter9();
        handlers.Add((EntityCodeKind)2, new ForwardSeekWriter());
        handlers.Add((EntityCodeKind)4096, new PaddingWriter2());
        handlers.Add((EntityCodeKind)4119, new BytesSerializer());
        handlers.Add((EntityCodeKind)4120, new PayloadWriter());
        handlers.Add((EntityCodeKind)4097, new IndexWriter());
        handlers.Add((EntityCodeKind)4112, new RecordWriter30());
        handlers.Add((EntityCodeKind)514, new PaddingWriter3());
        handlers.Add((EntityCodeKind)4111, new ElementWriter2());
        handlers.Add((EntityCodeKind)25, new TransformWriter2());
        handlers.Add((EntityCodeKind)4116, new HeaderRecordWriter2());
        handlers.Add((EntityCodeKind)4098, new EmptyPayloadWriter());
        handlers.Add((EntityCodeKind)11, new SkipBlockWriter());
        handlers.Add((EntityCodeKind)33, new SingleValueWriter());
        handlers.Add((EntityCodeKind)512, new SkipPayloadWriter());
        handlers.Add((EntityCodeKind)5, new ShortRecordSerializer());
        handlers.Add((EntityCodeKind)42, new SkipRecordWriter());
        handlers.Add((EntityCodeKind)256, new SeekPayloadWriter());
        handlers.Add((EntityCodeKind)513, new PaddingWriter());
        handlers.Add((EntityCodeKind)258, new RecordSkipper());
        handlers.Add((EntityCodeKind)12, new DataSkipper());
        handlers.Add((EntityCodeKind)13, new ReservedSpaceSkipper());
        handlers.Add((EntityCodeKind)4121, new EtyWriter());
        handlers.Add((EntityCodeKind)14, new OffsetSeeker());
        handlers.Add((EntityCodeKind)15, new RecordWriter28());
        handlers.Add((EntityCodeKind)2049, new SkipDataWriter());
        handlers.Add((EntityCodeKind)1, new SeekingBinaryWriter());
        handlers.Add((EntityCodeKind)3, new SkipDataRecordHandler());
        handlers.Add((EntityCodeKind)19, new ValueSerializer2());
        handlers.Add((EntityCodeKind)37, new CodeBlockWriter());
        handlers.Add((EntityCodeKind)4117, new HeaderSerializer());
        handlers.Add((EntityCodeKind)38, new SeekingWriter());
        handlers.Add((EntityCodeKind)4118, new RecordWriter23());
        handlers.Add((EntityCodeKind)4115, new ValueRecordWriter());
        handlers.Add((EntityCodeKind)4110, new SkipPaddingRecordHandler());
        handlers.Add((EntityCodeKind)3073, new PaddingWriter4());
        handlers.Add((EntityCodeKind)8, new ShortRecordWriter());
        handlers.Add((EntityCodeKind)4, new UintPayloadWriter());
        handlers.Add((EntityCodeKind)17, new ValueWriter12());
        handlers.Add((EntityCodeKind)21, new IntWriter());
        handlers.Add((EntityCodeKind)22, new IntegerFieldWriter());
        handlers.Add((EntityCodeKind)23, new BoolWriter2());
        handlers.Add((EntityCodeKind)4568, new HrdSerializer());
        handlers.Add((EntityCodeKind)10, new AsciiStringWriter());
    }

    /// <summary>
    /// Unregistered kinds, including any code not listed in the static constructor, get the shared
    /// ValueWriter9 instead of an error, so callers always receive a writer.
    /// </summary>
    internal static SizedRecordWriter3 GetHandler(EntityCodeKind kind)
    {
        SizedRecordWriter3 handler = defaultHandler;
        if (handlers.ContainsKey(kind))
        {
            handler = handlers[kind];
        }
        return handler;
    }
}

/// <summary>
/// Stores a pen's style bits, size and colour, and builds a drawing pen from them. Equality and
/// hashing cover exactly these three fields.
/// </summary>
internal sealed class PenObject : PenStyleBase
{
    private PenStyle2 penStyle;
    private IntegerPoint size;
    private PackedColor5 brush;

    internal override PenStyle2 GetPenStyle()
    {
        return this.penStyle;
    }

    internal override void SetPenStyle(PenStyle2 value)
    {
        this.penStyle = value;
    }

    internal IntegerPoint GetSize()
    {
        return this.size;
    }

    internal void SetSize(IntegerPoint value)
    {
        this.size = value;
    }

    /// <summary>
    /// Reads the X component of the size as the width, so a size must be set before this is called.
    /// </summary>
    internal override int GetBaseWidth()
    {
        return this.size.GetX();
    }

    internal override PackedColor5 GetBrush()
    {
        return this.brush;
    }

    internal override void SetBrush(PackedColor5 value)
    {
        this.brush = value;
    }

    /// <summary>
    /// MemberwiseClone is shallow, so the copy shares the same size and brush objects with the
    /// original.
    /// </summary>
    internal override PenStyleBase Clone()
    {
        return (PenStyleBase)MemberwiseClone();
    }

    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-923735253);
        object[] args = new object[4];
        args[0] = GetPenStyle();
        args[1] = GetSize();
        args[2] = GetBaseWidth();
        args[3] = GetBrush();
        return string.Format(format, args);
    }

    /// <summary>
    /// Compares the style bits directly, then the size and colour through object.Equals, returning
    /// false at the first difference.
    /// </summary>
    protected bool IsEqualTo(PenObject other)
    {
        if (this.penStyle != other.penStyle)
        {
            return false;
        }
        if (!object.Equals((object)this.size, (object)other.size))
        {
            return false;
        }
        return object.Equals((object)this.brush, (object)other.brush);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return IsEqualTo((PenObject)obj);
    }

    /// <summary>
    /// Mixes style, size and colour in that order with 397 as the multiplier, treating null size or
    /// brush as 0, which matches the fields that IsEqualTo compares.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = (int)this.penStyle * 397;
        int sizeHash = this.size != null ? this.size.GetHashCode() : 0;
        return (hash ^ sizeHash) * 397 ^ (this.brush != null ? this.brush.GetHashCode() : 0);
    }

    /// <summary>
    /// Returns null for a null-style pen, so callers must handle no pen. Otherwise it picks a width
    /// from the type bits, then applies dash, cap and join from separate masked fields of the same
    /// style value. Values that no switch matches keep Pen4's defaults.
    /// </summary>
    public override Pen4 CreateRenderer(DeviceContext context)
    {
        if (GetPenStyle() == PenStyle2.PS_NULL)
        {
            return null;
        }
        Pen4 pen = new Pen4(GetBrush().ToColor());
        // A nonzero type other than geometric keeps the colour-only pen created above, with no
        // explicit width.
        PenStyle2 style = GetPenStyle() & PenStyle2.TypeMask;
        if (style != 0)
        {
            if (style == PenStyle2.PS_GEOMETRIC)
            {
                pen = new Pen4(GetBrush().ToColor(), (float)GetSize().GetX());
            }
        }
        else if (GetSize().GetX() == 1)
        {
            // A width of 1 with zero type bits is converted into world units from the first and
            // fourth elements of the world matrix.
            AffineMatrix8 matrix = context.BuildWorldMatrix();
            float scaleX = Math.Abs(matrix.ToArray()[0]);
            float scaleY = Math.Abs(matrix.ToArray()[3]);
            // For example, with both elements at 2 the width is 2 / (2 + 2) = 0.5, so the line is
            // scaled back toward its nominal thickness after transformation.
            float width = 2f / (scaleX + scaleY);
            pen = new Pen4(GetBrush().ToColor(), width);
        }
        else
        {
            // Any other width with zero type bits is used directly as a float.
            pen = new Pen4(GetBrush().ToColor(), (float)GetSize().GetX());
        }

        style = GetPenStyle() & PenStyle2.StyleMask;
        switch (style)
        {
            case PenStyle2.PS_COSMETIC:
                pen.SetDashStyle(LineDashStyle.Solid);
                break;
            case PenStyle2.PS_DASH:
                pen.SetDashStyle(LineDashStyle.Dash);
                break;
            case PenStyle2.PS_DOT:
                pen.SetDashStyle(LineDashStyle.Dot);
                break;
            case PenStyle2.PS_DASHDOT:
                pen.SetDashStyle(LineDashStyle.DashDot);
                break;
            case PenStyle2.PS_DASHDOTDOT:
                pen.SetDashStyle(LineDashStyle.DashDotDot);
                break;
            case PenStyle2.PS_INSIDEFRAME:
                pen.SetDashStyle(LineDashStyle.Solid);
                break;
            case PenStyle2.PS_USERSTYLE:
                pen.SetDashStyle(LineDashStyle.Solid);
                break;
            case PenStyle2.PS_ALTERNATE:
                // Alternate dotting is applied only when the type bits are zero; a geometric
                // alternate pen keeps its default dash style.
                if ((GetPenStyle() & PenStyle2.TypeMask) == 0)
                {
                    pen.SetDashStyle(LineDashStyle.Dot);
                }
                break;
        }

        // Only the flat and square caps, plus the case labelled PS_COSMETIC, set both ends;
        // unmatched cap values leave Pen4's default caps.
        style = GetPenStyle() & PenStyle2.EndCapMask;
        switch (style)
        {
            case PenStyle2.PS_COSMETIC:
                pen.SetEndCap(LineCap3.Round);
                pen.SetStartCap(LineCap3.Round);
                break;
            case PenStyle2.PS_ENDCAP_FLAT:
                pen.SetStartCap(LineCap3.Flat);
                pen.SetEndCap(LineCap3.Flat);
                break;
            case PenStyle2.PS_ENDCAP_SQUARE:
                pen.SetStartCap(LineCap3.Square);
                pen.SetEndCap(LineCap3.Square);
                break;
        }

        // Only bevel, miter and the case labelled PS_COSMETIC set a join explicitly.
        style = GetPenStyle() & PenStyle2.JoinMask;
        switch (style)
        {
            case PenStyle2.PS_JOIN_BEVEL:
                pen.SetLineJoin(LineJoinStyle.Bevel);
                break;
            case PenStyle2.PS_JOIN_MITER:
                pen.SetLineJoin(LineJoinStyle.Miter);
                break;
            case PenStyle2.PS_COSMETIC:
                pen.SetLineJoin(LineJoinStyle.Round);
                break;
        }

        // Every non-null pen gets its miter limit from the context's point size, whatever join was
        // chosen.
        pen.SetMiterLimit(context.GetPointSize());
        return pen;
    }
}

/// <summary>
/// Bit-field readers for a PixelFormat5 value: two byte-wide fields in the lowest 16 bits, and six
/// single-bit flags at bits 16 through 21.
/// </summary>
internal static class StyleBits
{
    internal static int GetLowByte(PixelFormat5 value)
    {
        return (int)value & 255;
    }

    /// <summary>
    /// Masks with 0xFF00 before shifting, so for 0x1234 the high byte is 0x12 (18) and the low byte
    /// is 0x34 (52).
    /// </summary>
    internal static int GetHighByte(PixelFormat5 value)
    {
        return ((int)value & 65280) >> 8;
    }

    /// <summary>
    /// Each flag test isolates one bit and ignores all others; for example 0x30000 sets both bit 16
    /// and bit 17.
    /// </summary>
    internal static bool HasFlagBit16(PixelFormat5 value)
    {
        return (value & (PixelFormat5)65536u) != 0;
    }

    internal static bool HasFlagBit17(PixelFormat5 value)
    {
        return (value & (PixelFormat5)131072u) != 0;
    }

    internal static bool HasFlagBit18(PixelFormat5 value)
    {
        return (value & (PixelFormat5)262144u) != 0;
    }

    internal static bool HasFlagBit19(PixelFormat5 value)
    {
        return (value & (PixelFormat5)524288u) != 0;
    }

    internal static bool HasFlagBit20(PixelFormat5 value)
    {
        return (value & (PixelFormat5)1048576u) != 0;
    }

    internal static bool HasFlagBit21(PixelFormat5 value)
    {
        return (value & (PixelFormat5)2097152u) != 0;
    }
}

/// <summary>
/// Writes a font key record as a common header, the owner's brush data, a uint flags value and,
/// when that value is nonzero, an item array.
/// </summary>
internal sealed class ExtendedRecordWriter3 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(record, writer);
        // The double cast throws InvalidCastException if the record is not a FontKey, after the
        // header has already been written.
        FontKey key = (FontKey)(object)record;
        new BrushWriter2().WriteTo(writer, key.GetOwner());
        // The flags value is written before the items and gates them, so a reader must read the
        // item array only when the flags it read back are greater than zero.
        writer.Write(key.GetFlags());
        if (key.GetFlags() > 0u)
        {
            ArrayWriters.WriteJsiArray(writer, key.GetItems());
        }
        return true;
    }
}

/// <summary>
/// Holds one uint on top of KeyBase2 and adds that value to the base equality and hash.
/// </summary>
internal sealed class HandleValue : KeyBase2
{
    private uint value;

    internal uint GetValue()
    {
        return this.value;
    }

    internal void SetValue(uint value)
    {
        this.value = value;
    }

    protected bool IsEqualTo(HandleValue other)
    {
        if (!IsSameAs(other))
        {
            return false;
        }
        return this.value == other.value;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return IsEqualTo((HandleValue)obj);
    }

    /// <summary>
    /// Casting the uint to int in unchecked arithmetic keeps the bit pattern, so values above
    /// int.MaxValue hash as negative numbers without overflow errors.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = base.GetHashCode() * 397;
        return hash ^ (int)this.value;
    }
}
