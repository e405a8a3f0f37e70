using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;

/// <summary>
/// Holds either a length-or-auto value (custom 0) or a global keyword: 1 inherit, 2 initial, 3
/// unset.
/// </summary>
internal abstract class CssDeclarationValue : IValueItem, ICssValue, IEquatable<IValueItem>
{
    /// <summary>
    /// Values above 3 fall outside IsCustom and make PrintString throw.
    /// </summary>
    protected readonly byte custom;
    protected readonly LengthOrAuto marginLeft;

    protected CssDeclarationValue()
    {
        // With no keyword and a zero length, IsNull reports the value as empty.
        custom = 0;
        marginLeft = LengthOrAuto.Zero;
    }

    protected CssDeclarationValue(byte custom)
    {
        this.custom = custom;
        this.marginLeft = LengthOrAuto.Zero;
    }

    protected CssDeclarationValue(LengthOrAuto marginLeft)
    {
        this.custom = 0;
        this.marginLeft = marginLeft;
    }

    public abstract string PropertyName { get; }

    #region Properties

    /// <summary>
    /// Is valid
    /// </summary>
    public bool IsValid => false;

    /// <summary>
    /// Kind of value
    /// </summary>
    public CssValueKind Kind => CssValueKind.Declaration;

    /// <summary>
    /// Is empty
    /// </summary>
    public bool IsNull => custom == 0 && marginLeft.IsZero();

    /// <summary>
    /// Is custom
    /// </summary>
    public bool IsCustom => 0 < custom && custom <= 3;

    /// <summary>
    /// Is auto value
    /// </summary>
    public bool IsLengthValue()
    {
        return custom == 0 && marginLeft.IsAuto();
    }

    /// <summary>
    /// Is length value
    /// </summary>
    public bool IsNonLengthValue()
    {
        return custom == 0 && !marginLeft.IsAuto();
    }

    /// <summary>
    /// Returns the length if the value is defined by a length.
    /// <exception cref="InvalidOperationException">The value is not defined by a length.</exception>
    /// </summary>
    public Length GetLength()
    {
        // Only a value with no keyword and no auto carries a length; anything else throws.
        if (IsNonLengthValue())
        {
            return marginLeft.GetLength();
        }

        throw new InvalidOperationException("Current value is not a length-defined");
    }

    /// <summary>
    /// Returns Margin Left declaration value if it's specified.
    /// <exception cref="InvalidOperationException">Margin Left declaration value can be retrieved only if margin-left declaration is not global. Check IsCustom property first.</exception>
    /// </summary>
    public LengthOrAuto GetValue()
    {
        // A keyword value keeps only the Zero placeholder from the constructor, so it throws
        // instead of returning it.
        if (custom == 0)
        {
            return marginLeft;
        }

        throw new InvalidOperationException("Current margin-left declaration contains a global value");
    }

    #endregion

    public string PrintString
    {
        get
        {
            switch (this.custom)
            {
                case 0: return marginLeft.Serialize();
                case 1: return "inherit";
                case 2: return "initial";
                case 3: return "unset";
                default:
                    throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.custom));
            }
        }
    }

    public string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(this.PropertyName, PrintString, attributes);
    }

    public void WriteCss(IStringAttributes attributes, System.IO.TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(this.PropertyName, PrintString, attributes, writer);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Multiplying by 397 before the XOR keeps equal hashes of the two fields from
            // cancelling out.
            return (this.custom.GetHashCode() * 397) ^ this.marginLeft.GetHashCode();
        }
    }

    public bool Equals(IValueItem other)
    {
        return EqualsUntyped(this, other);
    }

    protected static bool EqualsUntyped(CssDeclarationValue cssValue, object obj)
    {
        if ((obj is CssDeclarationValue) == false)
        {
            return false;
        }
        return AreEqual(cssValue, (CssDeclarationValue)obj);
    }

    protected static bool AreEqual(CssDeclarationValue cssValue, CssDeclarationValue another)
    {
        if (ReferenceEquals(cssValue, another))
        {
            return true;
        }

        if (cssValue == null || another == null)
        {
            return false;
        }

        // Different derived types compare unequal even with the same fields, since each has its
        // own PropertyName.
        if (cssValue.GetType() != another.GetType())
        {
            return false;
        }

        // Both fields must match. Keyword values also compare marginLeft, which the keyword
        // constructor always sets to Zero, so only the keyword decides.
        if (cssValue.custom == another.custom)
        {
            return cssValue.marginLeft.Equals(another.marginLeft);
        }

        return false;
    }
}
