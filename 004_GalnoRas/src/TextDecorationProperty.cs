/*
 * Represents the CSS text-decoration shorthand. A value holds either line, style, colour and
 * thickness components or one of the keywords inherit, initial or unset, and a private byte fixed
 * at construction selects which. ToCSS turns it into text: the keyword, "none", or the line
 * followed by each component not in its initial state. ToCssString and WriteCss pass the property
 * name and that text to HtmlSerializer. Both Equals methods and the == and != operators go through
 * IsEqual, which compares the byte and all four components.
 */
using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using GalnoRas.Editor.HtmlCss.Css.Properties;
using System.IO;

internal sealed class TextDecorationProperty : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<TextDecorationProperty>
{
    public const string Name = "text-decoration";

    /// <summary>
    /// Byte 0 marks a component value and 1 to 3 mark the keywords. HasGlobalValue tests exactly
    /// the range from solidVariantInherit to solidVariantUnset.
    /// </summary>
    private const byte solidVariantGlobal = 0;
    private const byte solidVariantInherit = 1;
    private const byte solidVariantInitial = 2;
    private const byte solidVariantUnset = 3;

    /// <summary>
    /// Empty is built from the same values the field initializers give Global, and both have byte
    /// 0, so their components hold the same defaults.
    /// </summary>
    public static readonly TextDecorationProperty Empty = new TextDecorationProperty(TextDecorationLineType.None, TextDecorationStyle2.Solid, CssColorValue.Empty, CssLength5.Auto);
    public static readonly TextDecorationProperty Global = new TextDecorationProperty(); 
    /// <summary>
    /// The private constructor leaves the components at their field defaults, so the keyword
    /// instances differ from each other only in their byte.
    /// </summary>
    public static readonly TextDecorationProperty Inherit = new TextDecorationProperty(solidVariantInherit);
    public static readonly TextDecorationProperty Initial = new TextDecorationProperty(solidVariantInitial);
    public static readonly TextDecorationProperty Unset = new TextDecorationProperty(solidVariantUnset);

    /// <summary>
    /// This field is readonly, so whether a value is a keyword never changes after construction.
    /// The four component fields can still be changed through their setters.
    /// </summary>
    readonly byte solidVariant;
    TextDecorationLineType textDecorationLine = TextDecorationLineType.None;
    TextDecorationStyle2 textDecorationStyle = TextDecorationStyle2.Solid;
    CssColorValue textDecorationColor = CssColorValue.Empty;
    CssLength5 textDecorationThickness = CssLength5.Auto;

    public TextDecorationProperty()
    {
        this.solidVariant = solidVariantGlobal;
    }

    private TextDecorationProperty(byte solidVariant)
    {
        this.solidVariant = solidVariant;
    }

    public TextDecorationProperty(TextDecorationLineType textDecorationLine, TextDecorationStyle2 textDecorationStyle, CssColorValue textDecorationColor, CssLength5 textDecorationThickness)
    {
        this.solidVariant = solidVariantGlobal;

        this.textDecorationLine = textDecorationLine;
        this.textDecorationStyle = textDecorationStyle;
        this.textDecorationColor = textDecorationColor;
        this.textDecorationThickness = textDecorationThickness;
    }

    

    public string PropertyName
    {
        get
        {
            return TextDecorationProperty.Name;
        }
    }

    public bool IsValid
    {
        get
        {
            return false;
        }
    }

    public CssValueKind LexType
    {
        get
        {
            return CssValueKind.PropertyValueKeyword;
        }
    }

    /// <summary>
    /// Gets a <see cref="TextDecorationLineType" /> value.
    /// </summary>
    public TextDecorationLineType LineType()
    {
        return this.textDecorationLine;
    }

    /// <summary>
    /// Sets a <see cref="TextDecorationLineType" /> value.
    /// </summary>
    public void SetLineType(TextDecorationLineType value)
    {
        this.textDecorationLine = value;
    }

    /// <summary>
    /// Gets a <see cref="TextDecorationStyle2" /> value.
    /// </summary>
    public TextDecorationStyle2 Style()
    {
        return this.textDecorationStyle;
    }

