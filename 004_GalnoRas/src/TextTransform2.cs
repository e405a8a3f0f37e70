using System;
using System.IO;

/// <summary>
/// Represents the value of text-transform, which describes 
/// text alterations of text elements.
/// </summary>
struct TextTransform2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<TextTransform2>
{
    /// <summary>
    /// The mame of the property.
    /// </summary>
    public const String Name = "text-transform";

    /// <summary>
    /// Mode codes are 0 none, 1 capitalize, 2 uppercase, 3 lowercase, 4 full-width, 5 inherit, 6
    /// initial, 7 unset. CssText, IsExpanded and IsGlobal depend on this numbering.
    /// </summary>
    readonly Byte _mode;

    /// <summary>
    /// Private, so instances come only from the static fields or default(TextTransform2). The
    /// default has mode 0 and equals None.
    /// </summary>
    private TextTransform2(Byte mode)
    {
        this._mode = mode;
    }

    /// <summary>
    /// This is the value with the capitalize meaning.
    /// </summary>
    public static readonly TextTransform2 Capitalize = new TextTransform2(1);

    /// <summary>
    /// This is the value with the uppercase meaning.
    /// </summary>
    public static readonly TextTransform2 Uppercase = new TextTransform2(2);

    /// <summary>
    /// This is the value with the lowercase meaning.
    /// </summary>
    public static readonly TextTransform2 Lowercase = new TextTransform2(3);

    /// <summary>
    /// This is the value with the full-width meaning.
    /// </summary>
    public static readonly TextTransform2 FullWidth = new TextTransform2(4);

    /// <summary>
    /// This is the value with the none meaning.
    /// </summary>
    public static readonly TextTransform2 None = new TextTransform2(0);

    /// <summary>
    /// This is the value with the inherit meaning.
    /// </summary>
    public static readonly TextTransform2 Inherit = new TextTransform2(5);

    /// <summary>
    /// This is the value with the initial meaning.
    /// </summary>
    public static readonly TextTransform2 Initial = new TextTransform2(6);

    /// <summary>
    /// This is the value with the unset meaning, which may
    /// be either inherit or initial, depending on the underlying
    /// property.
    /// </summary>
    public static readonly TextTransform2 Unset = new TextTransform2(7);

    public String PropertyName
    {
        get { return Name; }
    }

    public Boolean IsValid
    {
        get { return true; }
    }

    public CssValueKind Kind
    {
        get { return CssValueKind.Keyword; }
    }

    public Boolean IsExpanded
    {
        // True only for mode 0, the none value.
        get { return this._mode == 0; }
    }

    public Boolean IsGlobal
    {
        // Codes 5 to 7 are the CSS-wide keywords inherit, initial and unset.
        get { return this._mode >= 5 && this._mode <= 7; }
    }

    public String CssText
    {
        get
        {
            switch (this._mode)
            {
                case 0: return "none";
                case 1: return "capitalize";
                case 2: return "uppercase";
                case 3: return "lowercase";
                case 4: return "full-width";
                case 5: return "inherit";
                case 6: return "initial";
                case 7: return "unset";
                default:
                    // Every instance holds a mode from 0 to 7, so reaching this needs a mode
                    // outside that range.
                    throw new InvalidOperationException(String.Format("Unexpected value '{0}' has occurred", _mode));
            }
        }
    }

    public String ToCssString(IStringAttributes formatter)
    {
        // Both output forms use CssText, so both throw for the same unexpected mode.
        return HtmlSerializer.FormatCssDeclaration(Name, this.CssText, formatter);
    }

    public void WriteCss(IStringAttributes formatter, TextWriter stream)
    {
        var name = Name;
        var value = this.CssText;

        HtmlSerializer.WriteCssDeclaration(name, value, formatter, stream);
    }

    /// <summary>
    /// Checks for equality with the given object.
    /// </summary>
    /// <param name="other">The object to compare to.</param>
    /// <returns>True if they match, otherwise false.</returns>
    public Boolean Equals(TextTransform2 other)
    {
        return this._mode == other._mode;
    }

    Boolean IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // This resolves to Equals(Object), so any IValueItem that is not a boxed TextTransform2
        // compares unequal.
        return this.Equals(other);
    }

    /// <summary>
    /// Checks if the object is equal to the TextTransform.
    /// </summary>
    /// <param name="obj">The object to check for.</param>
    /// <returns>True if both are equal, otherwise false.</returns>
    public override Boolean Equals(Object obj)
    {
        // Null and values of other types are unequal.
        if (!(obj is TextTransform2))
        {
            return false;
        }
        return this.Equals((TextTransform2)obj);
    }

    /// <summary>
    /// Returns the hash-code for the TextTransform.
    /// </summary>
    /// <returns>The hash-code value.</returns>
    public override Int32 GetHashCode()
    {
        // The hash follows the mode byte, so equal values hash alike.
        return this._mode.GetHashCode();
    }

    /// <summary>
    /// Checks if the left hand side is equal to the
    /// right hand side.
    /// </summary>
    /// <param name="lhs">The left hand side.</param>
    /// <param name="rhs">The right hand side.</param>
    /// <returns>True if both are equal, otherwise false.</returns>
    public static bool operator ==(TextTransform2 lhs, TextTransform2 rhs)
    {
        return lhs.Equals(rhs);
    }

    /// <summary>
    /// Checks if the left hand side is not equal to the
    /// right hand side.
    /// </summary>
    /// <param name="lhs">The left hand side.</param>
    /// <param name="rhs">The right hand side.</param>
    /// <returns>True if both are not equal, otherwise false.</returns>
    public static bool operator !=(TextTransform2 lhs, TextTransform2 rhs)
    {
        return !lhs.Equals(rhs);
    }

    /// <summary>
    /// Tries to transform the given string keyword into a
    /// TextTransform object. If not possible null is returned.
    /// </summary>
    /// <param name="keyword">The keyword to use.</param>
    /// <returns>The TextTransform or null.</returns>
    public static TextTransform2? TryFromKeyword(String keyword)
    {
        // Matching ignores case, so "UPPERCASE" yields Uppercase. Only the five plain keywords are
        // recognized. inherit, initial, unset and a null keyword all return null.
        if ("none".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TextTransform2.None;
        }
        else if ("capitalize".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TextTransform2.Capitalize;
        }
        else if ("uppercase".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TextTransform2.Uppercase;
        }
        else if ("lowercase".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TextTransform2.Lowercase;
        }
        else if ("full-width".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TextTransform2.FullWidth;
        }

        return null;
    }
}
