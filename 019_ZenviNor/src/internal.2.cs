/// <summary>
/// Mixed parsing and styling pieces: binary readers for a resource table and an ASCII label, record
/// and item types that apply line dash, width and style settings to a document state, CSS property
/// handlers for margin, font weight, font style and text decoration, a position-and-normal vertex,
/// a paint context and a font description builder. The readers consume their stream strictly in
/// field order, so each read depends on the ones before it. Style handlers return shared
/// StyleCatalog instances and compare them by reference, resolving relative weights against an
/// ancestor's computed value. DashRecord collects operands through WriteValue before Accept applies
/// them.
/// </summary>
internal struct ResourceTable : IAbfkProvider, RecordBase6
{
    private FlaggedRecord flaggedRecord;
    private SectionHeader sectionHeader;
    public uint ItemCount;
    public uint Alignment;
    /// <summary>
    /// Filled with exactly ItemCount entries by ReadFrom.
    /// </summary>
    public Point2D6[] Items;
    public ColorTable2[] Relocations;

    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage() { return flaggedRecord; }

    private void SetPage(FlaggedRecord value) { flaggedRecord = value; }

    [System.Runtime.CompilerServices.SpecialName]
    public SectionHeader GetAbfk() { return sectionHeader; }

    private void SetAbfk(SectionHeader value) { sectionHeader = value; }

    /// <summary>
    /// Reads in stream order: flagged record, section header, two uint32 values, ItemCount points,
    /// then relocation records. Because this is a struct method, it fills the fields of the
    /// variable it is called on and returns a copy of that state.
    /// </summary>
    public ResourceTable ReadFrom(System.IO.BinaryReader reader)
    {
        FlaggedRecord record = default(FlaggedRecord);
        // Each nested record is read by calling ReadFrom or Read on a default instance and storing
        // the returned value.
        SetPage(record.ReadFrom(reader));
        SectionHeader header = default(SectionHeader);
        SetAbfk(header.Read(reader));
        ItemCount = reader.ReadUInt32();
        Alignment = reader.ReadUInt32();
        System.Collections.Generic.List<Point2D6> items = new System.Collections.Generic.List<Point2D6>();
        // ItemCount comes straight from the stream; zero gives an empty Items array, and each step
        // consumes one Point2D6 from the reader.
        for (uint index = 0; index < ItemCount; index++)
        {
            Point2D6 point = default(Point2D6);
            items.Add(point.ReadFrom(reader));
        }
        Items = items.ToArray();
        // Relocations are read last and take the page record read at the start, so SetPage must
        // already have run.
        Relocations = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}

internal sealed class RssFormatHandler : AttributeResolver
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetAttributeName() { return ResourceStrings2.GetString(-923395131); }

    /// <summary>
    /// Accepts the value only when a fresh HexColorValue reports it as a valid name; validator is
    /// then that instance, otherwise it stays null and false is returned.
    /// </summary>
    internal override bool TryResolve(string value, out NameValidator validator)
    {
        validator = null;
        HexColorValue color = new HexColorValue();
        if (color.IsValidName(value))
        {
            validator = color;
            return true;
        }
        return false;
    }
}

internal sealed class AsciiStringReader : BlockWriter4
{
    /// <summary>
    /// Reads a uint16 length, then that many bytes, keeps the raw bytes on the label and decodes
    /// ASCII text from byte 2 onward. For example, a length of 6 yields 4 characters; a length
    /// under 2 gives GetString a negative count, which throws.
    /// </summary>
    public override SectionState CreateBlock(BinaryStreamReader2 reader, PositionedRecord record)
    {
        TextLabel2 label = new TextLabel2();
        label.SetSectionIndex(reader.ReadUInt16());
        byte[] bytes = reader.ReadBytes(label.GetSectionIndex());
        label.SetSectionBytes(bytes);
        label.SetText(System.Text.Encoding.ASCII.GetString(bytes, 2, label.GetSectionIndex() - 2));
        return label;
    }
}

