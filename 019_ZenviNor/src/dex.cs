/*
 * Holds small building blocks for reading, building and writing drawing records. Packed 16-bit
 * flag words are filled from a BinaryReader, and a parser turns six comma-separated numbers into a
 * transform. Several drawing steps forward their work to a render bridge or device context, and
 * the record writers emit a shared header and then any type-specific fields in a fixed order.
 * ChunkEncoderBase turns a gradient fill's stops and per-point kinds into a path, then merges it
 * into a clip region or hands it to a subclass. StyleRecord2 is a value-like holder of pen style
 * fields with matching equality, hash and byte-size logic.
 */
using System;
using System.IO;

/// <summary>
/// Packs fields into one 16-bit value: bits 0–7 through the low-byte accessors, 8–11 as a four-bit
/// field, and 12 to 15 as single bits; extra is a second, unpacked 16-bit word.
/// </summary>
internal struct StatusWord
{
    private ushort bits;
    public ushort extra;
    public ushort GetLowByte()
    {
        return (ushort)(bits & 0xFF);
    }
    public void SetLowByte(ushort value)
    {
        // Each setter clears only its own field and masks the incoming value to the field's width,
        // so excess bits are dropped rather than spilling into neighbours: SetLowByte(0x1234)
        // keeps 0x34, and SetBits8To11(0x1F) stores 0xF.
        bits = (ushort)(bits & ~0xFF | value & 0xFF);
    }
    public ushort GetBits8To11()
    {
        return (ushort)((bits & 0xF00) >> 8);
    }
    public void SetBits8To11(ushort value)
    {
        bits = (ushort)(bits & ~0xF00 | (value << 8) & 0xF00);
    }
    public ushort GetBit12()
    {
        return (ushort)((bits & 0x1000) >> 12);
    }
    public void SetBit12(ushort value)
    {
        bits = (ushort)(bits & ~0x1000 | (value << 12) & 0x1000);
    }
    public ushort GetBit13()
    {
        return (ushort)((bits & 0x2000) >> 13);
    }
    public void SetBit13(ushort value)
    {
        bits = (ushort)(bits & ~0x2000 | (value << 13) & 0x2000);
    }
    public ushort GetBit14()
    {
        return (ushort)((bits & 0x4000) >> 14);
    }
    public void SetBit14(ushort value)
    {
        bits = (ushort)(bits & ~0x4000 | (value << 14) & 0x4000);
    }
    public ushort GetBit15()
    {
        return (ushort)((bits & 0x8000) >> 15);
    }
    public void SetBit15(ushort value)
    {
        bits = (ushort)(bits & ~0x8000 | (value << 15) & 0x8000);
    }
    /// <summary>
    /// Reads two little-endian 16-bit values from the reader, the packed bits first and extra
    /// second, and advances it by four bytes. Because this is a struct, the returned value is a
    /// copy of the state after reading.
    /// </summary>
    public StatusWord Read(BinaryReader reader)
    {
        bits = reader.ReadUInt16();
        extra = reader.ReadUInt16();
        return this;
    }
}

internal sealed class TransformStringParser : NameValidator
{
    private Transform2 transform;
    internal Transform2 GetTransform()
    {
        return transform;
    }
    private void SetTransform(Transform2 value)
    {
        transform = value;
    }
    /// <summary>
    /// Splits at commas and needs at least six parts; any parts after the sixth are ignored. Each
    /// of the first six must parse under the invariant culture, so "1,0,0,1,10.5,20" yields
    /// Transform2(1,0,0,1,10.5,20), and "1,0,0,1,10" fails with too few parts.
    /// </summary>
    internal override bool IsValidName(string name)
    {
        try
        {
            if (string.IsNullOrEmpty(name))
                return false;
            var parts = name.Split(',');
            int count = 6;
            if (parts.Length < count)
                return false;
            double[] values = new double[count];
            for (int i = 0; i < count; i++)
            {
                double value;
                // NumberStyles.Any lets each part carry surrounding whitespace, a sign, or an
                // exponent such as 1e3.
                if (!double.TryParse(parts[i], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value))
                    return false;
                values[i] = value;
            }
            // The transform is stored only once all six values have parsed, so a false result
            // leaves any previously stored transform unchanged.
            SetTransform(new Transform2(values[0], values[1], values[2], values[3], values[4], values[5]));
            return true;
        }
        catch (Exception)
        {
            // Any exception from splitting, parsing or constructing the transform is reported as
            // false rather than thrown.
            return false;
        }
    }
}

