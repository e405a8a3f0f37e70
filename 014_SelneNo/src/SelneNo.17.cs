/// <summary>
/// Collects several small, separate helpers for a drawing and document library. EmfPenConverter
/// turns a library pen into an EMF pen record, and EmfPlusImageLoader turns an EMF+ bitmap object
/// into a raster image. GaspTable reads, writes and copies the font table of size ranges with their
/// behaviour flags, loading its fields lazily before each getter returns. VoiceFamilyDescriptor
/// parses a voice-family property value into a list of keywords and names. Two dictionary-backed
/// caches, a region action compared by value, a path replayer and a boundary table with binary
/// search round out the set.
/// </summary>
[Tag]
internal sealed class NameProvider2 : ColorEntry
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetKey()
    {
        return StringDecoder.DecodeString(312958316);
    }
}

internal sealed class ObjectFilterRule : EntryFilter2
{
    /// <summary>
    /// Accepts only entries with the one decoded name, and then only when the stack item at
    /// position 0 passes IsPlainItem. Every other name yields false without looking at the stack.
    /// </summary>
    public override bool MatchesEntry(string name, ObjectStack stack)
    {
        if (name == StringDecoder.DecodeString(312946074))
        {
            // The delegate is built on first use and kept in the nested holder, so later calls
            // reuse one instance. If two threads race here, each may build its own delegate, but
            // they are equivalent.
            return stack.MatchAt(0, ObjectFilterRule.PredicateHolder.CachedPredicate ?? (ObjectFilterRule.PredicateHolder.CachedPredicate = new ItemPredicate<object, bool>(IsPlainItem)));
        }
        return false;
    }
    /// <summary>
    /// A null item passes, because an `is` test on null is false for both types.
    /// </summary>
    private static bool IsPlainItem(object item)
    {
        if (item is ArrayValue)
        {
            return false;
        }
        return !(item is ByteSegment2);
    }
    private static class PredicateHolder
    {
        public static ItemPredicate<object, bool> CachedPredicate;
    }
}

/// <summary>
/// Memoizes one boxed value per provider, so CreateValue runs once per key. If CreateValue throws,
/// nothing is stored and the next call tries again.
/// </summary>
internal class ValueTypeCache
{
    private readonly System.Collections.Generic.Dictionary<ValueProvider2, System.ValueType> values;
    public ValueTypeCache()
    {
        this.values = new System.Collections.Generic.Dictionary<ValueProvider2, System.ValueType>();
    }
    public virtual System.ValueType ResolveValue(ValueProvider2 provider)
    {
        System.ValueType result;
        if (this.values.TryGetValue(provider, out result))
        {
            return result;
        }
        result = provider.CreateValue();
        // Add cannot hit a duplicate key here, because the TryGetValue above just missed for this
        // provider.
        this.values.Add(provider, result);
        return result;
    }
}