internal sealed class MarginHandler : PropertyWriterBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() { return ResourceStrings2.GetString(-923513797); }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() { return CssProperty.Margin; }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() { return false; }

    /// <summary>
    /// Expands one to four values into four slots in the usual CSS shorthand pattern: one value
    /// fills all four, [a, b] becomes [a, b, a, b], and [a, b, c] becomes [a, b, c, b]. The four
    /// results are then written to four separate sink entries in slot order.
    /// </summary>
    public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor value, bool important)
    {
        System.Collections.Generic.IList<IValueAccessor> values = ChildCollector.Collect(value);
        switch (values.Count)
        {
            case 1:
                values.Add(values[0]);
                values.Add(values[0]);
                values.Add(values[0]);
                break;
            case 2:
                values.Add(values[0]);
                values.Add(values[1]);
                break;
            case 3:
                values.Add(values[1]);
                break;
        }
        // A fifth value can exist here only when the input already had five or more, since the
        // switch pads only lists shorter than four; it is reported through FromIdentifier.
        if (values.Count > 4)
            throw FromIdentifier(values[4]);
        sink.WriteFile(ResourceStrings2.GetString(-923513842), values[0], important);
        sink.WriteFile(ResourceStrings2.GetString(-923513827), values[1], important);
        sink.WriteFile(ResourceStrings2.GetString(-923513366), values[2], important);
        sink.WriteFile(ResourceStrings2.GetString(-923513402), values[3], important);
    }
}

internal sealed class FontWeightHandler : SymbolReferenceReader
{
    /// <summary>
    /// Shared by all instances; filled once by the static constructor and returned by CreateLookup.
    /// </summary>
    private static Registry2<CodedValue> lookup;

    /// <summary>
    /// Registers five keyword entries; two different keys map to the same Normal instance, so
    /// either one resolves to Normal.
    /// </summary>
    static FontWeightHandler()
    {
        lookup = new Registry2<CodedValue>();
        lookup.Add(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.Normal);
        lookup.Add(ResourceStrings2.GetString(-923398808), StyleCatalog.Primitives2.Bold);
        lookup.Add(ResourceStrings2.GetString(-923517706), StyleCatalog.Primitives2.Bolder);
        lookup.Add(ResourceStrings2.GetString(-923517703), StyleCatalog.Primitives2.Lighter);
        lookup.Add(ResourceStrings2.GetString(-923354851), StyleCatalog.Primitives2.Normal);
    }

    public override Registry2<CodedValue> CreateLookup() { return lookup; }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() { return ResourceStrings2.GetString(-923513684); }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() { return CssProperty.FontWeight; }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() { return true; }

    public override CodedValue CreateDefault() { return StyleCatalog.Primitives2.Normal; }

    /// <summary>
    /// Converts a parsed value by its kind code: 12 gives Inherit, 35 looks up the lower-cased
    /// identifier text and throws on an unknown name, and 13 accepts only the integers 100 to 900
    /// in steps of 100. Any other number, such as 450, and any other kind fall through to the
    /// CreateShortError throw.
    /// </summary>
    public override CodedValue CreateExpression(IValueAccessor value, StyleResolver resolver)
    {
        short kind = value.GetShortValue();
        if (kind == 12)
            return StyleCatalog.Primitives2.Inherit;
        if (kind == 35)
        {
            CodedValue found = CreateLookup().Find(value.GetDescription().ToLowerInvariant());
            if (found == null)
                throw FromString(value.GetDescription());
            return found;
        }
        if (kind == 13)
        {
            switch (value.GetIntValue())
            {
                case 100: return StyleCatalog.Primitives2.Weight100;
                case 200: return StyleCatalog.Primitives2.Weight200;
                case 300: return StyleCatalog.Primitives2.Weight300;
                case 400: return StyleCatalog.Primitives2.Weight400;
                case 500: return StyleCatalog.Primitives2.Weight500;
                case 600: return StyleCatalog.Primitives2.Weight600;
                case 700: return StyleCatalog.Primitives2.Weight700;
                case 800: return StyleCatalog.Primitives2.Weight800;
                case 900: return StyleCatalog.Primitives2.Weight900;
            }
        }
        throw CharTables.CreateShortError(value.GetShortValue());
    }

