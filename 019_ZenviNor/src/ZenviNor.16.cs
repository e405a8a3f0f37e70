/*
 * Holds several independent internal helpers for an imaging and document pipeline. RasterBounds
 * keeps a pixel rectangle with its DPI, replacing missing DPI with 96, and converts sizes to
 * points and EMU through UnitConverter3. TextWrapper measures strings on a 1x1 off-screen raster
 * and greedily breaks text into TextRun lines. PsdImageLoader3 turns PsdImageOptions and a target
 * size into a new PSD image, converting the palette first for indexed or duotone modes. The
 * remaining types are small value holders: a two-entry palette, a tagged property bag with
 * case-insensitive equality, fixed font defaults, and page margins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Text;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Psd;

internal sealed class ColorPalette3 : ColorTableBase
{
    private Color5[] colors;

    private readonly int colorCount = 1;

    public ColorPalette3()
    {
        Initialize();
    }

    private void Initialize()
    {
        // Entry 0 is white and entry 1 is black.
        colors = new Color5[]
        {
            new Color5(255, 255, 255),
            new Color5(0, 0, 0)
        };
    }

    /// <summary>
    /// Returns the internal array itself, so a caller that edits its elements changes this palette.
    /// </summary>
    public override Color5[] GetColors()
    {
        return colors;
    }

    /// <summary>
    /// Keeps the caller's array reference rather than copying it.
    /// </summary>
    public override void SetColors(Color5[] value)
    {
        colors = value;
    }

    public override int GetColorCount()
    {
        return colorCount;
    }

    /// <summary>
    /// The returned object is an IndexedColorPalette, not a ColorPalette3; CopyColorsTo fills it
    /// from this palette.
    /// </summary>
    public override object GetData()
    {
        ColorTableBase copy = new IndexedColorPalette();
        CopyColorsTo(copy);
        return copy;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj))
            return true;
        if (obj == null || GetType() != obj.GetType())
            return false;

        var other = (ColorPalette3)obj;

        if (!object.Equals(colors, other.colors) || colorCount != other.colorCount)
            return false;

        return true;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

internal static class VectorUtil
{
    /// <summary>
    /// Accumulates a running vector total per key, with a missing key starting from Vector3.Zero.
    /// Values rejected by FloatChecker.dmcc are skipped. For example, adding (1,0,0) twice under
    /// one key leaves (2,0,0).
    /// </summary>
    private static void AddToSum(
        Dictionary<Vector3, Vector3> sums,
        Vector3 key,
        Vector3 value)
    {
        if (!FloatChecker.dmcc(value))
            return;

        if (!sums.TryGetValue(key, out var sum))
            sum = Vector3.Zero;

        sums[key] = sum + value;
    }

    public interface IVectorStore
    {
        int GetCount();
        Vector3 GetPosition(int index);
        void SetVector(int index, Vector3 value);
        IEnumerable<TriangleIndex> GetParts();
    }
}

internal sealed class RasterBounds
{
    private readonly int x;

    private readonly int y;

    private readonly int width;

    private readonly int height;

    private double dpiX;

    private double dpiY;

    private bool isDefaultDpi;

    /// <summary>
    /// If either DPI is zero, both axes become 96 and isDefaultDpi is set, even when the other axis
    /// was valid. For example, dpiX 300 with dpiY 0 yields 96 by 96.
    /// </summary>
    private RasterBounds(
        int x,
        int y,
        int width,
        int height,
        double dpiX,
        double dpiY)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
        this.dpiX = dpiX;
        this.dpiY = dpiY;

        if (dpiX == 0.0 ||
            dpiY == 0.0)
        {
            isDefaultDpi = true;
            this.dpiX = 96;
            this.dpiY = 96;
        }
    }

    /// <summary>
    /// All zero, so the result reports 96 DPI and IsDefaultDpi is true.
    /// </summary>
    public static RasterBounds Empty()
    {
        return new RasterBounds(0, 0, 0, 0, 0, 0);
    }

    public static RasterBounds CreateWithDpi(
        int width,
        int height,
        double dpiX,
        double dpiY)
    {
        return new RasterBounds(0, 0, width, height, dpiX, dpiY);
    }

    public static RasterBounds CreateFromCorners(
        int left,
        int top,
        int right,
        int bottom,
        double dpiX,
        double dpiY)
    {
        // Width and height are plain differences with no check; for example left 10, right 110
        // gives width 100, and right below left gives a negative size.
        var width = right - left;
        var height = bottom - top;

        return new RasterBounds(left, top, width, height, dpiX, dpiY);
    }

    public static RasterBounds CreateFromDpiInts(
        int left,
        int top,
        int right,
        int bottom,
        int dpiXEmu,
        int dpiYEmu)
    {
        var width = right - left;
        var height = bottom - top;
        // DPI is pixel extent divided by the physical extent in inches. If EmuToInches returned 2
        // for a 600-pixel width, dpiX would be 300. A zero EMU value gives 0 here, which the
        // constructor then turns into the 96 default.
        var dpiX = dpiXEmu != 0 ? width / UnitConverter3.EmuToInches(dpiXEmu) : 0d;
        var dpiY = dpiYEmu != 0 ? height / UnitConverter3.EmuToInches(dpiYEmu) : 0d;

        return new RasterBounds(left, top, width, height, dpiX, dpiY);
    }

    public int GetX()
    {
        return x;
    }

    public int GetY()
    {
        return y;
    }

    /// <summary>
    /// Right and bottom are derived from position plus size, so they are never stored separately.
    /// </summary>
    public int GetRight()
    {
        return GetX() + GetWidth();
    }

    public int GetBottom()
    {
        return GetY() + GetHeight();
    }

    public int GetWidth()
    {
        return width;
    }

    public int GetHeight()
    {
        return height;
    }

    public double GetDpiX()
    {
        return dpiX;
    }

    public double GetDpiY()
    {
        return dpiY;
    }

    public bool IsDefaultDpi()
    {
        return isDefaultDpi;
    }

    /// <summary>
    /// Converts the pixel width to points at this object's horizontal DPI, so the same pixels give
    /// a smaller result at higher DPI.
    /// </summary>
    public double GetScaledWidth()
    {
        return UnitConverter3.PixelsToPointsAtDpi(width, dpiX);
    }

    public double GetScaledHeight()
    {
        return UnitConverter3.PixelsToPointsAtDpi(height, dpiY);
    }

    /// <summary>
    /// Builds on GetScaledWidth, converting the point size on to an integer EMU value.
    /// </summary>
    public int GetRoundedWidth()
    {
        return UnitConverter3.PointsToEmu(GetScaledWidth());
    }

    public int GetRoundedHeight()
    {
        return UnitConverter3.PointsToEmu(GetScaledHeight());
    }

    /// <summary>
    /// Passes the pixel width and horizontal DPI to UnitConverter3.InchesToTwips and returns its
    /// integer result.
    /// </summary>
    public int GetPixelWidth()
    {
        double value = GetWidth();
        return UnitConverter3.InchesToTwips(value, GetDpiX());
    }

    public int GetPixelHeight()
    {
        double value = GetHeight();
        return UnitConverter3.InchesToTwips(value, GetDpiY());
    }

    public PixelPoint ToSize()
    {
        return new PixelPoint(width, height);
    }
}

internal struct DefaultFontSettings
{
    public static readonly int Alignment;
    public static readonly int Indent;
    public static readonly string FontFamily;
    public static readonly FontStyle3 FontStyle;
    public static readonly int FontSize;
    public static readonly int LineLimit;
    public static readonly string FallbackFamily;
    public static readonly FontGlyph DefaultFont;

    /// <summary>
    /// Runs once, before first use of the struct's static fields. DefaultFont is created here from
    /// the font registry using FontFamily and FontSize.
    /// </summary>
    static DefaultFontSettings()
    {
        Alignment = 2;
        Indent = 0;
        FontFamily = ResourceStrings2.GetString(-923521255);
        FontSize = 12;
        LineLimit = 8;
        FallbackFamily = ResourceStrings2.GetString(-923464981);
        DefaultFont = new FontGlyph(
            FontRegistry2
                .GetInstance()
                .CreateFont(FontFamily, FontSize, FontStyle));
        FontStyle = FontStyle3.Regular;
    }
}

internal abstract class TextWrapper
{
    /// <summary>
    /// Shared by every measurement this instance makes; the constructor creates it on a 1x1 raster.
    /// </summary>
    private readonly RenderBridge renderBridge;

    public abstract TextRun[] LayoutLines(
        string text,
        float width,
        ArgbColor3 color,
        TextFont2 font);

    public abstract string GetFittingText(
        TextRun run,
        float width);

    protected TextWrapper()
    {
        renderBridge = RenderBridge.FromHandle(new RasterImage3(1, 1));
        renderBridge.Attach(Color2.fgmq());
    }

    public FloatPoint MeasureText(
        string text,
        TextFont font)
    {
        // Sets the render bridge's unit and layer state on every call before querying, so each
        // measurement starts from the same settings.
        renderBridge.SetColor(UnitKind.Point);

        renderBridge.SetLayer(ColorMatrix3.AntiAlias);

        return renderBridge.Query(text, font, 1000, RenderState3.GetReadOnlyDefault());
    }

    public FloatPoint MeasureText(
        string text,
        TextFont2 font)
    {
        FloatPoint size;

        // The loaded font depends on temporary files that the manager releases on dispose, so the
        // measurement must finish inside this block.
        using (var tempFiles = new TempFileManager())
        {
            var measured = MeasureText(
                text,
                FontCache2.LoadFont(
                    font,
                    tempFiles,
                    UnitKind.Point));
            size = measured;
        }

        return size;
    }

    /// <summary>
    /// Greedy character-by-character wrapping that re-measures the whole candidate line after each
    /// added character. The width check runs before the next character is appended, so the
    /// character that first reaches or passes the width stays on the line. For example, with width
    /// 10 and 4-unit characters, "abcdef" gives "abc" (12 units) and then "def".
    /// </summary>
    protected virtual TextRun[] WrapLines(
        string text,
        float width,
        ArgbColor3 color,
        TextFont2 font)
    {
        var lines = new List<TextRun>();

        while (text.Length > 0)
        {
            var line = string.Empty;
            var index = 0;

            // The index == 0 condition forces at least one character onto each line, so the outer
            // loop always shrinks the text even when a single character is wider than the limit.
            while (index == 0 || MeasureText(line, font).GetX() < width)
            {
                if (index == text.Length)
                    break;

                line += text[index++];
            }

            // Trim affects only the stored run; the removal below uses index, so the consumed
            // character count still includes the trimmed whitespace.
            lines.Add(
                new TextRun(
                    color,
                    font,
                    line.Trim(),
                    this));

            text = text.Remove(0, index);
        }

        return lines.ToArray();
    }
}

internal sealed class StringTag : PropertyBag3, INamed3, IEquatable<StringTag>
{
    private string value;

    public StringTag(string value)
    {
        SetValue(value);
    }

    public string GetValue()
    {
        return value;
    }

    public void SetValue(string value)
    {
        this.value = value;
    }

    /// <summary>
    /// Drops pairs whose name or value match the reserved resource strings, so those keys never
    /// reach the base property storage.
    /// </summary>
    public override void SetValue(string name, string value)
    {
        if (name == ResourceStrings2.GetString(-923404877) || value == ResourceStrings2.GetString(-923407038))
            return;

        if (name == ResourceStrings2.GetString(-923407243))
            return;

        base.SetValue(name, value);
    }

    /// <summary>
    /// Writes the fixed leading attributes and this tag's value first, then one formatted entry per
    /// stored pair, then closes the element and appends the trailing resource text.
    /// </summary>
    public string GetName()
    {
        var builder = new StringBuilder();

        builder.AppendFormat(ResourceStrings2.GetString(-923404923), ResourceStrings2.GetString(-923407511));
        builder.AppendFormat(ResourceStrings2.GetString(-923404919), ResourceStrings2.GetString(-923407038));
        builder.AppendFormat(ResourceStrings2.GetString(-923404956), ResourceStrings2.GetString(-923407243), GetValue());

        foreach (var pair in values)
        {
            builder.AppendFormat(ResourceStrings2.GetString(-923404940), pair.Key, pair.Value);
        }

        builder.Append('>');
        builder.AppendLine(ResourceStrings2.GetString(-923306875));

        builder.AppendFormat(ResourceStrings2.GetString(-923408371), ResourceStrings2.GetString(-923407511));

        return builder.ToString();
    }

    public bool Equals(StringTag other)
    {
        if (other == null)
            return false;

        // Null and empty values count as equal. Two non-empty values are compared ordinally,
        // ignoring case. One empty and one non-empty value are unequal.
        var equal = false;

        if (string.IsNullOrEmpty(GetValue()) && string.IsNullOrEmpty(other.GetValue()))
            equal = true;
        else if (!string.IsNullOrEmpty(GetValue()) && !string.IsNullOrEmpty(other.GetValue()))
            equal = GetValue().Equals(other.GetValue(), StringComparison.OrdinalIgnoreCase);

        if (!equal)
            return false;

        // A value match alone is not enough; the property bags from the base class must also be
        // equal.
        return ((PropertyBag3)this).Equals((PropertyBag3)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        if (ReferenceEquals(this, obj))
            return true;

        if (GetType() != obj.GetType())
            return false;

        return Equals(obj as StringTag);
    }

    /// <summary>
    /// Hashes the value with the same case-insensitive comparer that Equals uses, and adds nothing
    /// for null or empty, so tags that Equals treats as equal on value hash the same part.
    /// </summary>
    public override int GetHashCode()
    {
        var hash = 5;
        hash *= base.GetHashCode();

        if (!string.IsNullOrEmpty(GetValue()))
            hash += StringComparer.OrdinalIgnoreCase.GetHashCode(GetValue());

        return hash;
    }

    /// <summary>
    /// Base properties are always copied. The string value is copied only when the source is also a
    /// StringTag.
    /// </summary>
    internal override void CopyFrom(PropertyBag3 source)
    {
        base.CopyFrom(source);

        if (!(source is StringTag))
            return;

        var tag = (StringTag)source;

        SetValue(tag.GetValue());
    }
}

[StringValue]
internal sealed class PsdImageLoader3 : IEntityFactory2
{
    /// <summary>
    /// Returns null when the options are not PsdImageOptions or the stream is null. Indexed and
    /// duotone modes must supply a palette, and the call throws PsdImageException before any header
    /// is built if it is missing.
    /// </summary>
    public CadRasterImage2 Create(
        StreamContainer stream,
        ImageBase options,
        int width,
        int height)
    {
        var psdOptions = options as PsdImageOptions;

        if (psdOptions == null || stream == null)
            return null;

        IColorPalette palette = psdOptions.GetColorPalette();

        if (psdOptions.GetColorMode() == ColorModes.Indexed ||
            psdOptions.GetColorMode() == ColorModes.Duotone)
        {
            if (palette == null)
                throw new PsdImageException(ResourceStrings2.GetString(-923699265));
        }

        var header = new PsdHeader();
        header.SetBitsPerChannel(psdOptions.GetBitsPerChannel());
        header.SetChannelCount(psdOptions.GetChannelCount());
        header.SetColorMode(psdOptions.GetColorMode());
        header.SetHeight(height);
        header.SetWidth(width);
        // The header is validated after every field is set and before any image data or resources
        // are built.
        header.Validate();

        var blob = new ImageBlob();

        if (psdOptions.GetColorMode() == ColorModes.Indexed ||
            psdOptions.GetColorMode() == ColorModes.Duotone)
        {
            // For palette modes, the converted palette replaces the original, and its raw data
            // becomes the blob contents. The resource list and the created image then both use the
            // converted palette.
            var converted = PaletteConverter2.ConvertPalette(psdOptions.GetColorPalette());

            blob.SetData(converted.GetRawData());
            palette = converted;
        }

        var resources = new ImageResourceSet();
        // Starts from an empty resource set, then replaces it with the list PaletteConverter2
        // builds from the current entries, the palette and the row alignment.
        resources.ReplaceAll(
            PaletteConverter2.BuildPaletteList(
                    resources.ToArray(),
                    palette,
                    psdOptions.GetRowAlignment())
                .ToArray());

        var layerInfo = new PsdLayerInfo();
        var loader = new PsdImageLoader6();

        loader.SetCompression(psdOptions.GetCompressionMethod());

        return PsdImage2.CreateImage(
            header,
            blob,
            resources,
            layerInfo,
            loader,
            palette,
            psdOptions.GetRowAlignment(),
            null,
            true);
    }
}

internal struct Margins3
{
    private double left;

    private double top;

    private double right;

    private double bottom;

    /// <summary>
    /// The : this() call zero-initializes every field, so the struct is fully assigned before the
    /// setter methods are called on it.
    /// </summary>
    public Margins3(
        double left,
        double top,
        double right,
        double bottom) : this()
    {
        SetLeft(left);
        SetTop(top);
        SetRight(right);
        SetBottom(bottom);
    }

    public double GetLeft()
    {
        return left;
    }

    public void SetLeft(double value)
    {
        left = value;
    }

    public double GetTop()
    {
        return top;
    }

    public void SetTop(double value)
    {
        top = value;
    }

    public double GetRight()
    {
        return right;
    }

    public void SetRight(double value)
    {
        right = value;
    }

    public double GetBottom()
    {
        return bottom;
    }

    public void SetBottom(double value)
    {
        bottom = value;
    }
}
