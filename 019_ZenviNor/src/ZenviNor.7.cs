/*
 * Gathers several small internal types used by the larger program. ConfigurationSet holds seven
 * replaceable components and swaps in whichever one accepts a step first. SeekableStreamBase
 * copies an incoming stream into memory so that later reads can seek. CharacterCommand picks the
 * next output handler for a render job from a single character code. TileRenderer2 copies a
 * rectangle of 32-bit pixels, from an in-memory buffer or a byte stream, to a layout writer. The
 * remaining types are small keyed descriptors, data holders, a vertex color pair and an allocation
 * guard.
 */
using ZenviNor;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Geometry.VertexTypes;
using System;
using System.Collections.Generic;
using System.Numerics;
using System.IO;

/// <summary>
/// Holds one current instance of each of seven component types. Every setter is private, so after
/// construction the set changes only through TryApply.
/// </summary>
internal sealed class ConfigurationSet {
    private ItemKindBase primaryCodec;
    private TypeMatcher secondaryCodec;
    private BoundedDoubleValue fallbackCodec;
    private DoubleOperand metricsSource;
    private TypeResolver layoutSource;
    private CommandFactoryBase brushSource;
    private RegisteredEntity profileSource;

    internal ConfigurationSet() {
        SetPrimaryCodec(ItemKindBase.CreateDefaultKind());
        SetSecondaryCodec(TypeMatcher.CreateDefault());
        SetFallbackCodec(BoundedDoubleValue.Create());
        SetMetricsSource(DoubleOperand.CreateDefault());
        SetLayoutSource(TypeResolver.CreateDefault());
        SetBrushSource(CommandFactoryBase.CreateDefault());
        SetProfileSource(RegisteredEntity.CreateDefault());
    }

    /// <summary>
    /// Copies each reference from the given set, so both sets point at the same component objects
    /// until either one applies a step.
    /// </summary>
    internal ConfigurationSet(ConfigurationSet a) {
        SetPrimaryCodec(a.GetPrimaryCodec());
        SetSecondaryCodec(a.GetSecondaryCodec());
        SetFallbackCodec(a.GetFallbackCodec());
        SetMetricsSource(a.GetMetricsSource());
        SetLayoutSource(a.GetLayoutSource());
        SetBrushSource(a.GetBrushSource());
        SetProfileSource(a.GetProfileSource());
    }

    internal ItemKindBase GetPrimaryCodec() {
        return primaryCodec;
    }

    private void SetPrimaryCodec(ItemKindBase a) {
        primaryCodec = a;
    }

    internal TypeMatcher GetSecondaryCodec() {
        return secondaryCodec;
    }

    private void SetSecondaryCodec(TypeMatcher a) {
        secondaryCodec = a;
    }

    internal BoundedDoubleValue GetFallbackCodec() {
        return fallbackCodec;
    }

    private void SetFallbackCodec(BoundedDoubleValue a) {
        fallbackCodec = a;
    }

    internal DoubleOperand GetMetricsSource() {
        return metricsSource;
    }

    private void SetMetricsSource(DoubleOperand a) {
        metricsSource = a;
    }

    internal TypeResolver GetLayoutSource() {
        return layoutSource;
    }

    private void SetLayoutSource(TypeResolver a) {
        layoutSource = a;
    }

    internal CommandFactoryBase GetBrushSource() {
        return brushSource;
    }

    private void SetBrushSource(CommandFactoryBase a) {
        brushSource = a;
    }

    internal RegisteredEntity GetProfileSource() {
        return profileSource;
    }

    private void SetProfileSource(RegisteredEntity a) {
        profileSource = a;
    }