    /// <summary>
    /// After the base resolution, Normal becomes Weight400 and Bold Weight700. Bolder and Lighter
    /// are relative to the nearest ancestor's computed weight, which defaults to 400 when there is
    /// none. Comparisons are by reference, so only the exact shared StyleCatalog instances match;
    /// anything else is returned unchanged.
    /// </summary>
    public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string propertyName, ObjectFlagTable flags, CodedValue value, int index)
    {
        value = base.ResolveExpression(store, resolver, propertyName, flags, value, index);
        if ((object)value == (object)StyleCatalog.Primitives2.Normal)
            return StyleCatalog.Primitives2.Weight400;
        if ((object)value == (object)StyleCatalog.Primitives2.Bold)
            return StyleCatalog.Primitives2.Weight700;
        if ((object)value == (object)StyleCatalog.Primitives2.Bolder)
        {
            IResourceStore parent = StyleResolver.FindAncestorContext((IDrawingDocument)store);
            int parentWeight = 400;
            // The ancestor's computed value is cast to LengthValue and truncated to int; a value
            // of another type makes the cast throw.
            if (parent != null)
                parentWeight = (int)((LengthValue)resolver.GetComputedValue(parent, propertyName, index)).GetValue(1);
            // Bolder steps up: 100 to 300 become 400, 400 and 500 become 700, and everything else,
            // including 600, 900 or an unlisted value such as 650, becomes 900.
            switch (parentWeight)
            {
                case 100:
                case 200:
                case 300:
                    return StyleCatalog.Primitives2.Weight400;
                case 400:
                case 500:
                    return StyleCatalog.Primitives2.Weight700;
                default:
                    return StyleCatalog.Primitives2.Weight900;
            }
        }
        if ((object)value == (object)StyleCatalog.Primitives2.Lighter)
        {
            IResourceStore parent = StyleResolver.FindAncestorContext((IDrawingDocument)store);
            int parentWeight = 400;
            if (parent != null)
                parentWeight = (int)((LengthValue)resolver.GetComputedValue(parent, propertyName, index)).GetValue(1);
            // Lighter steps down: 600 and 700 become 400, 800 and 900 become 700, and every other
            // weight, including 400 or 500, becomes 100.
            switch (parentWeight)
            {
                case 600:
                case 700:
                    return StyleCatalog.Primitives2.Weight400;
                case 800:
                case 900:
                    return StyleCatalog.Primitives2.Weight700;
                default:
                    return StyleCatalog.Primitives2.Weight100;
            }
        }
        return value;
    }
}

internal sealed class LineStyleItem : NumericFormatBase
{
    /// <summary>
    /// Starts at -1, which no case in Accept handles, so an item that was never parsed changes
    /// nothing.
    /// </summary>
    private int styleCode;

    public LineStyleItem() : base() { styleCode = -1; }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() { return ResourceStrings2.GetString(-922797891); }

    public int GetStyleCode() { return styleCode; }

    public void SetStyleCode(int value) { styleCode = value; }

    /// <summary>
    /// Drops the first two characters and the last one and parses what is left as the style code.
    /// For a 5-character text the characters at positions 2 and 3 are parsed; a 3-character text
    /// leaves nothing and sets code 0. Shorter text makes Substring throw and non-digit content
    /// makes int.Parse throw. Always returns 0.
    /// </summary>
    public override int IndexOf(string text)
    {
        string digits = text.Substring(2, text.Length - 1 - 2);
        if (digits.Length == 0)
            styleCode = 0;
        else
            styleCode = int.Parse(digits);
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        // Only codes 0, 1, 2, 4 and 5 change the line state; 3, -1 and any other value are
        // ignored. Codes 4 and 5 differ only in the flag passed to SetDashDotted.
        switch (styleCode)
        {
            case 0:
                state.GetLineState().SetSolid();
                return;
            case 1:
                state.GetLineState().SetDashed(false);
                return;
            case 2:
                state.GetLineState().SetDotted();
                return;
            case 4:
                state.GetLineState().SetDashDotted(false);
                return;
            case 5:
                state.GetLineState().SetDashDotted(true);
                return;
        }
    }

    public override string ToString()
    {
        // Puts the numeric code into a resource template by replacing a placeholder string, the
        // same placeholder LineWidthItem replaces, and prefixes the shared separator.
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797949).Replace(ResourceStrings2.GetString(-923331296), styleCode.ToString());
    }
}

internal sealed class ClosePathRecord : RecordBase4
{
    protected internal override void WriteValue(ElementHolder2 holder) { }

    /// <summary>
    /// Returns a one-element list holding a CounterNode numbered 0; a new list is built on each
    /// call.
    /// </summary>
    public override System.Collections.Generic.IList<IBinaryRecord> AsList()
    {
        System.Collections.Generic.List<IBinaryRecord> list = new System.Collections.Generic.List<IBinaryRecord>();
        CounterNode node = new CounterNode();
        node.SetNumber(0);
        list.Add(node);
        return list;
    }