internal sealed class IdentifiedItem : IDrawingWriter, ITextHolder, IKeyHolder
{
    private string key;
    private string text;
    internal IdentifiedItem(string key, string text)
    {
        SetKey(key);
        SetText(text);
    }
    public string GetKey()
    {
        return key;
    }
    public void SetKey(string value)
    {
        key = value;
    }
    public string GetText()
    {
        return text;
    }
    public void SetText(string value)
    {
        text = value;
    }
    public bool IsReady()
    {
        if (!string.IsNullOrEmpty(GetKey()))
            return string.IsNullOrEmpty(GetText());
        return true;
    }
    /// <summary>
    /// Registers the same instance three times, once per interface, in drawing-writer, key, then
    /// text order; a null target is ignored.
    /// </summary>
    public void Write(IAttachable target)
    {
        if (target is null)
            return;
        target.Attach((IDrawingWriter)this);
        target.Attach((IKeyHolder)this);
        target.Attach((ITextHolder)this);
    }
    /// <summary>
    /// The dispatch path passes only the key view and then the text view; a null dispatcher is
    /// ignored.
    /// </summary>
    public void Write(IVisitorDispatch dispatch)
    {
        if (dispatch is null)
            return;
        dispatch.Dispatch((IKeyHolder)this);
        dispatch.Dispatch((ITextHolder)this);
    }
}

internal sealed class ImageCodecLoader : IStreamSerializable
{
    private IStreamSerializable clone;
    public IStreamSerializable Clone()
    {
        return clone;
    }
    private void SetClone(IStreamSerializable value)
    {
        clone = value;
    }
    public void Save(ZenviNor.StreamContainer container, out IImageLoader loader)
    {
        // Both outputs are reset first, so every early return leaves loader null.
        loader = null;
        SetClone(null);
        if (container is null)
            return;
        if (container.Stream is null)
            return;
        if (!container.CanRead)
            return;
        // The position is captured before the archive and the entry writer are built on the stream
        // and is restored at the end. On this path the caller finds the stream where it was,
        // whether or not a loader was created.
        var position = container.Position;
        ResourceArchive2 archive = new ResourceArchive2(container.Stream);
        ArchiveEntryWriter entryWriter = new ArchiveEntryWriter(archive);
        if (entryWriter.__naca47927176e28280ee3549f())
            loader = new LoadedImage(ResourceStrings2.GetString(-923393715), archive);
        container.Position = position;
    }
}

