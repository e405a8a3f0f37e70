using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>
/// The <c>text-decoration-color</c> CSS property sets the color of decorations added to text by <c>text-decoration-line</c>.
/// </summary>
internal struct TextDecorationColor : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<TextDecorationColor>
{
    /// <summary>
    /// The CSS property name.
    /// </summary>
    public const string Name = "text-decoration-color";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ArgbColor mColor;
    /// <summary>
    /// mState selects the value: 0 currentColor, 1 explicit colour in mColor, 2 inherit, 3 initial,
    /// 4 unset. mColor matters only in state 1; every keyword value holds the empty colour.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte mState;

    /// <summary>
    /// Private, so instances come only from the predefined fields and factory methods, which keep
    /// mState within 0..4.
    /// </summary>
    private TextDecorationColor(ArgbColor color, byte state)
    {
        mColor = color;
        mState = state;
    }

    #region Predefined values
    /// <summary>
    /// A <see cref="TextDecorationColor"/> that represents the <c>TextDecorationColor: currentColor</c>.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationColor CurrentColor = new TextDecorationColor(ArgbColor.KnownColors.Empty, 0);

    /// <summary>
    /// A color-defined <see cref="TextDecorationColor"/> that holds an empty color.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationColor ColorValue = new TextDecorationColor(ArgbColor.KnownColors.Empty, 1);

    /// <summary>
    /// A <see cref="TextDecorationColor"/> that represents the <c>TextDecorationColor: inherit</c>.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationColor InheritValue = new TextDecorationColor(ArgbColor.KnownColors.Empty, 2);

    /// <summary>
    /// A <see cref="TextDecorationColor"/> that represents the <c>TextDecorationColor: initial</c>.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationColor Initial = new TextDecorationColor(ArgbColor.KnownColors.Empty, 3);

    /// <summary>
    /// A <see cref="TextDecorationColor"/> that represents the <c>TextDecorationColor: unset</c>.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationColor Unset = new TextDecorationColor(ArgbColor.KnownColors.Empty, 4);
    #endregion

    /// <inheritdoc/>
    public string PropertyName => Name;

    /// <inheritdoc/>
    public bool IsValid => false;

    /// <inheritdoc/>
    public bool IsEmpty => mState == 0;

    /// <inheritdoc/>
    public bool IsGlobal => mState >= 2 && mState <= 4;

    /// <inheritdoc/>
    public CssValueKind ValueKind => CssValueKind.Color;

    /// <summary>
    /// Gets the <see cref="CssColorValue"/> which is currently associated with this <see cref="TextDecorationColor"/>.
    /// </summary>
    /// <exception cref="System.InvalidOperationException">When this <see cref="TextDecorationColor"/> is in a global state.</exception>
    public CssColorValue ToCssColor()
    {
        // The global check runs first, so inherit, initial and unset throw rather than fall
        // through to the colour conversion.
        if (IsGlobal)
        {
            throw new InvalidOperationException("Current value is in a Global state");
        }

        // currentColor has no concrete colour, so it maps to the empty CSS colour.
        if (IsEmpty)
        {
            return CssColorValue.Empty;
        }

        return CssColorValue.FromColor(mColor);
    }

    /// <summary>
    /// Gets the <see cref="ArgbColor"/> value which is currently associated with this <see cref="TextDecorationColor"/>.
    /// </summary>
    /// <exception cref="System.InvalidOperationException">When this <see cref="TextDecorationColor"/> is not color-provided.</exception>
    public ArgbColor GetColor()
    {
        // Only state 1 carries a colour. currentColor and the global keywords throw here even
        // though mColor holds the empty colour.
        if (mState != 1)
        {
            throw new InvalidOperationException("Current value is not a color-defined");
        }

        return mColor;
    }

