/*
 * Gathers several small pieces of an imaging library. There is a keyword map and descriptor for
 * the CSS Position property, a factory for selector and rule objects, and a name-to-photometric
 * lookup table. There is also an RGB tolerance box, export and create descriptors, and a renderer
 * that measures drawing calls instead of painting them. For TIFF, a generic raster-reader base
 * lazily builds its decode buffer and chunked decoder, then feeds decoded chunks to scanline
 * readers and pixel loaders. Finally, a property descriptor reads and writes named entries of an
 * IQueryContext. These types share no state with one another; each keeps its own fields or a
 * private static table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Dicom;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ImageOptions;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;
using SizeF = System.Drawing.SizeF;

/// <summary>
/// Describes the Position property to PropertyBase. Registry hands out the shared four-keyword map,
/// and DefaultKind reports Static, which is also one of the map's entries.
/// </summary>
internal sealed class EntryRegistry : PropertyBase
{
    /// <summary>
    /// Filled once by the static constructor and shared by every instance. Registry returns this
    /// same object rather than a copy, so a change made through it is seen by all EntryRegistry
    /// instances.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> valueMap;

    /// <summary>
    /// Runs once, before the type is first used. It registers the Static, Relative, Absolute and
    /// Fixed values under key strings fetched from StringTable.
    /// </summary>
    static EntryRegistry()
    {
        EntryRegistry.valueMap = new NamedDictionary<ValueCodeBase>();
        EntryRegistry.valueMap.Set(StringTable.GetString(1522939065), CssValues.CssValueSet.Static);
        EntryRegistry.valueMap.Set(StringTable.GetString(1522939080), CssValues.CssValueSet.Relative);
        EntryRegistry.valueMap.Set(StringTable.GetString(1522939099), CssValues.CssValueSet.Absolute);
        EntryRegistry.valueMap.Set(StringTable.GetString(1522926622), CssValues.CssValueSet.Fixed);
    }

    public EntryRegistry()
    {
    }

    /// <summary>
    /// The label is fetched from StringTable on every call rather than cached.
    /// </summary>
    public sealed override string DisplayLabel()
    {
        return StringTable.GetString(1522936520);
    }

    public sealed override CssProperty2 Placement()
    {
        return CssProperty2.Position;
    }

    public sealed override bool IsHidden()
    {
        return false;
    }

    public sealed override ValueCodeBase DefaultKind()
    {
        return CssValues.CssValueSet.Static;
    }

    public sealed override NamedDictionary<ValueCodeBase> Registry()
    {
        return EntryRegistry.valueMap;
    }
}

/// <summary>
/// Stateless factory. Each Create method wraps its arguments in one concrete ProcessorBase2 (or
/// CompositeRule) type, so callers can build selector and rule trees without naming those types.
/// </summary>
internal sealed class MulFactory
{
    private MulFactory()
    {
    }

    /// <summary>
    /// Allocates a fresh factory on every call instead of returning a singleton. The class has no
    /// fields, so any two instances behave identically.
    /// </summary>
    public static MulFactory Instance()
    {
        return new MulFactory();
    }

    public ProcessorBase2 CreateStringPair(string first, string second)
    {
        return new TypeSelector(first, second);
    }

    public ProcessorBase2 CreateFromString(string value)
    {
        return new NamespaceSelector(value);
    }

    public ProcessorBase2 CreateEmpty()
    {
        return new NullLookup();
    }

    /// <summary>
    /// Unlike the other methods, this one returns the concrete CompositeRule type. It pairs a
    /// selector with an IIdentity.
    /// </summary>
    public CompositeRule CreateWithOptions(ProcessorBase2 selector, IIdentity identity)
    {
        return new CompositeRule(selector, identity);
    }

    /// <summary>
    /// The three CreateFromSources methods take the same two ITextSearcher arguments and differ
    /// only in the wrapper type they build.
    /// </summary>
    public ProcessorBase2 CreateFromSourcesA(ITextSearcher left, ITextSearcher right)
    {
        return new ChainedPathMatcher(left, right);
    }

    public ProcessorBase2 CreateFromSourcesB(ITextSearcher left, ITextSearcher right)
    {
        return new DescendantSelector(left, right);
    }

    public ProcessorBase2 CreateFromSourcesC(ITextSearcher left, ITextSearcher right)
    {
        return new CombinedSelector(left, right);
    }

    public ProcessorBase2 CreateFromStringPair(string first, string second)
    {
        return new FileTypeDescriptor(first, second);
    }

    /// <summary>
    /// Combines two processors into a CombinedRule. CreateDifference takes the same inputs but
    /// builds a CompositeFilter2.
    /// </summary>
    public ProcessorBase2 CreateCombined(ProcessorBase2 left, ProcessorBase2 right)
    {
        return new CombinedRule(left, right);
    }

    public ProcessorBase2 CreateDifference(ProcessorBase2 left, ProcessorBase2 right)
    {
        return new CompositeFilter2(left, right);
    }
}

/// <summary>
/// Static lookup from a name key to an entry holding a second string and a PhotometricKind. Several
/// keys share the same PhotometricKind.
/// </summary>
internal static class EntryTable
{
    /// <summary>
    /// Built once when the type is first used. Array order matters, because FindByName returns the
    /// first key that matches.
    /// </summary>
    private static readonly KeyValueEntry[] entries = new KeyValueEntry[]
    {
        new KeyValueEntry(StringTable.GetString(1523010628), StringTable.GetString(1523010620), PhotometricKind.MinIsWhite),
        new KeyValueEntry(StringTable.GetString(1523010583), StringTable.GetString(1523010569), PhotometricKind.MinIsWhite),
        new KeyValueEntry(StringTable.GetString(1523010793), StringTable.GetString(1523010764), PhotometricKind.MinIsWhite),
        new KeyValueEntry(StringTable.GetString(1523010711), StringTable.GetString(1523010697), PhotometricKind.MinIsWhite),
        new KeyValueEntry(StringTable.GetString(1523011436), StringTable.GetString(1523010620), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523011395), StringTable.GetString(1523010620), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523011366), StringTable.GetString(1523011333), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523011555), StringTable.GetString(1523011526), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523011457), StringTable.GetString(1523011172), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523011111), StringTable.GetString(1523011098), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523011269), StringTable.GetString(1523011256), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523009915), StringTable.GetString(1523009886), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523009834), StringTable.GetString(1523009801), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523009989), StringTable.GetString(1523009976), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523009654), StringTable.GetString(1523009621), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523009571), StringTable.GetString(1523009542), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523009734), StringTable.GetString(1523009701), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523010405), StringTable.GetString(1523010392), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523010334), StringTable.GetString(1523010557), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523010483), StringTable.GetString(1523010454), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523010144), StringTable.GetString(1523010119), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523010065), StringTable.GetString(1523010292), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523008872), StringTable.GetString(1523008847), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523008790), StringTable.GetString(1523009013), PhotometricKind.MinIsBlack),
        new KeyValueEntry(StringTable.GetString(1523008962), StringTable.GetString(1523008929), PhotometricKind.Rgb),
        new KeyValueEntry(StringTable.GetString(1523008627), StringTable.GetString(1523008598), PhotometricKind.Rgb),
        new KeyValueEntry(StringTable.GetString(1523008560), StringTable.GetString(1523008535), PhotometricKind.Rgb),
        new KeyValueEntry(StringTable.GetString(1523008735), StringTable.GetString(1523008690), PhotometricKind.Rgb),
        new KeyValueEntry(StringTable.GetString(1523008650), StringTable.GetString(1523009385), PhotometricKind.Separated),
        new KeyValueEntry(StringTable.GetString(1523009351), StringTable.GetString(1523009338), PhotometricKind.Separated),
        new KeyValueEntry(StringTable.GetString(1523009304), StringTable.GetString(1523009522), PhotometricKind.Palette),
        new KeyValueEntry(StringTable.GetString(1523009519), StringTable.GetString(1523009475), PhotometricKind.Mask),
        new KeyValueEntry(StringTable.GetString(1523009453), StringTable.GetString(1523009411), PhotometricKind.YCbCr),
        new KeyValueEntry(StringTable.GetString(1523009135), StringTable.GetString(1523009101), PhotometricKind.CieLab),
        new KeyValueEntry(StringTable.GetString(1523009053), StringTable.GetString(1523009267), PhotometricKind.CieLab)
    };

    /// <summary>
    /// Does a case-insensitive linear search. A null name throws NullReferenceException at Trim.
    /// </summary>
    public static KeyValueEntry FindByName(string name)
    {
        // Trims and upper-cases the input so that, for example, " abc " and "Abc" compare equal.
        // ToUpper without an argument uses the current culture.
        name = name.Trim().ToUpper();
        foreach (KeyValueEntry entry in entries)
        {
            // Each stored key is upper-cased for the comparison; the key itself is not changed.
            if (entry.GetKey().ToUpper() == name)
                return entry;
        }
        // A miss never returns null. It returns a newly built entry whose kind is
        // PhotometricKind.Unknown, so two misses do not return the same object.
        return new KeyValueEntry(StringTable.GetString(1522938397), StringTable.GetString(1523009201), PhotometricKind.Unknown);
    }
}

/// <summary>
/// Inclusive per-channel box in RGB space. Alpha is never compared, so colours that differ only in
/// alpha test the same.
/// </summary>
internal sealed class ColorRange
{
    private readonly ArgbColor low;
    private readonly ArgbColor high;

    /// <summary>
    /// Builds the box as colour ± tolerance, clamped to 0..255. Example: (250, 10, 100) with
    /// tolerance 20 gives low (230, 0, 80) and high (255, 30, 120). A negative tolerance makes low
    /// exceed high on every channel, so the box contains no colour.
    /// </summary>
    public ColorRange(ArgbColor color, int tolerance)
    {
        // A null colour and an empty colour are both rejected with ArgumentNullException.
        if (color == null || color.IsEmpty())
            throw new ArgumentNullException(StringTable.GetString(1522885073));
        this.low = new ArgbColor(Math.Max(color.GetRed() - tolerance, 0), Math.Max(color.GetGreen() - tolerance, 0), Math.Max(color.GetBlue() - tolerance, 0));
        this.high = new ArgbColor(Math.Min(color.GetRed() + tolerance, (int)byte.MaxValue), Math.Min(color.GetGreen() + tolerance, (int)byte.MaxValue), Math.Min(color.GetBlue() + tolerance, (int)byte.MaxValue));
    }

    /// <summary>
    /// The bounds are stored exactly as given. If any channel of low is above that channel of high,
    /// Contains and ContainsArgb are false for every colour.
    /// </summary>
    public ColorRange(ArgbColor lowColor, ArgbColor highColor)
    {
        if (lowColor == null || lowColor.IsEmpty())
            throw new ArgumentNullException(StringTable.GetString(1522885082));
        if (highColor == null || highColor.IsEmpty())
            throw new ArgumentNullException(StringTable.GetString(1522885071));
        this.low = lowColor;
        this.high = highColor;
    }

    public ArgbColor GetLow()
    {
        return this.low;
    }

    public ArgbColor GetHigh()
    {
        return this.high;
    }

    /// <summary>
    /// Each of red, green and blue must lie between low and high inclusive. The ends of the range
    /// count as inside.
    /// </summary>
    public bool Contains(ArgbColor color)
    {
        return color.GetRed() >= this.GetLow().GetRed() && color.GetRed() <= this.GetHigh().GetRed() && (color.GetGreen() >= this.GetLow().GetGreen() && color.GetGreen() <= this.GetHigh().GetGreen()) && (color.GetBlue() >= this.GetLow().GetBlue() && color.GetBlue() <= this.GetHigh().GetBlue());
    }

    /// <summary>
    /// Performs the same test as Contains, but on a packed 32-bit value, so no ArgbColor is needed
    /// for the colour being tested.
    /// </summary>
    public bool ContainsArgb(int argb)
    {
        // Red is bits 16–23, green bits 8–15 and blue bits 0–7, and the top byte is dropped.
        // Example: 0x80FF4010 gives red 255, green 64, blue 16.
        int red = argb >> 16 & (int)byte.MaxValue;
        int green = argb >> 8 & (int)byte.MaxValue;
        int blue = argb & (int)byte.MaxValue;
        // The bounds are packed with ToArgb and unpacked again on every call, using the same bit
        // layout as the tested value.
        int lowArgb = this.low.ToArgb();
        int lowRed = lowArgb >> 16 & (int)byte.MaxValue;
        int lowGreen = lowArgb >> 8 & (int)byte.MaxValue;
        int lowBlue = lowArgb & (int)byte.MaxValue;
        int highArgb = this.high.ToArgb();
        int highRed = highArgb >> 16 & (int)byte.MaxValue;
        int highGreen = highArgb >> 8 & (int)byte.MaxValue;
        int highBlue = highArgb & (int)byte.MaxValue;
        return red >= lowRed && red <= highRed && (green >= lowGreen && green <= highGreen) && (blue >= lowBlue && blue <= highBlue);
    }

    /// <summary>
    /// Multiplies the low colour's hash by 397 and XORs in the high colour's hash. Swapping low and
    /// high therefore usually changes the result.
    /// </summary>
    public override int GetHashCode()
    {
        return this.low.GetHashCode() * 397 ^ this.high.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }
}

/// <summary>
/// Advertises DXF export. CanExport looks only at the options type and ignores the image;
/// CreateInstance builds a new exporter on each call.
/// </summary>
[Label]
internal sealed class DxfExporterDescriptor : SelneNo.IImageExporterDescriptor, SelneNo.IImageDescriptor
{
    /// <summary>
    /// Constructing a descriptor has a side effect: it registers a DxfOptions instance with
    /// ImageOptionsRegistry under a StringTable key, tied to FileFormat.Dxf.
    /// </summary>
    internal DxfExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522906944), new SelneNo.ImageOptions.DxfOptions(), SelneNo.FileFormat.Dxf);
    }

    public SelneNo.FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Dxf;
        }
    }

    /// <summary>
    /// Returns true for DxfOptions and for any type derived from it, because the "is" test also
    /// accepts subclasses.
    /// </summary>
    public bool CanExport(
      SelneNo.Image image,
      SelneNo.ImageOptionsBase options)
    {
        return options is SelneNo.ImageOptions.DxfOptions;
    }

    public SelneNo.IImageExporter CreateInstance()
    {
        return new PsdRasterExporter();
    }
}

/// <summary>
/// Exception type that only forwards its message to CodecException5.
/// </summary>
internal sealed class TextSource : CodecException5
{
    public TextSource(string message)
        : base(message)
    {
    }
}

/// <summary>
/// Measures drawing instead of drawing. Each shape call transforms its points through the renderer
/// state's transform, pads them by half the pen width, and folds them into a running min/max box
/// that GetBounds reads. State, grouping and framed-image calls throw InvalidOperationException, so
/// only geometry calls are accepted.
/// </summary>
internal sealed class PathRenderer : GraphicsRendererBase
{
    /// <summary>
    /// Supplies the current state (transform, pen, font, measuring) and the current point that the
    /// Add methods read on each call.
    /// </summary>
    private VectorRenderer3 renderer;
    /// <summary>
    /// The extremes start at the opposite ends of the float range, so the first point added sets
    /// all four. If nothing is drawn, GetBounds returns a rectangle whose right edge is left of its
    /// left edge.
    /// </summary>
    private float minX = float.MaxValue;
    private float minY = float.MaxValue;
    private float maxX = float.MinValue;
    private float maxY = float.MinValue;

    internal PathRenderer(VectorRenderer3 renderer)
    {
        this.renderer = renderer;
    }

    /// <summary>
    /// Text calls are measured through AddTextBounds, which applies its own text transform instead
    /// of the state transform.
    /// </summary>
    internal override void DrawText(PointF location, string text)
    {
        this.AddTextBounds(location, text);
    }

    internal override void DrawString(PointF location, string text)
    {
        this.AddTextBounds(location, text);
    }

    /// <summary>
    /// Only the anchor location is added, padded by half the pen width; the colour does not affect
    /// the bounds.
    /// </summary>
    internal override void DrawImageAt(PointF location, ArgbColor color)
    {
        this.AddPoint(location, this.GetHalfPenWidth());
    }

    /// <summary>
    /// Adds both the point returned by the renderer's GetPoint and the new point, so the bounds
    /// cover the segment between them.
    /// </summary>
    internal override void DrawPoint(PointF point)
    {
        float halfWidth = this.GetHalfPenWidth();
        this.AddPoints(new PointF[2]{ this.renderer.GetPoint(), point }, halfWidth);
    }

    /// <summary>
    /// Filled and outlined rectangles and ellipses all go through AddRectangle. An ellipse lies
    /// inside its bounding rectangle, so the rectangle's corners are enough.
    /// </summary>
    internal override void FillRectangle(RectangleF rectangle)
    {
        this.AddRectangle(rectangle);
    }

    internal override void DrawRectangle(RectangleF rectangle)
    {
        this.AddRectangle(rectangle);
    }

    internal override void FillEllipse(RectangleF rectangle)
    {
        this.AddRectangle(rectangle);
    }

    /// <summary>
    /// Uses the region's Bounds rectangle. Padding comes from the state's pen through AddRectangle,
    /// not from the pen passed in here.
    /// </summary>
    internal override void DrawImage(RegionRecord region, PenStyle2 pen, BrushBase brush)
    {
        this.AddRectangle(region.Bounds());
    }

    internal override void DrawCurve(PointF[] points)
    {
        this.AddPoints(points, this.GetHalfPenWidth());
    }

    internal override void DrawPolygon(PointF[] points)
    {
        this.AddPoints(points, this.GetHalfPenWidth());
    }

    /// <summary>
    /// Bezier control points are added as plain points. A Bezier curve lies within the convex hull
    /// of its control points, so their box covers the curve.
    /// </summary>
    internal override void DrawPolyBezier(PointF[][] polylines)
    {
        this.AddPolylines(polylines, this.GetHalfPenWidth());
    }

    internal override void DrawPolyline(PointF[] points)
    {
        this.AddPoints(points, this.GetHalfPenWidth());
    }

    internal override void DrawPolyPolygon(PointF[][] polylines)
    {
        this.AddPolylines(polylines, this.GetHalfPenWidth());
    }

    /// <summary>
    /// Arc, chord and pie share AddArc. Each is bounded by its two endpoints plus whichever
    /// axis-extreme points of the ellipse the arc reaches.
    /// </summary>
    internal override void DrawArc(RectangleF rectangle, PointF start, PointF end)
    {
        this.AddArc(rectangle, start, end);
    }

    internal override void DrawEllipse(RectangleF rectangle)
    {
        this.AddRectangle(rectangle);
    }

    internal override void DrawChord(RectangleF rectangle, PointF start, PointF end)
    {
        this.AddArc(rectangle, start, end);
    }

    internal override void DrawPie(RectangleF rectangle, PointF start, PointF end)
    {
        this.AddArc(rectangle, start, end);
    }

    /// <summary>
    /// The corner size is ignored. The rounded shape lies within the rectangle, so the rectangle
    /// alone bounds it.
    /// </summary>
    internal override void DrawRoundedRectangle(RectangleF rectangle, SizeF corner)
    {
        this.AddRectangle(rectangle);
    }

    /// <summary>
    /// Only the destination rectangle matters for bounds; the source rectangle and pixel data are
    /// not read.
    /// </summary>
    internal override void DrawImageRect(RectangleF source, RectangleF destination, byte[] data)
    {
        this.AddRectangle(destination);
    }

    /// <summary>
    /// From here to RestoreState/EndGroup/SetBrush/SetTransform, every call throws. Any caller that
    /// drives this renderer with state or grouping commands fails at the first such call.
    /// </summary>
    internal override void DrawFramedImage(RectangleF source, RectangleF destination, Transform2D transform, ArgbColor color, RasterOperation operation, byte[] data)
    {
        PathRenderer.ThrowUnsupported();
    }

    internal override void BeginDraw()
    {
        PathRenderer.ThrowUnsupported();
    }

    internal override void EndDraw()
    {
        PathRenderer.ThrowUnsupported();
    }

    internal override void ResetState()
    {
        PathRenderer.ThrowUnsupported();
    }

    internal override void SaveState()
    {
        PathRenderer.ThrowUnsupported();
    }

    internal override void RestoreState()
    {
        PathRenderer.ThrowUnsupported();
    }

    internal override void BeginGroup()
    {
        PathRenderer.ThrowUnsupported();
    }

    internal override void EndGroup()
    {
        PathRenderer.ThrowUnsupported();
    }

    internal override void SetBrush(RegionMode mode)
    {
        PathRenderer.ThrowUnsupported();
    }

    internal override void SetTransform(FillRuleMode mode)
    {
        PathRenderer.ThrowUnsupported();
    }

    /// <summary>
    /// Antialiasing cannot change the measured bounds, so this call does nothing instead of
    /// throwing.
    /// </summary>
    public override void SetAntialias(bool enabled)
    {
    }

    /// <summary>
    /// Single throw point for every unsupported call, so they all raise the same
    /// InvalidOperationException message.
    /// </summary>
    private static void ThrowUnsupported()
    {
        throw new InvalidOperationException(StringTable.GetString(1522542294));
    }

    /// <summary>
    /// Bounds the text's box as the text transform places it. The width is widened for character
    /// spacing, all four corners are transformed, and they are added with no pen padding.
    /// </summary>
    private void AddTextBounds(PointF location, string text)
    {
        RenderState2 state = this.renderer.GetState();
        SizeF size = state.MeasureString(text);
        // Spacing is added once per character. Example: a measured size of 40×12 for "abcd" with
        // spacing 1.5 becomes 46×12. A null text throws at text.Length.
        size = new SizeF(size.Width + state.GetCharSpacing() * (float)text.Length, size.Height);
        // The location goes in as a one-element array so ComputeMirroredTransform can adjust it;
        // the adjusted value is read back two lines later.
        PointF[] origin = new PointF[1];
        origin[0] = location;
        // This transform, not the state transform, is the one applied to the corners below.
        Transform2D transform = state.ComputeMirroredTransform(origin, size, state.GetFont());
        location = origin[0];
        PointF[] corners = new PointF[4];
        corners[0] = new PointF(location.X, location.Y);
        corners[1] = new PointF(location.X + size.Width, location.Y);
        corners[2] = new PointF(location.X, location.Y + size.Height);
        corners[3] = new PointF(location.X + size.Width, location.Y + size.Height);
        transform.TransformPoints(corners);
        // The corners are already transformed, so the untransformed path is used to avoid applying
        // the state transform a second time.
        this.AddPointsUntransformed(corners, 0.0f);
    }

    /// <summary>
    /// Only the two opposite corners are transformed and added, each padded by half the pen width.
    /// </summary>
    private void AddRectangle(RectangleF rectangle)
    {
        float halfWidth = this.GetHalfPenWidth();
        this.AddPoints(new PointF[2]{ new PointF(rectangle.X, rectangle.Y), new PointF(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height) }, halfWidth);
    }

    /// <summary>
    /// Bounds an elliptical arc. The endpoints are added first. Then the rectangle's centre is
    /// found, both endpoints are made relative to it, and the quadrant pair decides which of the
    /// four axis-extreme points also count. These are (right, centreY), (centreX, bottom), (left,
    /// centreY) and (centreX, top) in rectangle coordinates.
    /// </summary>
    private void AddArc(RectangleF rectangle, PointF start, PointF end)
    {
        float halfWidth = this.GetHalfPenWidth();
        // start and end are copied into a new array, which AddPoints transforms in place. The
        // local start and end therefore keep rectangle coordinates for the quadrant test below.
        this.AddPoints(new PointF[2]{ start, end }, halfWidth);
        PointF point1 = new PointF(rectangle.X, rectangle.Y);
        PointF point2 = new PointF(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height);
        // The centre is the midpoint of the two corners. Example: a rectangle at (0, 0) sized
        // 100×50 has its centre at (50, 25).
        PointF point3 = new PointF((point1.X + point2.X) / 2f, (point1.Y + point2.Y) / 2f);
        // Continuing the example, start (100, 25) becomes (50, 0), which is quadrant 1, and end
        // (50, 0) becomes (0, −25), which is quadrant 4.
        start = new PointF(start.X - point3.X, start.Y - point3.Y);
        end = new PointF(end.X - point3.X, end.Y - point3.Y);
        int qd1 = PathRenderer.GetQuadrant(start);
        int qd2 = PathRenderer.GetQuadrant(end);
        // Depending on the end quadrant, each start quadrant adds between one and three extreme
        // points. For the example, the quadrant 1 to 4 case adds (50, 50), (0, 25) and (50, 0).
        switch (qd1)
        {
            case 1:
                switch (qd2)
                {
                    case 1:
                        // When both endpoints share quadrant 1, nothing more is added if end.X <
                        // start.X and end.Y < start.Y. In every other case all four extreme points
                        // are added. The other same-quadrant cases below follow this pattern with
                        // their own comparisons.
                        if ((double)end.X >= (double)start.X || (double)end.Y >= (double)start.Y)
                        {
                            this.AddPoint(new PointF(point2.X, point3.Y), halfWidth);
                            this.AddPoint(new PointF(point3.X, point2.Y), halfWidth);
                            this.AddPoint(new PointF(point1.X, point3.Y), halfWidth);
                            this.AddPoint(new PointF(point3.X, point1.Y), halfWidth);
                            break;
                        }
                        break;
                    case 4:
                        this.AddPoint(new PointF(point3.X, point2.Y), halfWidth);
                        this.AddPoint(new PointF(point1.X, point3.Y), halfWidth);
                        this.AddPoint(new PointF(point3.X, point1.Y), halfWidth);
                        break;
                    case 3:
                        this.AddPoint(new PointF(point1.X, point3.Y), halfWidth);
                        this.AddPoint(new PointF(point3.X, point1.Y), halfWidth);
                        break;
                    case 2:
                        this.AddPoint(new PointF(point3.X, point1.Y), halfWidth);
                        break;
                    default:
                        throw new InvalidOperationException(StringTable.GetString(1522542224));
                }
                break;
            case 2:
                switch (qd2)
                {
                    case 2:
                        if ((double)end.X >= (double)start.X || (double)end.Y <= (double)start.Y)
                        {
                            this.AddPoint(new PointF(point3.X, point1.Y), halfWidth);
                            this.AddPoint(new PointF(point2.X, point3.Y), halfWidth);
                            this.AddPoint(new PointF(point3.X, point2.Y), halfWidth);
                            this.AddPoint(new PointF(point1.X, point3.Y), halfWidth);
                            break;
                        }
                        break;
                    case 1:
                        this.AddPoint(new PointF(point2.X, point3.Y), halfWidth);
                        this.AddPoint(new PointF(point3.X, point2.Y), halfWidth);
                        this.AddPoint(new PointF(point1.X, point3.Y), halfWidth);
                        break;
                    case 4:
                        this.AddPoint(new PointF(point3.X, point2.Y), halfWidth);
                        this.AddPoint(new PointF(point1.X, point3.Y), halfWidth);
                        break;
                    case 3:
                        this.AddPoint(new PointF(point1.X, point3.Y), halfWidth);
                        break;
                    default:
                        throw new InvalidOperationException(StringTable.GetString(1522542224));
                }
                break;
            case 3:
                switch (qd2)
                {
                    case 3:
                        if ((double)end.X <= (double)start.X || (double)end.Y <= (double)start.Y)
                        {
                            this.AddPoint(new PointF(point1.X, point3.Y), halfWidth);
                            this.AddPoint(new PointF(point3.X, point1.Y), halfWidth);
                            this.AddPoint(new PointF(point2.X, point3.Y), halfWidth);
                            this.AddPoint(new PointF(point3.X, point2.Y), halfWidth);
                            break;
                        }
                        break;
                    case 2:
                        this.AddPoint(new PointF(point3.X, point1.Y), halfWidth);
                        this.AddPoint(new PointF(point2.X, point3.Y), halfWidth);
                        this.AddPoint(new PointF(point3.X, point2.Y), halfWidth);
                        break;
                    case 1:
                        this.AddPoint(new PointF(point2.X, point3.Y), halfWidth);
                        this.AddPoint(new PointF(point3.X, point2.Y), halfWidth);
                        break;
                    case 4:
                        this.AddPoint(new PointF(point3.X, point2.Y), halfWidth);
                        break;
                    default:
                        throw new InvalidOperationException(StringTable.GetString(1522542224));
                }
                break;
            case 4:
                switch (qd2)
                {
                    case 4:
                        if ((double)end.X <= (double)start.X || (double)end.Y >= (double)start.Y)
                        {
                            this.AddPoint(new PointF(point3.X, point2.Y), halfWidth);
                            this.AddPoint(new PointF(point1.X, point3.Y), halfWidth);
                            this.AddPoint(new PointF(point3.X, point1.Y), halfWidth);
                            this.AddPoint(new PointF(point2.X, point3.Y), halfWidth);
                            break;
                        }
                        break;
                    case 3:
                        this.AddPoint(new PointF(point1.X, point3.Y), halfWidth);
                        this.AddPoint(new PointF(point3.X, point1.Y), halfWidth);
                        this.AddPoint(new PointF(point2.X, point3.Y), halfWidth);
                        break;
                    case 2:
                        this.AddPoint(new PointF(point3.X, point1.Y), halfWidth);
                        this.AddPoint(new PointF(point2.X, point3.Y), halfWidth);
                        break;
                    case 1:
                        this.AddPoint(new PointF(point2.X, point3.Y), halfWidth);
                        break;
                    default:
                        throw new InvalidOperationException(StringTable.GetString(1522542224));
                }
                break;
            default:
                throw new InvalidOperationException(StringTable.GetString(1522542224));
        }
    }

    /// <summary>
    /// Gives every point exactly one quadrant. 1 is x &gt; 0 and y ≥ 0; 2 is x ≤ 0 and y &gt; 0; 3
    /// is x &lt; 0 and y ≤ 0; otherwise 4, which includes x = 0 with y &lt; 0 and the centre
    /// itself.
    /// </summary>
    private static int GetQuadrant(PointF point)
    {
        if ((double)point.X > 0.0 && (double)point.Y >= 0.0)
            return 1;
        if ((double)point.X <= 0.0 && (double)point.Y > 0.0)
            return 2;
        // Only points with x ≤ 0 and y ≤ 0, or with x > 0 and y < 0, reach this line. For these, x
        // ≥ 0 selects 4, so (0, 0) and (0, −3) are both quadrant 4.
        return (double)point.X >= 0.0 || (double)point.Y > 0.0 ? 4 : 3;
    }

    /// <summary>
    /// The stroke pen comes from the state's GetBrush. With no pen the padding is 0; a pen 3 units
    /// wide pads each side by 1.5.
    /// </summary>
    private float GetHalfPenWidth()
    {
        PenStyle2 strokePen = this.renderer.GetState().GetBrush();
        return strokePen == null ? 0.0f : strokePen.GetWidth() / 2f;
    }

    /// <summary>
    /// Wraps the point in a one-element array because TransformPoints works on arrays, then reads
    /// back the transformed value.
    /// </summary>
    internal void AddPoint(PointF point, float padding)
    {
        PointF[] points = new PointF[1];
        points[0] = point;
        this.renderer.GetState().GetTransform().TransformPoints(points);
        point = points[0];
        this.ExtendBounds(point, padding);
    }

    /// <summary>
    /// The caller's array is overwritten with transformed coordinates. The curve, polygon and
    /// polyline calls therefore hand back their argument arrays changed.
    /// </summary>
    internal void AddPoints(PointF[] points, float padding)
    {
        this.renderer.GetState().GetTransform().TransformPoints(points);
        for (int index = 0; index < points.Length; ++index)
            this.ExtendBounds(points[index], padding);
    }

    /// <summary>
    /// Each sub-array is transformed and added independently, in order; an empty outer array adds
    /// nothing.
    /// </summary>
    internal void AddPolylines(PointF[][] polylines, float padding)
    {
        for (int index = 0; index < polylines.Length; ++index)
            this.AddPoints(polylines[index], padding);
    }

    /// <summary>
    /// For points already in output space, such as the text corners, so no state transform is
    /// applied.
    /// </summary>
    internal void AddPointsUntransformed(PointF[] points, float padding)
    {
        for (int index = 0; index < points.Length; ++index)
            this.ExtendBounds(points[index], padding);
    }

    /// <summary>
    /// Grows the box by padding on every side. Example: point (10, 20) with padding 1.5 extends the
    /// box to at least (8.5, 18.5)–(11.5, 21.5).
    /// </summary>
    private void ExtendBounds(PointF point, float padding)
    {
        this.minX = Math.Min(this.minX, point.X - padding);
        this.minY = Math.Min(this.minY, point.Y - padding);
        this.maxX = Math.Max(this.maxX, point.X + padding);
        this.maxY = Math.Max(this.maxY, point.Y + padding);
    }

    /// <summary>
    /// Converts the four tracked edges with FromLTRB, so width is maxX − minX and height is maxY −
    /// minY.
    /// </summary>
    internal RectangleF GetBounds()
    {
        return RectangleF.FromLTRB(this.minX, this.minY, this.maxX, this.maxY);
    }
}

/// <summary>
/// Typed list of PointBase items with no added behaviour.
/// </summary>
internal sealed class ElementList : List<PointBase>
{
    public ElementList()
    {
    }
}

/// <summary>
/// DICOM writer whose export options are the JPEG 2000 settings taken from its DicomOptions
/// compression block.
/// </summary>
internal sealed class DicomJpeg2000Writer : DicomExportBase
{
    public DicomJpeg2000Writer(Stream stream, RasterImage image, DicomOptions options)
        : base(stream, image, options)
    {
    }

    protected sealed override ImageOptionsBase GetExportOptions()
    {
        // Only the Rgb24Bit colour type is accepted; any other ColorType throws
        // NotSupportedException before any options are returned.
        if (this.GetDicomOptions().ColorType != ColorType.Rgb24Bit)
            throw new NotSupportedException(StringTable.GetString(1523034248));
        return this.GetDicomOptions().Compression.Jpeg2000;
    }
}

/// <summary>
/// Holds a name, palette, format, 16-bit dimensions and flags. The setters are private, so values
/// are fixed once the constructor returns.
/// </summary>
internal sealed class ImageDescriptor
{
    private string name;
    private PaletteTable palette;
    private ImageFormatKind format;
    private ushort width;
    private ushort height;
    private ushort depth;
    private ushort flags;

    /// <summary>
    /// Values pass through the private setters without any check, so a null name or palette and
    /// zero sizes are all accepted.
    /// </summary>
    public ImageDescriptor(string name, PaletteTable palette, ImageFormatKind format, ushort width, ushort height, ushort depth, ushort flags)
    {
        this.SetName(name);
        this.SetPalette(palette);
        this.SetFormat(format);
        this.SetWidth(width);
        this.SetHeight(height);
        this.SetDepth(depth);
        this.SetFlags(flags);
    }

    public string Name()
    {
        return this.name;
    }

    private void SetName(string value)
    {
        this.name = value;
    }

    public PaletteTable Palette()
    {
        return this.palette;
    }

    private void SetPalette(PaletteTable value)
    {
        this.palette = value;
    }

    public ImageFormatKind Format()
    {
        return this.format;
    }

    private void SetFormat(ImageFormatKind value)
    {
        this.format = value;
    }

    public ushort Width()
    {
        return this.width;
    }

    private void SetWidth(ushort value)
    {
        this.width = value;
    }

    public ushort Height()
    {
        return this.height;
    }

    private void SetHeight(ushort value)
    {
        this.height = value;
    }

    public ushort Depth()
    {
        return this.depth;
    }

    private void SetDepth(ushort value)
    {
        this.depth = value;
    }

    public ushort Flags()
    {
        return this.flags;
    }

    private void SetFlags(ushort value)
    {
        this.flags = value;
    }
}

/// <summary>
/// Satisfies IBufferProcessor while discarding every buffer and length passed to ProcessBuffer.
/// </summary>
internal sealed class NullBufferProcessor : IBufferProcessor
{
    public NullBufferProcessor()
    {
    }

    public void ProcessBuffer(byte[] buffer, int length)
    {
    }
}

/// <summary>
/// Stack layout that reports its size as its content width by its computed height. Its helpers
/// create children through the layout engine and append them.
/// </summary>
internal class ScaledContainer : StackLayout
{
    public ScaledContainer(float width, FloatQuad2 margins, PageBuilder builder)
        : base(width, margins, builder)
    {
    }

    public override SizeF GetSize()
    {
        return new SizeF(this.ContentWidth, this.ComputeHeight());
    }

    /// <summary>
    /// Creates the group with this container as its parent argument, appends it, and returns it so
    /// the caller can fill it afterwards.
    /// </summary>
    public virtual StackedLayoutGroup CreateTextRun(float width, FloatQuad2 margins)
    {
        StackedLayoutGroup group = this.LayoutProvider.GetLayoutEngine().CreateStackedGroup(margins, width, this);
        this.AddChild(group);
        return group;
    }

    /// <summary>
    /// Builds the image node through the same layout engine, then appends it in the same
    /// create-then-add order.
    /// </summary>
    public virtual ImageRenderNode CreateImageBlock(System.Drawing.Image image, FloatQuad2 margins)
    {
        ImageRenderNode node = this.LayoutProvider.GetLayoutEngine().CreateImageNode(image, margins);
        this.AddChild(node);
        return node;
    }

    /// <summary>
    /// Copies width, margins, layout provider, location and owner. Nothing in this method transfers
    /// children added through AddChild.
    /// </summary>
    public override StackLayout Copy()
    {
        ScaledContainer copy = new ScaledContainer(this.ContentWidth, this.GetMargins(), this.LayoutProvider);
        copy.SetLocation(this.GetLocation());
        // The owner is copied only when one is set, so a copy of an unowned container stays
        // unowned.
        if (this.GetOwner() != null)
            copy.SetOwner(this.GetOwner());
        return copy;
    }
}

/// <summary>
/// Mutable integer box, starting at 0, that lets several holders share and update one value through
/// a single reference.
/// </summary>
internal sealed class Counter
{
    private int value;

    public Counter()
    {
    }

    public int GetValue()
    {
        return this.value;
    }

    public void SetValue(int newValue)
    {
        this.value = newValue;
    }
}

/// <summary>
/// Advertises APNG creation. CanCreate accepts ApngOptions and any type derived from it, and
/// CreateInstance returns a new creator on each call.
/// </summary>
internal sealed class ApngCreatorDescriptor : SelneNo.IImageCreatorDescriptor, SelneNo.IImageDescriptor
{
    public ApngCreatorDescriptor()
    {
    }

    public SelneNo.FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Apng;
        }
    }

    public bool CanCreate(SelneNo.ImageOptionsBase options)
    {
        return options is SelneNo.ImageOptions.ApngOptions;
    }

    public SelneNo.IImageCreator CreateInstance()
    {
        return new ApngImageCreator();
    }
}

/// <summary>
/// Parses an iinf box: a record count, whose width depends on the header flags, followed by that
/// many records read in sequence from the same reader.
/// </summary>
internal sealed class EntryArrayBox : FlaggedBlock
{
    /// <summary>
    /// The count as read from the stream, kept after parsing for GetDescription.
    /// </summary>
    public uint entryCount;
    public FontTableRecord[] entries;
    /// <summary>
    /// Starts as a list copy of the entries array. Both hold the same record objects, but adding to
    /// or removing from the list does not change the array.
    /// </summary>
    private List<FontTableRecord> entryList;

    public EntryArrayBox(BitReader4 reader, ulong size)
        : base(reader, BlockKind.iinf, size)
    {
        // Header flags 0 read a 16-bit count; any other flags value reads a 32-bit count.
        this.entryCount = (uint)reader.ReadBits(this.headerFlags == 0 ? 16 : 32);
        // Rejects a count larger than the box size or than int.MaxValue before allocating, so a
        // corrupt count cannot request an array bigger than the box could hold.
        if ((ulong)this.entryCount > size || this.entryCount > (uint)int.MaxValue)
            throw new InvalidDataException();
        // The cast is safe here because the check above limits the count to int.MaxValue.
        this.entries = new FontTableRecord[(int)this.entryCount];
        for (int index = 0; (long)index < (long)this.entryCount; ++index)
            this.entries[index] = new FontTableRecord(reader);
        this.SetEntryList(new List<FontTableRecord>((IEnumerable<FontTableRecord>)this.entries));
    }

    /// <summary>
    /// Formats the box type and the record count into a StringTable format string.
    /// </summary>
    public string GetDescription()
    {
        return string.Format(StringTable.GetString(1523032496), (object)this.type, (object)this.entryCount);
    }

    public List<FontTableRecord> GetEntryList()
    {
        return this.entryList;
    }

    public void SetEntryList(List<FontTableRecord> list)
    {
        this.entryList = list;
    }
}

/// <summary>
/// Base for reading a region of one TIFF frame. The constructor captures the frame geometry and
/// builds a strip reader. The decode buffer and chunked decoder are created on first use and
/// cached. Subclasses implement ReadRectangle and GetTotalSize, and use DecodeRowRange,
/// ProcessPixels and HandleDecodeError.
/// </summary>
internal abstract class TiffRasterReader<TFrame> : DisposableObject, IRectangleStatistics, IPixelSource, IDisposableRaster where TFrame : FrameLoader
{
    /// <summary>
    /// The frame being read; its width, height, tiling and options drive every size computation
    /// below.
    /// </summary>
    protected readonly TFrame directory;
    protected readonly TiffStripReader decoder;
    protected readonly TiffStreamReader streamReader;
    protected readonly int blockHeight;
    protected readonly Rectangle bounds;
    protected readonly int rowBytes;
    protected readonly LoadOptions loadOptions;
    /// <summary>
    /// Set by HandleDecodeError in recovery mode to the index returned by the strip reader's
    /// GetNextIndex.
    /// </summary>
    protected int recoveryRow;
    protected bool isDone;
    /// <summary>
    /// Read by GetMaxReadLength, which measures remaining data from this row back to a given
    /// position.
    /// </summary>
    protected int currentRow;
    /// <summary>
    /// Cached by GetDecoder; null until the first call.
    /// </summary>
    private IChunkedStream chunkedStream;
    private readonly MemoryTracker memoryTracker;
    /// <summary>
    /// Cached by GetBuffer. Its size is fixed by ComputeBufferSize at first use.
    /// </summary>
    private byte[] buffer;
    private readonly TiffOptionsSnapshot optionsSnapshot;
    private readonly bool needsFlip;

    public abstract void ReadRectangle(Rectangle area);

    public abstract ulong GetTotalSize();

    /// <summary>
    /// rowBytes is the byte length of one full-width row. Example: width 100 at 24 bits per pixel
    /// is 2400 bits, which is 300 bytes.
    /// </summary>
    protected TiffRasterReader(TFrame frame, TiffStreamReader reader, Rectangle area, MemoryTracker tracker)
    {
        this.bounds = area;
        this.directory = frame;
        this.streamReader = reader;
        this.blockHeight = frame.GetBlockHeight();
        this.rowBytes = LineSizeCalculator.BitsToBytes(frame.Width * frame.Options.BitsPerPixel);
        // The strip reader gets the frame's offsets, byte counts and block height so it can find
        // each strip or tile in the stream.
        this.decoder = new TiffStripReader(reader, frame.Options, frame.Height, frame.DataOffsets, frame.DataByteCounts, this.blockHeight);
        this.loadOptions = frame.GetLoadOptions();
        this.memoryTracker = tracker;
        this.optionsSnapshot = new TiffOptionsSnapshot(frame.Options);
    }

    /// <summary>
    /// The tracker is fixed at construction; assigning Context throws NotSupportedException.
    /// </summary>
    public MemoryTracker Context
    {
        get
        {
            return this.memoryTracker;
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    protected TiffOptionsSnapshot GetFrameInfo()
    {
        return this.optionsSnapshot;
    }

    protected bool RequiresConversion()
    {
        return TiffPhotometricValidator.IsYcbcrWithoutJpeg(this.directory.Options);
    }

    /// <summary>
    /// Tiled frames use one tile's bytes. Example: a 256×256 tile at 8 bits per pixel needs 65536
    /// bytes. Stripped frames ask PhotometricMapper with 262144, the block height and rowBytes.
    /// YCbCr data that needs conversion instead uses the decoder's offset for the frame width at
    /// 32.
    /// </summary>
    protected long ComputeBufferSize()
    {
        TFrame frame = this.directory;
        if (frame.IsTiled)
            return (long)(frame.TileHeight * LineSizeCalculator.BitsToBytes(frame.TileWidth * frame.Options.BitsPerPixel));
        long size = PhotometricMapper.ComputeBufferLength(262144, this.blockHeight, this.rowBytes);
        // Evaluated after the stripped size, so when conversion applies it replaces that value
        // entirely rather than adding to it.
        if (this.RequiresConversion())
            size = (long)this.GetDecoder().GetOffset(frame.Width, 32);
        return size;
    }

    /// <summary>
    /// Allocated once. Later calls return the same array even if the inputs to ComputeBufferSize
    /// have changed.
    /// </summary>
    protected byte[] GetBuffer()
    {
        if (this.buffer != null)
            return this.buffer;
        this.buffer = new byte[this.ComputeBufferSize()];
        return this.buffer;
    }

    /// <summary>
    /// Created once and cached. Strips use the frame width and block height; tiles use the tile
    /// width and height.
    /// </summary>
    protected IChunkedStream GetDecoder()
    {
        if (this.chunkedStream != null)
            return this.chunkedStream;
        TFrame frame = this.directory;
        int width = !frame.IsTiled ? frame.Width : frame.TileWidth;
        int length = !frame.IsTiled ? this.blockHeight : frame.TileHeight;
        // The assignment inside the return both caches and returns the writer in one step.
        return this.chunkedStream = TiffSubsampledWriter.CreateAdvancedWriter(frame.Options, width, length, this.Context);
    }

    protected virtual bool NeedsFlip()
    {
        return this.needsFlip;
    }

    /// <summary>
    /// Computes Height × Width × GetTotalSize in ulong. Example: a 10×4 rectangle with total size 3
    /// gives 4 × 30 = 120.
    /// </summary>
    public ulong GetRectangleSize(Rectangle rectangle)
    {
        return (ulong)rectangle.Height * this.GetRectangleOffset(rectangle);
    }

    public ulong GetRectangleOffset(Rectangle rectangle)
    {
        return (ulong)rectangle.Width * this.GetTotalSize();
    }

    /// <summary>
    /// pixelData must be long[] when useArgb64 is set and int[] otherwise; a mismatch throws
    /// InvalidCastException. The end point passed to the loader is (Right, Bottom) of the area.
    /// </summary>
    protected static void ProcessPixels(Array pixelData, Rectangle area, FrameLoader frame, IPartialArgb32PixelLoader loader, bool useArgb64, IRegionReader regionReader, MemoryTracker tracker)
    {
        if (useArgb64)
        {
            long[] pixels64 = (long[])pixelData;
            // Pixels with associated alpha are blended with the background before the loader sees
            // them, in both the 64-bit and 32-bit paths.
            if (frame.HasAssociatedAlpha())
                frame.BlendArgb64WithBackground(pixels64, 0, pixels64.Length);
            ((IPartialArgb64PixelLoader)loader).Process64(area, pixels64, area.Location, new Point(area.Right, area.Bottom));
        }
        else
        {
            int[] pixels = (int[])pixelData;
            // The region reader may rewrite the 32-bit pixels first, and only when it reports
            // IsComplete. Blending and loading then run on the result, so this order must be kept.
            if (regionReader != null && regionReader.IsComplete())
            {
                regionReader.Read(pixels, area);
                // The tracker is optional; when it is null the collection step is skipped.
                tracker?.Collect();
            }
            if (frame.HasAssociatedAlpha())
                frame.BlendArgbWithBackground(pixels, 0, pixels.Length);
            loader.Process(area, pixels, area.Location, new Point(area.Right, area.Bottom));
        }
    }

    /// <summary>
    /// True only for a loader that supports 64-bit pixels and a frame whose samples are all 16
    /// bits. An empty BitsPerSample list with such a loader also gives true.
    /// </summary>
    protected static bool IsHighBitDepth(IPartialArgb32PixelLoader loader, TiffFrameCodec codec)
    {
        bool flag = false;
        if (loader is IPartialArgb64PixelLoader)
        {
            flag = true;
            // Stops at the first sample that is not 16 bits; one 8-bit channel among 16-bit ones
            // is enough for false.
            foreach (ushort bits in codec.Frame.FrameOptions.BitsPerSample)
            {
                if ((int)bits != 16)
                {
                    flag = false;
                    break;
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Does nothing unless failed is true. With a recovery mode other than None, it records where
    /// the strip reader resumes. Otherwise, and when loadOptions is null, it throws a
    /// TiffImageException that names the current strip.
    /// </summary>
    protected void HandleDecodeError(bool failed, int index, string message)
    {
        if (!failed)
            return;
        if (this.loadOptions != null && this.loadOptions.DataRecoveryMode != DataRecoveryMode.None)
            this.recoveryRow = this.decoder.GetNextIndex(index);
        else
            throw new TiffImageException(string.Format(StringTable.GetString(1523046744), (object)this.decoder.GetCurrentStrip(), (object)message));
    }

    protected override void ReleaseManagedResources()
    {
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Returns a colour-converting row reader only when the snapshot carries an ICC profile.
    /// Separated data without ink names gets BitmapTileDecoder, RGB gets RgbPixelFormatLoader, and
    /// everything else gets null, which ProcessPixels treats as no reader.
    /// </summary>
    protected IRegionReader CreateRowProcessor(TiffOptionsSnapshot snapshot, Rectangle area, LoadOptions options)
    {
        if (snapshot != null && snapshot.iccProfile != null)
        {
            // The last argument is true when the memory tracker reports no limit.
            if (snapshot.photometric == TiffPhotometrics.Separated && snapshot.inkNames == null)
                return new BitmapTileDecoder(snapshot.iccProfile, options, area, !this.Context.IsLimited());
            if (snapshot.photometric == TiffPhotometrics.Rgb)
                return new RgbPixelFormatLoader(snapshot.iccProfile, options, area, !this.Context.IsLimited());
        }
        return null;
    }

    /// <summary>
    /// Decodes the whole data array starting at index 0.
    /// </summary>
    protected int DecodeRow(byte[] data, ScanlineReader reader, Array pixels, int offset)
    {
        return this.DecodeRowRange(data, 0, data.Length, reader, pixels, offset);
    }

    /// <summary>
    /// The decoder splits the byte range into chunks, and each chunk is written into pixels
    /// starting at offset, which advances by reference. Returns how far offset moved; for example,
    /// a start of 100 and an end of 160 returns 60.
    /// </summary>
    protected int DecodeRowRange(byte[] data, int start, int count, ScanlineReader reader, Array pixels, int offset)
    {
        int startOffset = offset;
        foreach (byte[] chunk in this.GetDecoder().ReadChunks(data, start, count))
        {
            int chunkLength = chunk.Length;
            int pixelCount = (int)pixels.Length;
            reader.Read(chunk, chunkLength, pixels, pixelCount, ref offset);
        }
        return offset - startOffset;
    }

    /// <summary>
    /// Limits a read to the smaller of the decoder's byte offset for the rows from position to
    /// currentRow and the buffer size. Example: 80000 against a 65536-byte buffer yields 65536.
    /// </summary>
    protected int GetMaxReadLength(int position)
    {
        int bufferSize = (int)this.ComputeBufferSize();
        return Math.Min((int)this.GetDecoder().GetOffsetOf(this.currentRow - position), bufferSize);
    }
}

/// <summary>
/// Only passes the resolver to NamedPropertyCollection.
/// </summary>
internal sealed class LoaderWrapper : NamedPropertyCollection
{
    public LoaderWrapper(StyleResolver resolver)
        : base(resolver)
    {
    }
}

internal sealed class ImageOptionsWrapper : UnusedStubType
{
    public ImageOptionsWrapper(ImageOptionsBase options)
    {
    }
}

/// <summary>
/// Exposes a named entry of an IQueryContext as a writable property of type object that is never
/// reset or serialized. Components that are not query contexts read as null and ignore writes.
/// </summary>
[ByteValue(1)]
[DataTag(0)]
internal sealed class DynamicPropertyDescriptor : PropertyDescriptor
{
    public DynamicPropertyDescriptor(string name)
        : base(name, (Attribute[])null)
    {
    }

    /// <summary>
    /// A direct cast, so it throws InvalidCastException for other component types, unlike the
    /// checked casts in GetValue and SetValue.
    /// </summary>
    private static IQueryContext AsContext(object component)
    {
        return (IQueryContext)component;
    }

    public sealed override bool CanResetValue(object component)
    {
        return false;
    }

    /// <summary>
    /// Reads the context's indexer with this descriptor's Name; any other component type yields
    /// null.
    /// </summary>
    [return: DataTag(2)]
    public sealed override object GetValue(object component)
    {
        return !(component is IQueryContext context) ? (object)null : context[this.Name];
    }

    public sealed override void ResetValue(object component)
    {
    }

    /// <summary>
    /// The context stores only Node values. A Node is stored as it is; anything else, including
    /// null, is first wrapped in a new OperandValue2.
    /// </summary>
    public sealed override void SetValue(object component, object value)
    {
        IQueryContext context = component as IQueryContext;
        if (context == null)
            return;
        Node node = value as Node ?? new OperandValue2(value);
        context[this.Name] = node;
    }

    public sealed override bool ShouldSerializeValue(object component)
    {
        return false;
    }

    public sealed override Type ComponentType
    {
        get
        {
            return typeof(IQueryContext);
        }
    }

    public sealed override bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    public sealed override Type PropertyType
    {
        get
        {
            return typeof(object);
        }
    }

    protected sealed override int NameHashCode
    {
        get
        {
            return base.NameHashCode;
        }
    }
}

/// <summary>
/// Immutable triple of a reflected field, the object it belongs to and a read-only flag. The flag
/// is only stored here; nothing in this class reads or writes the field.
/// </summary>
internal sealed class FieldBinding
{
    private readonly FieldInfo field;
    private readonly object target;
    private readonly bool isReadOnly;

    public FieldBinding(FieldInfo field, object target, bool isReadOnly)
    {
        this.field = field;
        this.target = target;
        this.isReadOnly = isReadOnly;
    }

    public FieldInfo GetField()
    {
        return this.field;
    }

    public object GetTarget()
    {
        return this.target;
    }

    public bool GetReadOnlyFlag()
    {
        return this.isReadOnly;
    }
}

[Label]
internal sealed class EmptyMarker2
{
    public EmptyMarker2()
    {
    }
}