/// <summary>
/// Splits one 16-bit value into bits 0, 1 and 2, a four-bit field at 3–6, bit 7, a two-bit field at
/// 8–9, a four-bit field at 10–13, and bits 14 and 15. Together these cover all sixteen bits with
/// no overlap.
/// </summary>
internal struct ModeWord2
{
    private ushort bits;
    public ushort GetBit0()
    {
        return (ushort)(bits & 0x1);
    }
    public void SetBit0(ushort value)
    {
        bits = (ushort)(bits & ~0x1 | value & 0x1);
    }
    public ushort GetBit1()
    {
        return (ushort)((bits & 0x2) >> 1);
    }
    public void SetBit1(ushort value)
    {
        bits = (ushort)(bits & ~0x2 | (value << 1) & 0x2);
    }
    public ushort GetBit2()
    {
        return (ushort)((bits & 0x4) >> 2);
    }
    public void SetBit2(ushort value)
    {
        bits = (ushort)(bits & ~0x4 | (value << 2) & 0x4);
    }
    public ushort GetBits3To6()
    {
        return (ushort)((bits & 0x78) >> 3);
    }
    public void SetBits3To6(ushort value)
    {
        // Example: SetBits3To6(5) stores 5 << 3, which is 0x28, and GetBits3To6 then returns 5; a
        // value of 16 or more loses its high bits.
        bits = (ushort)(bits & ~0x78 | (value << 3) & 0x78);
    }
    public ushort GetBit7()
    {
        return (ushort)((bits & 0x80) >> 7);
    }
    public void SetBit7(ushort value)
    {
        bits = (ushort)(bits & ~0x80 | (value << 7) & 0x80);
    }
    public ushort GetBits8To9()
    {
        return (ushort)((bits & 0x300) >> 8);
    }
    public void SetBits8To9(ushort value)
    {
        bits = (ushort)(bits & ~0x300 | (value << 8) & 0x300);
    }
    public ushort GetBits10To13()
    {
        return (ushort)((bits & 0x3C00) >> 10);
    }
    public void SetBits10To13(ushort value)
    {
        bits = (ushort)(bits & ~0x3C00 | (value << 10) & 0x3C00);
    }
    public ushort GetBit14()
    {
        return (ushort)((bits & 0x4000) >> 14);
    }
    public void SetBit14(ushort value)
    {
        bits = (ushort)(bits & ~0x4000 | (value << 14) & 0x4000);
    }
    public ushort GetBit15()
    {
        return (ushort)((bits & 0x8000) >> 15);
    }
    public void SetBit15(ushort value)
    {
        bits = (ushort)(bits & ~0x8000 | (value << 15) & 0x8000);
    }
    /// <summary>
    /// Reads one little-endian 16-bit value into bits and returns a copy of the struct.
    /// </summary>
    public ModeWord2 Read(BinaryReader reader)
    {
        bits = reader.ReadUInt16();
        return this;
    }
    /// <summary>
    /// The cast keeps the value verbatim, so (ModeWord2)0x8001 has bit 0 and bit 15 set.
    /// </summary>
    public static explicit operator ModeWord2(ushort value)
    {
        ModeWord2 result = new ModeWord2 { bits = value };
        return result;
    }
}

/// <summary>
/// Holds two colors with plain accessors; nothing in the class ties one color to the other.
/// </summary>
internal sealed class ColorPair
{
    private ZenviNor.Color primaryColor;
    private ZenviNor.Color secondaryColor;
    public ZenviNor.Color GetSecondaryColor()
    {
        return secondaryColor;
    }
    public void SetSecondaryColor(ZenviNor.Color value)
    {
        secondaryColor = value;
    }
    public ZenviNor.Color GetPrimaryColor()
    {
        return primaryColor;
    }
    public void SetPrimaryColor(ZenviNor.Color value)
    {
        primaryColor = value;
    }
}

internal sealed class StyleApplier3 : ColoredPrimitive
{
    /// <summary>
    /// Passes the color straight to the bridge; the canvas and the image are not used.
    /// </summary>
    protected override void DrawCore(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, Color2 color)
    {
        bridge.Attach(color);
    }
}

internal sealed class BoundsStyleApplier : CadDrawingWriterBase
{
    private ZenviNor.RectangleF bounds;
    public ZenviNor.RectangleF GetBounds()
    {
        return bounds;
    }
    public void SetBounds(ZenviNor.RectangleF value)
    {
        bounds = value;
    }
    /// <summary>
    /// The stored bounds are converted to the bridge's rectangle type on every call and applied
    /// together with the pen.
    /// </summary>
    protected override void WriteWithResource(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, Pen4 pen)
    {
        bridge.Transform(pen, RectangleConverter2.ConvertRectangleF(bounds));
    }
}