    /// <summary>
    /// Offers the integer and double to each component in a fixed order: primary, secondary,
    /// fallback, metrics, layout, brush, then profile. The first component whose TryStep succeeds
    /// decides the result. If the stepper it returns is not of that slot's type, the method returns
    /// false at once and the later components are never asked. It returns true only after the
    /// replacement has been stored, and false when no component accepts the step.
    /// </summary>
    internal bool TryApply(int a, double b) {
        StepperBase c;
        if (GetPrimaryCodec().TryStep(a, b, out c)) {
            var primary = c as ItemKindBase;
            if (primary == null) return false;
            SetPrimaryCodec(primary);
            return true;
        }

        if (GetSecondaryCodec().TryStep(a, b, out c)) {
            var secondary = c as TypeMatcher;
            if (secondary == null) return false;
            SetSecondaryCodec(secondary);
            return true;
        }

        if (GetFallbackCodec().TryStep(a, b, out c)) {
            var fallback = c as BoundedDoubleValue;
            if (fallback == null) return false;
            SetFallbackCodec(fallback);
            return true;
        }

        if (GetMetricsSource().TryStep(a, b, out c)) {
            var metrics = c as DoubleOperand;
            if (metrics == null) return false;
            SetMetricsSource(metrics);
            return true;
        }

        if (GetLayoutSource().TryStep(a, b, out c)) {
            var layout = c as TypeResolver;
            if (layout == null) return false;
            SetLayoutSource(layout);
            return true;
        }

        if (GetBrushSource().TryStep(a, b, out c)) {
            var brush = c as CommandFactoryBase;
            if (brush == null) return false;
            SetBrushSource(brush);
            return true;
        }

        if (GetProfileSource().TryStep(a, b, out c)) {
            var profile = c as RegisteredEntity;
            if (profile == null) return false;
            SetProfileSource(profile);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Narrows the metrics source's double scale value to float, so any precision beyond float is
    /// lost.
    /// </summary>
    internal float GetScaleFactor() {
        return (float) GetMetricsSource().GetScaleValue();
    }

    /// <summary>
    /// ORs the brush source's unit with zero, so the result is just that unit's integer value cast
    /// to FontStyle3.
    /// </summary>
    internal FontStyle3 GetCombinedFlags() {
        int a = 0;
        int result = a |
                     (int) GetBrushSource().CreateUnit();
        return (FontStyle3) result;
    }
}

/// <summary>
/// Reports a fixed scale value of 300 for every instance.
/// </summary>
internal sealed class DefaultScaleProfile : ItemKindBase {
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetScaleValue() {
        return 300;
    }
}

/// <summary>
/// Reads from an in-memory copy of the source data rather than from the caller's stream, so it can
/// always seek.
/// </summary>
internal abstract class SeekableStreamBase : DisposableObject, IHasFlag {
    private StreamContainer streamContainer;

    /// <summary>
    /// Rejects a null stream, rewinds the input to offset 0, and saves it through a temporary
    /// container into a new MemoryStream. That copy is rewound and wrapped in a container that
    /// becomes the instance's only stream. The temporary container is disposed at the end of the
    /// using block.
    /// </summary>
    protected SeekableStreamBase(Stream a) {
        if (a == null) throw new ArgumentException(ResourceStrings2.GetString(-923451432), ResourceStrings2.GetString(-923451465));
        a.Seek(0, System.IO.SeekOrigin.Begin);
        using (var b = new StreamContainer(a)) {
            var c = new MemoryStream();
            b.Save(c);
            c.Seek(0, System.IO.SeekOrigin.Begin);
            var f = new StreamContainer(c, true);
            SetStreamContainer(f);
        }
    }

    /// <summary>
    /// Clones another instance. It records the source position, rewinds the source so that the
    /// whole content is saved, copies it into a new MemoryStream, and then sets the copy to the
    /// recorded position. The source instance is disposed afterwards, so it must not be used after
    /// this constructor runs.
    /// </summary>
    protected SeekableStreamBase(SeekableStreamBase a) {
        if (a == null) throw new ArgumentException(ResourceStrings2.GetString(-923451432), ResourceStrings2.GetString(-923451460));
        long position = a.GetStreamContainer().Position;
        a.GetStreamContainer().Position = 0;
        var source = new StreamContainer(a.GetStreamContainer().Stream);
        var copy = new MemoryStream();
        source.Save(copy);
        copy.Seek(0, System.IO.SeekOrigin.Begin);
        var container = new StreamContainer(copy, true);
        container.Position = position;
        SetStreamContainer(container);
        a.Dispose();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual bool GetFlag() {
        if (GetStreamContainer() == null) return true;
        long length = GetStreamContainer().Length;
        return length == GetStreamContainer().Position;
    }

    protected StreamContainer GetStreamContainer() {
        return streamContainer;
    }

    private void SetStreamContainer(StreamContainer a) {
        streamContainer = a;
    }

    /// <summary>
    /// Reads bytes until one is non-zero and counts the zero bytes seen. It then seeks to an
    /// absolute offset equal to that count from the start. For example, starting at offset 0 with
    /// the data 0,0,5, the count is 2 and the stream ends at offset 2, just before the 5.
    /// </summary>
    public void SkipZeroBytes() {
        var a = 0;
        while (GetStreamContainer().ReadByte() == 0) {
            ++a;
        }

        GetStreamContainer().Seek(a, ZenviNor.SeekOrigin.Begin);
    }
}

internal sealed partial class PltPlotCommand : EntityTemplate {
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetFormatName() {
        return ResourceStrings2.GetString(-923363920);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override CommandKind2 GetPrimaryKey() {
        return CommandKind2.Plot;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override LineCap2 GetSecondaryKey() {
        return LineCap2.Custom;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override FamilyKind GetTertiaryKey() {
        return FamilyKind.Plt;
    }

    /// <summary>
    /// Always sets the output object to null. It only fills in a missing scale, marked by -1, on
    /// PltPlotSettings input, and any other settings type is left unchanged.
    /// </summary>
    internal override void
        ParseObject(
            ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.
            PltPlotProperties a,
            out ZenviNor.FileFormats.Plt.PltParsers.PltParser.
                PltPlotItems.PltPlotObject b) {
        // A null argument throws before the output parameter is assigned.
        if (a == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923456961));
        b = null;
        var c =
            a as PltPlotSettings;
        if (c == null) return;
        // A scale setting that is already set, meaning anything other than -1, is kept as it is.
        if (c.GetScaleSetting() != -1) return;
        var d = 0;
        // A NaN scale falls back to 0. Any other scale is truncated toward zero, so 2.7 becomes 2
        // and -1.5 becomes -1.
        if (!double.IsNaN(
                GetScale())) d = (int) GetScale();
        c.SetScaleSetting(d);
    }

    protected override EntityTemplate
        CreateInstance(
            double a, bool b) {
        return new PltPlotCommand(a, b);
    }
}

/// <summary>
/// Adds an ItemCode block to the base record built from a long value and a byte array, and always
/// reports the Extended element kind.
/// </summary>
internal sealed class ExtendedRecord : ElementSource2 {
    private ItemCode block;

    internal ExtendedRecord(long a, byte[] b, ItemCode c) : base(a, b) {
        SetBlock(c);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override NodeKind6 GetElement() {
        return NodeKind6.Extended;
    }

    internal ItemCode GetBlock() {
        return block;
    }

    private void SetBlock(ItemCode a) {
        block = a;
    }
}

internal sealed partial class ParsedRecord2 : TypedWrapper {
    /// <summary>
    /// These three fields are readonly, so their values are fixed once an instance is constructed.
    /// </summary>
    private readonly EntityTypeCode2 sourceReader;
    private readonly StringListValue sourceSettings;
    private readonly bool isStrict;

    internal static ParsedRecord2 Create(CodedValue a) {
        return new ParsedRecord2(a);
    }

    public EntityTypeCode2 GetSourceReader() {
        return sourceReader;
    }

    public StringListValue GetSourceSettings() {
        return sourceSettings;
    }

    public bool IsStrict() {
        return isStrict;
    }
}

/// <summary>
/// Parses the text-space-collapse property. It maps three keywords to the Collapse, Preserve and
/// Discard values and uses Collapse by default.
/// </summary>
internal sealed class WhitespaceRule : NamedValueReader2 {
    private static Registry2<CodedValue> lookupTable;

    /// <summary>
    /// Fills the shared keyword table once, when the type is first used. Every instance returns
    /// this same table from GetLookupTable.
    /// </summary>
    static WhitespaceRule() {
        lookupTable =
            new Registry2<CodedValue>();
        lookupTable.Add(ResourceStrings2.GetString(-923524185),
            StyleCatalog.Primitives2.Collapse);
        lookupTable.Add(ResourceStrings2.GetString(-923519384),
            StyleCatalog.Primitives2.Preserve);
        lookupTable.Add(ResourceStrings2.GetString(-923519367),
            StyleCatalog.Primitives2.Discard);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() {
        return ResourceStrings2.GetString(-923510933);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() {
        return CssProperty.TextSpaceCollapse;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() {
        return true;
    }

    public override CodedValue CreateDefault() {
        return StyleCatalog.Primitives2.Collapse;
    }

    public override Registry2<CodedValue> GetLookupTable() {
        return lookupTable;
    }
}

/// <summary>
/// Holds a subscription record as plain read/write properties. The user identifiers and the
/// customer id are nullable, so they can be left unset, and none of the setters validates its
/// value.
/// </summary>
internal sealed class Subscription {
    private long id;
    private long? identityUserId;
    private System.Guid? identityUserFriendlyId;
    private bool isPaid;
    private long? customerId;
    private ProductInfo paymentPlan;
    private RegistrationInfo customer;

    public long Id {
        get {
            return id;
        }

        set {
            id = value;
        }
    }

    public long? IdentityUserId {
        get {
            return identityUserId;
        }

        set {
            identityUserId = value;
        }
    }

    public System.Guid? IdentityUserFriendlyId {
        get {
            return identityUserFriendlyId;
        }

        set {
            identityUserFriendlyId = value;
        }
    }

    public bool IsPaid {
        get {
            return isPaid;
        }

        set {
            isPaid = value;
        }
    }

    public long? CustomerId {
        get {
            return customerId;
        }

        set {
            customerId = value;
        }
    }

    public ProductInfo PaymentPlan {
        get {
            return paymentPlan;
        }

        set {
            paymentPlan = value;
        }
    }

    public RegistrationInfo Customer {
        get {
            return customer;
        }

        set {
            customer = value;
        }
    }
}

/// <summary>
/// Holds one character code, with -1 as a possible value, and turns it into the job's next output
/// handler when Serialize runs.
/// </summary>
internal sealed class CharacterCommand : CodecBase3 {
    private int code;

    internal CharacterCommand(RenderJob a, int b) : base(a) {
        code = b;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool
        TryRead() {
        return false;
    }

    /// <summary>
    /// Checks the code against the cases below in order and installs exactly one handler, then
    /// returns. The order matters: code 0 is treated specially only while the job is paused, and
    /// otherwise it falls through to the final ControlCodeParser case. Nothing happens when the job
    /// handle is null.
    /// </summary>
    public override void
        Serialize(
            System.IO.BufferedStream a) {
        if (GetHandle() == null) return;
        // Codes 8 through 15 are passed to ExtendedSectionEntry, wrapped in a buffered flush
        // handler.
        if (code > 7 && code < 16) {
            GetHandle().SetOutput(new BufferedFlushHandler(GetHandle(),
                new ExtendedSectionEntry(GetHandle(), code)));
            return;
        }

        if (code == 27) {
            GetHandle().SetOutput(new BufferedFlushHandler(GetHandle(),
                new ByteTokenizer(GetHandle())));
            return;
        }

        if (code == 64) {
            GetHandle().SetOutput(new BufferedFlushHandler(GetHandle(),
                new HeaderProbe(GetHandle())));
            return;
        }

        if (code == 26) {
            GetHandle().SetOutput(new BufferedFlushHandler(GetHandle(),
                new EndOfFileCommand(GetHandle())));
            return;
        }

        if (code == 0 &&
            GetHandle()
                .IsPaused()) {
            GetHandle().SetOutput(new FailureResponse(GetHandle(),
                false));
            return;
        }

        // For a letter, the handler depends on whether the job already has results: CadAppRecord
        // if it has none, otherwise a two-character token reader.
        if (char.IsLetter((char) code)) {
            if (!GetHandle().HasResults()) {
                GetHandle().SetOutput(new CadAppRecord(
                    GetHandle(), code));
                return;
            }

            GetHandle().SetOutput(new BufferedFlushHandler(GetHandle(),
                new TwoCharTokenReader(GetHandle(), code)));
            return;
        }

        // Code -1 produces a failure response whose flag is true only when the job has no results
        // yet.
        if (code == -1) {
            GetHandle().SetOutput(new FailureResponse(GetHandle(),
                !GetHandle().HasResults()));
            return;
        }

        // Codes 59 and 32 are not acted on themselves. The next byte is read from the stream and
        // dispatched through a new CharacterCommand, and the same applies to codes 48 through 57
        // below.
        if (code == 59 || code == 32) {
            var b = a.ReadByte();
            GetHandle().SetOutput(new CharacterCommand(GetHandle(),
                b));
            return;
        }

        if (code >= 48 && code <= 57) {
            var c = a.ReadByte();
            GetHandle().SetOutput(new CharacterCommand(GetHandle(),
                c));
            return;
        }

        // Any code not matched above is passed on as a single byte to ControlCodeParser.
        GetHandle().SetOutput(new ControlCodeParser(GetHandle(),
            new byte[] { (byte) code }));
    }
}

internal sealed class LevelCommand : NumericFormatBase {
    private int level;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() {
        return ResourceStrings2.GetString(-922797492);
    }

    public int GetLevel() {
        return level;
    }

    public void SetLevel(int a) {
        level = a;
    }

    /// <summary>
    /// Parses the level from the text with its first two characters and its last character removed,
    /// then returns 0. For a five-character input, this parses the characters at positions 2 and 3.
    /// int.Parse throws if what remains is not an integer.
    /// </summary>
    public override int IndexOf(string a) {
        var b = a.Substring(2, a.Length - 1 - 2);
        level = int.Parse(b);
        return 0;
    }

    /// <summary>
    /// Any non-zero level turns smoothing on, including negative levels. Only level 0 turns it off.
    /// </summary>
    public override void Accept(IDocumentState a) {
        if (level != 0) {
            a.SetSmooth(true);
            return;
        }

        a.SetSmooth(false);
    }

    /// <summary>
    /// Builds the text from the separator and a template string, replacing one placeholder inside
    /// the template with the current level.
    /// </summary>
    public override string ToString() {
        return NumericFormatBase.TextSeparator +
               ResourceStrings2.GetString(-922797486)
                   .Replace(
                       ResourceStrings2.GetString(
                           -923331296),
                       level.ToString());
    }
}

internal static class MemoryGuard {
    /// <summary>
    /// Throws OutOfMemoryException when the requested count is above either limit. A limit of zero
    /// or less disables that check, so with MaxPixelCount 1000 a request of 1001 throws but a
    /// request of 1000 passes.
    /// </summary>
    internal static void EnsureAllocation(long a) {
        if (PixelBufferAllocator.MaxPixelCount > 0 && a > PixelBufferAllocator.MaxPixelCount) throw new OutOfMemoryException();
        if (MemoryUtility.GetMemoryLimit() > 0 && a > MemoryUtility.GetMemoryLimit()) throw new OutOfMemoryException();
    }
}

/// <summary>
/// Copies a requested rectangle of 32-bit pixels out of a width-by-height source and hands it to
/// the layout writer.
/// </summary>
internal sealed class TileRenderer2 : IBoundsAware {
    private readonly CachedRasterBuffer source;
    private readonly ILayoutWriter writer;
    private readonly int width;
    private readonly int height;

    public TileRenderer2(CachedRasterBuffer a, ILayoutWriter b, int c,
        int g) {
        source = a;
        writer = b;
        width = c;
        height = g;
    }

    public void
        SetBounds(
            Rectangle a) {
        var regionWidth = a.Width;
        var regionHeight = a.Height;

        var left = a.Left;
        var top = a.Top;
        var stride = width;

        // The in-memory pixel path. The byte-stream path further down is used only when there are
        // no pixels.
        if (source.GetPixels() != null) {
            // When the rectangle covers the whole frame, each stored segment is sent as it is and
            // no copy is made. Left and top are both zero in this case, so the segment bounds are
            // used unchanged.
            if (left == 0 &&
                top == 0 &&
                regionWidth ==
                stride &&
                regionHeight ==
                height) {
                foreach (var segment in source.GetPixels().GetSegments(true)) {
                    writer.Layout(new Rectangle(left + segment.Bounds.Left,
                        top + segment.Bounds.Top, segment.Bounds.Width,
                        segment.Bounds.Height), segment.Data);
                }

                return;
            }

            // For a partial rectangle, the pixels are copied row by row into a dense array. For
            // example, with width 10, left 2 and top 3, the first target pixel comes from source
            // index 3*10+2 = 32.
            var pixels = new int[regionWidth * regionHeight];
            IList<int> sourcePixels = source.GetPixels();
            for (var row = 0; row < regionHeight; row++) {
                var targetRow = row * regionWidth;
                var sourceRow = (row + top) * stride;
                for (var column = 0; column < regionWidth; ++column) {
                    var sourceIndex = column + left + sourceRow;
                    var targetIndex = column + targetRow;
                    pixels[targetIndex] = sourcePixels[sourceIndex];
                }
            }

            writer.Layout(a, pixels);
            return;
        }

        // The stream path stores each pixel as 4 bytes, so the pixel index is multiplied by 4 to
        // get the byte offset. BitConverter decodes the bytes using the machine's byte order.
        var buffer = new byte[4];
        var values = new int[regionWidth * regionHeight];
        var stream = new StreamContainer(new
            MemoryStream(
                source.GetStream()
                    .ToBytes()), true);
        try {
            for (var row = 0; row < regionHeight; row++) {
                var targetRow = row * regionWidth;
                var sourceRow = (row + top) * stride;
                for (var column = 0; column < regionWidth; ++column) {
                    var offset = (column + left + sourceRow) *
                                 4;
                    var targetIndex = column + targetRow;
                    stream.Seek(offset,
                        ZenviNor.SeekOrigin.Begin);
                    // A short read means the stream is smaller than the rectangle requires, and it
                    // is reported as an image error.
                    if (stream.Read(buffer) !=
                        buffer.Length) throw new ZenviNor.CadExceptions.ImageException(ResourceStrings2.GetString(-923416666));
                    values[targetIndex] = BitConverter.ToInt32(buffer, 0);
                }
            }
        } finally {
            // The temporary stream is disposed even when a read fails.
            stream.Dispose();
        }

        writer.Layout(a, values);
    }
}

/// <summary>
/// Holds two vertex colors, exposed through the vertex buffer interface as indices 0 and 1. Each is
/// declared as an UNSIGNED_BYTE attribute, named COLOR_0 and COLOR_1.
/// </summary>
internal struct VertexColor : IVertexBuffer,
    System.IEquatable<VertexColor> {
    [VertexAttribute("COLOR_0",
        EncodingType.UNSIGNED_BYTE, true)]
    public Vector4 Color0;

    [VertexAttribute("COLOR_1",
        EncodingType.UNSIGNED_BYTE, true)]
    public Vector4 Color1;

    public VertexColor(Vector4 a,
        Vector4 b) {
        Color0 = a;
        Color1 = b;
    }

    /// <summary>
    /// Takes the first two Vector4 values from another buffer. Any that are missing default to
    /// Vector4.One, so an empty buffer gives two all-ones colors.
    /// </summary>
    public VertexColor(IVertexBuffer a) {
        ArgumentGuard.NotNull(a,
            ResourceStrings2.GetString(-923359733));
        var g = a.GetVertexCount() > 0 ? a.GetVector4(0) : Vector4.One;
        Color0 = g;
        var h = a.GetVertexCount() > 1 ? a.GetVector4(1) : Vector4.One;
        Color1 = h;
    }

    private string GetDebuggerDisplay() {
        return VertexFormatter.Format(this);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetVertexCount() {
        return 2;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetStride() {
        return 0;
    }

    /// <summary>
    /// XORs the two color hashes, so swapping Color0 and Color1 gives the same hash even though the
    /// values are not equal.
    /// </summary>
    public override int GetHashCode(
        ) {
        return Color0.GetHashCode()
               ^ Color1.GetHashCode();
    }

    public override bool Equals(
        object a) {
        if (a is VertexColor) {
            var b =
                (VertexColor) a;
            return AreEqual(this, b);
        }

        return false;
    }

    public bool Equals(VertexColor a) {
        return AreEqual(this, a);
    }

    public static bool operator ==(
        in VertexColor a,
        in VertexColor b) {
        return AreEqual(a, b);
    }

    public static bool operator !=(
        in VertexColor a,
        in VertexColor b) {
        return !AreEqual(a,
            b);
    }

    /// <summary>
    /// Compares the two colors field by field using exact Vector4 equality, with no tolerance.
    /// </summary>
    public static bool AreEqual(in VertexColor a,
        in VertexColor b) {
        if (a.Color0 != b.Color0) return false;
        return a.Color1 == b.Color1;
    }

    /// <summary>
    /// Casts the argument to VertexColor, so any other buffer type throws InvalidCastException
    /// before a VertexDelta is built.
    /// </summary>
    public VertexDelta Copy(IVertexBuffer a) {
        var b = (VertexColor) a;
        return new VertexDelta(b, this);
    }

    /// <summary>
    /// Adds each delta component to its matching color. Nothing clamps the result, so values can
    /// leave the 0 to 1 range.
    /// </summary>
    public void AddDelta(in VertexDelta a) {
        Color0 += a.Delta0;
        Color1 += a.Delta1;
    }

    /// <summary>
    /// Indices other than 0 and 1 are silently ignored here, whereas GetVector4 throws for them.
    /// </summary>
    void IVertexBuffer.
        SetVector4(
            int a,
            Vector4 b) {
        if (a == 0) {
            Color0 = b;
        }

        if (a == 1) {
            Color1 = b;
        }
    }

    /// <summary>
    /// This type has no Vector2 data, so the call does nothing. GetVector2 throws instead.
    /// </summary>
    void IVertexBuffer.
        SetVector2(
            int a,
            Vector2 b) {
    }

    public Vector4 GetVector4(int a) {
        if (a == 0) return Color0;
        if (a == 1) return Color1;
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923349175));
    }

    public Vector2 GetVector2(int a) {
        throw new NotSupportedException();
    }

    void IVertexBuffer.
        Append(
            in VertexDelta a) {
        AddDelta(a);
    }
}

/// <summary>
/// A point shape whose color is a fill pattern built from its width, height and scale.
/// </summary>
internal sealed class ScaledPointShape : SizedShapeBase {
    /// <summary>
    /// This constructor does not assign scale, so scale keeps whatever value the base type gives
    /// it.
    /// </summary>
    public ScaledPointShape(float a, float b) : base(EntityColor.Point) {
        width = a;
        height = b;
    }

    public ScaledPointShape(float a, float b,
        float c) : base(EntityColor.Point) {
        width = a;
        height = b;
        scale = c;
    }

    /// <summary>
    /// Builds a fresh pattern color on every call. The position's X becomes the pattern rotation
    /// and its Y the skew, and the current transform is attached as well.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override Color5
        GetColor() {
        var color = new Color5();
        color.SetKind(ColorModel3.Pattern);
        var settings = new StyleSettings(width, height, scale);
        settings.SetRotation(Position.GetX());
        settings.SetSkew(Position.GetY());
        settings.SetTransform(transform);
        color.SetFillPattern(settings);
        return color;
    }
}
