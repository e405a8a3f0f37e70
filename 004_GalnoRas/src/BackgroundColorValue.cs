/*
 * Represents a CSS background-color value as a small struct holding either an explicit color or
 * one of four keywords. A byte tag selects the state: 0 means the color field is meaningful, 1 is
 * currentColor, and 2 to 4 are inherit, initial and unset. The private constructors only ever
 * produce tags 0 to 4. CssText turns tag and color into text, which ToCssString and WriteCss hand
 * to the serializer, while equality and hashing combine both fields.
 */
using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal struct BackgroundColorValue : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<BackgroundColorValue>
{
    public const string Name = "background-color";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte valueHolder;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ArgbColor colorHolder;

    private BackgroundColorValue(byte tag)
    {
        this.valueHolder = tag;
        this.colorHolder = ArgbColor.KnownColors.Empty;
    }

    private BackgroundColorValue(ArgbColor color)
    {
        this.valueHolder = 0;
        this.colorHolder = color;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundColorValue Color = new BackgroundColorValue((byte)0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundColorValue CurrentColor = new BackgroundColorValue((byte)1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundColorValue Inherit = new BackgroundColorValue((byte)2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundColorValue Initial = new BackgroundColorValue((byte)3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundColorValue Unset = new BackgroundColorValue((byte)4);

    public string PropertyName
    {
        get { return Name; }
    }

    public bool IsValid
    {
        get { return false; }
    }

    public CssValueKind Kind
    {
        get { return CssValueKind.BackgroundColor; }
    }

    public bool IsCustom
    {
        // The tag is checked first so that the placeholder color held by keyword instances is
        // never consulted.
        get { return this.valueHolder == (byte)0 && this.colorHolder.IsCustom; }
    }

    /// <summary>
    /// Checks if value is one of the global CSS values - initial, inherit, unset.
    /// </summary>
    public bool IsGlobalValue
    {
        get {
            // Range check over tags 2 to 4: tag 3 gives true, while tags 0 and 1 give false.
            if (this.valueHolder >= 2) {
                return this.valueHolder <= 4;
            }
            return false;
        }
    }

    public ArgbColor GetColor()
    {
        // Keyword instances throw instead of returning their placeholder color.
        if (this.valueHolder != (byte)0) {
            throw new InvalidOperationException("Current value is not a color-defined");
        }
        return this.colorHolder;
    }

    public CssColorValue GetColorOrKeyword()
    {
        if (this.IsGlobalValue) {
            throw new InvalidOperationException("Current value is in Global state");
        }
        // Once global tags are rejected, tag 1 (currentColor) maps to the empty CSS color, and
        // only tag 0 reaches the cast.
        if (this.valueHolder == (byte)1) {
            return CssColorValue.Empty;
        }
        return (CssColorValue)this.colorHolder;
    }

    public string CssText
    {
        get {
            switch (this.valueHolder) {
            case (byte)0:
                // Under tag 0 a custom color is written as the keyword transparent, a fully opaque
                // color in RGB form, and any other color in RGBA form.
                if (this.colorHolder.IsCustom) {
                    return "transparent";
                } else if (this.colorHolder.IsFullyOpaque) {
                    return this.colorHolder.ToRGB();
                } else {
                    return this.colorHolder.ToRGBA();
                }

            case (byte)1:
                return "currentColor";

            case (byte)2:
                return "inherit";

            case (byte)3:
                return "initial";

            case (byte)4:
                return "unset";

            default:
                // Unreachable through the shown constructors, which only set tags 0 to 4.
                throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.valueHolder));
            }
        }
    }

    public string ToCssString(IStringAttributes _attributes)
    {
        // Both serialization paths go through CssText, so they emit the same text for a given
        // value.
        return HtmlSerializer.FormatCssDeclaration(Name, this.CssText, _attributes);
    }

    public void WriteCss(IStringAttributes _attributes, TextWriter _writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, this.CssText, _attributes, _writer);
    }

    public bool Equals(BackgroundColorValue other)
    {
        if (this.valueHolder == other.valueHolder) {
            // Two values are equal only when both the tag and the color match.
            return this.colorHolder == other.colorHolder;
        }
        return false;
    }

    /// <summary>
    /// Routes to the object overload, so any IValueItem that is not a boxed BackgroundColorValue
    /// compares unequal.
    /// </summary>
    bool IEquatable<IValueItem>.Equals(IValueItem other) => this.Equals((object)other);

    public override bool Equals(object obj)
    {
        if (Validator.IsNull(obj)) {
            return false;
        }

        if (obj is BackgroundColorValue) {
            return this.Equals((BackgroundColorValue)obj);
        }

        return false;
    }

    public override int GetHashCode()
    {
        unchecked {
            // Unchecked lets the multiply wrap; for tag 2 the byte's hash of 2 times 397 gives
            // 794, which is then XORed with the color's hash.
            return (this.valueHolder.GetHashCode() * 397) ^ this.colorHolder.GetHashCode();
        }
    }

    public static bool operator ==(BackgroundColorValue left, BackgroundColorValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(BackgroundColorValue left, BackgroundColorValue right)
    {
        return !left.Equals(right);
    }

    public static BackgroundColorValue FromColor(ArgbColor _value)
    {
        BackgroundColorValue color = new BackgroundColorValue(_value);
        return color;
    }

    public static BackgroundColorValue FromCssValue(CssColorValue _value)
    {
        if (_value.IsArgbColor()) {
            return CurrentColor;
        } else {
            return new BackgroundColorValue(_value.GetColor());
        }
    }
}