    /// <summary>
    /// Gets the specified value as CSS text.
    /// </summary>
    public string SpecifiedAsString
    {
        get
        {
            // default(TextDecorationColor) has state 0 and therefore serializes as currentColor.
            switch (mState)
            {
                case 0:
                    return "currentColor";
                case 1:
                    return mColor.SerializeDefault();
                case 2:
                    return "inherit";
                case 3:
                    return "initial";
                case 4:
                    return "unset";
                default:
                    throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", mState));
            }
        }
    }

    /// <inheritdoc/>
    /// <returns>
    /// The CSS declaration of this value.
    /// </returns>
    public string ToCssString(IStringAttributes option)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, SpecifiedAsString, option);
    }

    /// <inheritdoc/>
    public void WriteCss(IStringAttributes option, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, SpecifiedAsString, option, writer);
    }

    /// <inheritdoc />
    public bool Equals(TextDecorationColor other)
    {
        // State and colour are both compared, so ColorValue (state 1, empty colour) is not equal
        // to CurrentColor (state 0, empty colour).
        return mState == other.mState && mColor == other.mColor;
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Goes through Equals(object), so any IValueItem that is not a TextDecorationColor, or is
        // null, compares unequal.
        return Equals(other);
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (obj is TextDecorationColor)
        {
            return Equals((TextDecorationColor)obj);
        }

        return false;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        unchecked
        {
            // unchecked lets the product wrap instead of throwing in a checked build. The odd
            // prime 397 spreads the state bits before they are XORed with the colour hash.
            return (mState.GetHashCode() * 397) ^ (mColor).GetHashCode();
        }
    }

    /// <summary>
    /// Compares two <see cref="TextDecorationColor"/> objects for equality.
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <returns>The result of the comparison.</returns>
    public static bool operator ==(TextDecorationColor left, TextDecorationColor right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Compares two <see cref="TextDecorationColor"/> objects for inequality.
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <returns>The result of the comparison.</returns>
    public static bool operator !=(TextDecorationColor left, TextDecorationColor right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Creates a new <see cref="TextDecorationColor"/> from <see cref="ArgbColor"/> value.
    /// </summary>
    /// <param name="color">The value to create new <see cref="TextDecorationColor"/> from.</param>
    /// <returns>An instance of <see cref="TextDecorationColor"/> that holds specified color.</returns>
    public static TextDecorationColor FromArgbColor(ArgbColor color)
    {
        // An empty colour yields ColorValue, not CurrentColor, so GetColor on the result returns
        // the empty colour instead of throwing.
        if (color.IsEmpty)
        {
            return ColorValue;
        }

        var qColor = color;
        return new TextDecorationColor(qColor, 1);
    }

    /// <summary>
    /// Creates a new <see cref="TextDecorationColor"/> from <see cref="CssColorValue"/> value.
    /// </summary>
    /// <param name="color">The value to create new <see cref="TextDecorationColor"/> from.</param>
    /// <returns>An instance of <see cref="TextDecorationColor"/> that holds specified color.</returns>
    public static TextDecorationColor FromCssColor(CssColorValue color)
    {
        if (color.IsArgbColor())
        {
            return CurrentColor;
        }

        return FromArgbColor(color.GetColor());
    }

    /// <summary>
    /// Creates a new <see cref="TextDecorationColor"/> from <see cref="Color"/> value.
    /// </summary>
    /// <param name="color">The value to create new <see cref="TextDecorationColor"/> from.</param>
    /// <returns>An instance of <see cref="TextDecorationColor"/> that holds specified color.</returns>
    public static TextDecorationColor FromDrawingColor(Color color)
    {
        // Color.IsEmpty is true only for Color.Empty. A transparent colour is not empty and is
        // stored with alpha 0.
        if (color.IsEmpty)
        {
            return ColorValue;
        }

        // FromRgba takes alpha last, unlike the ARGB order of System.Drawing.
        return new TextDecorationColor(ArgbColor.FromRgba(color.R, color.G, color.B, color.A), 1);
    }
}
