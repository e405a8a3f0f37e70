/*
 * Describes a font by family, size, style, unit, character set and vertical flag, backed by a
 * FontFace that supplies the metrics. Every constructor ends in Initialize, which checks size and
 * unit, stores the fields and, when no face was supplied, loads one by family name, falling back
 * to other families if loading throws ArgumentException. Static converters move sizes between
 * units, points and pixels at a given DPI. The height getters combine those conversions with the
 * face's metrics for the current style.
 */
using System;
using System.Globalization;
using System.Text;

internal sealed class TextFont : IDisposable
{
    private float fontSize;
    private byte fontCharSet;
    private FontStyle3 fontStyle;
    private UnitKind fontUnit;
    private string fontFamilyName;
    private FontFace fontFace;
    private bool fontVertical;

    /// <summary>
    /// Constructors that omit them default the character set to 1 and derive the vertical flag from
    /// the family name.
    /// </summary>
    public TextFont(FontFace font, float emSize, FontStyle3 style, UnitKind unit)
      : this(font, emSize, style, unit, (byte) 1, IsVerticalName(font.GetFamilyName()))
    {
    }

    public TextFont(FontFace font, float emSize, FontStyle3 style, UnitKind unit, byte gdiCharSet)
      : this(font, emSize, style, unit, gdiCharSet, IsVerticalName(font.GetFamilyName()))
    {
    }

    public TextFont(FontFace font, float emSize, FontStyle3 style, UnitKind unit, byte gdiCharSet, bool isVertical)
    {
        // The face is set before Initialize so that Initialize keeps it instead of loading one by
        // name.
        fontFace = font;
        Initialize(font.GetFamilyName(), emSize, style, unit, gdiCharSet, isVertical);
    }

    public TextFont(
      string familyName,
      float emSize)
      : this(familyName, emSize, FontStyle3.Regular, UnitKind.Point, (byte) 1, IsVerticalName(familyName))
    {
    }

    public TextFont(string familyName, float emSize, FontStyle3 style)
      : this(familyName, emSize, style, UnitKind.Point, (byte) 1, IsVerticalName(familyName))
    {
    }

    public TextFont(string familyName, float emSize, FontStyle3 style, UnitKind unit)
      : this(familyName, emSize, style, unit, (byte) 1, IsVerticalName(familyName))
    {
    }

    public TextFont(string familyName, float emSize, FontStyle3 style, UnitKind unit, byte gdiCharSet)
      : this(familyName, emSize, style, unit, gdiCharSet, IsVerticalName(familyName))
    {
    }

    public TextFont(string familyName, float emSize, FontStyle3 style, UnitKind unit, byte gdiCharSet, bool isVertical)
    {
        Initialize(familyName, emSize, style, unit, gdiCharSet, isVertical);
    }

    public FontFace GetFamily() => fontFace;

    public bool IsBold() => (GetStyle() & FontStyle3.Bold) != 0;

    public byte GetGdiCharSet() => fontCharSet;

    public bool GetGdiVerticalFont() => fontVertical;

    public bool IsItalic() => (GetStyle() & FontStyle3.Italic) != 0;

    /// <summary>
    /// Prefers the face's name, which differs from the stored name when a fallback face was loaded.
    /// </summary>
    public string GetFamilyName() => fontFace?.GetFamilyName() ?? fontFamilyName;

    public bool IsStrikeout() => (GetStyle() & FontStyle3.Strikeout) != 0;

    public bool IsUnderline() => (GetStyle() & FontStyle3.Underline) != 0;

    public FontStyle3 GetStyle() => fontStyle;

    public float GetSize() => fontSize;

    /// <summary>
    /// Uses 96 DPI, which only matters for pixel-like units: 12 pixels gives 12 * 72 / 96 = 9
    /// points.
    /// </summary>
    public float GetSizeInPoints() => ConvertToPoints(fontSize, fontUnit, 96f);

    public UnitKind GetUnit() => fontUnit;

    /// <summary>
    /// Rounds up, so a height of 15.2 pixels becomes 16.
    /// </summary>
    public int GetRoundedHeight() => (int) Math.Ceiling(GetHeightInPixels());

    public bool IsPathSupported()
    {
        ErrorReporter.Warn(ResourceStrings2.GetString(-923577260));
        return false;
    }

    public string GetSourceName()
    {
        ErrorReporter.Warn(ResourceStrings2.GetString(-923577300));
        return string.Empty;
    }

    public string GetName() => fontFamilyName;

    /// <summary>
    /// The copy is rebuilt from the stored family name, so it loads its own face by name instead of
    /// sharing this one.
    /// </summary>
    public TextFont Clone() => new TextFont(fontFamilyName, fontSize, fontStyle, fontUnit, fontCharSet, fontVertical);

    public override bool Equals(object objectToTest)
    {
        if (objectToTest == this)
            return true;
        TextFont fontRecord = objectToTest as TextFont;
        // Families are compared through FontFace.Equals, so the stored family name takes no direct
        // part in equality.
        return fontRecord != null && fontRecord.GetFamily().Equals(GetFamily()) && fontRecord.GetGdiVerticalFont() == GetGdiVerticalFont() && fontRecord.GetGdiCharSet() == GetGdiCharSet() && fontRecord.GetStyle() == GetStyle() && fontRecord.GetSize() == GetSize() && fontRecord.GetUnit() == GetUnit();
    }