internal static class EmfPenConverter
{
    /// <summary>
    /// Builds a geometric pen record from the pen's style flags. A missing brush yields null, not
    /// an exception, so callers must handle null.
    /// </summary>
    public static SelneNo.FileFormats.Emf.Emf.Objects.EmfBasePen ToEmfPen(SelneNo.Pen pen)
    {
        if (pen.Brush == null)
        {
            return null;
        }
        SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle penStyle = EmfPenConverter.GetGeometricPenStyle(pen);
        if (pen.Brush is SelneNo.Brushes.SolidBrush)
        {
            // The float width is truncated toward zero by the cast, so 2.7 becomes 2. It goes in
            // the X of a point with Y left at 0.
            SelneNo.Point width = new SelneNo.Point((int)pen.Width, 0);
            SelneNo.Color color = (pen.Brush as SelneNo.Brushes.SolidBrush).Color;
            int argb = color.ToArgb();
            return new SelneNo.FileFormats.Emf.Emf.Objects.EmfLogPen
            {
                PenStyle = penStyle,
                Width = width,
                Argb32ColorRef = argb
            };
        }
        // Hatched brushes need the extended record, because it carries a brush style and a hatch
        // pattern. Only the hatch foreground colour is kept.
        if (pen.Brush is SelneNo.Brushes.HatchBrush)
        {
            SelneNo.Brushes.HatchBrush hatchBrush = pen.Brush as SelneNo.Brushes.HatchBrush;
            SelneNo.FileFormats.Emf.Emf.Consts.EmfHatchStyle hatchStyle = EmfBrushConverter.ToEmfHatchStyle(hatchBrush.HatchStyle);
            SelneNo.Color foregroundColor = hatchBrush.ForegroundColor;
            int argb2 = foregroundColor.ToArgb();
            return new SelneNo.FileFormats.Emf.Emf.Objects.EmfLogPenEx
            {
                PenStyle = penStyle,
                Width = (int)pen.Width,
                Argb32ColorRef = argb2,
                BrushStyle = SelneNo.FileFormats.Wmf.Consts.WmfBrushStyle.Hatched,
                BrushHatch = hatchStyle
            };
        }
        // Brush types other than solid and hatch reach this throw.
        throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312939524), StringDecoder.DecodeString(312939547));
    }
    /// <summary>
    /// Builds a cosmetic pen record and supports solid brushes only. As in ToEmfPen, a missing
    /// brush returns null.
    /// </summary>
    public static SelneNo.FileFormats.Emf.Emf.Objects.EmfBasePen ToEmfLogPen(SelneNo.Pen pen)
    {
        if (pen.Brush == null)
        {
            return null;
        }
        SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle penStyle = EmfPenConverter.GetCosmeticPenStyle(pen);
        if (pen.Brush is SelneNo.Brushes.SolidBrush)
        {
            SelneNo.Point width = new SelneNo.Point((int)pen.Width, 0);
            SelneNo.Color color = (pen.Brush as SelneNo.Brushes.SolidBrush).Color;
            int argb = color.ToArgb();
            return new SelneNo.FileFormats.Emf.Emf.Objects.EmfLogPen
            {
                PenStyle = penStyle,
                Width = width,
                Argb32ColorRef = argb
            };
        }
        throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312940481), StringDecoder.DecodeString(312940500));
    }
    /// <summary>
    /// Starts from the geometric flag and ORs in one cap, one join and one dash bit. Values with no
    /// case, such as round caps, round joins or solid dashes, add nothing and keep the zero bits
    /// that the Windows pen-style encoding uses for those defaults. Example: Square cap, Bevel join
    /// and Dash give PS_GEOMETRIC | PS_ENDCAP_SQUARE | PS_JOIN_BEVEL | PS_DASH.
    /// </summary>
    private static SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle GetGeometricPenStyle(SelneNo.Pen pen)
    {
        SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle emfPenStyle = SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_GEOMETRIC;
        switch (pen.EndCap)
        {
            case SelneNo.LineCap.Flat:
                emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_ENDCAP_FLAT;
                break;
            case SelneNo.LineCap.Square:
                emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_ENDCAP_SQUARE;
                break;
        }
        switch (pen.LineJoin)
        {
            case SelneNo.LineJoin.Miter:
            case SelneNo.LineJoin.MiterClipped:
                emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_JOIN_MITER;
                break;
            case SelneNo.LineJoin.Bevel:
                emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_JOIN_BEVEL;
                break;
        }
        switch (pen.DashStyle)
        {
            case SelneNo.DashStyle.Dash:
                emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_DASH;
                break;
            case SelneNo.DashStyle.Dot:
                emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_DOT;
                break;
            case SelneNo.DashStyle.DashDot:
                emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_DASHDOT;
                break;
            case SelneNo.DashStyle.DashDotDot:
                emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_DASHDOTDOT;
                break;
        }
        return emfPenStyle;
    }
    private static SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle GetCosmeticPenStyle(SelneNo.Pen pen)
    {
        SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle emfPenStyle = SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_COSMETIC;
        // Cap and join bits are added only for solid lines, and dashed styles get just their dash
        // bit. Round joins are mapped to the bevel bit here, unlike in the geometric path.
        switch (pen.DashStyle)
        {
            case SelneNo.DashStyle.Solid:
                switch (pen.EndCap)
                {
                    case SelneNo.LineCap.Flat:
                        emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_ENDCAP_FLAT;
                        break;
                    case SelneNo.LineCap.Square:
                        emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_ENDCAP_SQUARE;
                        break;
                }
                switch (pen.LineJoin)
                {
                    case SelneNo.LineJoin.Miter:
                    case SelneNo.LineJoin.MiterClipped:
                        emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_JOIN_MITER;
                        break;
                    case SelneNo.LineJoin.Bevel:
                    case SelneNo.LineJoin.Round:
                        emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_JOIN_BEVEL;
                        break;
                }
                break;
            case SelneNo.DashStyle.Dash:
                emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_DASH;
                break;
            case SelneNo.DashStyle.Dot:
                emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_DOT;
                break;
            case SelneNo.DashStyle.DashDot:
                emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_DASHDOT;
                break;
            case SelneNo.DashStyle.DashDotDot:
                emfPenStyle |= SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_DASHDOTDOT;
                break;
        }
        return emfPenStyle;
    }
}