    /// <summary>
    /// Name and marker both use 133, so GetName shows in hex the byte WriteMarker writes.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() { return RecordBase4.ToHexString(133); }

    public override void WriteMarker(ExtendedBinaryWriter writer) { writer.WriteByte(133); }
}

internal sealed class UnsupportedRecord : RecordBase4
{
    /// <summary>
    /// Writes a resource message to standard output and returns null instead of a list, so callers
    /// receive no records from it.
    /// </summary>
    public override System.Collections.Generic.IList<IBinaryRecord> AsList()
    {
        System.Console.Out.WriteLine(ResourceStrings2.GetString(-922803668));
        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() { return RecordBase4.ToHexString(182); }

    /// <summary>
    /// Serializes as the single byte 182 with no operands, since WriteValue ignores every holder.
    /// </summary>
    public override void WriteMarker(ExtendedBinaryWriter writer) { writer.WriteByte(182); }

    protected internal override void WriteValue(ElementHolder2 holder) { }
}

internal sealed class DashRecord : RecordBase4
{
    /// <summary>
    /// The three operand holders are set by WriteValue according to each holder's payload; each
    /// stays null until a matching operand arrives.
    /// </summary>
    private ElementHolder2 dashStyle;
    private ElementHolder2 dashOffset;
    private ElementHolder2 solidLine;

    /// <summary>
    /// A dash style takes precedence: it builds CurveSettings from the style's float array, tags it
    /// with the integer offset when one was given, and installs it on the current buffer entry.
    /// Only when no dash style was collected does a solid-line operand clear the pattern to null;
    /// with neither, nothing changes. The state must be an IRecordBuffer or the cast throws.
    /// </summary>
    public override void Accept(IDocumentState state)
    {
        IRecordBuffer buffer = (IRecordBuffer)state;
        if (dashStyle != null)
        {
            CurveSettings settings = new CurveSettings(RecordBase4.GetFloatArray(dashStyle));
            if (dashOffset != null)
            {
                int offset = RecordBase4.GetInt(dashOffset);
                settings.Tag = offset;
            }
            buffer.GetCurrent().SetDashPattern(settings);
            return;
        }
        if (solidLine != null)
            buffer.GetCurrent().SetDashPattern(null);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() { return RecordBase4.ToHexString(112); }

    /// <summary>
    /// Writes the collected operands before the 112 marker byte, in style, offset, solid order, so
    /// operands precede their operator in the output.
    /// </summary>
    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(dashStyle, writer);
        RecordBase4.WriteObject(dashOffset, writer);
        RecordBase4.WriteObject(solidLine, writer);
        writer.WriteByte(112);
    }

    /// <summary>
    /// Each holder is matched against the three payloads independently; a later holder with the
    /// same payload replaces the earlier one, and unmatched holders are dropped.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 holder)
    {
        if (holder.GetPayload() == PrintCommand.LineDashStyle) dashStyle = holder;
        if (holder.GetPayload() == PrintCommand.DashOffset) dashOffset = holder;
        if (holder.GetPayload() == PrintCommand.SolidLine) solidLine = holder;
    }

    public ElementHolder2 GetDashStyle() { return dashStyle; }

    public void SetDashStyle(ElementHolder2 value) { dashStyle = value; }

    public ElementHolder2 GetDashOffset() { return dashOffset; }

    public void SetDashOffset(ElementHolder2 value) { dashOffset = value; }

    public ElementHolder2 GetSolidLine() { return solidLine; }

    public void SetSolidLine(ElementHolder2 value) { solidLine = value; }
}

internal sealed class TextDecorationHandler : PropertyWriterBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() { return ResourceStrings2.GetString(-923513009); }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() { return CssProperty.TextDecoration; }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() { return true; }