    /// <summary>
    /// Sets a <see cref="TextDecorationStyle2" /> value.
    /// </summary>
    /// <param name="value">Should not contain a Global value</param>
    public void SetStyle(TextDecorationStyle2 value)
    {
        // A style that carries a keyword is rejected with an ArgumentException, and the current
        // style is left unchanged. The other setters accept any value.
        if (value.HasGlobalValue)
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "text-decoration-style"), nameof(value));
        }

        this.textDecorationStyle = value;
    }


    /// <summary>
    /// Gets a <see cref="CssColorValue" /> value.
    /// </summary>
    public CssColorValue Color()
    {
        return this.textDecorationColor;
    }

    /// <summary>
    /// Sets a <see cref="CssColorValue" /> value.
    /// </summary>
    public void SetColor(CssColorValue value)
    {
        this.textDecorationColor = value;
    }

    /// <summary>
    /// Gets a <see cref="CssLength5" /> value.
    /// </summary>
    public CssLength5 Thickness()
    {
        return this.textDecorationThickness;
    }

    /// <summary>
    /// Sets a <see cref="CssLength5" /> value.
    /// </summary>
    public void SetThickness(CssLength5 value)
    {
        this.textDecorationThickness = value;
    }


    public bool IsInitialState
    {
        get
        {
            // The colour counts as initial by the same IsArgbColor test that ToCSS uses to leave
            // the colour out.
            return this.textDecorationLine.IsInitial
                && this.textDecorationStyle.IsInitialState
                && this.textDecorationColor.IsArgbColor()
                && this.textDecorationThickness.IsInitial
                ;
        }
    }

    public bool HasGlobalValue
    {
        get
        {
            return this.solidVariant >= solidVariantInherit && this.solidVariant <= solidVariantUnset;
        }
    }

    public void SetColorArgb(ArgbColor value)
    {
        this.textDecorationColor = CssColorValue.FromColor(value);
    }

    public string ToCSS
    {
        get
        {
            // This runs before the keyword check but skips keyword values. A component value whose
            // line is in its initial state writes "none", whatever its style, colour or thickness.
            if (!this.HasGlobalValue && (this.IsInitialState || this.textDecorationLine.IsInitial))
            {
                return "none";
            }
            else if (this.HasGlobalValue)
            {
                // HasGlobalValue limits the byte to 1 to 3, and each of those has a case, so the
                // default branch throws only if that range and these cases stop matching.
                switch (this.solidVariant)
                {
                    case solidVariantInherit: return "inherit";
                    case solidVariantInitial: return "initial";
                    case solidVariantUnset: return "unset";

                    default:
                        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.solidVariant));
                }
            }
            else
            {
                // The line is never initial in this branch because the first test returns "none"
                // for it. For example, if the line's Value is "underline", the style's ToCSS is
                // "dotted", the colour passes IsArgbColor and the thickness is initial, the result
                // is "underline dotted".
                var ret = this.textDecorationLine.Value;

                if (!this.textDecorationStyle.IsInitialState)
                {
                    ret += " " + this.textDecorationStyle.ToCSS;
                }

                if (!this.textDecorationColor.IsArgbColor())
                {
                    ret += " " + this.textDecorationColor.Serialize();
                }

                if (!this.textDecorationThickness.IsInitial)
                {
                    ret += " " + this.textDecorationThickness.ToCSS();
                }

                return ret;
            }
        }
    }

    public string ToCssString(IStringAttributes rule)
    {
        var name = TextDecorationProperty.Name;

        // ToCssString and WriteCss build the same name and value. One returns the formatted
        // declaration, and the other writes it to the given writer.
        var value = this.ToCSS;

        return HtmlSerializer.FormatCssDeclaration(name, value, rule);
    }

    public void WriteCss(IStringAttributes rule, TextWriter writer)
    {
        var name = TextDecorationProperty.Name;

        var value = this.ToCSS;

        HtmlSerializer.WriteCssDeclaration(name, value, rule, writer);
    }

    private static bool IsEqual(TextDecorationProperty a, TextDecorationProperty b)
    {
        // Comparing as objects keeps these overloaded operators from calling themselves. The check
        // returns true for the same instance and for two nulls, and the next branch returns false
        // when only one side is null.
        if ((object)a == (object)b)
        {
            return true;
        }
        else if ((object)b == null || (object)a == null)
        {
            return false;
        }
        else
        {
            // Because the byte is compared first, a keyword never equals a component value or a
            // different keyword. Two instances with the same keyword also compare equal, since
            // their components sit at the same defaults unless a setter changed them.
            return a.solidVariant == b.solidVariant
                && a.textDecorationColor == b.textDecorationColor
                && a.textDecorationLine == b.textDecorationLine
                && a.textDecorationStyle == b.textDecorationStyle
                && a.textDecorationThickness == b.textDecorationThickness
                ;
        }
    }

    public bool Equals(TextDecorationProperty other)
    {
        return IsEqual(this, other);
    }

    bool IEquatable<IValueItem>.Equals(IValueItem obj)
    {
        // The cast to object selects the Equals(object) overload. There the as-cast turns anything
        // that is not a TextDecorationProperty into null, which compares false.
        return Equals((object)obj);
    }

    public override bool Equals(object obj)
    {
        // This early return gives the same result IsEqual would, because this instance is never
        // null.
        if (obj == null)
        {
            return false;
        }
        else
        {
            return IsEqual(this, obj as TextDecorationProperty);
        }
    }

    public static bool operator ==(TextDecorationProperty a, TextDecorationProperty b)
    {
        return IsEqual(a, b);
    }

    public static bool operator !=(TextDecorationProperty a, TextDecorationProperty b)
    {
        return !IsEqual(a, b);
    }
}
