using System.Diagnostics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

/// <summary>
/// Represents the `text-decoration-style` CSS property.
/// </summary>
/// <example>
/// <![CDATA[
/// .solid {
///   text-decoration-line: underline;
///   text-decoration-style: solid;
/// }
///
/// .double {
///   text-decoration-line: underline;
///   text-decoration-style: double;
/// }
///
/// .dotted {
///   text-decoration-line: underline;
///   text-decoration-style: dotted;
/// }
///
/// .dashed {
///   text-decoration-line: underline;
///   text-decoration-style: dashed;
/// }
///
/// .wavy {
///   text-decoration-line: underline;
///   text-decoration-style: wavy;
/// }
/// ]]>
/// </example>
/// <threadsafety static="true" instance="true"/>
internal readonly struct TextDecorationStyle2 
    : IValueItem, 
      ICssValue, 
      IEquatable<IValueItem>, 
      IEquatable<TextDecorationStyle2>
{
    /// <summary>
    /// Gets the property name.
    /// </summary>
    public const string Name = "text-decoration-style";

    /// <summary>
    /// `solid` - Displays a single, straight line.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle2 Solid = new(0);
    /// <summary>
    /// `double` - Displays two straight lines.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle2 Double = new(1);
    /// <summary>
    /// `dotted` - Displays a dotted line.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle2 Dotted = new(2);
    /// <summary>
    /// `dashed` - Displays a dashed line.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle2 Dashed = new(3);
    /// <summary>
    /// `wavy` - Displays a wavy line.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle2 Wavy = new(4);
    /// <summary>
    /// `inherit` - Specifies that the property should inherit this property from its parent
    /// element.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle2 Inherit = new(5);
    /// <summary>
    /// `initial` - Sets this property to its default value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle2 Initial = new(6);
    /// <summary>
    /// `unset` - Resets the property to its inherited value if it inherits from its parent, and to its
    /// initial value if not.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle2 Unset = new(7);

    /// <summary>
    /// Holds an index from 0 to 7 matching the static instances above;
    /// default(TextDecorationStyle2) has 0 and so equals Solid.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte _value;
    /// <summary>
    /// Private, so the only instances are the eight static fields and the default value, all within
    /// the range that Value maps.
    /// </summary>
    private TextDecorationStyle2(byte value) => _value = value;

    public string PropertyName => Name;

    public bool IsValid => false;

    public CssValueKind ComputedValueType => CssValueKind.Distributive;

    /// <summary>
    /// Maps the stored index back to its keyword. The throwing branch is reached only if _value is
    /// outside 0 to 7, which the private constructor keeps from happening.
    /// </summary>
    public string Value => _value switch
    {
        0 => "solid",
        1 => "double",
        2 => "dotted",
        3 => "dashed",
        4 => "wavy",
        5 => "inherit",
        6 => "initial",
        7 => "unset",
        _ => throw new InvalidOperationException(
            FormattableString.Invariant($"Unexpected value '{_value}' has occurred"))
    };

    /// <summary>
    /// True only for Solid (index 0).
    /// </summary>
    public bool IsTerminalValue => _value == 0;

    /// <summary>
    /// Indexes 5 to 7 are inherit, initial and unset; the line-style keywords 0 to 4 return false.
    /// </summary>
    public bool IsGlobalKeyword => _value >= 5 && _value <= 7;

    /// <summary>
    /// Returns a CSS declaration string that represents this <see cref="TextDecorationStyle2"/> instance.
    /// </summary>
    /// <param name="attributes">The <see cref="IStringAttributes"/> instance used for CSS declaration formatting.</param>
    /// <returns>
    /// Returns a CSS declaration string that represents the <see cref="TextDecorationStyle2"/> value.
    /// </returns>
    /// <exclude/>
    public string ToCssString(IStringAttributes attributes)
    {
        // Value is read before formatting, so an out-of-range index throws before anything is
        // produced.
        string name = Name;
        string value = Value;
        IStringAttributes format = attributes;
        return HtmlSerializer.FormatCssDeclaration(name, value, format);
    }

    /// <summary>
    /// Writes a text representation of this <see cref="TextDecorationStyle2"/> to a <see cref="TextWriter"/> instance.
    /// </summary>
    /// <param name="attributes">The <see cref="IStringAttributes"/> instance used for CSS declaration formatting.</param>
    /// <param name="writer">
    /// The <see cref="TextWriter"/> instance used for writing a text representation of this
    /// <see cref="TextDecorationStyle2"/>
    /// to a string or stream.
    /// </param>
    /// <exclude/>
    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        // Same order as ToCssString: Value is read first, so nothing reaches the writer if it
        // throws.
        string name = Name;
        string value = Value;
        IStringAttributes format = attributes;
        HtmlSerializer.WriteCssDeclaration(name, value, format, writer);
    }

    /// <summary>
    /// Determines whether the specified <see cref="TextDecorationStyle2"/> struct is equal to this
    /// instance.
    /// </summary>
    /// <param name="other">
    /// The <see cref="TextDecorationStyle2"/> instance to compare to the current <see cref="TextDecorationStyle2"/>
    /// struct.
    /// </param>
    /// <returns>
    /// Returns <c>true</c> if the specified <see cref="TextDecorationStyle2"/> struct is equal to the
    /// current <see cref="TextDecorationStyle2"/> struct; otherwise, returns <c>false</c>.
    /// </returns>
    /// <exclude/>
    public bool Equals(TextDecorationStyle2 other) => _value == other._value;

    /// <exclude/>
    bool IEquatable<IValueItem>.Equals(IValueItem other) => Equals((object)other);

    /// <summary>
    /// Determines whether the specified object is equal to this instance.
    /// </summary>
    /// <param name="obj">The object to compare to the current <see cref="TextDecorationStyle2"/> struct.</param>
    /// <returns>
    /// Returns <c>true</c> if the specified object is a <see cref="TextDecorationStyle2"/> equal to the current
    /// struct; otherwise, returns <c>false</c>.
    /// </returns>
    /// <exclude/>
    public override bool Equals(object obj)
    {
        // A null obj returns false before the type test.
        if (Validator.IsNull(obj))
            return false;
        // A boxed TextDecorationStyle2 compares by index; any other type returns false. The
        // IValueItem overload above also ends up here after boxing its argument.
        return obj is TextDecorationStyle2 && Equals((TextDecorationStyle2)obj);
    }

    /// <summary>
    /// Serves as the default hash function.
    /// </summary>
    /// <returns>
    /// Returns a hash code for the current <see cref="TextDecorationStyle2"/> struct.
    /// </returns>

    /// <exclude/>
    public override int GetHashCode() => _value.GetHashCode();

    /// <summary>
    /// Determines whether the two <see cref="TextDecorationStyle2"/> struct instances are equal.
    /// </summary>
    /// <param name="left">The first <see cref="TextDecorationStyle2"/> struct to compare.</param>
    /// <param name="right">The second <see cref="TextDecorationStyle2"/> struct to compare.</param>
    /// <returns>
    /// Returns <c>true</c> if the <see cref="TextDecorationStyle2"/> struct instances are equal; otherwise,
    /// returns
    /// <c>false</c>.
    /// </returns>
    /// <exclude/>
    public static bool operator ==(TextDecorationStyle2 left, TextDecorationStyle2 right) =>
        left.Equals(right);

    /// <summary>
    /// Determines whether two specified instances of <see cref="TextDecorationStyle2"/> structs are not
    /// equal.
    /// </summary>
    /// <param name="left">The first <see cref="TextDecorationStyle2"/> struct to compare.</param>
    /// <param name="right">The second <see cref="TextDecorationStyle2"/> struct to compare.</param>
    /// <returns>
    /// Returns <c>true</c> if the <see cref="TextDecorationStyle2"/> instances are not equal; otherwise,
    /// returns
    /// <c>false</c>.
    /// </returns>
    /// <exclude/>
    public static bool operator !=(TextDecorationStyle2 left, TextDecorationStyle2 right) =>
        !left.Equals(right);

    /// <summary>
    /// Attempts to find the instance of the <see cref="TextDecorationStyle2" /> struct by specified
    /// keyword.
    /// </summary>
    /// <param name="keyword">The keyword representing an instance of the
    /// <see cref="TextDecorationStyle2" /> struct.
    /// </param>
    /// <returns>
    /// Returns the a <see cref="Nullable{T}" /> where the T is the
    /// <see cref="TextDecorationStyle2" /> struct.
    /// </returns>
    /// <exclude/>
    public static TextDecorationStyle2? TryFromKeyword(string? keyword) => 
        "solid".Equals(keyword, StringComparison.OrdinalIgnoreCase) ? Solid
        : "double".Equals(keyword, StringComparison.OrdinalIgnoreCase) ? Double
        : "dotted".Equals(keyword, StringComparison.OrdinalIgnoreCase) ? Dotted
        : "dashed".Equals(keyword, StringComparison.OrdinalIgnoreCase) ? Dashed
        : "wavy".Equals(keyword, StringComparison.OrdinalIgnoreCase) ? Wavy
        : null;
}