internal static class EmfPlusImageLoader
{
    /// <summary>
    /// Dispatches on the runtime type to one of the private overloads. A null or unrecognised
    /// object falls through to the throw, whose message appends the type name or a fixed fallback
    /// when data is null.
    /// </summary>
    public static SelneNo.RasterImage LoadImage(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBaseBitmapData data)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmapData emfPlusBitmapData = data as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmapData;
        if (emfPlusBitmapData != null)
        {
            return EmfPlusImageLoader.LoadImage(emfPlusBitmapData);
        }
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCompressedImage emfPlusCompressedImage = data as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCompressedImage;
        if (emfPlusCompressedImage != null)
        {
            return EmfPlusImageLoader.LoadImage(emfPlusCompressedImage);
        }
        throw new System.NotImplementedException(StringDecoder.DecodeString(312940642) + ((data != null) ? data.GetType().Name : StringDecoder.DecodeString(312692139)));
    }
    private static SelneNo.RasterImage LoadImage(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmapData data)
    {
        throw new System.NotImplementedException();
    }
    /// <summary>
    /// Decodes the stored compressed bytes with the general image loader. The DisposeStream option
    /// hands the memory stream to the loader to dispose. The explicit cast throws
    /// InvalidCastException if the decoded image is not a raster image.
    /// </summary>
    private static SelneNo.RasterImage LoadImage(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCompressedImage data)
    {
        return (SelneNo.RasterImage)SelneNo.Image.Load(new System.IO.MemoryStream(data.CompressedImageData), new SelneNo.LoadOptions
        {
            DisposeStream = true
        });
    }
}

internal sealed class PartialPixelLoader6 : SelneNo.IPartialArgb32PixelLoader
{
    private readonly PartialPixelLoader6.PixelRowCallback callback;
    public PartialPixelLoader6(PartialPixelLoader6.PixelRowCallback callback)
    {
        this.callback = callback;
    }
    /// <summary>
    /// Only the rectangle and its pixel buffer reach the callback; the start and end points are
    /// dropped.
    /// </summary>
    public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        this.callback(pixelsRectangle, pixels);
    }
    public delegate void PixelRowCallback(SelneNo.Rectangle rectangle, int[] pixels);
}

/// <summary>
/// A dictionary wrapper in which a missing key reads as the default value given at construction,
/// instead of throwing. Reference-type keys cannot be null, because the dictionary rejects them.
/// </summary>
internal class KeyedCache<TKey, TValue>
{
    private System.Collections.Generic.Dictionary<TKey, TValue> items;
    private TValue defaultValue;
    public KeyedCache(TValue defaultValue)
    {
        this.items = new System.Collections.Generic.Dictionary<TKey, TValue>();
        this.defaultValue = defaultValue;
    }
    /// <summary>
    /// Overwrites an existing entry, so Put never fails on a duplicate key.
    /// </summary>
    public void Put(TKey key, TValue value)
    {
        if (this.items.ContainsKey(key))
        {
            this.items[key] = value;
            return;
        }
        this.items.Add(key, value);
    }
    public TValue Get(TKey key)
    {
        if (this.items.ContainsKey(key))
        {
            return this.items[key];
        }
        return this.defaultValue;
    }
    /// <summary>
    /// Removing a key that is absent does nothing.
    /// </summary>
    public void Remove(TKey key)
    {
        this.items.Remove(key);
    }
    public bool Contains(TKey key)
    {
        return this.items.ContainsKey(key);
    }
    public int GetCount()
    {
        return this.items.Count;
    }
}

internal sealed class PointRecord : ItemBase
{
    private readonly float x;
    private readonly float y;
    public PointRecord(float x, float y) : base(PrimitiveKind.Point)
    {
        this.x = x;
        this.y = y;
    }
    public float GetX()
    {
        return this.x;
    }
    public float GetY()
    {
        return this.y;
    }
    public override string ToString()
    {
        // Formats with the shared culture from SizedStyleKey, so the decimal separator does not
        // follow the current thread culture.
        return string.Format(SizedStyleKey.Culture, StringDecoder.DecodeString(312638205), this.GetX(), this.GetY());
    }
}