    /// <summary>
    /// Style, unit and the size truncated to an integer are each rotated by a different amount and
    /// combined with XOR, so sizes differing only in their fractional part share a hash and Equals
    /// tells them apart.
    /// </summary>
    public override int GetHashCode() => ((int) fontStyle << 13 | (int) ((uint) fontStyle >> 19)) ^ ((int) fontUnit << 26 | (int) ((uint) fontUnit >> 6)) ^ ((int) (uint) fontSize << 7 | (int) ((uint) fontSize >> 25));

    public float GetHeightInPixels() => GetHeightInPixels(96f);

    public float GetHeightInPixels(RenderBridge renderingOptions) => ConvertFromPoints(GetHeightInPixels(renderingOptions.GetScale()), renderingOptions.GetColor(), renderingOptions.GetScale());

    /// <summary>
    /// Scales the em size in pixels by the face's advance-to-ascent ratio for the current style; 12
    /// points at 96 DPI is 16 pixels before that ratio.
    /// </summary>
    public float GetHeightInPixels(float dpi) => ConvertToPixels(GetSize(), GetUnit(), dpi) * fontFace.GetAdvanceFor(GetStyle()) / fontFace.GetAscentFor(GetStyle());

    public void Dispose()
    {
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.CurrentCulture, ResourceStrings2.GetString(-923577342), GetType().Name, GetFamily().GetFamilyName(), GetSize(), (int) GetUnit(), fontCharSet, fontVertical);
    }

    /// <summary>
    /// Goes through points first: 10 millimetres at 96 DPI is about 28.35 points, then times 96 /
    /// 72, about 37.8 pixels.
    /// </summary>
    internal static float ConvertToPixels(float emSize, UnitKind unit, float dpi) => ConvertToPoints(emSize, unit, dpi) * dpi / 72f;

    /// <summary>
    /// The factors treat the input as a pixel count and return it in the given unit: 192 at 96 DPI
    /// gives 144 for Point and 2 for Inch, pixel-like units return it unchanged, and an unknown
    /// unit gives 0.
    /// </summary>
    internal static float ConvertFromPoints(float sizeInPoints, UnitKind unit, float dpi)
    {
        switch (unit)
        {
            case UnitKind.World:
            case UnitKind.Display:
            case UnitKind.Pixel:
                return sizeInPoints;
            case UnitKind.Point:
                return sizeInPoints * 72f / dpi;
            case UnitKind.Inch:
                return sizeInPoints / dpi;
            case UnitKind.Document:
                return sizeInPoints * 300f / dpi;
            case UnitKind.Millimeter:
                return sizeInPoints * 25.4f / dpi;
            default:
                return 0.0f;
        }
    }

    /// <summary>
    /// Document units are 1/300 inch, so 300 of them give 72 points; pixel-like units depend on
    /// DPI, and an unknown unit gives 0.
    /// </summary>
    private static float ConvertToPoints(float emSize, UnitKind unit, float dpi)
    {
        switch (unit)
        {
            case UnitKind.World:
            case UnitKind.Display:
            case UnitKind.Pixel:
                return emSize * 72f / dpi;
            case UnitKind.Point:
                return emSize;
            case UnitKind.Inch:
                return emSize * 72f;
            case UnitKind.Document:
                return emSize * 72f / 300f;
            case UnitKind.Millimeter:
                return emSize * 2.834646f;
            default:
                return 0.0f;
        }
    }

    /// <summary>
    /// A leading '@' marks a vertical family; a null or empty name is not vertical.
    /// </summary>
    private static bool IsVerticalName(string strFamilyName) => strFamilyName != null && strFamilyName.Length > 0 && strFamilyName[0] == '@';

    private void Initialize(
      string familyName,
      float emSize,
      FontStyle3 style,
      UnitKind unit,
      byte gdiCharSet,
      bool isVertical)
    {
        // The comparison with float.MaxValue catches positive infinity; negative and NaN sizes are
        // rejected too, while zero is accepted.
        if (emSize < 0.0f || float.IsNaN(emSize) || emSize > float.MaxValue)
            throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923576878), emSize.ToString()), ResourceStrings2.GetString(-923576994));
        // Display is rejected here although the converters handle it, as are numeric casts outside
        // 0 to 6.
        if (unit == UnitKind.Display || (int) unit < 0 || (int) unit > 6)
            throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923577053), unit.ToString()), ResourceStrings2.GetString(-923577066));
        fontFamilyName = familyName;
        fontSize = emSize;
        fontStyle = style;
        fontCharSet = gdiCharSet;
        fontUnit = unit;
        fontVertical = isVertical;
        // A face passed to a constructor is kept, so only name-based construction loads a face.
        if (fontFace != null)
            return;
        try
        {
            fontFace = new FontFace(familyName);
        }
        catch (ArgumentException)
        {
            try
            {
                // The fallback family depends on the platform, and a final family is tried if that
                // also throws; any exception other than ArgumentException escapes from the
                // constructor.
                fontFace = new FontFace(Environment.OSVersion.Platform == PlatformID.Win32NT ? ResourceStrings2.GetString(-923530629) : ResourceStrings2.GetString(-923577061));
            }
            catch (ArgumentException)
            {
                fontFace = new FontFace(ResourceStrings2.GetString(-923576596));
            }
        }
    }
}
