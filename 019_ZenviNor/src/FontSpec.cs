/// <summary>
/// Describes a font by name, size, unit, rendering mode and style, and exposes these only through
/// getters. Every constructor goes through Initialize, which rejects a null name and a size that is
/// NaN, infinite, zero or negative before any field is set. The style queries each test one flag of
/// the stored style. Equals, GetHashCode and ToString all cover the same five fields.
/// </summary>
[System.Serializable]
internal sealed class FontSpec
{
    private TextRendering rendering;
    private float size;
    private FontStyles style;
    private GraphicsUnit unit;
    private string name;

    public FontSpec()
    {
        // The default is an 8-point regular font with default rendering. The font name comes from
        // a resource string.
        Initialize(ResourceStrings2.GetString(-923316577), 8.0f, TextRendering.Default, GraphicsUnit.Point, FontStyles.Regular);
    }

    /// <summary>
    /// Copies every field of the prototype except style, which newStyle replaces.
    /// </summary>
    public FontSpec(FontSpec prototype, FontStyles newStyle)
    {
        if (prototype == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923757391));
        }

        Initialize(prototype.name, prototype.size, prototype.rendering, prototype.GetUnit(), newStyle);
    }

    public FontSpec(string name, float size)
    {
        Initialize(name, size, TextRendering.Default, GraphicsUnit.Point, FontStyles.Regular);
    }

    public FontSpec(string name, float size, FontStyles style)
    {
        Initialize(name, size, TextRendering.Default, GraphicsUnit.Point, style);
    }

    public FontSpec(string name, float size, GraphicsUnit unit)
    {
        Initialize(name, size, TextRendering.Default, unit, FontStyles.Regular);
    }

    public FontSpec(string name, float size, FontStyles style, GraphicsUnit unit, TextRendering rendering)
    {
        Initialize(name, size, rendering, unit, style);
    }

    public FontSpec(string name, float size, FontStyles style, GraphicsUnit unit)
    {
        Initialize(name, size, TextRendering.Default, unit, style);
    }

    public bool IsBold()
    {
        return (GetFontStyle() & FontStyles.Bold) != 0;
    }

    public TextRendering GetRendering()
    {
        return rendering;
    }

    public bool IsItalic()
    {
        return (GetFontStyle() & FontStyles.Italic) != 0;
    }

    public string GetName()
    {
        return name;
    }

    public bool IsStrikeout()
    {
        return (GetFontStyle() & FontStyles.Strikeout) != 0;
    }

    public bool IsUnderline()
    {
        return (GetFontStyle() & FontStyles.Underline) != 0;
    }

    public FontStyles GetFontStyle()
    {
        return style;
    }

    public float GetSize()
    {
        return size;
    }

    public GraphicsUnit GetUnit()
    {
        return unit;
    }

    public override bool Equals(object obj)
    {
        if (obj == this) {
            return true;
        }

        FontSpec other = obj as FontSpec;
        if (other == null) {
            return false;
        }

        // Name uses the string == operator, so equal text matches. Size uses exact float equality.
        return other.rendering == rendering && other.name == name && other.size == size && other.style == style && other.unit == unit;
    }

    public override int GetHashCode()
    {
        // XORs scaled enum values with the hashes of size and name. Any instance built by a
        // constructor has a non-null name, since Initialize throws on null.
        return (int)rendering * 16843009 ^ (int)style * 268435455 ^ (int)unit * 536870911 ^ size.GetHashCode() ^ name.GetHashCode();
    }

    public override string ToString()
    {
        // The current culture controls the decimal separator of size. Arguments go in the order
        // name, size, unit, rendering, style.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        string format = ResourceStrings2.GetString(-923757434);
        object[] args = new object[5];
        args[0] = name;
        args[1] = size;
        args[2] = unit;
        args[3] = rendering;
        args[4] = style;
        return string.Format(culture, format, args);
    }

    private void Initialize(string name, float size, TextRendering rendering, GraphicsUnit unit, FontStyles style)
    {
        if (name == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923757493));
        }

        // For example, 0.5f passes, while 0f and -1f throw ArgumentOutOfRangeException.
        if (float.IsNaN(size) || float.IsInfinity(size) || size <= 0.0f) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923757488), ResourceStrings2.GetString(-923757531));
        }

        this.rendering = rendering;
        this.unit = unit;
        this.style = style;
        this.size = size;
        this.name = name;
    }
}