internal sealed class VoiceFamilyDescriptor : NamedValueReader
{
    private static Registry<ValueBase> lookup;
    /// <summary>
    /// Fills the shared keyword table once per type. Each decoded keyword maps to one of the three
    /// standard voice values.
    /// </summary>
    static VoiceFamilyDescriptor()
    {
        VoiceFamilyDescriptor.lookup = new Registry<ValueBase>();
        VoiceFamilyDescriptor.lookup.Put(StringDecoder.DecodeString(312697369), ValueCatalog.StandardProperties.Male);
        VoiceFamilyDescriptor.lookup.Put(StringDecoder.DecodeString(312697348), ValueCatalog.StandardProperties.Female);
        VoiceFamilyDescriptor.lookup.Put(StringDecoder.DecodeString(312697456), ValueCatalog.StandardProperties.Child);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312703251);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.VoiceFamily;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        return true;
    }
    /// <summary>
    /// Walks the detached tokens in order and builds a list of values. A kind-12 token throws away
    /// anything gathered so far and returns a list holding only Inherit. Kind-0 tokens are skipped.
    /// Kinds 35 and 36 become a known keyword value or, failing that, a text token, and any other
    /// kind throws. Example: tokens of kinds 35, 0, 36 give a two-item list.
    /// </summary>
    public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
    {
        System.Collections.Generic.IList<Context2> list = ExpressionNode.Detach(context);
        System.Collections.Generic.List<ValueBase> list2 = new System.Collections.Generic.List<ValueBase>();
        foreach (Context2 current in list)
        {
            short kind = current.Kind();
            if (kind == 12)
            {
                list2.Clear();
                list2.Add(ValueCatalog.StandardProperties.Inherit);
                return new OptionList(list2);
            }
            if (kind == 0)
            {
                continue;
            }
            if (kind == 35 || kind == 36)
            {
                // A lookup miss returns null, so the ?? falls back to wrapping the raw token text.
                ValueBase value = this.GetLookup().Get(current.GetText()) ?? TextToken.Create(current.GetText());
                list2.Add(value);
                continue;
            }
            throw CreateFontByCode(current.Kind());
        }
        return new OptionList(list2);
    }
    public override Registry<ValueBase> GetLookup()
    {
        return VoiceFamilyDescriptor.lookup;
    }
    public override ValueBase CreateRoot()
    {
        return new OptionList();
    }
}