    /// <summary>
    /// Sorts each part of the shorthand into color, style and line lists and writes each list under
    /// its own name through the base ApplyBorder overload. The lookup tables come from the
    /// resolver's TextDecorationColor, TextDecorationStyle and TextDecorationLine handlers, which
    /// must be NamedValueReader2 instances or the casts throw.
    /// </summary>
    public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor value, bool important)
    {
        Registry2<CodedValue> colorLookup = ((NamedValueReader2)resolver.GetProperty(CssProperty.TextDecorationColor)).GetLookupTable();
        Registry2<CodedValue> styleLookup = ((NamedValueReader2)resolver.GetProperty(CssProperty.TextDecorationStyle)).GetLookupTable();
        Registry2<CodedValue> lineLookup = ((NamedValueReader2)resolver.GetProperty(CssProperty.TextDecorationLine)).GetLookupTable();
        System.Collections.Generic.List<IValueAccessor> colorValues = new System.Collections.Generic.List<IValueAccessor>();
        System.Collections.Generic.List<IValueAccessor> styleValues = new System.Collections.Generic.List<IValueAccessor>();
        System.Collections.Generic.List<IValueAccessor> lineValues = new System.Collections.Generic.List<IValueAccessor>();
        foreach (IValueAccessor item in ChildCollector.Collect(value))
        {
            // Kind 12 is copied into all three lists, kind 27 goes only to color, and kind 35 is
            // classified by name. Items of any other kind are skipped without error.
            switch (item.GetShortValue())
            {
                case 12:
                    colorValues.Add(item);
                    styleValues.Add(item);
                    lineValues.Add(item);
                    break;
                case 35:
                    string name = item.GetDescription().ToLowerInvariant();
                    // The name is tried against color, then style, then line, so a word present in
                    // more than one table goes to the first match; a name found in none throws.
                    if (colorLookup.Find(name) != null)
                        colorValues.Add(item);
                    else if (styleLookup.Find(name) != null)
                        styleValues.Add(item);
                    else if (lineLookup.Find(name) != null)
                        lineValues.Add(item);
                    else
                        throw FromString(name);
                    break;
                case 27:
                    colorValues.Add(item);
                    break;
            }
        }
        ApplyBorder(sink, ResourceStrings2.GetString(-923511142), colorValues, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923511213), styleValues, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923511170), lineValues, important);
    }
}

internal sealed class LineWidthItem : NumericFormatBase
{
    private float lineWidth;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() { return ResourceStrings2.GetString(-922796971); }

    public float GetLineWidth() { return lineWidth; }

    public void SetLineWidth(float value) { lineWidth = value; }

    /// <summary>
    /// Parses the text between the first two characters and the last one as a float using the
    /// shared DefaultFormat; malformed text throws, and the method always returns 0.
    /// </summary>
    public override int IndexOf(string text)
    {
        lineWidth = float.Parse(text.Substring(2, text.Length - 1 - 2), NumericFormatBase.DefaultFormat);
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        // Only widths from 0 to 32767 inclusive are applied, converted through
        // LayoutMath.InchesToPoints; negative, larger or NaN values leave the pen width unchanged,
        // since NaN fails both comparisons.
        if (lineWidth >= 0f && lineWidth <= 32767f)
            state.GetBody().SetPenWidth(LayoutMath.InchesToPoints(lineWidth));
    }

    public override string ToString()
    {
        // The width is formatted with FourDigitFormat before substitution, so the output precision
        // is set by that format rather than by the stored float.
        string width = lineWidth.ToString(NumericFormatBase.FourDigitFormat);
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922796968).Replace(ResourceStrings2.GetString(-923331296), width);
    }
}

/// <summary>
/// A vertex with a position and a normal, each tagged with a vertex attribute name; equality
/// compares both vectors exactly, component by component.
/// </summary>
internal struct VertexPositionNormal : IVectorTransform, System.IEquatable<VertexPositionNormal>
{
    [ZenviNor.FileFormats.GLB.Geometry.VertexTypes.VertexAttribute("POSITION")]
    public System.Numerics.Vector3 Position;

    [ZenviNor.FileFormats.GLB.Geometry.VertexTypes.VertexAttribute("NORMAL")]
    public System.Numerics.Vector3 Normal;

    public VertexPositionNormal(in System.Numerics.Vector3 position, in System.Numerics.Vector3 normal) : this()
    {
        Position = position;
        Normal = normal;
    }

    public VertexPositionNormal(float px, float py, float pz, float nx, float ny, float nz) : this()
    {
        Position = new System.Numerics.Vector3(px, py, pz);
        Normal = new System.Numerics.Vector3(nx, ny, nz);
    }

    /// <summary>
    /// Copies from any IVectorTransform after a null check: Position from GetPosition and Normal
    /// through the source's TryGetPosition out parameter, whose boolean result is not checked.
    /// </summary>
    public VertexPositionNormal(IVectorTransform source) : this()
    {
        ArgumentGuard.NotNull((object)source, ResourceStrings2.GetString(-923359733));
        Position = source.GetPosition();
        source.TryGetPosition(out Normal);
    }

