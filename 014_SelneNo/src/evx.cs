/*
 * Turns drawn text into per-glyph records by walking a string through a tree of nested fonts, and
 * supplies binary readers and writers for several WMF, EMF and EMF+ records plus a few small state
 * and data holders. GlyphRecordBuilder reads the string one code at a time and resolves each code
 * through descendant fonts until it reaches a base font. It collects one record per resolved
 * glyph, and Fill then hands those records back to the text operator in order. Each record handler
 * reads fields in the same order its writer emits them, so the field layout is kept from read to
 * write. The other types share no state with one another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed partial class GlyphRecordBuilder : FieldFactory
{
    /// <summary>
    /// Wraps the operator's font and also stores the selected descendant and the escape flag under
    /// string keys, so the escape-mapping state lives in this dictionary rather than in fields.
    /// </summary>
    private ChildFont rootFont;
    private PostScriptContext context;
    private string text;
    private int position;
    /// <summary>
    /// Collects the records made by ProcessGlyph; GenerateRecords returns this same list.
    /// </summary>
    private readonly List<BoundedText> records = new List<BoundedText>();
    /// <summary>
    /// Builds all records first, then for each one applies the operator's context through Visit and
    /// passes it to ShowText with a zero-based running index.
    /// </summary>
    public override void Fill(TextOperatorBase textOperator)
    {
        BoundedText record = default(BoundedText);
        int index = 0;
        foreach (BoundedText item in GenerateRecords(textOperator))
        {
            record = item;
            record.Visit(textOperator.GetContext());
            textOperator.ShowText(index++, record);
        }
    }

    /// <summary>
    /// Resets the read position to the start of the operator's text, then feeds every code through
    /// ProcessCode against the root font until ReadNextChar signals the end with -1.
    /// </summary>
    public override IEnumerable<BoundedText> GenerateRecords(TextOperatorBase textOperator)
    {
        rootFont = new ChildFont(textOperator.GetFont(), null);
        context = textOperator.GetContext();
        SetText(textOperator.GetText());
        int code;
        while ((code = ReadNextChar()) != -1)
        {
            ProcessCode(code, rootFont);
        }
        return records;
    }

    private string GetCurrentText()
    {
        return text;
    }

    private void SetText(string value)
    {
        position = 0;
        text = value;
    }

    private FontSpec2 GetCurrentFont()
    {
        // Reads the selected descendant from the root wrapper; it is null until escape mapping
        // first selects one.
        return rootFont.GetDictionary(StringDecoder.DecodeString(312942258)) as FontSpec2;
    }

    /// <summary>
    /// Selecting a descendant also clears the escape flag, so only the code directly after an
    /// escape code picks a font.
    /// </summary>
    private void SetCurrentFont(FontSpec2 font)
    {
        rootFont[StringDecoder.DecodeString(312942258)] = font;
        SetEscapePending(false);
    }

    private bool IsEscapePending()
    {
        return rootFont.GetBoolean(StringDecoder.DecodeString(312942144));
    }

    private void SetEscapePending(bool pending)
    {
        rootFont[StringDecoder.DecodeString(312942144)] = pending;
    }

    /// <summary>
    /// Dispatches on the font's map type to decide how many codes are consumed and which descendant
    /// handles the code; map types not listed are ignored, while 6 to 9 throw.
    /// </summary>
    private void ProcessCode(int code, FontSpec2 font)
    {
        if (code < 0)
        {
            return;
        }
        int mapType = GetFMapType(font);
        switch (mapType)
        {
            // Consumes two codes: the first picks the descendant and the second is the glyph code
            // passed on to it.
            case 2:
                {
                    int next = ReadNextChar();
                    ChildFont descendant = GetDescendantFont(font, code);
                    ProcessGlyph(next, descendant);
                    break;
                }
            // Escape mapping: descendant 0 is selected on first use; an escape code sets the flag,
            // the next code chooses the new descendant and multiplies its matrix into the current
            // transform, and every other code goes to the current descendant.
            case 3:
                if (GetCurrentFont() == null)
                {
                    SetCurrentFont(GetDescendantFont(font, 0));
                }
                if (code == GetEscapeChar(font))
                {
                    SetEscapePending(true);
                    break;
                }
                if (IsEscapePending())
                {
                    SetCurrentFont(GetDescendantFont(font, code));
                    TransformMatrix matrix = GetCurrentFont().Matrix;
                    if (matrix != null)
                    {
                        context.PsState.CurrentTransform.Multiply(matrix);
                    }
                }
                else
                {
                    ProcessGlyph(code, GetCurrentFont());
                }
                break;
            // The bit with value 128 picks descendant 0 or 1, and the low seven bits are the glyph
            // code; for example, code 193 selects descendant 1 and glyph 65.
            case 4:
                {
                    ChildFont descendant = GetDescendantFont(font, (code >> 7) & 1);
                    ProcessGlyph(code & 127, descendant);
                    break;
                }
            // Two codes form a 16-bit value whose upper nine bits pick the descendant and whose
            // lower seven bits are the glyph; for example, codes 1 and 133 give 389, which is
            // descendant 3 and glyph 5.
            case 5:
                {
                    int next = ReadNextChar();
                    int combined = (code << 8) | next;
                    ChildFont descendant = GetDescendantFont(font, combined >> 7);
                    ProcessGlyph(combined & 127, descendant);
                    break;
                }
            case 6:
            case 7:
            case 8:
            case 9:
                throw new NotImplementedException($"{StringDecoder.DecodeString(312942161)}{mapType}");
        }
    }

    /// <summary>
    /// A base font yields a record from the codec registered for its font type; a composite font
    /// sends the code back through ProcessCode, so nested composite fonts are resolved recursively.
    /// </summary>
    private void ProcessGlyph(int code, FontSpec2 font)
    {
        if (IsBaseFont(font))
        {
            BoundedText item = CodecRegistry2.GetCodec(font.FontType_).CreateRecord((char)code, font, context);
            records.Add(item);
        }
        else
        {
            ProcessCode(code, font);
        }
    }

    /// <summary>
    /// Position advances even past the end, so once the text is used up every further call returns
    /// -1.
    /// </summary>
    private int ReadNextChar()
    {
        int index = position;
        position = index + 1;
        if (index < GetCurrentText().Length)
        {
            return GetCurrentText()[index];
        }
        return -1;
    }

    /// <summary>
    /// The code indexes an integer array of the font to get a slot, and that slot indexes an array
    /// of dictionaries to get the descendant; descendants with map type 7 or 8 are rejected, and
    /// the result keeps the given font as its parent.
    /// </summary>
    private static ChildFont GetDescendantFont(FontSpec2 font, int code)
    {
        int index = font.GetValueAs(StringDecoder.DecodeString(312647516)).GetIntAt(code);
        PropertyDictionary descendant = font.GetValueAs(StringDecoder.DecodeString(312942192)).GetDictionaryAt(index);
        int mapType = GetFMapType(descendant);
        if (mapType == 7 || mapType == 8)
        {
            throw new ArgumentOutOfRangeException($"{StringDecoder.DecodeString(312942081)}{mapType}{StringDecoder.DecodeString(312690100)}");
        }
        return new ChildFont(descendant, font);
    }

    /// <summary>
    /// A font type of 0 marks a composite font that maps codes to descendants; any other type is
    /// drawn directly.
    /// </summary>
    private static bool IsBaseFont(FontSpec2 font)
    {
        return font.FontType_ != 0;
    }
}
/// <summary>
/// Presents a byte list as 16-bit words stored low byte first.
/// </summary>
internal sealed class WordBuffer : ByteArrayList
{
    public override int this[int index]
    {
        get
        {
            // Word i covers bytes 2i and 2i+1, so the bytes 0x34 and then 0x12 read back as
            // 0x1234.
            int num = index * 2;
            return base[num] | (base[num + 1] << 8);
        }
        set
        {
            int num = index * 2;
            base[num] = value;
            base[num + 1] = value >> 8;
        }
    }
}

/// <summary>
/// Holds a unit type and an array of doubles and writes them in big-endian order; only the two
/// fields marked as JSON properties take part in JSON serialization.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[Tag]
internal sealed class UnitValuesRecord : KeyedStreamBlock
{
    [Newtonsoft.Json.JsonProperty]
    private MeasureUnit unitType;
    [Newtonsoft.Json.JsonProperty]
    private double[] values;
    /// <summary>
    /// Null arrays are rejected here and in SetValues, so values is non-null after construction.
    /// </summary>
    public UnitValuesRecord(ClassIdentifier classId, MeasureUnit unit, double[] unitValues)
        : base(classId)
    {
        if (unitValues == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312690325));
        }
        unitType = unit;
        values = unitValues;
    }

    public MeasureUnit GetUnitType()
    {
        return unitType;
    }

    public void SetUnitType(MeasureUnit unit)
    {
        unitType = unit;
    }

    public int GetValueCount()
    {
        int result = 0;
        if (GetValues() != null)
        {
            result = GetValues().Length;
        }
        return result;
    }

    public double[] GetValues()
    {
        return values;
    }

    public void SetValues(double[] unitValues)
    {
        if (unitValues == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312890962));
        }
        values = unitValues;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSize()
    {
        // WriteBody writes this same constant as the first word of the body.
        return 1433290348;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetAlignment()
    {
        // Adds four bytes each for the unit type and the count, plus eight bytes per double, to
        // GetLength(); three values give GetLength() + 32.
        return GetLength() + 4 + 4 + 8 * values.Length;
    }

    /// <summary>
    /// Writes the constant, the unit type, the count and then every double, all in big-endian byte
    /// order.
    /// </summary>
    protected override void WriteBody(SelneNo.StreamContainer container)
    {
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(1433290348));
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes((int)GetUnitType()));
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetValueCount()));
        if (values == null)
        {
            return;
        }
        double[] array = values;
        foreach (double value in array)
        {
            container.Write(ByteOrderConverter.DoubleToBigEndianBytes(value));
        }
    }
}

internal sealed class EmfPlusGraphicsState : GraphicsState
{
    /// <summary>
    /// ResetState sets pageScale to 1 and pageUnit to pixel.
    /// </summary>
    private float pageScale;
    private EmfPlusUnitType pageUnit;
    public float GetPageScale()
    {
        return pageScale;
    }

    public void SetPageScale(float scale)
    {
        pageScale = scale;
    }

    public EmfPlusUnitType GetPageUnit()
    {
        return pageUnit;
    }

    /// <summary>
    /// The world unit is refused here and also in GetUnitScale.
    /// </summary>
    public void SetPageUnit(EmfPlusUnitType unit)
    {
        if (unit == EmfPlusUnitType.UnitTypeWorld)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312940818));
        }
        pageUnit = unit;
    }

    /// <summary>
    /// Builds a matrix from the offset, the unit factor and the scales, and installs it through
    /// SetPageToDeviceTransform.
    /// </summary>
    public void AppendTransform(EmfPlusUnitType unit, float offsetX, float offsetY, float scaleX, float scaleY)
    {
        TransformMatrix matrix = CreateUnitTransform(unit, offsetX, offsetY, scaleX, scaleY);
        SetPageToDeviceTransform(matrix);
    }

    /// <summary>
    /// MemberwiseClone copies this class's fields, then the base CopyTo fills in the base state on
    /// the clone.
    /// </summary>
    public EmfPlusGraphicsState CloneState()
    {
        EmfPlusGraphicsState clone = (EmfPlusGraphicsState)MemberwiseClone();
        CopyTo(clone);
        return clone;
    }

    protected override void ResetState()
    {
        base.ResetState();
        pageScale = 1f;
        pageUnit = EmfPlusUnitType.UnitTypePixel;
    }

    protected override TransformMatrix CreatePageToDeviceTransform()
    {
        return new TransformMatrix();
    }

    /// <summary>
    /// Returns the factor that a length in the given unit is multiplied by; display, pixel and any
    /// unlisted unit use 1.
    /// </summary>
    private static float GetUnitScale(EmfPlusUnitType unit)
    {
        float result = 1f;
        switch (unit)
        {
            case EmfPlusUnitType.UnitTypeWorld:
                throw new ArgumentOutOfRangeException();
            case EmfPlusUnitType.UnitTypeDisplay:
            case EmfPlusUnitType.UnitTypePixel:
            default:
                result = 1f;
                break;
            case EmfPlusUnitType.UnitTypePoint:
                result = 0.35277778f;
                break;
            case EmfPlusUnitType.UnitTypeInch:
                result = 25.4f;
                break;
            case EmfPlusUnitType.UnitTypeDocument:
                result = 0.32f;
                break;
            case EmfPlusUnitType.UnitTypeMillimeter:
                result = (float)MathHelper.ToMillimeters(1.0);
                break;
        }
        return result;
    }

    /// <summary>
    /// Applies the offset, then the unit factor, then the caller's scale; for inches with scaleX of
    /// 2, the X scale totals 25.4 × 2 = 50.8.
    /// </summary>
    private static TransformMatrix CreateUnitTransform(EmfPlusUnitType unit, float offsetX, float offsetY, float scaleX, float scaleY)
    {
        float m = GetUnitScale(unit);
        TransformMatrix matrix = new TransformMatrix();
        matrix.Translate(offsetX, offsetY);
        matrix.Scale(m, m);
        matrix.Scale(scaleX, scaleY);
        return matrix;
    }
}

internal static class WmfScanObjectSerializer
{
    /// <summary>
    /// The leading count is the number of 16-bit values in the scan lines and must be even, because
    /// each scan line is read as one point of two values; a count of 6 reads 3 points. The trailing
    /// count is read into Count2 separately.
    /// </summary>
    public static void ReadScanObject(WmfScanObject scanObject, WmfReader reader)
    {
        scanObject.Count = reader.ReadUInt16();
        if (scanObject.Count % 2 != 0)
        {
            throw new SelneNo.CoreExceptions.ImageLoadException(StringDecoder.DecodeString(312921451));
        }
        scanObject.Top = reader.ReadUInt16();
        scanObject.Bottom = reader.ReadUInt16();
        scanObject.ScanLines = reader.ReadPoints(scanObject.Count / 2);
        scanObject.Count2 = reader.ReadUInt16();
    }

    /// <summary>
    /// Both counts are derived from ScanLines.Length times two, so the object's Count and Count2
    /// are not written.
    /// </summary>
    public static void WriteScanObject(WmfScanObject scanObject, BinaryStreamWriter writer)
    {
        writer.WriteWord(scanObject.ScanLines.Length * 2);
        writer.WriteWord(scanObject.Top);
        writer.WriteWord(scanObject.Bottom);
        writer.WritePoints(scanObject.ScanLines);
        writer.WriteWord(scanObject.ScanLines.Length * 2);
    }
}

internal sealed class WmfSetViewportOrgHandler : WmfRecordHandler2
{
    /// <summary>
    /// The point is stored Y first, so reading swaps it and WriteRecord writes Y first to keep the
    /// same layout.
    /// </summary>
    public override void ReadRecord(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
        // A wrong object type throws with the names of both the handler's type and the object's
        // type.
        if (!(wmfObject is WmfSetViewportOrg wmfSetViewportOrg))
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
        }
        wmfSetViewportOrg.Point = reader.ReadSwappedPoint();
    }

    public override void WriteRecord(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        WmfSetViewportOrg wmfSetViewportOrg = wmfObject as WmfSetViewportOrg;
        if (wmfSetViewportOrg == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
        }
        writer.WritePointYFirst(wmfSetViewportOrg.Point);
    }
}
[Tag]
internal class DecodedBlockObject : BinaryBufferReader
{
    private Matrix4 decodedBlock;

    public DecodedBlockObject(byte[] data)
        : base(data)
    {
        SetOwner(ParameterKind.Matrix4);
    }

    public Matrix4 GetDecodedBlock()
    {
        return decodedBlock;
    }

    public void SetDecodedBlock(Matrix4 block)
    {
        decodedBlock = block;
    }

    /// <summary>
    /// Reads the 4x4 matrix from the buffer again into decodedBlock.
    /// </summary>
    public override void ResetState()
    {
        decodedBlock = ReadMatrix4x4();
    }
}

/// <summary>
/// Base for handlers that produce text style nodes; it holds a parent context and a counter used to
/// number object handles.
/// </summary>
[Tag]
internal abstract class AbstractRecordHandler : IChildContainer
{
    private ContextPair parentContext;
    private int count;
    public abstract List<ITextStyleNode> GetChildren();

    public abstract int GetFlags();

    public ContextPair GetParentContext()
    {
        return parentContext;
    }

    public void SetParentContext(ContextPair context)
    {
        parentContext = context;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetCount()
    {
        return count;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetCount(int value)
    {
        count = value;
    }

    /// <summary>
    /// Does nothing by default; subclasses override it when they need the parent or the handler.
    /// </summary>
    public virtual void SetParent(PropertyDictionary2 parent)
    {
    }

    public virtual void SetHandler(DxfCodeList handler)
    {
    }

    /// <summary>
    /// Black and white both map to the palette's index-7 colour; any other colour keeps its red,
    /// green and blue components.
    /// </summary>
    protected PaletteColor ConvertColor(ArgbColor color)
    {
        if (color == ArgbColor.Black || color == ArgbColor.White)
        {
            return PaletteColor.FromIndex7();
        }
        return new PaletteColor(color.GetRed(), color.GetGreen(), color.GetBlue());
    }

    /// <summary>
    /// The context argument is not used; every node gets the same fixed caption.
    /// </summary>
    protected void ApplyName(ITextStyleNode node, ContextPair context)
    {
        node.Caption(StringDecoder.DecodeString(312690894));
    }

    /// <summary>
    /// The handle is the current count plus the offset, formatted with the decoded format string;
    /// with a count of 10 and an offset of 2, the value 12 is formatted.
    /// </summary>
    protected void AssignObjectHandle(DatabaseObject databaseObject, int offset)
    {
        int value = GetCount() + offset;
        databaseObject.ObjectHandle = value.ToString(StringDecoder.DecodeString(312476029));
    }
}
[Tag]
internal sealed class DefaultObjectFactory2 : IHasTransformer
{
    /// <summary>
    /// Each call returns a new VertexSettings instance.
    /// </summary>
    public StyledElement GetTransformer()
    {
        return new VertexSettings();
    }
}
[Tag]
internal sealed class EmptyDataObject : BinaryBufferReader
{
    /// <summary>
    /// Marks the buffer as holding no parameter data; nothing is parsed.
    /// </summary>
    public EmptyDataObject(byte[] data)
        : base(data)
    {
        SetOwner(ParameterKind.Empty);
    }
}

internal sealed class EmfSmallTextOutHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Reads fields in record order: position, character count, options, graphics mode and scales,
    /// then the bounds only when ETO_NO_RECT is clear, then the characters.
    /// </summary>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfSmallTextOut obj = new EmfSmallTextOut(record);
        obj.X = reader.ReadInt32();
        obj.Y = reader.ReadInt32();
        obj.CChars = reader.ReadInt32();
        EmfExtTextOutOptions fuOptions = (EmfExtTextOutOptions)reader.ReadInt32();
        obj.FuOptions = fuOptions;
        obj.IGraphicsMode = (EmfGraphicsMode)reader.ReadInt32();
        obj.ExScale = reader.ReadSingle();
        obj.EyScale = reader.ReadSingle();
        if ((fuOptions & EmfExtTextOutOptions.ETO_NO_RECT) != EmfExtTextOutOptions.ETO_NO_RECT)
        {
            obj.Bounds = RectangleIO.ReadRectangle(reader);
        }
        string textString;
        // With ETO_SMALL_CHARS each character is one ASCII byte; otherwise each is two UTF-16
        // bytes, and the shift is done on a long so a large count cannot overflow int.
        if ((fuOptions & EmfExtTextOutOptions.ETO_SMALL_CHARS) == EmfExtTextOutOptions.ETO_SMALL_CHARS)
        {
            byte[] bytes = reader.ReadBytes(GetReadableCount(reader, obj.CChars));
            textString = Encoding.ASCII.GetString(bytes);
        }
        else
        {
            byte[] bytes2 = reader.ReadBytes(GetReadableCount(reader, (long)obj.CChars << 1));
            textString = Encoding.Unicode.GetString(bytes2);
        }
        obj.TextString = textString;
        record = obj;
        return true;
    }

    /// <summary>
    /// Rejects negative counts, clamps to the bytes left in a seekable stream, and caps at
    /// int.MaxValue; 10 UTF-16 characters request 20 bytes, but if only 12 bytes are left, 12 are
    /// read.
    /// </summary>
    private static int GetReadableCount(BinaryReader reader, long count)
    {
        if (count < 0)
        {
            throw new SelneNo.CoreExceptions.ImageLoadException("The character count of the text record is out of range.");
        }
        Stream stream = reader.BaseStream;
        if (stream.CanSeek)
        {
            count = Math.Min(count, Math.Max(0L, stream.Length - stream.Position));
        }
        return (int)Math.Min(count, int.MaxValue);
    }

    /// <summary>
    /// Mirrors ReadRecord; the text bytes come from all of TextString, and CChars is written as
    /// stored rather than recomputed.
    /// </summary>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfSmallTextOut emfSmallTextOut = record as EmfSmallTextOut;
        writer.Write(emfSmallTextOut.X);
        writer.Write(emfSmallTextOut.Y);
        writer.Write(emfSmallTextOut.CChars);
        writer.Write((int)emfSmallTextOut.FuOptions);
        writer.Write((int)emfSmallTextOut.IGraphicsMode);
        writer.Write(emfSmallTextOut.ExScale);
        writer.Write(emfSmallTextOut.EyScale);
        if ((emfSmallTextOut.FuOptions & EmfExtTextOutOptions.ETO_NO_RECT) != EmfExtTextOutOptions.ETO_NO_RECT)
        {
            RectangleIO.WriteRectangle(writer, emfSmallTextOut.Bounds);
        }
        byte[] bytes;
        if ((emfSmallTextOut.FuOptions & EmfExtTextOutOptions.ETO_SMALL_CHARS) == EmfExtTextOutOptions.ETO_SMALL_CHARS)
        {
            bytes = Encoding.ASCII.GetBytes(emfSmallTextOut.TextString);
        }
        else
        {
            bytes = Encoding.Unicode.GetBytes(emfSmallTextOut.TextString);
        }
        writer.Write(bytes);
    }
}

internal sealed class EmfPolyTextOutAHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // The stream is already past the eight-byte record header, so subtracting 8 gives the
        // record's start, which each text entry receives as its base.
        long startPosition = reader.BaseStream.Position - 8;
        EmfPolyTextOutA emfPolyTextOutA = new EmfPolyTextOutA(record);
        emfPolyTextOutA.Bounds = RectangleIO.ReadRectangle(reader);
        emfPolyTextOutA.IGraphicsMode = (EmfGraphicsMode)reader.ReadInt32();
        emfPolyTextOutA.ExScale = reader.ReadSingle();
        emfPolyTextOutA.EyScale = reader.ReadSingle();
        int textCount = reader.ReadInt32();
        // Negative counts, and counts larger than the bytes left in a seekable stream, are
        // rejected before the array is allocated.
        if (textCount < 0 || (reader.BaseStream.CanSeek && textCount > reader.BaseStream.Length - reader.BaseStream.Position))
        {
            throw new SelneNo.CoreExceptions.ImageLoadException("The text count of the poly text record is out of range.");
        }
        EmfText[] array = new EmfText[textCount];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = new EmfTextPayload(startPosition, 1).Read(reader);
        }
        emfPolyTextOutA.AEmrText = array;
        record = emfPolyTextOutA;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfPolyTextOutA emfPolyTextOutA = record as EmfPolyTextOutA;
        // Only zero or one text entries are written; with more, the config is marked NotSupported
        // and nothing is emitted.
        if (emfPolyTextOutA.AEmrText.Length > 1)
        {
            config.Value = ContextState.NotSupported;
            return;
        }
        // Uses the same base calculation as ReadRecord, so entry offsets match on write.
        long startPosition = writer.BaseStream.Position - 8;
        RectangleIO.WriteRectangle(writer, emfPolyTextOutA.Bounds);
        writer.Write((int)emfPolyTextOutA.IGraphicsMode);
        writer.Write(emfPolyTextOutA.ExScale);
        writer.Write(emfPolyTextOutA.EyScale);
        writer.Write(emfPolyTextOutA.AEmrText.Length);
        EmfTextPayload payload = new EmfTextPayload(startPosition, 1);
        for (int i = 0; i < emfPolyTextOutA.AEmrText.Length; i++)
        {
            payload.Write(writer, emfPolyTextOutA.AEmrText[i]);
        }
    }
}

internal sealed class EmfPlusSetWorldTransformHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        EmfPlusSetWorldTransform emfPlusSetWorldTransform = new EmfPlusSetWorldTransform(record);
        emfPlusSetWorldTransform.MatrixData = MatrixIO2.ReadMatrix(reader);
        record = emfPlusSetWorldTransform;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
        MatrixIO2.WriteMatrix((record as EmfPlusSetWorldTransform).MatrixData, writer);
    }
}

internal sealed class EmfPlusFillEllipseHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        EmfPlusFillEllipse emfPlusFillEllipse = new EmfPlusFillEllipse(record);
        emfPlusFillEllipse.BrushId = reader.ReadInt32();
        // Compressed records store the rectangle with RectangleSerializer and others with
        // RectangleFSerializer2; WriteRecord picks the same serializer from the same flag.
        if (emfPlusFillEllipse.IsCompressed)
        {
            emfPlusFillEllipse.RectData = RectangleSerializer.ReadRectangle(reader);
        }
        else
        {
            emfPlusFillEllipse.RectData = RectangleFSerializer2.ReadRectangleF(reader);
        }
        record = emfPlusFillEllipse;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfPlusFillEllipse emfPlusFillEllipse = record as EmfPlusFillEllipse;
        writer.Write(emfPlusFillEllipse.BrushId);
        if (!emfPlusFillEllipse.IsCompressed)
        {
            RectangleFSerializer2.WriteRectangleF(emfPlusFillEllipse.RectData, writer);
        }
        else
        {
            RectangleSerializer.WriteRectangle(emfPlusFillEllipse.RectData, writer);
        }
    }
}