internal abstract class ChunkEncoderBase : ForwardingVisitorBase
{
    public override void ProcessNode(FileCacheKey node, DeviceContext context)
    {
        Byte pointType;
        GradientFill fill = (GradientFill)node;
        int i, j;
        FlagKind kind;
        // The point count comes from GetFlags(), while each point comes from the stop at the same
        // index. GetStops() must therefore hold at least that many entries, or the loop throws
        // IndexOutOfRangeException.
        IntPoint[] points = new IntPoint[fill.GetFlags()];
        for (i = 0; i < points.Length; i++)
        {
            points[i] = fill.GetStops()[i].bmeu();
        }
        // One type byte is produced for each entry of GetTransforms().
        Byte[] types = new Byte[fill.GetTransforms().Length];
        for (j = 0; j < fill.GetTransforms().Length; j++)
        {
            pointType = 0;
            kind = fill.GetTransforms()[j];
            // Maps the kind's low three bits. When both 2 and 4 are set the result is 0 and the 1
            // bit is ignored, so 7 becomes 0. Otherwise 2 gives 1, 4 gives 3, neither gives 0, and
            // the 1 bit adds 128, so 5 becomes 131 and 1 becomes 128.
            if ((kind & (FlagKind)6) == (FlagKind)6)
            {
                pointType = 0;
            }
            else
            {
                // The switch matches the kind with the 1 bit masked off. A kind of 3 therefore gets
                // 1 here and 128 from the 1-bit check below.
                switch (kind & (FlagKind)6)
                {
                    case (FlagKind)2:
                        pointType |= 1;
                        break;
                    case (FlagKind)4:
                        pointType |= 3;
                        break;
                }
                if ((kind & (FlagKind)1) == (FlagKind)1)
                    pointType |= 128;
            }
            types[j] = pointType;
        }
        PathBuilder5 path = new PathBuilder5(points, types);
        // With a clip region, the path is only merged into that region, with false as the second
        // argument, and Handle is skipped. Without a clip region, the path is drawn only if the
        // context has a pen.
        if (context.HasClipRegion())
        {
            context.GetClipRegion().AddPath(path, false);
            return;
        }
        if (context.GetPen() != null)
            Handle(path, context);
    }
    /// <summary>
    /// Reports true only when the context has no clip region.
    /// </summary>
    internal override bool TryProcess(FileCacheKey node, DeviceContext context)
    {
        return !context.HasClipRegion();
    }
    /// <summary>
    /// Subclasses draw the built path. It is called only when the context has no clip region and
    /// has a pen.
    /// </summary>
    protected abstract void Handle(PathBuilder5 path, DeviceContext context);
}

internal sealed class JmeRecordWriter : BinaryPayloadWriter
{
    /// <summary>
    /// Writes the shared header, then the sample source through PairSerializer4, then the id, x and
    /// y; the byte layout follows exactly this order. The cast throws InvalidCastException for a
    /// key that is not a SampledValueRecord, and success is always reported.
    /// </summary>
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        WriteHeader(key, writer);
        var record = (SampledValueRecord)key;
        new PairSerializer4().WriteTo(writer, record.SampleSource());
        writer.Write(record.SampleId());
        writer.Write(record.SampleX());
        writer.Write(record.SampleY());
        return true;
    }
}

internal sealed class SimpleRecordWriter : BinaryPayloadWriter
{
    /// <summary>
    /// Writes only the shared header and always reports success.
    /// </summary>
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        WriteHeader(key, writer);
        return true;
    }
}

internal sealed class BaseRecordWriter2 : BinaryPayloadWriter
{
    /// <summary>
    /// Writes only the shared header and always reports success.
    /// </summary>
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        WriteHeader(key, writer);
        return true;
    }
}