    public static implicit operator VertexPositionNormal(in ZenviNor.FileFormats.GLB.VertexGeometryTuple tuple)
    {
        return new VertexPositionNormal(in tuple.Item1, in tuple.Item2);
    }

    /// <summary>
    /// Hashes only the position; equal vertices share a position, so this stays consistent with
    /// AreEqual, while vertices differing only in normal share a hash.
    /// </summary>
    public override int GetHashCode() { return Position.GetHashCode(); }

    public override bool Equals(object obj)
    {
        if (obj is VertexPositionNormal)
        {
            VertexPositionNormal other = (VertexPositionNormal)obj;
            return AreEqual(in this, in other);
        }
        return false;
    }

    public bool Equals(VertexPositionNormal other) { return AreEqual(in this, in other); }

    public static bool operator ==(in VertexPositionNormal left, in VertexPositionNormal right) { return AreEqual(in left, in right); }

    public static bool operator !=(in VertexPositionNormal left, in VertexPositionNormal right) { return !AreEqual(in left, in right); }

    public static bool AreEqual(in VertexPositionNormal left, in VertexPositionNormal right)
    {
        if (!(left.Position == right.Position))
            return false;
        return left.Normal == right.Normal;
    }

    void IVectorTransform.SetPosition(in System.Numerics.Vector3 position) { Position = position; }

    void IVectorTransform.SetDirection(in System.Numerics.Vector3 direction) { Normal = direction; }

    /// <summary>
    /// Color is not stored, so setting it does nothing and TryGetColor always reports none.
    /// </summary>
    void IVectorTransform.SetColor(in System.Numerics.Vector4 color) { }

    /// <summary>
    /// Unboxes other as a VertexPositionNormal, throwing InvalidCastException for any other
    /// implementation, and builds the IVisitor from the other vertex and this one, in that order.
    /// </summary>
    public IVisitor MultiplyBy(IVectorTransform other)
    {
        VertexPositionNormal vertex = (VertexPositionNormal)other;
        return new IVisitor(in vertex, in this);
    }

    /// <summary>
    /// Adds the delta's position and normal offsets directly; the normal is not renormalized here,
    /// unlike in Transform.
    /// </summary>
    public void ApplyDelta(in IVisitor delta)
    {
        Position += delta.PositionDelta;
        Normal += delta.NormalDelta;
    }

    public System.Numerics.Vector3 GetPosition() { return Position; }

    public bool TryGetPosition(out System.Numerics.Vector3 value)
    {
        value = Normal;
        return true;
    }

    public bool TryGetColor(out System.Numerics.Vector4 color)
    {
        color = default(System.Numerics.Vector4);
        return false;
    }

    /// <summary>
    /// Position gets the full matrix including translation, while the normal goes through
    /// TransformNormal, which ignores translation, and is then scaled to unit length. A zero normal
    /// normalizes to NaN components.
    /// </summary>
    public void Transform(in System.Numerics.Matrix4x4 matrix)
    {
        Position = System.Numerics.Vector3.Transform(Position, matrix);
        Normal = System.Numerics.Vector3.Normalize(System.Numerics.Vector3.TransformNormal(Normal, matrix));
    }

    void IVectorTransform.SetTransform(in System.Numerics.Matrix4x4 matrix) { Transform(in matrix); }

    void IVectorTransform.ApplyTransform(in IVisitor delta) { ApplyDelta(in delta); }
}

internal sealed class FontStyleHandler : NamedValueReader2
{
    private static Registry2<CodedValue> lookup;

    /// <summary>
    /// Registers three keyword entries mapped to the shared Normal, Italic and Oblique instances.
    /// </summary>
    static FontStyleHandler()
    {
        lookup = new Registry2<CodedValue>();
        lookup.Add(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.Normal);
        lookup.Add(ResourceStrings2.GetString(-923398787), StyleCatalog.Primitives2.Italic);
        lookup.Add(ResourceStrings2.GetString(-923465388), StyleCatalog.Primitives2.Oblique);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() { return ResourceStrings2.GetString(-923513664); }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() { return CssProperty.FontStyle; }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() { return true; }

    public override CodedValue CreateDefault() { return StyleCatalog.Primitives2.Normal; }

    public override Registry2<CodedValue> GetLookupTable() { return lookup; }

    /// <summary>
    /// Defers parsing to the base reader, then replaces the shared Initial value with
    /// CreateDefault, so Initial resolves to Normal; every other result passes through unchanged.
    /// </summary>
    public override CodedValue CreateExpression(IValueAccessor value, StyleResolver resolver)
    {
        CodedValue result = base.CreateExpression(value, resolver);
        if ((object)result == (object)StyleCatalog.Primitives2.Initial)
            return CreateDefault();
        return result;
    }
}

/// <summary>
/// Holds the pen, rasterizer, clip and transform used together while painting, plus width and
/// height limits.
/// </summary>
internal sealed class PaintContext
{
    private TileRenderer6 pen;
    private FrameRenderer rasterizer;
    private SessionCache clip;
    private TextLayout3 transform;
    private int maxWidth;
    private int maxHeight;