internal sealed class GaspTable : ResourceSerializer
{
    /// <summary>
    /// Flag values combine bitwise. Reserved (65520, or 0xFFF0) covers every bit above the low four
    /// defined flags.
    /// </summary>
    [System.Flags]
    public enum GaspBehavior : ushort
    {
        neither = 0,
        GASP_GRIDFIT = 1,
        GASP_DOGRAY = 2,
        GASP_SYMMETRIC_GRIDFIT = 4,
        GASP_SYMMETRIC_SMOOTHING = 8,
        Reserved = 65520
    }
    /// <summary>
    /// These fields are valid only after Load has run, which is why each public getter calls Load
    /// first.
    /// </summary>
    private ushort version;
    private ushort rangeCount;
    private System.Collections.Generic.List<GaspTable.GaspRange> ranges = new System.Collections.Generic.List<GaspTable.GaspRange>();
    internal GaspTable(ElementContext context, FontFile5 font) : base(context, font)
    {
    }
    internal GaspTable(ElementFactory4 factory, uint checksum, uint offset, uint length) : base(factory, checksum, offset, length)
    {
    }
    public static string GetTableName()
    {
        return StringDecoder.DecodeString(312653005);
    }
    public ushort GetVersion()
    {
        this.Load();
        return this.version;
    }
    public ushort GetRangeCount()
    {
        this.Load();
        return this.rangeCount;
    }
    public System.Collections.Generic.List<GaspTable.GaspRange> GetRanges()
    {
        this.Load();
        return this.ranges;
    }
    internal override void WriteBody(BinaryStreamReader reader)
    {
        base.WriteBody(reader);
    }
    /// <summary>
    /// Tables that are not new are read from the stream. The reader is moved past the base byte
    /// count, then a version, a range count and that many pairs of 16-bit max-ppem and behavior
    /// values are read. Ranges are rebuilt from scratch, so earlier contents are discarded.
    /// </summary>
    internal override void ReadBody(BinaryStreamReader reader)
    {
        base.ReadBody(reader);
        if (!this.IsNew())
        {
            reader.Seek(this.GetByteCount());
            this.version = reader.ReadUInt16();
            this.rangeCount = reader.ReadUInt16();
            this.ranges = new System.Collections.Generic.List<GaspTable.GaspRange>();
            for (int i = 0; i < (int)this.rangeCount; i++)
            {
                // Each range is filled as a local struct before Add. Calling the setters on
                // GetRanges()[i] would change only a copy, because GaspRange is a value type.
                GaspTable.GaspRange item = default(GaspTable.GaspRange);
                item.SetMaxPpem(reader.ReadUInt16());
                item.SetBehavior((GaspTable.GaspBehavior)reader.ReadUInt16());
                this.ranges.Add(item);
            }
        }
    }
    /// <summary>
    /// New tables are written from memory as 4 bytes of header plus 4 bytes per range. Two ranges
    /// give 12 bytes before PadAndFinish pads the data and computes the checksum. Tables that are
    /// not new use the base serialization.
    /// </summary>
    internal override void SerializeAndChecksum(out byte[] data, out uint checksum, out uint length)
    {
        if (this.IsNew())
        {
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            using (BinaryStreamWriter2 writer = new BinaryStreamWriter2(memoryStream, true))
            {
                writer.WriteUInt16(this.version);
                writer.WriteUInt16(this.rangeCount);
                // The loop follows rangeCount, not ranges.Count, so the list must hold at least
                // rangeCount entries or the indexer throws.
                for (int i = 0; i < (int)this.rangeCount; i++)
                {
                    writer.WriteUInt16(this.ranges[i].GetMaxPpem());
                    writer.WriteUInt16(System.Convert.ToUInt16(this.ranges[i].GetBehavior()));
                }
                this.PadAndFinish(writer, memoryStream, out data, out checksum, out length);
                return;
            }
        }
        base.SerializeAndChecksum(out data, out checksum, out length);
    }
    /// <summary>
    /// A null source is ignored. A source that is not a GaspTable throws. The source's getters load
    /// it first, and its ranges are copied into a new list, so later edits to either table do not
    /// affect the other.
    /// </summary>
    internal override void CopyFrom(ResourceSerializer source)
    {
        if (source == null)
        {
            return;
        }
        GaspTable other = source as GaspTable;
        if (other == null)
        {
            throw new ParseException2(StringDecoder.DecodeString(312477903));
        }
        this.version = other.GetVersion();
        this.rangeCount = other.GetRangeCount();
        this.ranges = new System.Collections.Generic.List<GaspTable.GaspRange>();
        for (int i = 0; i < (int)this.rangeCount; i++)
        {
            GaspTable.GaspRange item = default(GaspTable.GaspRange);
            item.SetMaxPpem(other.GetRanges()[i].GetMaxPpem());
            item.SetBehavior(other.GetRanges()[i].GetBehavior());
            this.ranges.Add(item);
        }
    }
    public struct GaspRange
    {
        private ushort maxPpem;
        private GaspTable.GaspBehavior behavior;
        public readonly ushort GetMaxPpem()
        {
            return this.maxPpem;
        }
        internal void SetMaxPpem(ushort value)
        {
            this.maxPpem = value;
        }
        public readonly GaspTable.GaspBehavior GetBehavior()
        {
            return this.behavior;
        }
        internal void SetBehavior(GaspTable.GaspBehavior value)
        {
            this.behavior = value;
        }
    }
}

/// <summary>
/// Opt-in JSON serialization means only the marked region field is written.
/// </summary>
[System.Serializable]
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class ExcludeRegionAction : PdfAction
{
    [Newtonsoft.Json.JsonProperty]
    private SelneNo.RectangleF region;
    public ExcludeRegionAction(SelneNo.RectangleF region)
    {
        this.region = region;
    }
    public override object ActionData
    {
        get
        {
            return this.region;
        }
    }
    public override RegionOperation ActionType
    {
        get
        {
            return RegionOperation.ExcludeRegion;
        }
    }
    /// <summary>
    /// A reference-equal object is equal at once. Otherwise the objects are equal only when obj is
    /// the same type and the regions compare equal, which matches GetHashCode using the region
    /// alone.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (this != obj)
        {
            ExcludeRegionAction other = obj as ExcludeRegionAction;
            if (other != null)
            {
                return this.EqualsCore(other);
            }
            return false;
        }
        return true;
    }
    public override int GetHashCode()
    {
        return this.region.GetHashCode();
    }
    private bool EqualsCore(ExcludeRegionAction other)
    {
        return this.region.Equals(other.region);
    }
}

