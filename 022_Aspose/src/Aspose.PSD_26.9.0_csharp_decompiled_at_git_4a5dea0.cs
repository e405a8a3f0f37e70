/*
 * Provides helpers for a PSD-processing library. Reflection helpers describe a type's array,
 * by-ref and pointer wrappers as a stack of IntPoint records, rebuild types from such a stack, and
 * map types to integer codes. A pattern overlay layer effect keeps its fields in step with
 * descriptor structures: it loads them when constructed, writes them back in UpdateDescriptor, and
 * renders pattern colour under the source alpha. Other classes parse a quick-mask resource block,
 * load layer settings and a font table from an offset stream, register data bindings, draw an
 * ellipse, read and write a glyph offset table, shift palette brightness, and clip or copy
 * per-component tile parameters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.Extensions;
using Aspose.PSD.FileFormats.Ai;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD.FileFormats.Psd.Layers.Text;
using Aspose.PSD.FileFormats.Psd.Resources;

/// <summary>
/// Modifier records use X as the kind: 2 is an array with its rank in Y, 1 is by-ref and 0 is
/// pointer. The methods below build, parse and apply stacks of these records in the same order.
/// </summary>
internal static class TypeHelper {
    public static readonly Type ObjectType = typeof(object);
    public static readonly Type ValueTypeType = typeof(ValueType);
    public static readonly Type EnumType = typeof(Enum);
    public static readonly Type NullableType = typeof(Nullable<>);
    public static readonly Type VoidType = typeof(void);
    public static readonly Assembly DeclaringAssembly = typeof(TypeHelper).Assembly;
    /// <summary>
    /// Only a closed Nullable&lt;T&gt; such as int? matches; the open definition Nullable&lt;&gt;
    /// itself is excluded by the IsGenericTypeDefinition test.
    /// </summary>
    public static bool IsNullableType(Type type) { return type.IsGenericType && !type.IsGenericTypeDefinition && type.GetGenericTypeDefinition() == NullableType; }
    /// <summary>
    /// Strips every array, by-ref and pointer layer, so int[][] and int[]&amp; both end at int.
    /// </summary>
    public static Type GetRootElementType(Type type) { for (; type.HasElementType; type = type.GetElementType()) { } return type; }
    /// <summary>
    /// Removes at most one by-ref or pointer layer and leaves arrays intact, so int&amp; becomes
    /// int but int[] stays int[].
    /// </summary>
    public static Type GetElementTypeIfNotArray(Type type) { if (type.HasElementType && !type.IsArray) { type = type.GetElementType(); } return type; }
    /// <summary>
    /// Walks from the outermost wrapper inward, so the outermost modifier is pushed first and the
    /// innermost ends on top. For int[]&amp; this pushes by-ref and then a rank-1 array, which
    /// ApplyTypeModifiers pops in reverse to rebuild int[]&amp; from int.
    /// </summary>
    public static Stack<IntPoint> GetTypeModifiers(Type type) {
        Stack<IntPoint> modifiers = new Stack<IntPoint>();
        Type current = type;
        while (true) {
            if (current.IsArray) { modifiers.Push(new IntPoint { X = 2, Y = current.GetArrayRank() }); }
            else if (current.IsByRef) { modifiers.Push(new IntPoint { X = 1 }); }
            else if (current.IsPointer) { modifiers.Push(new IntPoint { X = 0 }); }
            else { break; }
            current = current.GetElementType();
        }
        return modifiers;
    }
    /// <summary>
    /// Strips recognised suffixes from the end of a type name, one per pass, until none matches.
    /// The last suffix is the outermost modifier, so the stack order matches GetTypeModifiers. The
    /// first two suffixes remove one character each and push by-ref and pointer, and the third
    /// removes two characters and pushes a rank-1 array.
    /// </summary>
    public static Stack<IntPoint> ParseTypeModifiers(string name) {
        string rest = name;
        Stack<IntPoint> modifiers = new Stack<IntPoint>();
        while (true) {
            if (rest.EndsWith(StringTable.DecodeString(2109498019), StringComparison.Ordinal)) { modifiers.Push(new IntPoint { X = 1 }); rest = rest.Substring(0, rest.Length - 1); }
            else if (rest.EndsWith(StringTable.DecodeString(2109498027), StringComparison.Ordinal)) { modifiers.Push(new IntPoint { X = 0 }); rest = rest.Substring(0, rest.Length - 1); }
            else if (rest.EndsWith(StringTable.DecodeString(2109498067), StringComparison.Ordinal)) { modifiers.Push(new IntPoint { X = 2, Y = 1 }); rest = rest.Substring(0, rest.Length - 2); }
            else if (rest.EndsWith(StringTable.DecodeString(2109498072), StringComparison.Ordinal)) {
                // Scans backward from the second-to-last character: each comma adds one to the
                // rank and a '[' ends the scan. If the name ends with '[' ',' ',' plus one final
                // character, the rank is 3 and the name is cut at the '['.
                int rank = 1, start = -1;
                for (int i = rest.Length - 2; i >= 0; i--) {
                    switch (rest[i]) {
                        case ',': { rank++; break; }
                        case '[': { start = i; i = -1; break; }
                        // Any character other than a comma or '[' inside the bracket makes the
                        // name invalid, and the method throws.
                        default: throw new InvalidOperationException(StringTable.DecodeString(2109498049));
                    }
                }
                // The scan reached the start of the name without finding '[', so the bracket is
                // unbalanced.
                if (start < 0) { throw new InvalidOperationException(StringTable.DecodeString(2109498099)); }
                rest = rest.Substring(0, start); modifiers.Push(new IntPoint { X = 2, Y = rank });
            } else { break; }
        }
        return modifiers;
    }
    /// <summary>
    /// Pops modifiers innermost first, wrapping the current type each time, so the stack is
    /// consumed and empty on return. A record whose X is not 0, 1 or 2 is ignored.
    /// </summary>
    public static Type ApplyTypeModifiers(Type type, Stack<IntPoint> modifiers) {
        Type current = type;
        while (modifiers.Count > 0) {
            IntPoint modifier = modifiers.Pop();
            // Rank 1 uses the parameterless MakeArrayType, which gives the ordinary
            // single-dimension vector type; MakeArrayType(1) would give a distinct
            // multidimensional type of rank 1.
            switch (modifier.X) { case 2: { if (modifier.Y == 1) { current = current.MakeArrayType(); } else { current = current.MakeArrayType(modifier.Y); } break; } case 1: { current = current.MakeByRefType(); break; } case 0: { current = current.MakePointerType(); break; } }
        }
        return current;
    }
    /// <summary>
    /// Checks in a fixed order: an exact entry in the map, then arrays, enums, closed nullables,
    /// other value types, and finally the reference-type code. Because string and object are in the
    /// map, they never reach the fallback.
    /// </summary>
    public static int GetTypeCode(Type type) {
        int code;
        if (TypeCodeMap.typeCodes.TryGetValue(type, out code)) { return code; }
        if (type.IsArray) { return 9; }
        if (type.IsValueType) {
            if (type.IsSubclassOf(EnumType)) { return 19; }
            if (IsNullableType(type)) { return 5; }
            return 25;
        }
        return 4;
    }
    private static class TypeCodeMap {
        /// <summary>
        /// Lookup is by exact Type, so an enum whose underlying type is int does not match the int
        /// entry and takes the enum branch instead.
        /// </summary>
        public static readonly Dictionary<Type, int> typeCodes = new Dictionary<Type, int>() { { typeof(object), 7 }, { typeof(byte), 12 }, { typeof(sbyte), 17 }, { typeof(short), 26 }, { typeof(int), 1 }, { typeof(long), 13 }, { typeof(ushort), 16 }, { typeof(uint), 3 }, { typeof(ulong), 14 }, { typeof(IntPtr), 0 }, { typeof(UIntPtr), 20 }, { typeof(float), 22 }, { typeof(double), 8 }, { typeof(bool), 15 }, { typeof(char), 6 }, { typeof(string), 10 } };
    }
}

/// <summary>
/// Plain holder for paragraph settings with no validation. Comparing and copying are delegated to
/// TextStyleHelper.
/// </summary>
internal sealed class TextParagraph : ITextParagraphEditor, ITextParagraph {
    private JustificationMode justification;
    private ParagraphMode paragraphMode;
    private double firstLineIndent;
    private double startIndent;
    private double endIndent;
    private double spaceBefore;
    private double spaceAfter;
    private bool autoHyphenate;
    private int hyphenatedWordSize;
    private int preHyphen;
    private int postHyphen;
    private int consecutiveHyphens;
    private double zone;
    private double[] wordSpacing;
    private double[] letterSpacing;
    private double[] glyphSpacing;
    private double autoLeading;
    private LeadingType leadingType;
    private bool hanging;
    private bool burasagari;
    private int kinsokuOrder;
    private bool everyLineComposer;
    private double[] spacingOverrides;
    private double[] spacingTable;
    public TextParagraph() { }
    public JustificationMode Justification { get { return this.justification; } set { this.justification = value; } }
    /// <summary>
    /// The paragraph mode is exposed only through this explicit interface getter and setter pair,
    /// not as a public property.
    /// </summary>
    ParagraphMode ITextParagraphEditor.ParagraphProperties() { return this.paragraphMode; }
    void ITextParagraphEditor.ParagraphProperties(ParagraphMode mode) { this.paragraphMode = mode; }
    public double FirstLineIndent { get { return this.firstLineIndent; } set { this.firstLineIndent = value; } }
    public double StartIndent { get { return this.startIndent; } set { this.startIndent = value; } }
    public double EndIndent { get { return this.endIndent; } set { this.endIndent = value; } }
    public double SpaceBefore { get { return this.spaceBefore; } set { this.spaceBefore = value; } }
    public double SpaceAfter { get { return this.spaceAfter; } set { this.spaceAfter = value; } }
    public bool AutoHyphenate { get { return this.autoHyphenate; } set { this.autoHyphenate = value; } }
    public int HyphenatedWordSize { get { return this.hyphenatedWordSize; } set { this.hyphenatedWordSize = value; } }
    public int PreHyphen { get { return this.preHyphen; } set { this.preHyphen = value; } }
    public int PostHyphen { get { return this.postHyphen; } set { this.postHyphen = value; } }
    public int ConsecutiveHyphens { get { return this.consecutiveHyphens; } set { this.consecutiveHyphens = value; } }
    public double Zone { get { return this.zone; } set { this.zone = value; } }
    /// <summary>
    /// The array properties and the spacing accessors store and return the caller's array reference
    /// unchanged, so changes to the array after assignment are visible through this object.
    /// </summary>
    public double[] WordSpacing { get { return this.wordSpacing; } set { this.wordSpacing = value; } }
    public double[] LetterSpacing { get { return this.letterSpacing; } set { this.letterSpacing = value; } }
    public double[] GlyphSpacing { get { return this.glyphSpacing; } set { this.glyphSpacing = value; } }
    public double AutoLeading { get { return this.autoLeading; } set { this.autoLeading = value; } }
    public LeadingType LeadingType { get { return this.leadingType; } set { this.leadingType = value; } }
    public bool Hanging { get { return this.hanging; } set { this.hanging = value; } }
    public bool Burasagari { get { return this.burasagari; } set { this.burasagari = value; } }
    public int KinsokuOrder { get { return this.kinsokuOrder; } set { this.kinsokuOrder = value; } }
    public bool EveryLineComposer { get { return this.everyLineComposer; } set { this.everyLineComposer = value; } }
    public double[] GetSpacingOverrides() { return this.spacingOverrides; }
    public void SetSpacingOverrides(double[] values) { this.spacingOverrides = values; }
    public double[] GetSpacingTable() { return this.spacingTable; }
    public void SetSpacingTable(double[] values) { this.spacingTable = values; }
    /// <summary>
    /// Both methods pass this instance as the first argument to TextStyleHelper; the direction and
    /// depth of the copy are decided there.
    /// </summary>
    public void Apply(ITextParagraph paragraph) { TextStyleHelper.CopyParagraph(this, paragraph); }
    public bool IsEqual(ITextParagraph paragraph) { return TextStyleHelper.ParagraphsEqual(this, paragraph); }
}

internal sealed class ComparableMath {
    public ComparableMath() { }
    /// <summary>
    /// Ties return second, because CompareTo &lt;= 0 selects it. The (T)(object) cast throws
    /// InvalidCastException if second is not actually a T, and a null first throws on the CompareTo
    /// call.
    /// </summary>
    public static T Max<T>(IComparable<T> first, IComparable<T> second) { if (first.CompareTo((T)(object)second) <= 0) { return (T)(object)second; } return (T)(object)first; }
    /// <summary>
    /// Ties also return second here, because CompareTo &gt;= 0 selects it. The same cast and null
    /// rules as Max apply.
    /// </summary>
    public static T Min<T>(IComparable<T> first, IComparable<T> second) { if (first.CompareTo((T)(object)second) >= 0) { return (T)(object)second; } return (T)(object)first; }
}

/// <summary>
/// Every member has an empty body, so each call returns without writing anything.
/// </summary>
internal sealed class AiDocumentWriter3 : IAiDocumentWriter {
    public AiDocumentWriter3() { }
    public void WriteDocument(AiDocument document, AiDocumentContext context, string path, AiFormatVersion version, ValueConverter converter) { }
    public void WriteStyle(IAttributeSetter setter) { }
    public void WriteLayer(CanvasContext canvas, IGraphicsState state) { }
}

/// <summary>
/// The constructor loads all state from the descriptor, and UpdateDescriptor writes it back to the
/// same structures by key name.
/// </summary>
internal sealed class PatternOverlayEffect2 : LayerEffect {
    private BlendMode blendMode;
    private byte opacity;
    private bool isClipped;
    private PatternFillSettings patternSettings;
    private bool isVisible;
    /// <summary>
    /// Enabled starts true, so an effect whose descriptor lacks the enabled key stays enabled.
    /// </summary>
    private bool isEnabled = true;
    /// <summary>
    /// Default pattern settings are created before LoadDescriptor, because LoadDescriptor passes
    /// the current settings into FillSettingsMapper.ApplyPatternStructure.
    /// </summary>
    public PatternOverlayEffect2(DescriptorStructure descriptor) : base(descriptor, LayerEffectsTypes.PatternOverlay) { this.patternSettings = new PatternFillSettings(); this.LoadDescriptor(); }
    public PatternFillSettings GetPatternSettings() { return this.patternSettings; }
    public void SetPatternSettings(PatternFillSettings settings) { this.patternSettings = settings; }
    public override bool IsEnabled() { return this.isEnabled; }
    /// <summary>
    /// Enabling also forces visibility on, but disabling leaves visibility as it was.
    /// </summary>
    public override void SetEnabled(bool value) { this.isEnabled = value; if (value) { this.SetVisible(true); } }
    public override BlendMode GetBlendMode() { return this.blendMode; }
    public override void SetBlendMode(BlendMode value) { this.blendMode = value; }
    public override byte GetOpacity() { return this.opacity; }
    public override void SetOpacity(byte value) { this.opacity = value; }
    public override bool IsVisible() { return this.isVisible; }
    public override void SetVisible(bool value) { this.isVisible = value; }
    public override bool IsClipped() { return this.isClipped; }
    public override void SetClipped(bool value) { this.isClipped = value; }
    /// <summary>
    /// Renders the pattern over the whole source rectangle and then fills only the part that
    /// overlaps the layer bounds. Each written pixel keeps the source alpha and takes red, green
    /// and blue from the pattern.
    /// </summary>
    public override PixelsData RenderPixels(PixelsData source, Point sourceOffset, Point targetOffset, LayerSnapshot snapshot) {
        Rectangle layerBounds = snapshot.LayerBounds;
        // The buffer is sized to the full layer bounds, while indices below are relative to the
        // intersection area. Since area lies inside layerBounds, every index fits.
        int[] result = new int[layerBounds.Width * layerBounds.Height];
        Rectangle area = Rectangle.Intersect(source.Bounds, layerBounds);
        // If the source does not overlap the layer, the source is returned unchanged and no
        // pattern is rendered.
        if (area.IsEmpty) { return source; }
        // The pattern is drawn at the origin with the source's size, so a pixel's pattern index
        // equals its source index and the two formulas below agree.
        Rectangle patternArea = new Rectangle(Point.Empty, source.Bounds.Size);
        PixelsData patternData = new PixelsData(patternArea);
        PatternRenderer renderer = new PatternRenderer(patternData.GetPixelAccessor(), this.GetPatternSettings(), null);
        renderer.Render(patternArea);
        int[] patternPixels = patternData.Pixels;
        for (int column = area.Left; column < area.Right; column++) {
            for (int row = area.Top; row < area.Bottom; row++) {
                // Example: source bounds at (10,20) sized 100x50 and pixel (15,22) give 5 + 100*2
                // = 205. With area at (12,21) and width 30, the target index is 3 + 1*30 = 33.
                int patternIndex = column - source.Bounds.Left + source.Bounds.Width * (row - source.Bounds.Top);
                int color = patternPixels[patternIndex];
                int sourceIndex = column - source.Bounds.Left + (row - source.Bounds.Top) * source.Bounds.Width;
                int targetIndex = column - area.Left + (row - area.Top) * area.Width;
                // A pattern value of 0 is skipped, leaving that result pixel 0 (fully
                // transparent). Otherwise the source alpha byte is combined with the pattern's low
                // 24 colour bits.
                if (color != 0) { result[targetIndex] = ((source.Pixels[sourceIndex] >> 24 & 255) << 24) | ((color >> 16 & 255) << 16) | ((color >> 8 & 255) << 8) | (color & 255); }
            }
        }
        return new PixelsData(result, area);
    }
    /// <summary>
    /// Each matching structure is cast to its expected type, and a mismatch throws
    /// InvalidCastException. Opacity is written back as a percentage: 128 gives 128/255*100, about
    /// 50.2.
    /// </summary>
    public override void UpdateDescriptor() {
        foreach (OSTypeStructure structure in this.Descriptor.Structures) {
            string key = structure.KeyName.ClassName;
            if (key == StringTable.DecodeString(2109604915)) { ((BooleanStructure)structure).Value = this.isEnabled; }
            else if (key == StringTable.DecodeString(2109609345)) { ((BooleanStructure)structure).Value = this.IsVisible(); }
            else if (key == StringTable.DecodeString(2109609395)) { ((BooleanStructure)structure).Value = this.isClipped; }
            else if (key == StringTable.DecodeString(2109610988)) { ((EnumeratedDescriptorStructure)structure).EnumName = new ClassID(BlendModeConverter.BlendModeName(this.GetBlendMode())); }
            else if (key == StringTable.DecodeString(2109610758)) { ((UnitStructure)structure).Value = this.opacity / 255d * 100d; }
        }
        // Pattern fields are written after the simple keys, through the shared serializer.
        FillSettingsSerializer.UpdatePatternFillDescriptor(this.patternSettings, this.Descriptor);
    }
    /// <summary>
    /// Structures are handled in descriptor order. Because SetEnabled(true) also sets visibility,
    /// an enabled key that follows a false visible key leaves the effect visible. Opacity converts
    /// a percentage to a byte by value*2.55 + 0.5, truncated: 50 gives 128 and 100 gives 255.
    /// </summary>
    public void LoadDescriptor() {
        string key;
        foreach (OSTypeStructure structure in this.Descriptor.Structures) {
            key = structure.KeyName.ClassName;
            if (key == StringTable.DecodeString(2109609345)) { BooleanStructure visible = (BooleanStructure)structure; this.SetVisible(visible.Value); }
            else if (key == StringTable.DecodeString(2109609395)) { BooleanStructure clipped = (BooleanStructure)structure; this.SetClipped(clipped.Value); }
            else if (key == StringTable.DecodeString(2109610988)) { EnumeratedDescriptorStructure mode = (EnumeratedDescriptorStructure)structure; this.SetBlendMode(BlendModeDecoder.Decode(mode)); }
            else if (key == StringTable.DecodeString(2109610758)) { UnitStructure opacityValue = (UnitStructure)structure; this.SetOpacity((byte)(opacityValue.Value * 2.55 + 0.5)); }
            else if (key == StringTable.DecodeString(2109604915)) { BooleanStructure enabled = (BooleanStructure)structure; this.SetEnabled(enabled.Value); }
        }
        // The result replaces the settings field, so the mapper's return value, not the passed
        // object, is what the effect keeps.
        this.patternSettings = FillSettingsMapper.ApplyPatternStructure(this.Descriptor, this.patternSettings);
    }
}

/// <summary>
/// Fixed-position reads from the wrapped array. Each accessor throws IndexOutOfRangeException when
/// the array is shorter than its position plus one.
/// </summary>
internal sealed class ByteAccessor {
    private byte[] bytes;
    /// <summary>
    /// Keeps the caller's array reference, so later changes to the array show through the
    /// accessors.
    /// </summary>
    internal ByteAccessor(byte[] bytes) { this.bytes = bytes; }
    public byte ByteAt0() { return this.bytes[0]; }
    public byte ByteAt1() { return this.bytes[1]; }
    public byte ByteAt2() { return this.bytes[2]; }
    public byte ByteAt3() { return this.bytes[3]; }
    public byte ByteAt4() { return this.bytes[4]; }
    public byte ByteAt5() { return this.bytes[5]; }
    public byte ByteAt6() { return this.bytes[6]; }
    public byte ByteAt7() { return this.bytes[7]; }
    public byte ByteAt8() { return this.bytes[8]; }
    public byte ByteAt9() { return this.bytes[9]; }
}

internal sealed class QuickMaskResourceLoader : IResourceReader {
    public QuickMaskResourceLoader() { }
    /// <summary>
    /// Returns a constant block identifier; the reader handles only this one resource type.
    /// </summary>
    public int GetBlockCount() { return 1022; }
    /// <summary>
    /// At least three bytes are required. Bytes 0-1 are a big-endian Int16 channel id, and byte 2
    /// equal to 1 marks the mask as empty, while any other value means not empty. Extra bytes are
    /// ignored, and the exception carries the partly built resource.
    /// </summary>
    public ResourceBlock ParseBlock(byte[] data) { QuickMaskInformationResource resource = new QuickMaskInformationResource(); if (data.Length < 3) { throw new PsdImageResourceException(StringTable.DecodeString(2109644021), resource); } resource.ChannelId = BigEndianConverter.ReadInt16(data, 0); resource.IsMaskEmpty = data[2] == 1; return resource; }
}

/// <summary>
/// As a struct, copies hold their own name fields, but they share the same payload array reference,
/// so changing array contents through one copy affects the others.
/// </summary>
internal struct EncodedName {
    private string primaryName;
    private string secondaryName;
    private byte[] payload;
    public string GetPrimaryName() { return this.primaryName; }
    public void SetPrimaryName(string name) { this.primaryName = name; }
    public string GetSecondaryName() { return this.secondaryName; }
    public void SetSecondaryName(string name) { this.secondaryName = name; }
    public byte[] GetPayload() { return this.payload; }
    public void SetPayload(byte[] data) { this.payload = data; }
}

/// <summary>
/// Uses one offset reader for seeking and reading settings data, and shares it with the
/// FontTableWriter built in the constructor, so both move the same stream position.
/// </summary>
internal sealed class StreamLoader {
    private OffsetStreamReader reader;
    private ImageDataReader2 imageReader;
    private FontTableWriter fontTableWriter;
    public StreamLoader(ImageDataReader2 imageReader, OffsetStreamReader reader) { this.reader = reader; this.imageReader = imageReader; this.fontTableWriter = new FontTableWriter(reader); }
    /// <summary>
    /// First feeds the given buffer slice through an OpcodeTranslator bound to the style's
    /// settings. The processor must have its current item set before Accept is called.
    /// </summary>
    internal void LoadLayerData(FontStyle2 style, byte[] buffer, int offset, int count) {
        BlockProcessor processor = new BlockProcessor();
        WrappingStreamReader translator = new OpcodeTranslator(processor, style.GetSettings(), false);
        processor.SetCurrentItem(translator);
        processor.Accept(new ByteBuffer(buffer, offset, count));
        // The external data block is read only when both its offset and its length are positive;
        // otherwise the settings from the buffer are kept.
        if (style.GetSettings().GetDataOffset() > 0 && style.GetSettings().GetDataLength() > 0) {
            this.reader.Seek(style.GetSettings().GetDataOffset());
            int length = (int)style.GetSettings().GetDataLength();
            byte[] data = new byte[length];
            // Reads one byte at a time from the current position, so the preceding Seek sets where
            // the block starts.
            for (int i = 0; i < data.Length; i++) { data[i] = this.reader.ReadUInt8(); }
            NodeSerializer2 serializer = new NodeSerializer2();
            QuantizerSettings settings = new QuantizerSettings();
            PsdKeyDispatcher dispatcher = new PsdKeyDispatcher(serializer, settings);
            serializer.SetCurrentItem(dispatcher);
            // The parsed block fills a new QuantizerSettings object, which then replaces the
            // style's settings.
            serializer.Accept(new ByteBuffer(data));
            style.SetSettings(settings);
            // long.MinValue is the sentinel for no seed. Any other value is used as an offset
            // relative to the data offset, where the font table is written.
            if (style.GetActiveSettings().GetSeedValue() != long.MinValue) {
                this.reader.Seek(style.GetSettings().GetDataOffset() + style.GetActiveSettings().GetSeedValue());
                this.fontTableWriter.WriteTo(style.GetFontTable());
            }
        }
        // Runs whether or not the data block was present. The font table length is cast to ushort,
        // so lengths above 65535 wrap.
        style.GetImageTarget().SetOffset(this.imageReader.GetOffsetForLength((ushort)style.GetFontTable().GetLength()));
    }
}

/// <summary>
/// Each binding pairs a getter and a setter lambda that capture this instance, so the bindings read
/// and write the live fields.
/// </summary>
internal sealed class BindingViewModel : SettingsBase {
    private int? index;
    private ItemOwner2 owner;
    public BindingViewModel() {
        // Unboxing null into int? gives null, while a boxed value of another type throws
        // InvalidCastException.
        this.Bindings.Add(new BindingDescriptor(() => this.GetIndex(), value => this.SetIndex((int?)value), typeof(int?), new string[] { StringTable.DecodeString(2109637547) }));
        this.Bindings.Add(new BindingDescriptor(() => this.GetOwner(), value => this.SetOwner((ItemOwner2)value), typeof(ItemOwner2), new string[] { StringTable.DecodeString(2109639915) }));
    }
    public int? GetIndex() { return this.index; }
    public void SetIndex(int? value) { this.index = value; }
    public ItemOwner2 GetOwner() { return this.owner; }
    public void SetOwner(ItemOwner2 value) { this.owner = value; }
}

internal sealed class EllipseShape3 : PenRenderer {
    private RectangleF bounds;
    public EllipseShape3() { }
    public RectangleF GetBounds() { return this.bounds; }
    public void SetBounds(RectangleF value) { this.bounds = value; }
    /// <summary>
    /// The ellipse is inscribed in the stored bounds after they are converted to a GDI+ rectangle.
    /// </summary>
    protected override void DrawWithPen(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen) { graphics.DrawEllipse(pen, RectangleExtensions.ToGdiRectangle(this.bounds)); }
}

/// <summary>
/// Immutable record: every field is set once in the constructor and has only a getter.
/// </summary>
internal sealed class GlyphRecord {
    private readonly char character;
    private readonly int firstValue;
    private readonly int secondValue;
    private readonly int thirdValue;
    public GlyphRecord(char character, int firstValue, int secondValue, int thirdValue) { this.character = character; this.firstValue = firstValue; this.secondValue = secondValue; this.thirdValue = thirdValue; }
    public char GetCharacter() { return this.character; }
    public int GetFirstValue() { return this.firstValue; }
    public int GetSecondValue() { return this.secondValue; }
    public int GetThirdValue() { return this.thirdValue; }
}

/// <summary>
/// Offsets are loaded lazily: GetOffsets calls EnsureLoaded before returning the list, so reading
/// the list triggers OnLoad on first use.
/// </summary>
internal class GlyphOffsetTable : LazyBlock {
    private OffsetsList offsets;
    internal GlyphOffsetTable(ProcessingContext context, FontFile font) : base(context, font) { }
    internal GlyphOffsetTable(CodestreamSource source, uint offset, uint length, uint checksum) : base(source, offset, length, checksum) { }
    public static string GetTableName() { return StringTable.DecodeString(2109475094); }
    public virtual OffsetsList GetOffsets() { this.EnsureLoaded(); return this.offsets; }
    internal override void OnSave(BigEndianReader2 reader) { base.OnSave(reader); }
    internal override void OnLoad(BigEndianReader2 reader) {
        base.OnLoad(reader);
        // A direct table skips the stream and gets an empty list; the constructor argument 1 sets
        // only capacity, so Count is 0.
        if (!this.IsDirect()) {
            reader.SetPosition(this.GetOffset());
            int glyphCount = this.GetHeader().GetCodingSetup().GetGlyphCount();
            int format = this.GetHeader().GetMarkerData().GetIndexFormat();
            // Reads glyphCount + 1 entries, one more than the glyph count.
            this.offsets = new OffsetsList(glyphCount + 1);
            // Index format 0 stores halved 16-bit values, which are doubled on load, so a raw 16
            // becomes offset 32. Any other format reads full 32-bit values.
            if (format == 0) { for (int i = 0; i < glyphCount + 1; i++) { this.offsets.Add(reader.ReadUInt16Raw() * 2u); } }
            else { for (int i = 0; i < glyphCount + 1; i++) { this.offsets.Add(reader.ReadUInt32()); } }
        }
        else { this.offsets = new OffsetsList(1); }
    }
    /// <summary>
    /// Rebuilds the table bytes from the current offsets and overwrites the output values, even
    /// after base.ReadData has filled them for a table that is not direct.
    /// </summary>
    internal override void ReadData(out byte[] data, out uint length, out uint checksum) {
        if (!this.IsDirect()) { base.ReadData(out data, out length, out checksum); }
        MemoryStream stream = new MemoryStream();
        BigEndianWriter writer = new BigEndianWriter(stream, true);
        try {
            for (int i = 0; i < this.GetOffsets().Count; i++) {
                // Format 0 halves each offset back, so 32 is written as 16. The (short) cast keeps
                // the low 16 bits, so values above 32767 keep their unsigned bit pattern. A format
                // other than 0 or 1 writes nothing for any entry.
                switch (this.GetHeader().GetMarkerData().GetIndexFormat()) { case 0: { writer.Write((short)(this.GetOffsets()[i] / 2u)); break; } case 1: { writer.Write((int)this.GetOffsets()[i]); break; } }
            }
            // Padding and the checksum come from the base class. The finally block disposes the
            // writer even if writing throws.
            this.PadAndFinish(writer, stream, out data, out length, out checksum);
        }
        finally { ((IDisposable)writer).Dispose(); }
    }
    public class OffsetsList {
        private List<uint> offsetsList;
        /// <summary>
        /// The argument is only an initial capacity, so Count stays at the number of entries added.
        /// </summary>
        internal OffsetsList(int numGlyphs) { this.offsetsList = new List<uint>(numGlyphs); }
        public int Count { get { return this.offsetsList.Count; } }
        public uint this[int index] { get { return this.offsetsList[index]; } internal set { this.offsetsList[index] = value; } }
        internal void Add(uint offset) { this.offsetsList.Add(offset); }
        /// <summary>
        /// A negative int wraps to a large uint.
        /// </summary>
        internal void Add(int offset) { this.offsetsList.Add((uint)offset); }
        internal List<uint> GetOffsetsList() { return this.offsetsList; }
    }
}

internal sealed class PaletteShifter : PaletteOperationBase {
    private readonly int brightness;
    public PaletteShifter(RasterImage image, Rectangle area, int brightness) : base(image, area) { this.brightness = brightness; }
    /// <summary>
    /// Invokes the provider once and adjusts each entry's pixel array with the same brightness
    /// value.
    /// </summary>
    protected override void ApplyEntries(Provider<IEnumerable<ColorEntry>> entries) { foreach (ColorEntry entry in entries.Invoke()) { ImageProcessing.AdjustBrightness(entry.GetPixels(), this.brightness); } }
    protected override void ApplyPalette() {
        IColorPalette palette = this.GetImage().GetPalette();
        // The adjusted colours are wrapped in a new ColorPalette and set on the image. An image
        // with no palette is left unchanged.
        if (palette != null) { int[] colors = palette.Argb32Entries; ImageProcessing.AdjustBrightness(colors, this.brightness); this.GetImage().SetPalette(new ColorPalette(colors)); }
    }
}

internal sealed partial class TileOperations {
    public TileOperations() { }
    public static void ClipTiles(ChunkState state, TiffDirectory2 directory) {
        // Start coordinates take the larger of the directory value and the state start, and end
        // coordinates take the smaller of the state end and the directory value plus a product
        // computed in long. Each operand is cast to int before Max or Min, so uint values above
        // int.MaxValue compare as negative.
        uint startX = (uint)Math.Max((int)directory.Width(), (int)state.GetStartX()), startY = (uint)Math.Max((int)directory.Height(), (int)state.GetStartY()), endX = (uint)Math.Min((int)((long)directory.Width() + directory.ResolutionUnit() * (long)directory.RowsPerStrip()), (int)state.GetEndX()), endY = (uint)Math.Min((int)((long)directory.Height() + directory.Predictor() * (long)directory.StripCount()), (int)state.GetEndY());
        ComponentInfo[] components = state.GetComponents();
        uint index;
        for (index = 0; index < state.GetComponentCount(); index++) {
            ComponentInfo component = components[(int)index];
            // Each component's origin and end are divided by its own step, and the size is the
            // span adjusted by its reduction level. The results overwrite the component's width,
            // height and start fields.
            uint componentStartX = (uint)IntMath.CeilDivide((int)startX, (int)component.GetStepX()), componentStartY = (uint)IntMath.CeilDivide((int)startY, (int)component.GetStepY()), componentEndX = (uint)IntMath.CeilDivide((int)endX, (int)component.GetStepX()), componentEndY = (uint)IntMath.CeilDivide((int)endY, (int)component.GetStepY()), width = (uint)IntMath.ShiftRoundUp((int)(componentEndX - componentStartX), (int)component.GetReductionLevel()), height = (uint)IntMath.ShiftRoundUp((int)(componentEndY - componentStartY), (int)component.GetReductionLevel());
            component.SetWidth(width);
            component.SetHeight(height);
            component.SetStartX(componentStartX);
            component.SetStartY(componentStartY);
        }
    }
    /// <summary>
    /// Copies band 0's scalar fields and array contents into bands 1 up to the component count
    /// minus one. Band 0 is unchanged, and a count of 0 or 1 copies nothing.
    /// </summary>
    public static void CopyFirstTile(RenderContext2 context) {
        if (context == null) { throw new ArgumentNullException(StringTable.DecodeString(2109619037)); }
        TiffDirectory2 directory = context.DrawOptions();
        // A document marker of 16 selects the per-page parameters indexed by PageNumber; otherwise
        // the document defaults are used.
        Jpeg2000CodingParameters parameters = context.Document().GetMarker() == 16 ? directory.Entries()[(int)context.PageNumber()] : context.Document().GetDefaultParameters();
        FileInfoBlock first = parameters.GetBands()[0];
        FileInfoBlock[] bands = parameters.GetBands();
        for (uint index = 1; index < context.Layout().GetComponentCount(); index++) {
            FileInfoBlock band = bands[(int)index];
            band.Offset2(first.Offset2());
            band.Size2(first.Size2());
            band.Flags2(first.Flags2());
            band.Mask2(first.Mask2());
            band.Index(first.Index());
            // Array.Copy copies into each band's existing arrays, so no arrays are shared, but
            // each target must be at least as long as band 0's arrays or the copy throws.
            int valuesLength = first.Values().Length, weightsLength = first.Weights().Length;
            Array.Copy(first.Values(), 0, band.Values(), 0, valuesLength);
            Array.Copy(first.Weights(), 0, band.Weights(), 0, weightsLength);
        }
    }
    /// <summary>
    /// Same parameter selection as CopyFirstTile, but only the base, limit and entries are
    /// propagated from band 0 to the other bands.
    /// </summary>
    public static void CopyTileMetadata(RenderContext2 context) {
        if (context == null) { throw new ArgumentNullException(StringTable.DecodeString(2109619037)); }
        TiffDirectory2 directory = context.DrawOptions();
        Jpeg2000CodingParameters parameters = context.Document().GetMarker() == 16 ? directory.Entries()[(int)context.PageNumber()] : context.Document().GetDefaultParameters();
        FileInfoBlock first = parameters.GetBands()[0];
        FileInfoBlock[] bands = parameters.GetBands();
        for (uint index = 1; index < context.Layout().GetComponentCount(); index++) {
            FileInfoBlock band = bands[(int)index];
            band.Base2(first.Base2());
            band.Limit2(first.Limit2());
            // Each band receives the result of CloneEntries instead of band 0's own entries
            // reference.
            band.Entries(CloneEntries(first.Entries()));
        }
    }
}
