using GalnoRas.Editor.Extensions;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// The <see href="https://developer.mozilla.org/en-US/docs/Web/CSS/min-width">min-width</see> property is used to set the minimum 
/// width of a given element. It prevents the <see href="https://developer.mozilla.org/en-US/docs/Web/CSS/used_value">used value</see>
/// of the <strong>width</strong> property from becoming smaller than the value specified for <strong>min-width</strong>. If the width
/// becomes too small, the <strong>min-width</strong> value can override the value of the <see href="https://developer.mozilla.org/en-US/docs/Web/CSS/max-width">
/// max-width</see> property.
/// </summary>
internal struct MinWidth : ICssLengthValue, IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<MinWidth>
{
    public const string Name = "min-width";

    /// <summary>
    /// 0 means a length, 1 is auto, and 2 to 4 are the CSS-wide keywords inherit, initial and
    /// unset.
    /// </summary>
    private readonly byte meaning;

    private readonly Length length;

    /// <summary>
    /// Indicates this CSS value is the given length.
    /// </summary>
    public static readonly MinWidth LengthValue = new MinWidth(0);

    /// <summary>
    /// The <c>auto</c> keyword.
    /// </summary>
    public static readonly MinWidth Auto = new MinWidth(1);

    /// <summary>
    /// The <c>inherit</c> keyword.
    /// </summary>
    public static readonly MinWidth Inherit = new MinWidth(2);

    /// <summary>
    /// The <c>initial</c> keyword.
    /// </summary>
    public static readonly MinWidth Initial = new MinWidth(3);

    /// <summary>
    /// The <c>unset</c> keyword.
    /// </summary>
    public static readonly MinWidth Unset = new MinWidth(4);

    /// <summary>
    /// Initializes the <see cref="MinWidth" /> struct.
    /// </summary>
    /// <param name="meaning">The value meaning.</param>
    /// <remarks>Use this constructor to initialize static/common values.</remarks>
    private MinWidth(byte meaning)
    {
        this.meaning = meaning;
        // Keyword values all carry the same length, so two copies of one keyword compare equal and
        // hash alike.
        this.length = Length.UnitlessZero;
    }

    /// <summary>
    /// Initializes the <see cref="MinWidth" /> struct.
    /// </summary>
    /// <param name="length">The length value.</param>
    private MinWidth(Length length)
    {
        // Meaning 0 marks the value as length-defined, which GetLength and GetValueString depend
        // on.
        this.meaning = 0;
        this.length = length;
    }

    public string PropertyName()
    {
        return Name;
    }

    public bool IsValid()
    {
        return false;
    }

    public CssValueKind GetValueKind()
    {
        return CssValueKind.MinWidth;
    }

    public bool IsUnitlessZero()
    {
        // Both checks are needed, because a keyword value also holds a unitless zero length.
        return
            this.meaning == 0 && this.length.IsUnitlessZero;
    }


    public bool IsCssWideKeyword()
    {
        MinWidth t = this;

        // Auto is 1, so it is not a CSS-wide keyword.
        if (t.meaning >= 2)
        {
            return
                this.meaning <= 4;
        }

        return false;
    }

    /// <summary>
    /// This is true for any length value, not only a zero length.
    /// </summary>
    public bool IsZero()
    {
        MinWidth t = this;
        return t.meaning == 0;
    }

    public Length GetLength()
    {
        MinWidth t = this;
        if (!t.IsZero())
        {
            throw new InvalidOperationException("Current value is not a length-defined");
        }

        return this.length;
    }

    public string GetValueString()
    {
        switch (this.meaning)
        {
            case 0:
                return this.length.SerializeDefault();

            case 1:
                return "auto";

            case 2:
                return "inherit";

            case 3:
                return "initial";

            case 4:
                return "unset";

            default:
                // Reached only with a meaning outside 0 to 4, which the shown constructors never
                // pass.
                throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.meaning));
        }
    }

    public string ToCssString(IStringAttributes options)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, this.GetValueString(), options);
    }

    public void WriteCss(IStringAttributes options, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, this.GetValueString(), options, writer);
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">Another instance to compare.</param>
    public bool Equals(MinWidth other)
    {
        return this.meaning == other.meaning && this.length == other.length;
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Only a boxed MinWidth can compare equal; any other IValueItem gives false.
        return Equals((object)other);
    }

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        return obj is MinWidth && Equals((MinWidth)obj);
    }


    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    public override int GetHashCode()
    {
        // A byte hashes to its own value, so auto with a length hash h gives 397 ^ h.
        return meaning.GetHashCode() * 397 ^ this.length.GetHashCode();
    }

    public static bool operator ==(MinWidth firstVal, MinWidth secondVal)
    {
        return firstVal.Equals(secondVal);
    }


    public static bool operator !=(MinWidth firstVal, MinWidth secondVal)
    {
        return !firstVal.Equals(secondVal);
    }

    /// <summary>
    /// Wraps the specified non-negative length value into the <see cref="MinWidth" /> structure.
    /// </summary>
    /// <param name="length">The length value to wrap.</param>
    /// <returns>Wrapped value.</returns>
    public static MinWidth FromLength(Length length)
    {
        // A negative length makes the declaration invalid.
        if (length.IsNegative)
        {
            throw new ArgumentOutOfRangeException(nameof(length), "Negative values make the declaration invalid.");
        }

        // Only a plain zero may lack a unit, so "0" and "5px" are accepted, while "5" is rejected.
        if (!length.IsUnitlessZero && length.UnitType == LengthType.None)
        {
            throw new ArgumentOutOfRangeException(nameof(length));
        }

        return new MinWidth(length);
    }
}
