using System;
using System.Diagnostics;

/// <summary>
/// Represents the list-style-position property.
/// </summary>
internal struct ListStylePosition2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<ListStylePosition2>
{
    /// <summary>
    /// Represents the name of the property (list-style-position).
    /// </summary>
    public const String Name = "list-style-position";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Byte index;

    /// <summary>
    /// The struct wraps a byte index from 0 to 4: Outside, Inside, Inherit, Initial, Unset. The
    /// constructor is private, so only these five values exist, and default(ListStylePosition2) has
    /// index 0 and equals Outside.
    /// </summary>
    private ListStylePosition2(Byte value)
    {
        this.index = value;
    }

    /// <summary>
    /// Gets the outside property value instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStylePosition2 Outside = new ListStylePosition2(0);

    /// <summary>
    /// Gets the inside property value instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStylePosition2 Inside = new ListStylePosition2(1);

    /// <summary>
    /// Gets the inherit property value instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStylePosition2 Inherit = new ListStylePosition2(2);

    /// <summary>
    /// Gets the initial property value instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStylePosition2 Initial = new ListStylePosition2(3);

    /// <summary>
    /// Gets the unset property value instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStylePosition2 Unset = new ListStylePosition2(4);

    #region properties
    
    public String PropertyName() => Name;
    
    /// <summary>
    /// Always true, because only the five shown indexes can be constructed.
    /// </summary>
    public Boolean IsValid() => true;

    public CssValueKind ValueKind() => CssValueKind.Nothing;

    /// <summary>
    /// Gets a value indicating whether the value is the default one (outside).
    /// </summary>
    public Boolean IsDefault() => index == 0;

    /// <summary>
    /// Gets a value indicating whether the value is one of the CSS-wide keywords.
    /// </summary>
    public Boolean IsGlobalKeyword() => index >= 2 && index <= 4;

    /// <summary>
    /// Gets the name of the property value.
    /// </summary>
    public String GetKeyword()
    {
        // The keyword order must match the index given to each static field. An index outside 0..4
        // throws.
        switch (index)
        {
            case 0: return "outside";
            case 1: return "inside";
            case 2: return "inherit";
            case 3: return "initial";
            case 4: return "unset";
            default: throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.index));
        }
    }

    #endregion

    #region ToString

    /// <summary>
    /// Returns the CSS representation of this instance.
    /// </summary>
    /// <param name="formatting">The formatting to follow.</param>
    /// <returns>The CSS code representing this value.</returns>
    public String ToCssString(IStringAttributes formatting) => HtmlSerializer.FormatCssDeclaration(Name, GetKeyword(), formatting);

    /// <summary>
    /// Sends the textual representation of this value to the writer.
    /// </summary>
    /// <param name="formatting">The formatting rule.</param>
    /// <param name="writer">The target to construct the string in.</param>
    public void WriteCss(IStringAttributes formatting, System.IO.TextWriter writer) => HtmlSerializer.WriteCssDeclaration(Name, GetKeyword(), formatting, writer);

    #endregion

    #region Equals / GetHashCode
    
    /// <summary>
    /// Checks if the given instance equals the current instance.
    /// </summary>
    /// <param name="other">The other instance.</param>
    /// <returns>True if both are the same, otherwise false.</returns>
    public Boolean Equals(ListStylePosition2 other) => this.index == other.index;

    /// <summary>
    /// Checks if the given instance equals the current instance.
    /// </summary>
    /// <param name="other">The other instance.</param>
    /// <returns>True if both are the same, otherwise false.</returns>
    Boolean IEquatable<IValueItem>.Equals(IValueItem other) => this.Equals((Object)other);

    /// <summary>
    /// Checks if the given instance equals the current instance.
    /// </summary>
    /// <param name="other">The other instance.</param>
    /// <returns>True if both are the same, otherwise false.</returns>
    public override Boolean Equals(Object other)
    {
        // Only another ListStylePosition2 can be equal. Null or any other IValueItem type gives
        // false. The IEquatable<IValueItem> overload also ends here after boxing its argument.
        if(other == null)
        {
            return false;
        }
        else if (other is ListStylePosition2)
        {
            return this.Equals((ListStylePosition2)other);
        }

        return false;
    }

    /// <summary>
    /// Computes the hash code of this instance.
    /// </summary>
    /// <returns>The computed hash code.</returns>
    public override Int32 GetHashCode() => this.index.GetHashCode();
    
    /// <summary>
    /// Checks two instances of the enum value for equality.
    /// </summary>
    /// <param name="a">The first instance of the enum value.</param>
    /// <param name="b">The second instance of the enum value.</param>
    /// <returns>True if both are the same, otherwise false.</returns>
    public static Boolean operator ==(ListStylePosition2 a, ListStylePosition2 b) => a.Equals(b);

    /// <summary>
    /// Checks two instances of the enum value for inequality.
    /// </summary>
    /// <param name="a">The first instance of the enum value.</param>
    /// <param name="b">The second instance of the enum value.</param>
    /// <returns>False if both are the same, otherwise true.</returns>
    public static Boolean operator !=(ListStylePosition2 a, ListStylePosition2 b) => !a.Equals(b);

    #endregion
    
    /// <summary>
    /// Called to create a property value based on the conversion of the
    /// given string into a property value instance.
    /// </summary>
    /// <param name="value">The string that contains the initialization information.</param>
    /// <returns>A created instance or null if the conversion failed.</returns>
    public static ListStylePosition2? TryFromKeyword(string value)
    {
        // Parses only outside and inside, ignoring case. The global keywords and null input give
        // null, so callers must handle those separately.
        if ("outside".Equals(value, StringComparison.OrdinalIgnoreCase))
        {
            return Outside;
        }
        else if ("inside".Equals(value, StringComparison.OrdinalIgnoreCase))
        {
            return Inside;
        }

        return null;
    }
}
