/*
 * Stores a character text style in a parameter bag. Each settable property writes one value under
 * its own key through SetValue, and none has a getter except FontName, which lives in a plain
 * field outside the bag. Enum settings are stored as numbers or booleans and colors as descriptor
 * dictionaries, so the setters put only primitives, lists and dictionaries into the bag. Copying
 * and comparing styles go through TextStyleUtilities.
 */
using System.Collections.Generic;
using SelneNo;

[Tag]
internal sealed class TextStyle2 : ParameterBag, IRangeSettable, ITextStyle
{
    private string fontName;

    /// <summary>
    /// Applies the defaults even when values are given, writing them into the extra values rather
    /// than through SetValue.
    /// </summary>
    public TextStyle2(Dictionary<string, object> values) : base(values)
    {
        SetDefaults();
    }

    public TextStyle2(bool skipDefaults)
    {
        // Passing true leaves the style with no default entries at all.
        if (skipDefaults)
        {
            return;
        }

        SetDefaults();
    }

    private void SetDefaults()
    {
        // Defaults line up with the setters by key: font size 50, auto kerning on, kerning 0,
        // language index 14, Hindi numbers off, auto leading on, standard ligatures on, and
        // vertical and horizontal scale 1. The doubles and ints match the types the setters store.
        GetExtraValues()[StringDecoder.DecodeString(312897866)] = 50d;
        GetExtraValues()[StringDecoder.DecodeString(312897802)] = true;
        GetExtraValues()[StringDecoder.DecodeString(312897748)] = 0;
        GetExtraValues()[StringDecoder.DecodeString(312900543)] = 14;
        GetExtraValues()[StringDecoder.DecodeString(312897673)] = false;
        GetExtraValues()[StringDecoder.DecodeString(312897025)] = true;
        GetExtraValues()[StringDecoder.DecodeString(312899863)] = true;
        GetExtraValues()[StringDecoder.DecodeString(312899993)] = 1d;
        GetExtraValues()[StringDecoder.DecodeString(312899983)] = 1d;
    }

    public double FontSize
    {
        set { SetValue(StringDecoder.DecodeString(312897866), value); }
    }

    public int FontIndex
    {
        set { SetValue(StringDecoder.DecodeString(312897975), value); }
    }

    public string FontName
    {
        get { return fontName; }
        set { fontName = value; }
    }

    public bool AutoLeading
    {
        set { SetValue(StringDecoder.DecodeString(312897025), value); }
    }

    public double Leading
    {
        set { SetValue(StringDecoder.DecodeString(312897897), value); }
    }

    public int Tracking
    {
        set { SetValue(StringDecoder.DecodeString(312897915), value); }
    }

    public KerningMode AutoKerning
    {
        // Any mode other than zero is stored as true, so different nonzero kerning modes end up as
        // the same value.
        set { SetValue(StringDecoder.DecodeString(312897802), value != 0); }
    }

    public int Kerning
    {
        set { SetValue(StringDecoder.DecodeString(312897748), value); }
    }

    public Color FillColor
    {
        set { SetValue(StringDecoder.DecodeString(312897785), ColorToDescriptor(value)); }
    }

    public Color StrokeColor
    {
        set { SetValue(StringDecoder.DecodeString(312901498), ColorToDescriptor(value)); }
    }

    public int LanguageIndex
    {
        set { SetValue(StringDecoder.DecodeString(312900543), value); }
    }

    public bool HindiNumbers
    {
        set { SetValue(StringDecoder.DecodeString(312897673), value); }
    }

    public bool FauxBold
    {
        set { SetValue(StringDecoder.DecodeString(312897816), value); }
    }

    public bool FauxItalic
    {
        set { SetValue(StringDecoder.DecodeString(312897835), value); }
    }

    public bool Underline
    {
        set { SetValue(StringDecoder.DecodeString(312897848), value); }
    }

    public bool Strikethrough
    {
        set { SetValue(StringDecoder.DecodeString(312897736), value); }
    }

    public BaselineMode FontBaseline
    {
        // Stored as the enum's integer value rather than the enum itself, and FontCaps does the
        // same.
        set { SetValue(StringDecoder.DecodeString(312897702), (int)value); }
    }

    public double BaselineShift
    {
        set { SetValue(StringDecoder.DecodeString(312897885), value); }
    }

    public CapsMode FontCaps
    {
        set { SetValue(StringDecoder.DecodeString(312897766), (int)value); }
    }

    public bool StandardLigatures
    {
        set { SetValue(StringDecoder.DecodeString(312899863), value); }
    }

    public bool DiscretionaryLigatures
    {
        set { SetValue(StringDecoder.DecodeString(312901384), value); }
    }

    public bool Fractions
    {
        set { SetValue(StringDecoder.DecodeString(312899718), value); }
    }

    public bool ContextualAlternates
    {
        set { SetValue(StringDecoder.DecodeString(312901401), value); }
    }

    public double VerticalScale
    {
        set { SetValue(StringDecoder.DecodeString(312899993), value); }
    }

    public double HorizontalScale
    {
        set { SetValue(StringDecoder.DecodeString(312899983), value); }
    }

    public void CopyFrom(ITextStyle source)
    {
        // The source must also implement IRangeSettable, or the cast throws InvalidCastException.
        TextStyleUtilities.CopyCharacterStyle(this, (IRangeSettable)source);
    }

    public bool HasSameCharacterStyle(ITextStyle other)
    {
        return TextStyleUtilities.AreCharacterStylesEqual(this, other);
    }

    public void SetFontIndex(int index)
    {
        FontIndex = index;
    }

    /// <summary>
    /// Writes the index under the same key as LanguageIndex.
    /// </summary>
    public void SetMaximum(int index)
    {
        LanguageIndex = index;
    }

    private static Color ColorFromDescriptor(Dictionary<string, object> descriptor)
    {
        // A descriptor without a model entry falls back to black. When the model entry is present,
        // the components list must be present too, or the lookup throws KeyNotFoundException.
        if (!descriptor.ContainsKey(StringDecoder.DecodeString(312975281)))
        {
            return Color.Black;
        }

        int model = (int)descriptor[StringDecoder.DecodeString(312975281)];
        List<object> components = (List<object>)descriptor[StringDecoder.DecodeString(312890024)];
        return ValueTreeAccessor.ColorFromModel(model, components);
    }

    private static Dictionary<string, object> ColorToDescriptor(Color color)
    {
        Dictionary<string, object> descriptor = new Dictionary<string, object>();
        List<object> components = new List<object>();
        // Components are alpha, red, green and blue, scaled from 0..255 to 0..1, so A 255 and R
        // 128 give 1.0 and about 0.502. The model is always 1.
        components.Add(color.A / 255d);
        components.Add(color.R / 255d);
        components.Add(color.G / 255d);
        components.Add(color.B / 255d);
        descriptor.Add(StringDecoder.DecodeString(312975281), 1);
        descriptor.Add(StringDecoder.DecodeString(312890024), components);
        return descriptor;
    }
}