internal sealed class RegionOperation2 : RendererBase
{
    /// <summary>
    /// Builds the path on the page's own transform collection.
    /// </summary>
    internal override void Render(AffineTransform transform, CachedPage page, IBoundsSource target)
    {
        IPathBuilder pathBuilder = ServiceLocator.GetInstance().GetThirdProvider().CreatePathBuilder(page.GetTransform());
        this.ApplyPath(pathBuilder, transform, target);
    }
    /// <summary>
    /// Same as Render, but it builds on a clone of the page transform, so appending to the path
    /// leaves the page's collection unchanged.
    /// </summary>
    internal override void RenderAlternate(AffineTransform transform, CachedPage page, IBoundsSource target)
    {
        IPathBuilder pathBuilder = ServiceLocator.GetInstance().GetThirdProvider().CreatePathBuilder(page.GetTransform().Clone() as CloneableCollection);
        this.ApplyPath(pathBuilder, transform, target);
    }
    /// <summary>
    /// Appends the transform, moves to its offset, then replays the collected entries into the
    /// target builder. If the target is not a PathBuilderBase, only the first two steps happen.
    /// Entries are matched by type in order, and entries of any other type are skipped.
    /// </summary>
    private void ApplyPath(IPathBuilder path, AffineTransform transform, IBoundsSource target)
    {
        path.Append(transform);
        path.MoveTo(transform.GetOffsetX(), transform.GetOffsetY());
        PathBuilderBase builder = target as PathBuilderBase;
        if (builder == null)
        {
            return;
        }
        foreach (ICloneablePath current in path.GetTransform().GetEntries())
        {
            PointD2 point;
            BarElement bar;
            CoordinatePair pair;
            if ((point = (current as PointD2)) != null)
            {
                builder.AddPoint(point);
            }
            else if ((bar = (current as BarElement)) != null)
            {
                builder.AddBar(bar);
            }
            else if ((pair = (current as CoordinatePair)) != null)
            {
                builder.AddCoordinatePair(pair);
            }
            else if (current is Point2D2)
            {
                // A Point2D2 entry closes the current figure rather than adding geometry.
                builder.CloseFigure();
            }
        }
    }
}

internal sealed partial class ExecutionState : ValueNodeBase
{
    private readonly SizedStyleKey context;
    private readonly FillMode2 scope;
    private readonly bool enabled;
    /// <summary>
    /// Factory wrapper around the private constructor, which takes a value.
    /// </summary>
    internal static ExecutionState Create(ValueBase value)
    {
        ExecutionState result = new ExecutionState(value);
        return result;
    }
    public bool IsEnabled()
    {
        return this.enabled;
    }
    public bool IsDisabled()
    {
        return !this.enabled;
    }
    public FillMode2 GetScope()
    {
        return this.scope;
    }
    public SizedStyleKey GetContext()
    {
        return this.context;
    }
}

internal sealed class LinearRangeTable
{
    private readonly int[] boundaries;
    /// <summary>
    /// Produces count + 1 boundaries that rise by step from 0, and the last one is then forced to
    /// total. Example: total 10, count 3, step 4 gives 0, 4, 8, 10. With count 0 the only boundary
    /// is total.
    /// </summary>
    public LinearRangeTable(int total, int count, int step)
    {
        int[] array = new int[count + 1];
        for (int i = 0; i < array.Length - 1; i++)
        {
            array[i + 1] = array[i] + step;
        }
        array[array.Length - 1] = total;
        this.boundaries = array;
    }
    public int GetLength()
    {
        return this.boundaries.Length;
    }
    [System.Runtime.CompilerServices.IndexerName("Boundary")]
    public int this[int index]
    {
        get
        {
            return this.boundaries[index];
        }
    }
    /// <summary>
    /// A binary search that returns the index of the last boundary not greater than value, stopping
    /// early on an exact match. With boundaries 0, 4, 8, 10: 9 returns 2, 4 returns 1, 10 returns
    /// 3, and anything past 10 also returns 3. Values below the first boundary return 0.
    /// </summary>
    public int FindSegmentIndex(int value)
    {
        int num = this.boundaries.Length;
        int num2 = 0;
        while (num - num2 > 1)
        {
            // The midpoint is taken with a shift, the sum of the two bounds halved.
            int num3 = num + num2 >> 1;
            if (value == this.boundaries[num3])
            {
                num2 = num3;
                break;
            }
            if (value < this.boundaries[num3])
            {
                num = num3;
            }
            else
            {
                num2 = num3;
            }
        }
        return num2;
    }
}
