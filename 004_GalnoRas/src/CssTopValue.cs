using System;
using System.IO;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>
/// The 'top' CSS property specifies how far an absolutely positioned element's top margin edge
/// is offset below the top edge of the box's containing block.
/// </summary>
/// <remarks>
/// <para>Read more about CSS property at official W3C web page: 
/// http://www.w3.org/TR/CSS2/visuren.html#propdef-top</para> 
/// </remarks>
/// <example>
/// <code>
/// <![CDATA[
/// div
/// {
///     position: absolute;
///     top: 50px;
/// }
/// ]]>
/// </code>
/// </example>
internal struct CssTopValue : ICssLengthValue, IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<CssTopValue>
{
    /// <summary>
    /// Gets a name of CSS property that <see cref="CssTopValue"/> represents.
    /// </summary>
    public const string Name = "top";

    /// <summary>
    /// The 'top' value is auto, a length, or one of inherit, initial and unset, selected by _type.
    /// Inherit through Unset must stay contiguous, because IsSpecial tests the range 2 to 4. A
    /// default(CssTopValue) has _type 0, which is Auto.
    /// </summary>
    private static class StyleType
    {
        public const byte Auto = 0;
        public const byte Length = 1;
        public const byte Inherit = 2;
        public const byte Initial = 3;
        public const byte Unset = 4;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte _type;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Length _length;

    #region Parts of style

    /// <summary>
    /// The box's position (for relatively positioned boxes, the offset is with respect to the box's normal position).
    /// </summary>
    public static readonly CssTopValue Auto = new CssTopValue(StyleType.Auto);

    /// <summary>
    /// Used with a bounded style to get the style from its parent style. 
    /// </summary>
    /// <remarks>
    /// <para>Read more about 'inherit' value of CSS property at official W3C web page: 
    /// http://www.w3.org/TR/CSS2/cascade.html#value-def-inherit</para> 
    /// </remarks>
    /// <example>
    /// <code>
    /// <![CDATA[
    /// bounded 
    /// {
    ///     position: absolute;
    ///     top: inherit;
    /// }
    /// 
    /// bounding
    /// {
    ///     position: relative;
    ///     top: 50px;
    /// }
    /// ]]>
    /// </code>
    /// </example>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssTopValue Inherit = new CssTopValue(StyleType.Inherit);

    /// <summary>
    /// Prohibits inheriting the value from a stylesheet or user agent and sets the style to its defined initial value.
    /// </summary>
    /// <remarks>
    /// <para>Read more about 'initial' value of CSS property at official W3C web page: 
    /// http://www.w3.org/TR/CSS3-cascade/#initial0</para> 
    /// </remarks>
    /// <example>
    /// <code>
    /// <![CDATA[
    /// span 
    /// {
    ///     position: absolute;
    ///     top: initial;
    /// }
    /// 
    /// * 
    /// {
    ///     position: relative;
    ///     top: 50px;
    /// }
    /// ]]>
    /// </code>
    /// </example>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssTopValue Initial = new CssTopValue(StyleType.Initial);

    /// <summary>
    /// Prohibits inheriting the value.
    /// </summary>
    /// <remarks>
    /// <para>Read more about 'unset' value of CSS property at official W3C web page: 
    /// http://www.w3.org/TR/css-cascade-4/#cascading</para> 
    /// </remarks>
    /// <example>
    /// <code>
    /// <![CDATA[
    /// span 
    /// {
    ///     position: absolute;
    ///     top: unset;
    /// }
    /// 
    /// * 
    /// {
    ///     position: relative;
    ///     top: 50px;
    /// }
    /// ]]>
    /// </code>
    /// </example>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssTopValue Unset = new CssTopValue(StyleType.Unset);

    #endregion

    #region Init

    /// <summary>
    /// Keyword values carry Length.UnitlessZero, so equality and hashing, which include _length,
    /// treat all instances of one keyword as equal.
    /// </summary>
    private CssTopValue(byte type)
    {
        _type = type;
        _length = Length.UnitlessZero;
    }

    private CssTopValue(Length length)
    {
        _type = StyleType.Length;
        _length = length;
    }

    /// <summary>
    /// This is the only public way to build a length value. A unitless length (LengthType.None) is
    /// rejected with ArgumentOutOfRangeException.
    /// </summary>
    public static CssTopValue FromLength(Length length)
    {
        if (length.UnitType == LengthType.None)
        {
            throw new ArgumentOutOfRangeException(nameof(length));
        }

        return new CssTopValue(length);
    }

    #endregion

    #region Id properties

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
        return CssValueKind.Top;
    }

    public bool IsEmpty()
    {
        // Auto is the only value reported as empty.
        return _type == StyleType.Auto;
    }

    public bool IsSpecial()
    {
        return _type >= StyleType.Inherit && _type <= StyleType.Unset;
    }

    /// <summary>
    /// True for every length-based value, whatever its amount. GetLength relies on this check.
    /// </summary>
    public bool IsZero()
    {
        return _type == StyleType.Length;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets a length object of the current style.
    /// </summary>
    /// <returns>
    /// A <see cref="Length"/> instance representing a length. 
    /// If this is not a length style, an <see cref="InvalidOperationException"/> is thrown.
    /// </returns>
    /// <exception cref="InvalidOperationException">
    /// If the current style object is not a length style, an InvalidOperationException is thrown.
    /// </exception>
    public Length GetLength()
    {
        // Keyword values throw here instead of returning their placeholder zero length.
        if (IsZero() == false)
        {
            throw new InvalidOperationException("Current value is not a length-defined");
        }

        return _length;
    }

    public string Serialize()
    {
        // Only the constructors above set _type, and they use 0 to 4. Any other byte throws.
        switch (_type)
        {
            case StyleType.Auto: return "auto";
            case StyleType.Length: return _length.SerializeDefault();
            case StyleType.Inherit: return "inherit";
            case StyleType.Initial: return "initial";
            case StyleType.Unset: return "unset";
            default: throw new InvalidOperationException($"Unexpected value '{_type}' has occurred");
        }
    }

    public string ToCssString(IStringAttributes formatter)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, Serialize(), formatter);
    }

    public void WriteCss(IStringAttributes formatter, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, Serialize(), formatter, writer);
    }

    #endregion

    #region Contains

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // The call resolves to Equals(object), so this is true only for a boxed CssTopValue. Any
        // other IValueItem type never compares equal.
        return Equals(other);
    }

    public bool Equals(CssTopValue other)
    {
        // A length value equals another only if both the type and the length match.
        return _type == other._type && _length == other._length;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (!(obj is CssTopValue)) return false;
        return Equals((CssTopValue)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // unchecked lets the multiplication wrap instead of throwing in checked builds. For a
            // length value _type is 1, so the hash is 397 XOR the length's hash.
            return (_type.GetHashCode() * 397) ^ (_length.GetHashCode());
        }
    }

    public static bool operator ==(CssTopValue left, CssTopValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(CssTopValue left, CssTopValue right)
    {
        return !left.Equals(right);
    }
    #endregion
}
