using System;
using System.Diagnostics;

/// <summary>
/// Represents a CSS declaration
/// </summary>
internal sealed class CssDeclaration2 : IEquatable<CssDeclaration2>, IValueItem, ICssValue, IEquatable<IValueItem>
{
    /// <summary>
    /// Value of this property
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    string myValue;
    /// <summary>
    /// Property of this pair
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly string myProperty;
    /// <summary>
    /// Is this property important (!important thingy)
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool myImportant;
    /// <summary>
    /// Is this declaration valid
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool myValid;
    /// <summary>
    /// Kind of the value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CssValueKind myKind;


    /// <summary>
    /// Initializes a new instance of the <see cref="CssDeclaration2"/> class.
    /// </summary>
    /// <param name="property">The property.</param>
    /// <param name="value">The value.</param>
    /// <exception cref="System.ArgumentException">
    /// Property cannot be NULL, empty or whitespaces - property
    /// or
    /// Cannot initialize an unknown CSS declaration '{0}', which value is {1} - value
    /// </exception>
    public CssDeclaration2(string property, string value)
    {
        // The property is checked before the value, so when both are blank the caller gets the
        // property error. Nothing is stored until both checks pass.
        if (TextDirectionAlt.bxfi(property))
            throw new ArgumentException("Property cannot be NULL, empty or whitespaces", "property");

        if (TextDirectionAlt.bxfi(value))
            throw new ArgumentException(String.Format("Cannot initialize an unknown CSS declaration '{0}', which value is {1}", property, Validator.DescribeString(value)), "value");

        // Both parts are stored trimmed, so Equals and WriteCss never see surrounding whitespace.
        // For example, "  color " becomes "color".
        myProperty = property.Trim();
        myValue = value.Trim();
    }

    public string PropertyName()
    {
        return myProperty;
    }

    public string Value
    {
        get { return myValue; }
    }

    /// <summary>
    /// Sets the value of this declaration
    /// </summary>
    /// <param name="value"></param>
    /// <exception cref="System.ArgumentException">
    /// Value cannot be NULL, empty or whitespaces - value
    /// </exception>
    public void SetValue(string value)
    {
        if (TextDirectionAlt.bxfi(value))
            throw new ArgumentException("Value cannot be NULL, empty or whitespaces", "value");

        // The value is trimmed here as in the constructor, so a value set later compares and
        // prints the same way.
        myValue = value.Trim();
    }

    /// <summary>
    /// Both flags are always false, whatever myValid holds.
    /// </summary>
    public bool IsPropertyValid
    {
        get { return false; }
    }

    public bool IsValueValid
    {
        get { return false; }
    }

    /// <summary>
    /// Is this declaration valid
    /// </summary>
    public bool IsValid()
    {
        return myValid;
    }

    public void SetEnabled(bool value)
    {
        myValid = value;
    }

    public bool IsImportant()
    {
        return myImportant;
    }

    public void SetImportant(bool value)
    {
        myImportant = value;
    }

    /// <summary>
    /// Kind of the value
    /// </summary>
    public CssValueKind GetMetadata()
    {
        return myKind;
    }

    public void SetMetadata(CssValueKind value)
    {
        myKind = value;
    }

    public bool Equals(CssDeclaration2 other)
    {
        if (ReferenceEquals(this, other))
            return true;

        if (ReferenceEquals(null, other))
            return false;

        // The property name ignores case but the value must match exactly. "Color: red" equals
        // "color: red" but not "color: Red". Importance, validity and kind are not compared.
        return myProperty.Equals(other.myProperty, StringComparison.OrdinalIgnoreCase)
            && myValue.Equals(other.myValue, StringComparison.Ordinal);
    }

    bool IEquatable<IValueItem>.Equals(IValueItem otherNode)
    {
        if (Validator.IsNull(otherNode))
            return false;
        var other = otherNode as CssDeclaration2;
        // Any item that is not a CssDeclaration2 becomes null here and so compares unequal.
        return Equals(other);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj))
            return true;

        if (ReferenceEquals(null, obj))
            return false;

        if (obj.GetType() != GetType())
            return false;

        return Equals((CssDeclaration2)obj);
    }

    public override int GetHashCode()
    {
        // Only the property is hashed, with the same case-insensitive comparer as Equals, so equal
        // declarations always share a hash. Declarations that differ only by value collide.
        return StringComparer.OrdinalIgnoreCase.GetHashCode(myProperty);
    }

    public string ToCssString(IStringAttributes options)
    {
        var buffer = new System.Text.StringBuilder();
        // Disposing the writer leaves the builder readable afterwards.
        using (var writer = new System.IO.StringWriter(buffer))
        {
            WriteCss(options, writer);
        }

        return buffer.ToString();
    }

    public void WriteCss(IStringAttributes options, System.IO.TextWriter writer)
    {
        // In preserved mode each declaration gets a leading tab and a trailing newline. Otherwise
        // declarations run together, for example "color: red !important; width: 2px; ".
        if (options.GetIsPreserved())
            writer.Write('\t');

        writer.Write(myProperty);
        writer.Write(": ");
        writer.Write(myValue);
        if (myImportant)
        {
            writer.Write(' ');
            writer.Write("!important");
        }
        writer.Write("; ");

        if (options.GetIsPreserved())
            writer.WriteLine();
    }
}
