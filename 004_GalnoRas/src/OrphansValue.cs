using Aspose.Html.Drawing;
using System;
using System.Diagnostics;
using System.Drawing.Design;

/// <summary>
/// Represent Orphans Css Property.
/// </summary>
internal struct OrphansValue : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<OrphansValue>
{
    /// <summary>
    /// Property name.
    /// </summary>
    public const string Name = "orphans";
    /// <summary>
    /// 0 comes only from default(OrphansValue) and reads as the initial value 2. -1, -2 and -3
    /// encode the global keywords, and positive values are literal line counts.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly short orphans;
    /// <summary>
    /// Private, so every value comes from the keyword fields, FromPositive or default, which keeps
    /// the encoding within the ranges above.
    /// </summary>
    private OrphansValue(short orphans) => this.orphans = orphans;

    /// <summary>
    /// Represent the value 2.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly OrphansValue Number = new OrphansValue(2);

    /// <summary>
    /// Represent the value 'inherit'.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly OrphansValue Inherit = new OrphansValue(-1);

    /// <summary>
    /// Represent the value 'initial'.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly OrphansValue Initial = new OrphansValue(-2);

    /// <summary>
    /// Represent the value 'unset'
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly OrphansValue Unset = new OrphansValue(-3);

    /// <summary>
    /// Gets property name.
    /// </summary>
    public string PropertyName => Name;

    public bool IsValid => true;

    public CssValueKind ValueKind => default(CssValueKind);

    /// <summary>
    /// Gets 'true' if the value is unspecified or equals the initial value 2.
    /// </summary>
    public bool IsAuto => orphans == 0 || orphans == Number.orphans;

    /// <summary>
    /// Gets 'true' if the value is one of the keywords 'inherit', 'initial' or 'unset'.
    /// </summary>
    public bool IsGlobalKeyword => orphans < 0 && orphans >= -3;

    /// <summary>
    /// Gets the value.
    /// </summary>
    public string TextValue
    {
        get
        {
            // A default struct holds 0 and prints as 2, the same as Number.
            if (orphans == 0 || orphans == Number.orphans)
                return Number.orphans.ToString();
            if (orphans == Inherit.orphans)
                return "inherit";
            if (orphans == Initial.orphans)
                return "initial";
            if (orphans == Unset.orphans)
                return "unset";
            if (orphans > 0)
                return orphans.ToString();
            // The keyword fields and FromPositive never produce values below -3, so reaching here
            // means the encoding was broken.
            throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", orphans));
        }
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public string ToCssString(IStringAttributes attributes) => HtmlSerializer.FormatCssDeclaration(Name, TextValue, attributes);

    /// <summary>
    /// Gets the value.
    /// </summary>
    public void WriteCss(IStringAttributes attributes, System.IO.TextWriter writer) => HtmlSerializer.WriteCssDeclaration(Name, TextValue, attributes, writer);

    /// <summary>
    /// Determines whether this instance and another ICssPropertyValue has same value.
    /// </summary>
    public bool Equals(OrphansValue other) => this.orphans == other.orphans;

    /// <summary>
    /// Determines whether this instance and another ICssPropertyValue has same value.
    /// </summary>
    bool IEquatable<IValueItem>.Equals(IValueItem other) => Equals(other);

    /// <summary>
    /// Determines whether this instance and a specified object, which has to be another ICssPropertyValue, have the same value.
    /// </summary>
    public override bool Equals(object obj)
    {
        // Comparison uses the raw field, so a default value (0) is not equal to Number (2) even
        // though both print as 2 and both report IsAuto.
        if (obj == null)
            return false;
        if (obj is OrphansValue)
            return Equals((OrphansValue)obj);
        return false;
    }

    /// <summary>
    /// Returns the hash code.
    /// </summary>
    /// <returns>Hash value.</returns>
    public override int GetHashCode() => orphans.GetHashCode();

    /// <summary>
    /// Determines whether this instance and another ICssPropertyValue have same value.
    /// </summary>
    public static bool operator ==(OrphansValue a, OrphansValue b) => a.Equals(b);

    /// <summary>
    /// Determines whether this instance and another ICssPropertyValue have different values.
    /// </summary>
    public static bool operator !=(OrphansValue a, OrphansValue b) => !a.Equals(b);

    /// <summary>
    /// Returns an instance of OrphansValue from the value.
    /// </summary>
    public static OrphansValue FromPositive(short value)
    {
        // Zero and negatives are refused because they hold the unspecified and keyword encodings.
        // Short caps the count at 32767.
        if (value < 1)
            throw new ArgumentOutOfRangeException("value", value, "Value should be strictly positive");
        return new OrphansValue(value);
    }
}