    public TileRenderer6 GetPen() { return pen; }

    public void SetPen(TileRenderer6 value) { pen = value; }

    public FrameRenderer GetRasterizer() { return rasterizer; }

    public void SetRasterizer(FrameRenderer value) { rasterizer = value; }

    public SessionCache GetClip() { return clip; }

    public void SetClip(SessionCache value) { clip = value; }

    public TextLayout3 GetTransform() { return transform; }

    public void SetTransform(TextLayout3 value) { transform = value; }

    public int GetMaxWidth() { return maxWidth; }

    public void SetMaxWidth(int value) { maxWidth = value; }

    public int GetMaxHeight() { return maxHeight; }

    public void SetMaxHeight(int value) { maxHeight = value; }

    /// <summary>
    /// Sets all four collaborators and resets both size limits to 32768, overwriting any earlier
    /// SetMaxWidth or SetMaxHeight calls.
    /// </summary>
    public void Initialize(TileRenderer6 pen, FrameRenderer rasterizer, SessionCache clip, TextLayout3 transform)
    {
        SetPen(pen);
        SetRasterizer(rasterizer);
        SetClip(clip);
        SetTransform(transform);
        SetMaxWidth(32768);
        SetMaxHeight(32768);
    }

    /// <summary>
    /// Delegates to the rasterizer, so Initialize or SetRasterizer must run first or the call
    /// throws on null. bounds is passed by reference, so changes ReadRows makes to it reach the
    /// caller.
    /// </summary>
    public void Paint(ClipSource source, ref IntRect bounds)
    {
        GetRasterizer().ReadRows(source, ref bounds);
    }
}

internal sealed class TextItem : NumericFormatBase
{
    private string text;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() { return ResourceStrings2.GetString(-922800885); }

    /// <summary>
    /// Stores the whole input as the text without parsing and always returns 0.
    /// </summary>
    public override int IndexOf(string value)
    {
        text = value;
        return 0;
    }

    /// <summary>
    /// Applies nothing to the document state; the item only carries text for ToString.
    /// </summary>
    public override void Accept(IDocumentState state) { }

    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-922801591);
        // Null or empty text falls back to the same resource string GetName returns before being
        // formatted into the template.
        string value = string.IsNullOrEmpty(text) ? ResourceStrings2.GetString(-922800885) : text;
        return string.Format(format, (object)value);
    }
}

internal sealed class DescriptionBuilder
{
    /// <summary>
    /// Builds a multi-line report: the font's primary name and kind, then for each file its primary
    /// name, secondary name and one of two labels chosen by whether the file's owner is a
    /// FileStreamSource3. When the file list is null or empty, a single fallback string is appended
    /// instead.
    /// </summary>
    public static string BuildDescription(FontProgram font)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.AppendFormat(ResourceStrings2.GetString(-923714404), (object)font.GetPrimaryName());
        builder.AppendFormat(ResourceStrings2.GetString(-923714441), (object)font.GetKind());
        if (font.GetFiles() != null && font.GetFiles().Length > 0)
        {
            builder.AppendFormat(ResourceStrings2.GetString(-923714494));
            foreach (CaseInsensitiveKey file in font.GetFiles())
            {
                builder.AppendFormat(ResourceStrings2.GetString(-923714523), (object)file.PrimaryName());
                builder.AppendFormat(ResourceStrings2.GetString(-923714512), (object)file.SecondaryName());
                builder.AppendFormat(ResourceStrings2.GetString(-923714538), (object)((object)file.Owner() is FileStreamSource3 ? ResourceStrings2.GetString(-923714105) : ResourceStrings2.GetString(-923714072)));
            }
        }
        else
        {
            builder.AppendFormat(ResourceStrings2.GetString(-923714100));
        }
        return builder.ToString();
    }
}