internal sealed class ScaleCommandHandler : RectangleUnionBase
{
    /// <summary>
    /// Rescales the viewport size and keeps its location. The new width is width × fourth / third
    /// and the new height is height × second / first, each with 0.5 added before truncation to int.
    /// For example, width 101 with fourth 3 and third 2 gives 151.5 + 0.5, which is stored as 152.
    /// Width and height are read before the rectangle is replaced, and the isotropic adjustment
    /// then works on the new size.
    /// </summary>
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        Int16Quartet scale = (Int16Quartet)record;
        var viewport = context.GetViewportRect();
        Single width = viewport.GetWidth();
        viewport = context.GetViewportRect();
        Single height = viewport.GetHeight();
        DeviceContext2 target = context;
        viewport = context.GetViewportRect();
        target.SetViewportRect(new IntRectangle(viewport.GetLocation(), new PixelPoint((int)(width * scale.GetFourthShort() / scale.GetThirdShort() + 0.5), (int)(height * scale.GetSecondShort() / scale.GetFirstShort() + 0.5))));
        context.ApplyIsotropicScale();
        return RenderResult2.cdwc();
    }
}

/// <summary>
/// Carries thirteen pen style fields. Text output, equality and hashing each use every field, while
/// the byte size uses the flags plus four of the object-valued fields.
/// </summary>
internal sealed class StyleRecord2 : ChangeNotifier3
{
    private AffineTransform3 fill;
    private LineCapType stroke;
    private LineCapType shadow;
    private LineJoinType font;
    private Single opacity;
    private LineStyle alignment;
    private LayoutInfo layout;
    private Single spacing;
    private ValueSet clip;
    private PenAlignment transform;
    private FloatVector effect;
    private ReferenceUintKey border;
    private ReferenceRecord2 margin;
    internal AffineTransform3 GetFill()
    {
        return fill;
    }
    internal void SetFill(AffineTransform3 value)
    {
        fill = value;
    }
    internal LineCapType GetStroke()
    {
        return stroke;
    }
    internal void SetStroke(LineCapType value)
    {
        stroke = value;
    }
    internal LineCapType GetShadow()
    {
        return shadow;
    }
    internal void SetShadow(LineCapType value)
    {
        shadow = value;
    }
    internal LineJoinType GetFont()
    {
        return font;
    }
    internal void SetFont(LineJoinType value)
    {
        font = value;
    }
    internal Single GetOpacity()
    {
        return opacity;
    }
    internal void SetOpacity(Single value)
    {
        opacity = value;
    }
    internal LineStyle GetAlignment()
    {
        return alignment;
    }
    internal void SetAlignment(LineStyle value)
    {
        alignment = value;
    }
    internal LayoutInfo GetLayout()
    {
        return layout;
    }
    internal void SetLayout(LayoutInfo value)
    {
        layout = value;
    }
    internal Single GetSpacing()
    {
        return spacing;
    }
    internal void SetSpacing(Single value)
    {
        spacing = value;
    }
    internal ValueSet GetClip()
    {
        return clip;
    }
    internal void SetClip(ValueSet value)
    {
        clip = value;
    }
    internal PenAlignment GetTransform()
    {
        return transform;
    }
    internal void SetTransform(PenAlignment value)
    {
        transform = value;
    }
    internal FloatVector GetEffect()
    {
        return effect;
    }
    internal void SetEffect(FloatVector value)
    {
        effect = value;
    }
    internal ReferenceUintKey GetBorder()
    {
        return border;
    }
    internal void SetBorder(ReferenceUintKey value)
    {
        border = value;
    }
    internal ReferenceRecord2 GetMargin()
    {
        return margin;
    }
    internal void SetMargin(ReferenceRecord2 value)
    {
        margin = value;
    }
    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923733671), fill,
        stroke, shadow, font, opacity, alignment, layout, spacing, clip, transform, effect, border, margin);
    }
    /// <summary>
    /// Compares every field in turn. The object-valued fields go through object.Equals, so two
    /// nulls match, and the two floats go through Equals, so two NaN values count as equal. The
    /// argument must not be null.
    /// </summary>
    protected bool IsEqualTo(StyleRecord2 other)
    {
        if (!object.Equals(fill, other.fill))
            return false;
        if (stroke != other.stroke)
            return false;
        if (shadow == other.shadow && font == other.font && opacity.Equals(other.opacity) && alignment == other.alignment && layout == other.layout && spacing.Equals(other.spacing) && object.Equals(clip, other.clip) && transform == other.transform && object.Equals(effect, other.effect) && object.Equals(border, other.border))
            return object.Equals(margin, other.margin);
        return false;
    }
    /// <summary>
    /// Requires exactly the same runtime type, so an instance of a derived type never equals a base
    /// instance, even when every field matches.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is null)
            return false;
        if ((object)this == obj)
            return true;
        if (obj.GetType() != GetType())
            return false;
        return IsEqualTo((StyleRecord2)obj);
    }
    public override int GetHashCode()
    {
        // Folds the fields in the same order as IsEqualTo, multiplying by 397 and XOR-ing in each
        // next hash, with null fields contributing 0. Products wrap on overflow under C#'s default
        // unchecked arithmetic, and records that compare equal produce equal hashes.
        int result = (((((((((((((fill != null ? fill.GetHashCode() : 0) * 397 ^ unchecked((Int32)stroke)) * 397 ^ unchecked((Int32)shadow)) * 397 ^ ((Int32)font)) * 397 ^ opacity.GetHashCode()) * 397 ^ ((Int32)alignment)) * 397 ^ ((Int32)layout)) * 397 ^ spacing.GetHashCode()) * 397 ^ (clip != null ? clip.GetHashCode() : 0)) * 397 ^ ((Int32)transform)) * 397 ^ (effect != null ? effect.GetHashCode() : 0)) * 397 ^ (border != null ? border.GetHashCode() : 0)) * 397 ^ (margin != null ? margin.GetHashCode() : 0));
        return result;
    }
    internal override Int32 GetKind()
    {
        // Always throws, so a caller must not ask this record for its kind.
        throw new NotSupportedException(ResourceStrings2.GetString(-923733413));
    }
    /// <summary>
    /// Flag 1 adds 24 only when fill is set; flags 2 through 128 and 512 add 4 each, and flag 256
    /// adds nothing. Each of clip, effect, border and margin that is set adds its own GetKind()
    /// regardless of the flags. For example, flags 1|2|4 with fill set and no other objects give 24
    /// + 4 + 4 = 32, and without fill the result is 8.
    /// </summary>
    internal Int32 GetByteSize(PenDataFlags flags)
    {
        Int32 size = 0;
        if ((Int32)(flags & (PenDataFlags)1) > 0)
        {
            if (fill != null)
                size += 24;
        }
        if ((Int32)(flags & (PenDataFlags)2) > 0)
            size += 4;
        if ((Int32)(flags & (PenDataFlags)4) > 0)
            size += 4;
        if ((Int32)(flags & (PenDataFlags)8) > 0)
            size += 4;
        if ((Int32)(flags & (PenDataFlags)16) > 0)
            size += 4;
        if ((Int32)(flags & (PenDataFlags)32) > 0)
            size += 4;
        if ((Int32)(flags & (PenDataFlags)64) > 0)
            size += 4;
        if ((Int32)(flags & (PenDataFlags)128) > 0)
            size += 4;
        if ((Int32)(flags & (PenDataFlags)512) > 0)
            size += 4;
        if (GetClip() != null)
            size += GetClip().GetKind();
        if (GetEffect() != null)
            size += GetEffect().GetKind();
        if (GetBorder() != null)
            size += GetBorder().GetKind();
        if (GetMargin() != null)
            size += GetMargin().GetKind();
        return size;
    }
}
